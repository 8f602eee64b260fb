// Stand-in for the OblaLio host (public API): modeler topology (Body with its factories over 002's BodyStatic, Face, Edge, Vertex, Loop, Fin). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using K = OblaLio.Modeler;
using KG = OblaLio.Geometry;

namespace OblaLio.Api.V251.Modeler
{
    public enum ProjectionExtent { AllFaces, ClosestFaces }

    public abstract class Topology : RemoteObject
    {
        internal Topology(K.ITopology subject) { RawSubject = subject; }
        internal K.ITopology RawSubject { get; }
        public bool IsDeleted { get { return RawSubject.IsDeleted; } }
        internal static Topology Wrap(K.ITopology topology)
        {
            if (topology is K.ISolidBody) return Body.Wrap((K.ISolidBody)topology);
            if (topology is K.IFace) return Face.Wrap((K.IFace)topology);
            if (topology is K.IEdge) return Edge.Wrap((K.IEdge)topology);
            if (topology is K.IVertex) return WrapperCache.Get<Topology>(topology, typeof(Topology), () => new Vertex((K.IVertex)topology));
            if (topology is K.ILoop) return WrapperCache.Get<Topology>(topology, typeof(Topology), () => new Loop((K.ILoop)topology));
            return null;
        }
        internal static ICollection<Topology> Wrap(ICollection<K.ITopology> topologies) { return topologies.Select(Wrap).ToList(); }
        internal static K.ITopology Unwrap(string argName, Topology topology) { Argument.ObjectIsNotNull(argName, topology); return topology.RawSubject; }
        internal static ICollection<K.ITopology> Unwrap(string argName, ICollection<Topology> topologies) { Argument.ObjectIsNotNull(argName, topologies); return topologies.Select(t => Unwrap(argName, t)).ToList(); }
    }

    public class Vertex : Topology
    {
        internal Vertex(K.IVertex v) : base(v) { }
        public Point Position { get { return Point.Wrap(((K.IVertex)RawSubject).Position); } }
        public double Precision { get { return KG.Accuracy.LengthAccuracy; } }
    }

    public class Loop : Topology
    {
        internal Loop(K.ILoop l) : base(l) { }
        public bool IsOuter { get { return ((K.ILoop)RawSubject).IsOuter; } }
        public Face Face { get { return Face.Wrap(((K.ILoop)RawSubject).Face); } }
        public IList<Fin> Fins { get { return ((K.ILoop)RawSubject).Fins.Select(f => WrapperCache.Get(f, typeof(Fin), () => new Fin((K.ModelerFin)f))).ToList(); } }
        internal static K.ILoop Unwrap(string argName, Loop loop) { Argument.ObjectIsNotNull(argName, loop); return (K.ILoop)loop.RawSubject; }
    }

    public class Fin
    {
        internal Fin(K.ModelerFin fin) { Subject = fin; }
        internal K.ModelerFin Subject { get; }
        public Edge Edge { get { return Edge.Wrap(Subject.Edge); } }
        public bool IsReversed { get { return Subject.IsReversed; } }
    }

