// Stand-in for the OblaLio host (public API): unsupported body methods (inspection, intersections, closest points, merging,
// moving planar faces, projecting curves) that produce and consume 002's check, option and outcome classes. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using K = OblaLio.Modeler;

namespace OblaLio.Api.V251.Unsupported
{
    public class BodyMethods
    {
        static K.ModelerBody Kernel(string argName, Modeler.Body body) { return (K.ModelerBody)Modeler.Body.Unwrap(argName, body); }

        public static InspectResult InspectSolid(Modeler.Body body, InspectOptions options)
        {
            Argument.ObjectIsNotNull("options", options);
            return InspectResult.Wrap(K.BodyChecks.Inspect(Kernel("body", body), InspectOptions.UnWrap(options)));
        }

        // the curves where the faces of the target and the tool cross (planar faces in the stand-in)
        public static ICollection<BodyIntersection> GetIntersections(Modeler.Body target, Modeler.Body tool)
        {
            return K.BodyChecks.Intersections(Kernel("target", target), Kernel("tool", tool)).Select(r => new BodyIntersection(r)).ToList();
        }

        public static BodyProjectResults ProjectPoint(Modeler.Body body, Point point)
        {
            var result = new BodyProjectResults { Point = point };
            K.ModelerFace face;
            OblaLio.Geometry.Point3D closest;
            if (!K.BodyChecks.ProjectPoint(Kernel("body", body), Point.Unwrap("point", point), out face, out closest)) return result;
            result.Entity = Face.Wrap(face);
            result.ProjectedPoint = Point.Wrap(closest);
            result.Normal = Direction.Wrap(face.NormalAt(closest));
            result.Valid = true;
            return result;
        }

        // bodies are merged where their edges coincide within the tolerance
        public static ICollection<Modeler.Body> MergeBodies(ICollection<Modeler.Body> bodies, MergeBodiesOptions options)
        {
            Argument.ObjectIsNotNull("options", options);
            var merge = MergeBodiesOptions.UnWrap(options);
            ICollection<K.ISolidBody> results;
            K.DefaultModeler.Modeler.KnitBodies(Modeler.Body.Unwrap("bodies", bodies), new K.KnitOptions { Tolerance = merge.Tolerance }, out results, null);
            return Modeler.Body.Wrap(results);
        }

        // moves planar faces of one body along their outward normals
        public static bool OffsetFaces(ICollection<Face> faces, double distance, out OffsetErrorInfo errorInfo)
        {
            Argument.CollectionIsNotEmpty("faces", faces);
            var kfaces = faces.Select(f => (K.ModelerFace)Face.Unwrap("faces", f)).ToList();
            var body = (K.ModelerBody)kfaces[0].Body;
            if (kfaces.Any(f => f.Body != body)) throw new ArgumentException("The faces must belong to one body.", "faces");
            var planes = kfaces.Where(f => f.Plane != null).ToDictionary(f => f, f => (OblaLio.Geometry.IPlane)f.Plane.CreateTransformedCopy(OblaLio.Geometry.Matrix.CreateTranslation(f.NormalAt(f.Plane.Origin).UnitVector * distance)));
            foreach (var f in kfaces.Where(f => f.Plane == null)) planes[f] = null;
            errorInfo = OffsetErrorInfo.Wrap(K.BodyChecks.MovePlanes(body, planes, true));
            return errorInfo.Error == OffsetErrorInfo.ErrorType.NoError;
        }

        // the target faces take the plane of the replacement face; their neighbours follow
        public static bool ReplaceFaces(ICollection<Face> targets, Face replacement, ReplaceFaceOptions options)
        {
            Argument.CollectionIsNotEmpty("targets", targets);
            Argument.ObjectIsNotNull("options", options);
            var plane = ((K.ModelerFace)Face.Unwrap("replacement", replacement)).Plane;
            var kfaces = targets.Select(f => (K.ModelerFace)Face.Unwrap("targets", f)).ToList();
            var body = (K.ModelerBody)kfaces[0].Body;
            if (plane == null || kfaces.Any(f => f.Body != body)) return false;
            return K.BodyChecks.MovePlanes(body, kfaces.ToDictionary(f => f, f => plane), options.CheckFaceIntersections).Error == K.OffsetErrorInfo.ErrorType.NoError;
        }

        // projects curves along a direction onto the body's planar faces: all faces hit, or only the closest
        public static ICollection<ITrimmedCurve> ProjectCurves(Modeler.Body body, ICollection<ITrimmedCurve> curves, Direction direction, ProjectionOptions options)
        {
            Argument.ObjectIsNotNull("options", options);
            Argument.DirectionIsNotZero("direction", direction);
            var projected = K.BodyChecks.ProjectCurves(Kernel("body", body), TrimmedCurve.Unwrap("curves", curves), Direction.Unwrap("direction", direction), options.ToInternal().AllFaces);
            return projected.Select(kv => (ITrimmedCurve)TrimmedCurve.Wrap(kv.Value)).ToList();
        }
    }
}
