// Stand-in for the OblaLio host (kernel): a simple B-rep (bodies, faces, loops, fins, edges, vertices) with areas, volumes and tessellation. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Collections;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public struct ModelerKey
    {
        public ModelerKey(int value) { Value = value; }
        public int Value { get; }
    }

    public enum AttributeType { DisplayAlias, PName, EName }

    public interface IHasAttributes
    {
        string GetAttribute(AttributeType type);
        void SetAttribute(AttributeType type, string value);
    }

    public interface ITopology : IHasAttributes
    {
        ModelerKey Key { get; }
        bool IsDeleted { get; }
    }

    public interface IBody { ModelerKey Key { get; } }

    public interface IVertex : ITopology
    {
        Point3D Position { get; }
        ICollection<IEdge> Edges { get; }
        ICollection<IFace> Faces { get; }
    }

    public interface IEdge : ITopology
    {
        IBody Body { get; }
        ICollection<IFace> Faces { get; }
        ICurve Curve { get; }
        IVertex Start { get; }
        IVertex End { get; }
        Point3D StartVertexPoint { get; }
        Point3D EndVertexPoint { get; }
    }

    public interface IFin
    {
        bool IsReversed { get; }
        IEdge Edge { get; }
    }

    public interface ILoop : ITopology
    {
        IFace Face { get; }
        bool IsOuter { get; }
        IEnumerable<IFin> Fins { get; }
    }

    public interface IFace : ITopology
    {
        IBody Body { get; }
        ISurface Surface { get; }
        bool IsReversed { get; }
        ICollection<IEdge> Edges { get; }
        IEnumerable<ILoop> Loops { get; }
        IFace GetAdjacentFace(IEdge edge);
        ISolidBody ConvertToSpline();
    }

    // base of every topological entity: key, deletion flag and string attributes
    public abstract class TopologyBase : ITopology
    {
        static int nextKey;
        readonly Dictionary<AttributeType, string> attributes = new Dictionary<AttributeType, string>();
        protected TopologyBase() { Key = new ModelerKey(++nextKey); }
        public ModelerKey Key { get; }
        public bool IsDeleted { get; internal set; }
        public string GetAttribute(AttributeType type) { string v; return attributes.TryGetValue(type, out v) ? v : null; }
        public void SetAttribute(AttributeType type, string value) { if (value == null) attributes.Remove(type); else attributes[type] = value; }
        internal void CopyAttributes(TopologyBase other) { foreach (var kv in other.attributes) attributes[kv.Key] = kv.Value; }
    }

    public class ModelerVertex : TopologyBase, IVertex
    {
        internal ModelerVertex(ModelerBody body, Point3D p) { Owner = body; Position = p; }
        internal ModelerBody Owner;
        public Point3D Position { get; internal set; }
        public ICollection<IEdge> Edges { get { return Owner.EdgeList.Where(e => e.StartVertex == this || e.EndVertex == this).Cast<IEdge>().ToList(); } }
        public ICollection<IFace> Faces { get { return Owner.EdgeList.Where(e => e.StartVertex == this || e.EndVertex == this).SelectMany(e => e.FaceList).Distinct().Cast<IFace>().ToList(); } }
    }

    public class ModelerEdge : TopologyBase, IEdge, ITrimmedCurve
    {
        internal ModelerEdge(ModelerBody body, ITrimmedCurve geometry, ModelerVertex start, ModelerVertex end) { Owner = body; Geometry = geometry; StartVertex = start; EndVertex = end; }
        internal ModelerBody Owner;
        internal ModelerVertex StartVertex, EndVertex;
        internal readonly List<ModelerFin> Fins = new List<ModelerFin>();
        public ITrimmedCurve Geometry { get; internal set; }
        public IBody Body { get { return Owner; } }
        internal IEnumerable<ModelerFace> FaceList { get { return Fins.Select(f => f.Loop.FaceObject).Distinct(); } }
        public ICollection<IFace> Faces { get { return FaceList.Cast<IFace>().ToList(); } }
        public ICurve Curve { get { return Geometry.Curve; } }
        public Interval Interval { get { return Geometry.Interval; } }
        public bool IsReversed { get { return Geometry.IsReversed; } }
        public double Length { get { return Geometry.Length; } }
        public bool IsGeometry<T>() where T : class { return Geometry.Curve is T; }
        public ICurve CurveCreateTransformedCopy(Matrix trans) { return Geometry.CurveCreateTransformedCopy(trans); }
        public IEnumerable<ITrimmedCurve> SubCurves { get { yield return this; } }
        public Point3D StartPoint { get { return Geometry.StartPoint; } }
        public Point3D EndPoint { get { return Geometry.EndPoint; } }
        public Box GetBoundingBox(Matrix trans) { return Geometry.GetBoundingBox(trans); }
        public IVertex Start { get { return StartVertex; } }
        public IVertex End { get { return EndVertex; } }
        public Point3D StartVertexPoint { get { return StartVertex.Position; } }
        public Point3D EndVertexPoint { get { return EndVertex.Position; } }
        public bool IsLaminar { get { return Fins.Count == 1; } }
        internal List<Point3D> Polyline(double deviation, double angle) { return GeoMath.Polyline(Geometry, deviation, angle); }
    }

    public class ModelerFin : IFin
    {
        internal ModelerFin(ModelerLoop loop, ModelerEdge edge, bool reversed) { Loop = loop; EdgeObject = edge; IsReversed = reversed; }
        internal ModelerLoop Loop;
        internal ModelerEdge EdgeObject;
        public bool IsReversed { get; internal set; }
        public IEdge Edge { get { return EdgeObject; } }
        internal Point3D StartPoint { get { return IsReversed ? EdgeObject.EndPoint : EdgeObject.StartPoint; } }
        internal List<Point3D> Polyline(double deviation, double angle)
        {
            var p = EdgeObject.Polyline(deviation, angle);
            if (IsReversed) p.Reverse();
            return p;
        }
    }

    public class ModelerLoop : TopologyBase, ILoop
    {
        internal ModelerLoop(ModelerFace face, bool outer) { FaceObject = face; IsOuter = outer; }
        internal ModelerFace FaceObject;
        internal readonly List<ModelerFin> FinList = new List<ModelerFin>();
        public IFace Face { get { return FaceObject; } }
        public bool IsOuter { get; internal set; }
        public IEnumerable<IFin> Fins { get { return FinList; } }
        internal void Reverse()
        {
            FinList.Reverse();
            foreach (var f in FinList) f.IsReversed = !f.IsReversed;
        }
        // closed polyline of the loop (last point omitted)
        internal List<Point3D> Polygon(double deviation, double angle)
        {
            var pts = new List<Point3D>();
            foreach (var fin in FinList) { var p = fin.Polyline(deviation, angle); p.RemoveAt(p.Count - 1); pts.AddRange(p); }
            return pts;
        }
    }

    // A face: its surface (what the face's geometry is), a parameter domain over the unit square when the face has one
    // (swept, ruled and patch faces), or else a planar region bounded by its loops; Sense tells whether the outward normal
    // follows the domain (or the plane's) normal.
    public class ModelerFace : TopologyBase, IFace
    {
        internal ModelerFace(ModelerBody body, ISurface surface, ISurface domain, bool sense)
        {
            Owner = body; Surface = surface; Domain = domain; Sense = sense;
        }
        internal ModelerBody Owner;
        internal readonly List<ModelerLoop> LoopList = new List<ModelerLoop>();
        public ISurface Surface { get; internal set; }
        internal ISurface Domain;
        internal bool Sense;
        public IBody Body { get { return Owner; } }
        public IEnumerable<ILoop> Loops { get { return LoopList; } }
        internal IEnumerable<ModelerEdge> EdgeObjects { get { return LoopList.SelectMany(l => l.FinList).Select(f => f.EdgeObject).Distinct(); } }
        public ICollection<IEdge> Edges { get { return EdgeObjects.Cast<IEdge>().ToList(); } }
        public IPlane Plane { get { return Surface as IPlane; } }
        internal bool IsRegion { get { return Domain == null; } }

        public IFace GetAdjacentFace(IEdge edge)
        {
            var e = edge as ModelerEdge;
            return e == null ? null : e.FaceList.FirstOrDefault(f => f != this);
        }

        // outward normal at a point of the face
        public Direction NormalAt(Point3D p)
        {
            if (IsRegion) return Sense ? Plane.DirZ : -Plane.DirZ;
            ParamUV st = Domain.Project(p);
            Direction n = Domain.Normal(st.U, st.V);
            return Sense ? n : -n;
        }

        public bool IsReversed
        {
            get
            {
                Point3D p = SamplePoint;
                ParamUV uv = Surface.Project(p);
                return Direction.Dot(NormalAt(p), Surface.Normal(uv.U, uv.V)) < 0;
            }
        }

        internal Point3D SamplePoint
        {
            get
            {
                if (!IsRegion) return Domain.Evaluate(0.5, 0.5);
                var tri = Tessellate(1e-3, 0.5);
                return tri.Triangles.Count > 0 ? Point3D.Lerp(Point3D.Lerp(tri.Points[tri.Triangles[0]], tri.Points[tri.Triangles[1]], 0.5), tri.Points[tri.Triangles[2]], 1.0 / 3) : Plane.Origin;
            }
        }

        public double Area
        {
            get
            {
                if (IsRegion) return Math.Abs(LoopList.Sum(l => SignedArea(l.Polygon(1e-6, 0.02), Plane.DirZ)));
                return GeoMath.Integrate2((s, t) => Vector.Cross(Domain.DerivU(s, t), Domain.DerivV(s, t)).Magnitude, new Interval(0, 1), new Interval(0, 1), 12, 12);
            }
        }

        // integral of (p . n) dA over the face, with the outward normal
        public double Flux
        {
            get
            {
                if (IsRegion)
                {
                    Direction n = NormalAt(Plane.Origin);
                    return Vector.Dot(Plane.Origin.Vector, n.UnitVector) * Area;
                }
                double f = GeoMath.Integrate2((s, t) => Vector.Dot(Domain.Evaluate(s, t).Vector, Vector.Cross(Domain.DerivU(s, t), Domain.DerivV(s, t))), new Interval(0, 1), new Interval(0, 1), 12, 12);
                return Sense ? f : -f;
            }
        }

        public static double SignedArea(IList<Point3D> polygon, Direction normal)
        {
            Vector sum = Vector.Zero;
            for (int i = 0; i < polygon.Count; i++) sum = sum + Vector.Cross(polygon[i].Vector, polygon[(i + 1) % polygon.Count].Vector);
            return Vector.Dot(sum, normal.UnitVector) / 2;
        }

        // outer loop counter-clockwise and holes clockwise about the outward normal
        internal void OrientLoops()
        {
            if (!IsRegion) return;
            Direction n = NormalAt(Plane.Origin);
            foreach (var loop in LoopList)
            {
                double a = SignedArea(loop.Polygon(1e-5, 0.1), n);
                if ((a > 0) != loop.IsOuter) loop.Reverse();
            }
        }

        internal void Flip()
        {
            Sense = !Sense;
            foreach (var loop in LoopList) loop.Reverse();
        }

        public bool Contains(Point3D p, double tol)
        {
            if (IsRegion)
            {
                if (Math.Abs(Plane.SignedDistance(p)) > tol) return false;
                int crossings = 0;
                foreach (var loop in LoopList)
                {
                    var poly = loop.Polygon(1e-6, 0.02);
                    if (IsOnPolygon(poly, p, tol)) return true; // the boundary belongs to the face
                    crossings += Crossings(poly, p);
                }
                return crossings % 2 == 1;
            }
            ParamUV st = Domain.Project(p);
            return st.U > -1e-7 && st.U < 1 + 1e-7 && st.V > -1e-7 && st.V < 1 + 1e-7 && (Domain.Evaluate(st.U, st.V) - p).Magnitude <= tol;
        }

        static bool IsOnPolygon(IList<Point3D> poly, Point3D p, double tol)
        {
            for (int i = 0; i < poly.Count; i++)
            {
                Point3D a = poly[i];
                Vector ab = poly[(i + 1) % poly.Count] - a;
                double t = Math.Max(0, Math.Min(1, Vector.Dot(p - a, ab) / Vector.Dot(ab, ab)));
                if ((a + ab * t - p).Magnitude <= tol) return true;
            }
            return false;
        }

        int Crossings(IList<Point3D> poly, Point3D p)
        {
            Vector q = Plane.Frame.ToLocal(p);
            int c = 0;
            for (int i = 0; i < poly.Count; i++)
            {
                Vector a = Plane.Frame.ToLocal(poly[i]), b = Plane.Frame.ToLocal(poly[(i + 1) % poly.Count]);
                if ((a.Y > q.Y) != (b.Y > q.Y) && q.X < a.X + (q.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y)) c++;
            }
            return c;
        }

        public Tessellation Tessellate(double deviation, double angle)
        {
            return IsRegion ? Tessellation.OfRegion(this, deviation, angle) : Tessellation.OfDomain(this, deviation, angle);
        }

        public ISolidBody ConvertToSpline()
        {
            var body = Owner.CopyFaces(new[] { this }, null, null);
            foreach (var f in body.FaceList) f.Surface = f.IsRegion ? (ISurface)new PlaneSurface(f.Plane.Frame) : Tessellation.SplineOf(f.Domain, 8);
            return body;
        }
    }

    // Triangles of a face (points, outward normals, index triples).
    public class Tessellation
    {
        public readonly List<Point3D> Points = new List<Point3D>();
        public readonly List<Direction> Normals = new List<Direction>();
        public readonly List<int> Triangles = new List<int>();

        internal static SplineSurface SplineOf(ISurface domain, int n)
        {
            var p = new Point3D[n + 1, n + 1];
            for (int i = 0; i <= n; i++) for (int j = 0; j <= n; j++) p[i, j] = domain.Evaluate((double)i / n, (double)j / n);
            return new SplineSurface(p);
        }

        internal static Tessellation OfDomain(ModelerFace face, double deviation, double angle)
        {
            var t = new Tessellation();
            ISurface d = face.Domain;
            int ns = Math.Max(GeoMath.Segments(s => d.Evaluate(s, 0.5), new Interval(0, 1), deviation, angle),
                Math.Max(GeoMath.Segments(s => d.Evaluate(s, 0), new Interval(0, 1), deviation, angle), GeoMath.Segments(s => d.Evaluate(s, 1), new Interval(0, 1), deviation, angle)));
            int nt = Math.Max(GeoMath.Segments(s => d.Evaluate(0.5, s), new Interval(0, 1), deviation, angle),
                Math.Max(GeoMath.Segments(s => d.Evaluate(0, s), new Interval(0, 1), deviation, angle), GeoMath.Segments(s => d.Evaluate(1, s), new Interval(0, 1), deviation, angle)));
            for (int j = 0; j <= nt; j++)
                for (int i = 0; i <= ns; i++)
                {
                    double s = (double)i / ns, u = (double)j / nt;
                    t.Points.Add(d.Evaluate(s, u));
                    Direction n = d.Normal(Math.Min(Math.Max(s, 1e-6), 1 - 1e-6), Math.Min(Math.Max(u, 1e-6), 1 - 1e-6));
                    t.Normals.Add(face.Sense ? n : -n);
                }
            for (int j = 0; j < nt; j++)
                for (int i = 0; i < ns; i++)
                {
                    int a = j * (ns + 1) + i, b = a + 1, c = a + ns + 1, e = c + 1;
                    if (face.Sense) t.Triangles.AddRange(new[] { a, b, e, a, e, c }); else t.Triangles.AddRange(new[] { a, e, b, a, c, e });
                }
            return t;
        }

        // ear clipping of the region's polygon, the holes joined to the outer loop by bridges
        internal static Tessellation OfRegion(ModelerFace face, double deviation, double angle)
        {
            var t = new Tessellation();
            Frame fr = face.Plane.Frame;
            Direction n = face.NormalAt(fr.Origin);
            var outer = face.LoopList.Where(l => l.IsOuter).Select(l => l.Polygon(deviation, angle)).FirstOrDefault();
            if (outer == null || outer.Count < 3) return t;
            if (ModelerFace.SignedArea(outer, n) < 0) outer.Reverse();
            var poly = new List<Point3D>(outer);
            foreach (var hole in face.LoopList.Where(l => !l.IsOuter).Select(l => l.Polygon(deviation, angle)).Where(h => h.Count >= 3).OrderByDescending(h => h.Max(p => Vector.Dot(p.Vector, fr.DirX.UnitVector))))
            {
                if (ModelerFace.SignedArea(hole, n) > 0) hole.Reverse();
                int hi = Enumerable.Range(0, hole.Count).OrderByDescending(i => Vector.Dot(hole[i].Vector, fr.DirX.UnitVector)).First();
                int pi = Enumerable.Range(0, poly.Count).Where(i => Vector.Dot(poly[i] - hole[hi], fr.DirX.UnitVector) >= -1e-12)
                    .OrderBy(i => (poly[i] - hole[hi]).Magnitude).DefaultIfEmpty(0).First();
                var bridged = new List<Point3D>();
                bridged.AddRange(poly.Take(pi + 1));
                for (int k = 0; k <= hole.Count; k++) bridged.Add(hole[(hi + k) % hole.Count]);
                bridged.AddRange(poly.Skip(pi));
                poly = bridged;
            }
            t.Points.AddRange(poly);
            t.Normals.AddRange(poly.Select(p => n));
            var idx = Enumerable.Range(0, poly.Count).ToList();
            Func<int, Vector> loc = i => fr.ToLocal(poly[i]);
            int guard = 0;
            while (idx.Count > 3 && guard++ < 100000)
            {
                bool clipped = false;
                for (int k = 0; k < idx.Count && !clipped; k++)
                {
                    int ia = idx[(k + idx.Count - 1) % idx.Count], ib = idx[k], ic = idx[(k + 1) % idx.Count];
                    Vector a = loc(ia), b = loc(ib), c = loc(ic);
                    double cross = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
                    if (Direction.Dot(n, fr.DirZ) < 0) cross = -cross;
                    if (cross <= 1e-18) continue;
                    bool inside = false;
                    foreach (int j in idx)
                    {
                        if (j == ia || j == ib || j == ic) continue;
                        Vector p = loc(j);
                        if ((p - a).Magnitude < 1e-12 || (p - b).Magnitude < 1e-12 || (p - c).Magnitude < 1e-12) continue;
                        if (InTriangle(p, a, b, c, Direction.Dot(n, fr.DirZ) < 0)) { inside = true; break; }
                    }
                    if (inside) continue;
                    t.Triangles.AddRange(new[] { ia, ib, ic });
                    idx.RemoveAt(k);
                    clipped = true;
                }
                if (!clipped) { t.Triangles.AddRange(new[] { idx[0], idx[1], idx[2] }); idx.RemoveAt(1); }
            }
            if (idx.Count == 3) t.Triangles.AddRange(idx);
            return t;
        }

        static bool InTriangle(Vector p, Vector a, Vector b, Vector c, bool flip)
        {
            Func<Vector, Vector, Vector, double> side = (u, v, w) => (v.X - u.X) * (w.Y - u.Y) - (v.Y - u.Y) * (w.X - u.X);
            double s1 = side(a, b, p), s2 = side(b, c, p), s3 = side(c, a, p);
            if (flip) { s1 = -s1; s2 = -s2; s3 = -s3; }
            return s1 >= 0 && s2 >= 0 && s3 >= 0;
        }

        // hit of a ray with the triangles: parameter along the ray, or null
        public double? Hit(Point3D origin, Vector dir)
        {
            double? best = null;
            for (int i = 0; i < Triangles.Count; i += 3)
            {
                Point3D a = Points[Triangles[i]], b = Points[Triangles[i + 1]], c = Points[Triangles[i + 2]];
                Vector e1 = b - a, e2 = c - a, p = Vector.Cross(dir, e2);
                double det = Vector.Dot(e1, p);
                if (Math.Abs(det) < 1e-18) continue;
                Vector s = origin - a;
                double u = Vector.Dot(s, p) / det;
                if (u < -1e-9 || u > 1 + 1e-9) continue;
                Vector q = Vector.Cross(s, e1);
                double v = Vector.Dot(dir, q) / det;
                if (v < -1e-9 || u + v > 1 + 1e-9) continue;
                double t = Vector.Dot(e2, q) / det;
                if (t > 1e-9 && (best == null || t < best)) best = t;
            }
            return best;
        }
    }
}