    public class Edge : Topology, ITrimmedCurve
    {
        internal Edge(K.IEdge edge) : base(edge) { }
        K.ModelerEdge Subject { get { return (K.ModelerEdge)RawSubject; } }
        public Body Body { get { return Body.Wrap((K.ISolidBody)Subject.Body); } }
        public ICollection<Face> Faces { get { return Subject.Faces.Select(Face.Wrap).ToList(); } }
        public Vertex StartVertex { get { return (Vertex)Wrap(Subject.Start); } }
        public Vertex EndVertex { get { return (Vertex)Wrap(Subject.End); } }
        public Point StartPoint { get { return Point.Wrap(Subject.StartPoint); } }
        public Point EndPoint { get { return Point.Wrap(Subject.EndPoint); } }
        public double Length { get { return Subject.Length; } }
        public Interval Bounds { get { return Interval.Wrap(Subject.Interval); } }
        public Curve Geometry { get { return Curve.Wrap(Subject.Curve); } }
        public bool IsReversed { get { return Subject.IsReversed; } }
        public T GetGeometry<T>() where T : class { return Geometry as T; }
        // the point of the edge nearest to the given point
        public CurveEvaluation ProjectPoint(Point point) { return new CurveEvaluation(Subject.Curve, KG.TrimmedCurves.ClosestParam(Subject.Geometry, Point.Unwrap("point", point))); }
        public Box GetBoundingBox(Matrix trans) { return Box.Wrap(Subject.GetBoundingBox(Matrix.Unwrap("trans", trans))); }
        public ITrimmedCurve Shape { get { return this; } }
        public Separation GetClosestSeparation(ITrimmedGeometry other) { return Separation.Between(KG.Bounded.Of(Subject.Geometry), other); }
        public IList<ITrimmedCurve> ApproximateChain(double tolerance, ICollection<ITrimmedCurve> otherCurves, FitMethod method)
        {
            return TrimmedCurve.Approximate(Subject.Geometry, otherCurves, tolerance, method);
        }
        internal static Edge Wrap(K.IEdge edge) { return edge == null ? null : WrapperCache.Get(edge, typeof(Topology), () => new Edge(edge)); }
        internal static ICollection<Edge> Wrap(ICollection<K.IEdge> edges) { return edges.Select(Wrap).ToList(); }
        internal static K.IEdge Unwrap(string argName, Edge edge) { Argument.ObjectIsNotNull(argName, edge); return (K.IEdge)edge.RawSubject; }
        internal static ICollection<K.IEdge> Unwrap(string argName, ICollection<Edge> edges) { Argument.ObjectIsNotNull(argName, edges); return edges.Select(e => Unwrap(argName, e)).ToList(); }
    }

    public class Face : Topology, ITrimmedSurface
    {
        internal Face(K.IFace face) : base(face) { }
        K.ModelerFace Subject { get { return (K.ModelerFace)RawSubject; } }
        public Body Body { get { return Body.Wrap((K.ISolidBody)Subject.Body); } }
        public Surface Geometry { get { return Surface.Wrap(Subject.Surface); } }
        public bool IsReversed { get { return Subject.IsReversed; } }
        public double Area { get { return Subject.Area; } }
        public T GetGeometry<T>() where T : class { return Geometry as T; }
        public ICollection<Edge> Edges { get { return Edge.Wrap(Subject.Edges); } }
        public ICollection<Loop> Loops { get { return Subject.Loops.Select(l => (Loop)Wrap(l)).ToList(); } }
        public ICollection<Face> AdjacentFaces { get { return Subject.EdgeObjects.Select(e => Subject.GetAdjacentFace(e)).Where(f => f != null).Distinct().Select(Wrap).ToList(); } }
        public BoxUV BoxUV
        {
            get
            {
                var uvs = Subject.Tessellate(1e-4, 0.2).Points.Select(p => Subject.Surface.Project(p)).ToList();
                return BoxUV.Create(Interval.Create(uvs.Min(x => x.U), uvs.Max(x => x.U)), Interval.Create(uvs.Min(x => x.V), uvs.Max(x => x.V)));
            }
        }
        public Direction NormalAt(Point point) { return Direction.Wrap(Subject.NormalAt(Point.Unwrap("point", point))); }
        public Box GetBoundingBox(Matrix trans) { KG.Matrix m = Matrix.Unwrap("trans", trans); return Box.Wrap(KG.Box.Of(Subject.Tessellate(1e-5, 0.1).Points.Select(p => m * p))); }
        public Separation GetClosestSeparation(ITrimmedGeometry other) { return Separation.Between(KG.Bounded.Of(Subject), other); }
        internal static Face Wrap(K.IFace face) { return face == null ? null : WrapperCache.Get(face, typeof(Topology), () => new Face(face)); }
        internal static K.IFace Unwrap(string argName, Face face) { Argument.ObjectIsNotNull(argName, face); return (K.IFace)face.RawSubject; }
    }

    internal interface IHasCollisionData { TransformedData<K.ISolidBody> TransformedData { get; } }

