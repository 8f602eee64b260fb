/*
 * Holds an immutable, serializable snapshot of one modeler face evaluation: the face, its UV
 * parameter, an optional 3D point, the normal, and an optional edge or vertex at that point. The
 * constructor is private, so Wrap is the only way to build one, and it copies each modeler value
 * into the API types coordinate by coordinate.
 */
using System;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Unsupported
{
    [Serializable]
    public class FaceEvaluation : RemoteObject
    {
        readonly Face _face;
        readonly PointUV _pointUV;
        /// <summary>
        /// Nullable because the modeler evaluation may carry no 3D point; HasPoint reports which
        /// case applies.
        /// </summary>
        readonly Point? _point3D;
        readonly Direction _faceNormal;
        readonly Topology _otherTopologyOnPoint;

        FaceEvaluation(Face face, PointUV pointUv, Point? point3D, Direction faceNormal, Topology topologyOnPoint)
        {
            _face = face;
            _pointUV = pointUv;
            _point3D = point3D;
            _faceNormal = faceNormal;
            _otherTopologyOnPoint = topologyOnPoint;
        }

        public Face Face
        {
            get { return _face; }
        }

        public bool HasPoint
        {
            get
            {
                return _point3D != null;
            }
        }

        /// <summary>
        /// If the point was on a tangent edge or on a vertex, this method will return the
        /// edge or vertex. Otherwise, it will return null.
        /// </summary>
        public Topology SecondaryTopology
        {
            get { return _otherTopologyOnPoint; }
        }

        /// <summary>
        /// Read this only when HasPoint is true, because on a missing point Nullable.Value throws
        /// InvalidOperationException.
        /// </summary>
        public Point Point
        {
            get { return _point3D.Value; }
        }

        public PointUV UV
        {
            get { return _pointUV; }
        }

        public Direction Normal
        {
            get { return _faceNormal; }
        }

        public static FaceEvaluation Wrap(OblaLio.Modeler.FaceEvaluation item)
        {
            var face = Face.Wrap(item.Face);
            var pointUv = PointUV.Create(item.PointUV.U, item.PointUV.V);
            Point? point3d = null;
            if (item.Point != null)
                point3d = Point.Create(item.Point.Value.X, item.Point.Value.Y, item.Point.Value.Z);
            var normal = Direction.Create(item.Normal.X, item.Normal.Y, item.Normal.Z);
            // Stays null when the modeler reports no secondary topology, and SecondaryTopology
            // then returns null.
            Topology otherTopology = null;
            if (item.SecondaryTopology != null)
                otherTopology = Topology.Wrap(item.SecondaryTopology);
            return new FaceEvaluation(face, pointUv, point3d, normal, otherTopology);
        }
    }
}
