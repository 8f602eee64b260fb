// Stand-in for the OblaLio host (kernel): the modeler body (topology building, copy, transform, volume, imprint, knit, picking). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Collections;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public interface ISolidBody : ITopology, IDisposable
    {
        IBody Body { get; }
        ICollection<IFace> Faces { get; }
        ICollection<IEdge> Edges { get; }
        void Transform(Matrix trans);
        IMultiValueDictionary<ITrimmedCurve, IEdge> ImprintCurves(IEnumerable<ITrimmedCurve> curves);
        void DeleteFaces(ICollection<IFace> faces, object a, object b);
        void DeleteMergeableTopology(object tracker);
        bool Extend(ICollection<IEdge> edges, double distance, SheetExtendOptions options, object a, ITracker tracker);
        IEnumerable<ISelectedGeometry> SelectGeometry(ILine ray, ICollection<IFace> faces, double maxDistance, bool b);
        IList<IList<ISelectedGeometry>> SelectGeometry(Direction direction, double rayRadius, ICollection<Point3D> points, ICollection<IFace> faces, bool tightTolerance, double maxDistance, bool b);
    }

    public interface ISolidBodyInternal { ISolidBody ConvertToSpline(); }
    public interface IStrideBody : ISolidBody { }

    public interface IBodyWithFacesInternal
    {
        CollisionType GetCollisionType(ISolidBody other, Matrix transA, Matrix transB);
        FacetRenderingResult GetFacetRendering(IList<IFace> faces, TessellationInfo info);
    }

    public interface ISelectedGeometry { object Target { get; } Point3D Point { get; } }
    public interface ISelectedFace : ISelectedGeometry { IFace Face { get; } ParamUV? UV { get; } }
    public interface ISelectedEdge : ISelectedGeometry { IEdge Edge { get; } }

    class SelectedFace : ISelectedFace
    {
        public SelectedFace(ModelerFace face, Point3D p, bool uv) { Face = face; Point = p; if (uv) UV = face.Surface.Project(p); }
        public object Target { get { return Face; } }
        public Point3D Point { get; }
        public IFace Face { get; }
        public ParamUV? UV { get; }
    }

    public enum CollisionType { Disjoint, Intersecting, Equal, SubsetOf, SupersetOf }

    public class ModelerBody : TopologyBase, ISolidBody, IBody, ISolidBodyInternal, IBodyWithFacesInternal, IStrideBody
    {
        internal readonly List<ModelerFace> FaceList = new List<ModelerFace>();
        internal readonly List<ModelerEdge> EdgeList = new List<ModelerEdge>();
        internal readonly List<ModelerVertex> VertexList = new List<ModelerVertex>();

        // plain operations that were applied to this body without changing its shape (see stubs/README.md)
        public readonly List<string> History = new List<string>();
        // the design body (document object) that owns this body, if any
        public object Owner { get; set; }

        public IBody Body { get { return this; } }
        public ICollection<IFace> Faces { get { return FaceList.Cast<IFace>().ToList(); } }
        public ICollection<IEdge> Edges { get { return EdgeList.Cast<IEdge>().ToList(); } }
        public ICollection<IVertex> Vertices { get { return VertexList.Cast<IVertex>().ToList(); } }
        public void Dispose() { }

        public ModelerVertex AddVertex(Point3D p) { var v = new ModelerVertex(this, p); VertexList.Add(v); return v; }

        public ModelerVertex VertexAt(Point3D p, double tol)
        {
            return VertexList.FirstOrDefault(v => v.Position.IsInVicinity(p, tol)) ?? AddVertex(p);
        }

        public ModelerEdge AddEdge(ITrimmedCurve geometry, ModelerVertex start, ModelerVertex end)
        {
            var e = new ModelerEdge(this, geometry, start, end);
            EdgeList.Add(e);
            return e;
        }

        public ModelerEdge AddEdge(ITrimmedCurve geometry, double tol)
        {
            return AddEdge(geometry, VertexAt(geometry.StartPoint, tol), VertexAt(geometry.EndPoint, tol));
        }

        public ModelerFace AddFace(ISurface surface, ISurface domain, bool sense)
        {
            var f = new ModelerFace(this, surface, domain, sense);
            FaceList.Add(f);
            return f;
        }

        public ModelerLoop AddLoop(ModelerFace face, bool outer, IEnumerable<KeyValuePair<ModelerEdge, bool>> fins)
        {
            var loop = new ModelerLoop(face, outer);
            foreach (var kv in fins)
            {
                var fin = new ModelerFin(loop, kv.Key, kv.Value);
                loop.FinList.Add(fin);
                kv.Key.Fins.Add(fin);
            }
            face.LoopList.Add(loop);
            return loop;
        }

        public bool IsClosed { get { return FaceList.Count > 0 && EdgeList.All(e => e.Fins.Count == 2); } }
        public bool IsSheet { get { return FaceList.Count > 0 && !IsClosed; } }
        public double Area { get { return FaceList.Sum(f => f.Area); } }
        public double Volume { get { return IsClosed ? FaceList.Sum(f => f.Flux) / 3 : 0; } }

        public Box BoundingBox
        {
            get
            {
                Box box = new Box();
                foreach (var f in FaceList) box = box + Box.Of(f.Tessellate(1e-4, 0.2).Points);
                foreach (var e in EdgeList) box = box + e.GetBoundingBox(Matrix.Identity);
                return box;
            }
        }

        // makes the fins of every shared edge run in opposite directions, then turns the whole body outward
        public void Orient()
        {
            var done = new HashSet<ModelerFace>();
            foreach (var seed in FaceList)
            {
                if (!done.Add(seed)) continue;
                var queue = new Queue<ModelerFace>();
                queue.Enqueue(seed);
                while (queue.Count > 0)
                {
                    var f = queue.Dequeue();
                    foreach (var fin in f.LoopList.SelectMany(l => l.FinList))
                        foreach (var other in fin.EdgeObject.Fins.Where(o => o.Loop.FaceObject != f && !done.Contains(o.Loop.FaceObject)))
                        {
                            if (other.IsReversed == fin.IsReversed) other.Loop.FaceObject.Flip();
                            done.Add(other.Loop.FaceObject);
                            queue.Enqueue(other.Loop.FaceObject);
                        }
                }
            }
            if (IsClosed && FaceList.Sum(f => f.Flux) < 0) foreach (var f in FaceList) f.Flip();
        }

        public void Transform(Matrix trans)
        {
            foreach (var v in VertexList) v.Position = trans * v.Position;
            foreach (var e in EdgeList) e.Geometry = new TrimmedCurve(e.Geometry.CurveCreateTransformedCopy(trans), e.Geometry.Interval, e.Geometry.IsReversed);
            bool mirror = trans.Determinant < 0;
            foreach (var f in FaceList)
            {
                f.Surface = f.Surface.CreateTransformedCopy(trans);
                if (f.Domain != null) f.Domain = f.Domain.CreateTransformedCopy(trans);
                if (mirror) f.Flip();
            }
            if (mirror) foreach (var f in FaceList.Where(x => x.IsRegion)) f.OrientLoops();
        }

        public ModelerBody Copy() { return CopyFaces(FaceList, null, null, true); }

        public ModelerBody CopyFaces(IEnumerable<ModelerFace> faces, IDictionary<IFace, IFace> faceMap, IDictionary<IEdge, IEdge> edgeMap, bool wires = false)
        {
            var copy = new ModelerBody();
            copy.CopyAttributes(this);
            var vmap = new Dictionary<ModelerVertex, ModelerVertex>();
            var emap = new Dictionary<ModelerEdge, ModelerEdge>();
            Func<ModelerVertex, ModelerVertex> V = v => { ModelerVertex c; if (!vmap.TryGetValue(v, out c)) vmap[v] = c = copy.AddVertex(v.Position); return c; };
            Func<ModelerEdge, ModelerEdge> E = e =>
            {
                ModelerEdge c;
                if (!emap.TryGetValue(e, out c)) { emap[e] = c = copy.AddEdge(e.Geometry, V(e.StartVertex), V(e.EndVertex)); c.CopyAttributes(e); }
                return c;
            };
            foreach (var f in faces)
            {
                var nf = copy.AddFace(f.Surface, f.Domain, f.Sense);
                nf.CopyAttributes(f);
                foreach (var l in f.LoopList) copy.AddLoop(nf, l.IsOuter, l.FinList.Select(fin => new KeyValuePair<ModelerEdge, bool>(E(fin.EdgeObject), fin.IsReversed)));
                if (faceMap != null) faceMap[f] = nf;
            }
            if (wires) foreach (var e in EdgeList.Where(e => e.Fins.Count == 0)) E(e);
            if (edgeMap != null) foreach (var kv in emap) edgeMap[kv.Key] = kv.Value;
            return copy;
        }

        public void DeleteFaces(ICollection<IFace> faces, object a, object b)
        {
            foreach (ModelerFace f in faces.OfType<ModelerFace>().Where(f => f.Owner == this).ToList())
            {
                foreach (var fin in f.LoopList.SelectMany(l => l.FinList)) fin.EdgeObject.Fins.Remove(fin);
                FaceList.Remove(f);
                f.IsDeleted = true;
            }
            RemoveUnused();
        }

        // removes edges no face uses any more and vertices no edge uses any more
        public void DeleteMergeableTopology(object tracker) { RemoveUnused(); }

        void RemoveUnused()
        {
            if (FaceList.Count > 0)
                foreach (var e in EdgeList.Where(e => e.Fins.Count == 0).ToList()) { EdgeList.Remove(e); e.IsDeleted = true; }
            foreach (var v in VertexList.Where(v => !EdgeList.Any(e => e.StartVertex == v || e.EndVertex == v)).ToList()) { VertexList.Remove(v); v.IsDeleted = true; }
        }

        public IMultiValueDictionary<ITrimmedCurve, IEdge> ImprintCurves(IEnumerable<ITrimmedCurve> curves)
        {
            var records = (IMultiValueDictionary<ITrimmedCurve, IEdge>)new MultiValueDictionary<ITrimmedCurve, IEdge>();
            foreach (var f in FaceList.ToList()) Construction.ImprintOnFace(f, curves.ToList(), records);
            return records;
        }

        // straight laminar edges of planar sheets move outward in the face plane; their neighbours follow along their own lines.
        // Other edges are not extended (plain, see stubs/README.md): the request is recorded and false returned.
        public bool Extend(ICollection<IEdge> edges, double distance, SheetExtendOptions options, object a, ITracker tracker)
        {
            var chosen = edges.OfType<ModelerEdge>().Distinct().ToList();
            var ends = new HashSet<ModelerVertex>(chosen.SelectMany(e => new[] { e.StartVertex, e.EndVertex }));
            if (chosen.Count == 0 || chosen.Any(e => e.Owner != this || e.Fins.Count != 1 || !e.Fins[0].Loop.FaceObject.IsRegion)
                || EdgeList.Any(e => (ends.Contains(e.StartVertex) || ends.Contains(e.EndVertex)) && !(e.Curve is ILine)))
            {
                History.Add(string.Format("Extend {0} edge(s) by {1}: not performed", edges.Count, distance));
                return false;
            }
            var offset = chosen.ToDictionary(e => e, e =>
            {
                var fin = e.Fins[0];
                Vector along = (fin.IsReversed ? e.StartPoint - e.EndPoint : e.EndPoint - e.StartPoint).Direction.UnitVector;
                return Vector.Cross(along, fin.Loop.FaceObject.NormalAt(e.StartPoint).UnitVector) * distance; // material lies left of the fins
            });
            var moved = new Dictionary<ModelerVertex, Point3D>();
            foreach (var v in ends)
            {
                var around = EdgeList.Where(x => x.StartVertex == v || x.EndVertex == v).ToList();
                Func<ModelerEdge, Vector> shift = x => offset.ContainsKey(x) ? offset[x] : Vector.Zero;
                Point3D p = v.Position + around.Aggregate(Vector.Zero, (sum, x) => sum + shift(x));
                if (around.Count == 2)
                {
                    Point3D p0 = v.Position + shift(around[0]), p1 = v.Position + shift(around[1]);
                    Vector d0 = ((ILine)around[0].Curve).Direction.UnitVector, d1 = ((ILine)around[1].Curve).Direction.UnitVector, w = p0 - p1;
                    double b = Vector.Dot(d0, d1), den = 1 - b * b;
                    if (den > 1e-12) p = p0 + d0 * ((b * Vector.Dot(d1, w) - Vector.Dot(d0, w)) / den); // where the two lines meet
                }
                moved[v] = p;
            }
            foreach (var kv in moved) kv.Key.Position = kv.Value;
            foreach (var e in EdgeList.Where(e => moved.ContainsKey(e.StartVertex) || moved.ContainsKey(e.EndVertex))) e.Geometry = new LineSegment(e.StartVertex.Position, e.EndVertex.Position);
            return true;
        }

        public IEnumerable<ISelectedGeometry> SelectGeometry(ILine ray, ICollection<IFace> faces, double maxDistance, bool b)
        {
            var hits = new List<KeyValuePair<double, ISelectedGeometry>>();
            foreach (ModelerFace f in faces.OfType<ModelerFace>())
            {
                double? t = f.Tessellate(1e-5, 0.05).Hit(ray.Origin, ray.Direction.UnitVector);
                if (t.HasValue && (maxDistance <= 0 || t.Value <= maxDistance))
                    hits.Add(new KeyValuePair<double, ISelectedGeometry>(t.Value, new SelectedFace(f, ray.Origin + ray.Direction.UnitVector * t.Value, true)));
            }
            return hits.OrderBy(h => h.Key).Select(h => h.Value).ToList();
        }

        public IList<IList<ISelectedGeometry>> SelectGeometry(Direction direction, double rayRadius, ICollection<Point3D> points, ICollection<IFace> faces, bool tightTolerance, double maxDistance, bool b)
        {
            return points.Select(p => (IList<ISelectedGeometry>)SelectGeometry(new LineCurve(p, direction), faces, maxDistance, b).ToList()).ToList();
        }

        public ISolidBody ConvertToSpline()
        {
            var copy = Copy();
            foreach (var f in copy.FaceList) f.Surface = f.IsRegion ? (ISurface)new PlaneSurface(f.Plane.Frame) : Tessellation.SplineOf(f.Domain, 8);
            return copy;
        }

        // inside test by ray parity against the tessellation of a closed body
        public bool ContainsPoint(Point3D p, double tol)
        {
            var tess = FaceList.Select(f => f.Tessellate(1e-4, 0.2)).ToList();
            if (FaceList.Any(f => f.Contains(p, tol))) return true;
            Vector dir = new Vector(0.5773, 0.5774, 0.5775);
            int hits = 0;
            foreach (var t in tess)
                for (int i = 0; i < t.Triangles.Count; i += 3)
                {
                    var one = new Tessellation();
                    one.Points.AddRange(new[] { t.Points[t.Triangles[i]], t.Points[t.Triangles[i + 1]], t.Points[t.Triangles[i + 2]] });
                    one.Triangles.AddRange(new[] { 0, 1, 2 });
                    if (one.Hit(p, dir).HasValue) hits++;
                }
            return hits % 2 == 1;
        }

        public CollisionType GetCollisionType(ISolidBody other, Matrix transA, Matrix transB)
        {
            var a = Copy(); a.Transform(transA);
            var b = ((ModelerBody)other).Copy(); b.Transform(transB);
            Func<ModelerBody, IEnumerable<Point3D>> samples = x => x.FaceList.SelectMany(f => f.Tessellate(1e-3, 0.3).Points).Concat(x.VertexList.Select(v => v.Position));
            bool aInB = samples(a).All(p => b.ContainsPoint(p, 1e-6)), bInA = samples(b).All(p => a.ContainsPoint(p, 1e-6));
            if (aInB && bInA) return CollisionType.Equal;
            if (aInB) return CollisionType.SubsetOf;
            if (bInA) return CollisionType.SupersetOf;
            Box ba = a.BoundingBox, bb = b.BoundingBox;
            bool overlap = ba.Min.X <= bb.Max.X && bb.Min.X <= ba.Max.X && ba.Min.Y <= bb.Max.Y && bb.Min.Y <= ba.Max.Y && ba.Min.Z <= bb.Max.Z && bb.Min.Z <= ba.Max.Z;
            return overlap && samples(a).Any(p => b.ContainsPoint(p, 0)) ? CollisionType.Intersecting : CollisionType.Disjoint;
        }

        public FacetRenderingResult GetFacetRendering(IList<IFace> faces, TessellationInfo info)
        {
            var result = new Dictionary<IFace, IFaceRendering>();
            foreach (ModelerFace f in faces.OfType<ModelerFace>().Where(f => f.Owner == this)) result[f] = new FaceRenderingData(f, info);
            return new FacetRenderingResult(result);
        }

        public override string ToString() { return string.Format("Body {0}: {1} faces, {2} edges", Key.Value, FaceList.Count, EdgeList.Count); }
    }

    public class FacetVertex
    {
        public FacetVertex(Point3D position, Direction normal) { Position = position; Normal = normal; }
        public Point3D Position { get; }
        public Direction Normal { get; }
    }

    public class FacetSegment
    {
        public FacetSegment(int start, int end) { Start = start; End = end; }
        public int Start { get; }
        public int End { get; }
    }

    public class FacetEdgeRendering
    {
        public FacetEdgeRendering(ICollection<FacetSegment> segments) { Segments = segments; }
        public ICollection<FacetSegment> Segments { get; }
    }

    public interface IFaceRendering
    {
        IDictionary<IEdge, FacetEdgeRendering> EdgeRendering { get; }
        IList<FacetVertex> Vertices { get; }
        IList<int> Triangles { get; }
    }

    // the facets of a face plus the polylines of its edges (their points appended to the vertex list)
    class FaceRenderingData : IFaceRendering
    {
        public FaceRenderingData(ModelerFace face, TessellationInfo info)
        {
            double dev = info.SurfaceDeviation > 0 ? info.SurfaceDeviation : 1e-4, ang = info.AngleDeviation > 0 ? info.AngleDeviation : 0.35;
            var t = face.Tessellate(dev, ang);
            for (int i = 0; i < t.Points.Count; i++) Vertices.Add(new FacetVertex(t.Points[i], t.Normals[i]));
            Triangles = t.Triangles;
            foreach (var e in face.EdgeObjects)
            {
                var poly = e.Polyline(dev, ang);
                int start = Vertices.Count;
                foreach (var p in poly) Vertices.Add(new FacetVertex(p, face.NormalAt(p)));
                EdgeRendering[e] = new FacetEdgeRendering(Enumerable.Range(start, poly.Count - 1).Select(i => new FacetSegment(i, i + 1)).ToList());
            }
        }
        public IDictionary<IEdge, FacetEdgeRendering> EdgeRendering { get; } = new Dictionary<IEdge, FacetEdgeRendering>();
        public IList<FacetVertex> Vertices { get; } = new List<FacetVertex>();
        public IList<int> Triangles { get; }
    }

    public class FacetRenderingResult
    {
        public FacetRenderingResult(IDictionary<IFace, IFaceRendering> faces) { FaceRendering = faces; }
        public IDictionary<IFace, IFaceRendering> FaceRendering { get; }
    }
}