    public partial class Body : Topology, ITrimmedSpace, IShape, IHasCollisionData
    {
        static BodyStatic factory;
        static BodyStatic Static { get { return factory ?? (factory = SingleCall.Create<BodyStatic>()); } }
        internal Body(K.ISolidBody body) : base(body) { }
        internal new K.ISolidBody RawSubject { get { return (K.ISolidBody)base.RawSubject; } }
        internal K.ISolidBody Subject { get { return RawSubject; } }
        K.ModelerBody Kernel { get { return (K.ModelerBody)RawSubject; } }

        // factories: 002's BodyStatic does the work
        public static Body LoftProfiles(IList<ICollection<ITrimmedCurve>> profiles, bool periodic, bool ruled) { return Static.LoftProfiles(profiles, periodic, ruled, null); }
        public static Body LoftProfiles(IList<ICollection<ITrimmedCurve>> profiles, bool periodic, bool ruled, LoftTracker tracker) { return Static.LoftProfiles(profiles, periodic, ruled, tracker); }
        public static Body LoftProfiles(IList<ICollection<ITrimmedCurve>> profiles, double startMagnitude, double endMagnitude, bool tightTolerance = false) { return Static.LoftProfiles(profiles, startMagnitude, endMagnitude, tightTolerance); }
        public static Body LoftProfiles(Loop startLoop, IList<ICollection<ITrimmedCurve>> profiles, Loop endLoop, ICollection<ITrimmedCurve> guides) { return Static.LoftProfiles(startLoop, profiles, endLoop, guides); }
        internal static Body LoftProfilesInternal(IList<ICollection<ITrimmedCurve>> profiles, double startMagnitude, double endMagnitude, bool tightTolerance = false, bool noCheck = true) { return Static.LoftProfilesInternal(profiles, startMagnitude, endMagnitude, tightTolerance, noCheck); }
        public static Body CreatePlanarBody(Plane plane, ICollection<ITrimmedCurve> profile) { return Static.CreatePlanarBody(plane, profile, false, true, true, null); }
        public static Body CreatePlanarBody(Plane plane, ICollection<ITrimmedCurve> profile, bool allowNonManifold, bool mergeTopology, bool removeInnerRegions, IDictionary<ITrimmedCurve, ICollection<Edge>> curvesToEdges)
        { return Static.CreatePlanarBody(plane, profile, allowNonManifold, mergeTopology, removeInnerRegions, curvesToEdges); }
        public static Body CreatePlanarBody(Plane plane, ICollection<PointUV> outerLoop, ICollection<ICollection<PointUV>> innerLoops, out ICollection<int> badLoops) { return Static.CreatePlanarBody(plane, outerLoop, innerLoops, out badLoops); }
        public static Body CreateSurfaceBody(Surface surface, BoxUV region) { return Static.CreateSurfaceBody(surface, region); }
        public static Body CreateSurfaceBody(Surface surface) { return Static.CreateSurfaceBody(surface, new BoxUV()); }
        public static Body CreateNurbsBody(Body body) { return Static.CreateNurbsBody(body); }
        public static Body CreateNurbsBody(Face face) { return Static.CreateNurbsBody(face); }
        public static Body CreateWireBody(ITrimmedCurve segment) { return Static.CreateWireBody(segment); }
        public static Body Import(ForeignBody foreignBody, out IDictionary<string, Face> idToFace, out IDictionary<string, Edge> idToEdge) { return Static.Import(foreignBody, out idToFace, out idToEdge); }
        public static Body ExtrudeProfile(Profile profile, double distance) { return Static.ExtrudeProfile(profile, distance); }
        public static Body SweepProfile(Profile profile, ICollection<ITrimmedCurve> path) { return Static.SweepProfile(profile, path); }
        public static Body SweepChain(ICollection<ITrimmedCurve> chain, ICollection<ITrimmedCurve> path) { return Static.SweepChain(chain, path); }
        public static IDictionary<TransformedBody, BodyRendering> GetHiddenLineImage(ICollection<TransformedBody> transformedBodies, Direction viewDir) { return Static.GetHiddenLineImage(transformedBodies, viewDir); }
        public bool GetNormal(Point point, out Direction normal) { return Static.GetNormal(Subject, point, out normal); }

        public ICollection<Face> Faces { get { return Kernel.FaceList.Select(f => Face.Wrap(f)).ToList(); } }
        public ICollection<Edge> Edges { get { return Kernel.EdgeList.Select(e => Edge.Wrap(e)).ToList(); } }
        public ICollection<Vertex> Vertices { get { return Kernel.VertexList.Select(v => (Vertex)Wrap(v)).ToList(); } }
        public bool IsClosed { get { return Kernel.IsClosed; } }
        public double Volume { get { return Kernel.Volume; } }
        public double SurfaceArea { get { return Kernel.Area; } }
        public bool IsReversed { get { return false; } }
        public T GetGeometry<T>() where T : class { return null; }
        public Box GetBoundingBox(Matrix trans) { var b = Kernel.Copy(); b.Transform(Matrix.Unwrap("trans", trans)); return Box.Wrap(b.BoundingBox); }
        public Body Copy() { return Wrap(Kernel.Copy()); }
        public void Transform(Matrix trans) { Kernel.Transform(Matrix.Unwrap("trans", trans)); }
        public void Subtract(params Body[] tools) { Boolean("Subtract", tools); }
        public void Subtract(ICollection<Body> tools) { Boolean("Subtract", tools); }
        public void Unite(params Body[] tools) { Boolean("Unite", tools); }
        public void Unite(ICollection<Body> tools) { Boolean("Unite", tools); }
        void Boolean(string op, ICollection<Body> tools)
        {
            Argument.ObjectIsNotNull("tools", tools);
            BooleanException.Throw(K.DefaultModeler.Modeler.Boolean(Subject, Unwrap("tools", tools), op));
        }
        // the operations this body went through without changing shape (plain operations of the stand-in)
        public IList<string> History { get { return Kernel.History; } }

        public IDictionary<Face, FaceTessellation> GetTessellation(ICollection<Face> faces, TessellationOptions options)
        {
            Argument.ObjectIsNotNull("options", options);
            KG.TessellationInfo info = options.ToInternal();
            var result = new Dictionary<Face, FaceTessellation>();
            foreach (Face f in faces ?? Faces)
            {
                var kf = (K.ModelerFace)Face.Unwrap("faces", f);
                if (kf.Owner != Kernel) throw FacesFromWrongBody;
                result[f] = new FaceTessellation(new FaceInfoInternal(kf, kf.Tessellate(info.SurfaceDeviation, info.AngleDeviation)));
            }
            return result;
        }
        public Body CopyFaces(ICollection<Face> faces) { IDictionary<Face, Face> fm; IDictionary<Edge, Edge> em; return CopyFaces(faces, out fm, out em); }
        public Body CopyFaces(ICollection<Face> faces, out IDictionary<Face, Face> faceMap, out IDictionary<Edge, Edge> edgeMap)
        {
            var kfaces = faces.Select(f => (K.ModelerFace)Face.Unwrap("faces", f)).ToList();
            if (kfaces.Any(f => f.Owner != Kernel)) throw FacesFromWrongBody;
            var fm = new Dictionary<K.IFace, K.IFace>();
            var em = new Dictionary<K.IEdge, K.IEdge>();
            var copy = Kernel.CopyFaces(kfaces, fm, em);
            faceMap = fm.ToDictionary(kv => Face.Wrap(kv.Key), kv => Face.Wrap(kv.Value));
            edgeMap = em.ToDictionary(kv => Edge.Wrap(kv.Key), kv => Edge.Wrap(kv.Value));
            return Wrap(copy);
        }
        TransformedData<K.ISolidBody> IHasCollisionData.TransformedData { get { return new TransformedData<K.ISolidBody>(Subject, KG.Matrix.Identity); } }

        internal static Exception FacesFromWrongBody { get { return new ArgumentException("The faces do not belong to this body."); } }
        internal static Body Wrap(K.ISolidBody body) { return body == null ? null : WrapperCache.Get(body, typeof(Topology), () => new Body(body)); }
        internal static ICollection<Body> Wrap(ICollection<K.ISolidBody> bodies) { return bodies.Select(Wrap).ToList(); }
        internal static K.ISolidBody Unwrap(string argName, Body body) { Argument.ObjectIsNotNull(argName, body); return body.Subject; }
        internal static ICollection<K.ISolidBody> Unwrap(string argName, ICollection<Body> bodies) { Argument.ObjectIsNotNull(argName, bodies); return bodies.Select(b => Unwrap(argName, b)).ToList(); }
    }

    public class FaceTessellation
    {
        internal FaceTessellation(FaceInfoInternal info)
        {
            Points = info.Tessellation.Points.Select(Point.Wrap).ToList();
            Normals = info.Tessellation.Normals.Select(Direction.Wrap).ToList();
            Triangles = info.Tessellation.Triangles.ToList();
        }
        public IList<Point> Points { get; }
        public IList<Direction> Normals { get; }
        public IList<int> Triangles { get; }
    }

    public class TransformedBody
    {
        public TransformedBody(Body body, Matrix transform) { Body = body; Transform = transform; }
        public Body Body { get; }
        public Matrix Transform { get; }
    }

    public class EdgeRendering
    {
        public EdgeRendering(bool visible, Interval interval) { IsVisible = visible; Interval = interval; }
        public bool IsVisible { get; }
        public Interval Interval { get; }
    }

    public class FaceRendering
    {
        public FaceRendering(bool visible, ITrimmedCurve segment, Point[] polyline) { IsVisible = visible; Segment = segment; Polyline = polyline; }
        public bool IsVisible { get; }
        public ITrimmedCurve Segment { get; }
        public Point[] Polyline { get; }
    }

    public class BodyRendering
    {
        public BodyRendering(Dictionary<K.IEdge, List<EdgeRendering>> edges, Dictionary<K.IFace, List<FaceRendering>> faces)
        {
            EdgeRenderings = edges.ToDictionary(kv => Edge.Wrap(kv.Key), kv => (IList<EdgeRendering>)kv.Value);
            FaceRenderings = faces.ToDictionary(kv => Face.Wrap(kv.Key), kv => (IList<FaceRendering>)kv.Value);
        }
        public IDictionary<Edge, IList<EdgeRendering>> EdgeRenderings { get; }
        public IDictionary<Face, IList<FaceRendering>> FaceRenderings { get; }
    }

    // a body described by named surface patches, to be imported with Body.Import
    public class ForeignBody
    {
        internal readonly List<KeyValuePair<string, K.ISolidBody>> Patches = new List<KeyValuePair<string, K.ISolidBody>>();
        public void AddPatch(string id, Surface surface, BoxUV region)
        {
            Argument.ObjectIsNotNull("id", id);
            KG.ISurface s = Surface.Unwrap("surface", surface);
            KG.BoxUV r = BoxUV.Unwrap("region", region);
            Patches.Add(new KeyValuePair<string, K.ISolidBody>(id, K.Construction.Patch(s, r.IntervalU.Start, r.IntervalU.End, r.IntervalV.Start, r.IntervalV.End)));
        }
    }

    internal static class WrapperMethods
    {
        class Foreign : K.IForeignBody { public IList<KeyValuePair<string, K.ISolidBody>> Patches { get; set; } }
        public static K.IForeignBody Wrap(ForeignBody foreignBody) { return new Foreign { Patches = foreignBody.Patches }; }
    }

    public class LoftTracker
    {
        public ICollection<Body> Bodies { get; } = new List<Body>();
        internal void Update(K.LoftTracker start, K.LoftTracker end)
        {
            foreach (var b in start.Touched.Concat(end.Touched).OfType<K.ISolidBody>().Distinct()) Bodies.Add(Body.Wrap(b));
        }
    }

    // the bodies created by the factories since the list was last cleared
    internal static class NewBodies
    {
        public static readonly List<K.ISolidBody> Created = new List<K.ISolidBody>();
        public static void Add(K.ISolidBody body) { Created.Add(body); }
    }
}
