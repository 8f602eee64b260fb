// Stand-in for the OblaLio host (kernel): body constructions (sheets, planar regions, imprint, sweep/extrude, loft, patches, wires). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Collections;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    // a point carried along by a motion (rail of a general sweep), parameter 0..1
    public class MotionCurve : CurveBase
    {
        public MotionCurve(SweepMotion motion, Point3D point) { Motion = motion; Point = point; }
        public SweepMotion Motion { get; }
        public Point3D Point { get; }
        public override Interval? Domain { get { return new Interval(0, 1); } }
        public override Point3D Evaluate(double t) { return Motion.At(t) * Point; }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new MotionCurve(Motion.Transformed(trans), trans * Point); }
    }

    // a surface reparameterised over the unit square
    public class RectPatch : SurfaceBase
    {
        public RectPatch(ISurface surface, Interval u, Interval v) { Base = surface; U = u; V = v; }
        public ISurface Base { get; }
        public Interval U { get; }
        public Interval V { get; }
        public override Point3D Evaluate(double s, double t) { return Base.Evaluate(U.Lerp(s), V.Lerp(t)); }
        public override ISurface CreateTransformedCopy(Matrix trans) { return new RectPatch(Base.CreateTransformedCopy(trans), U, V); }
    }

    public static class Construction
    {
        public const double Tol = 1e-7;

        public static ITrimmedCurve Reversed(ITrimmedCurve c) { return new TrimmedCurve(c.Curve, c.Interval, !c.IsReversed); }
        public static ITrimmedCurve Transformed(ITrimmedCurve c, Matrix m) { return new TrimmedCurve(c.CurveCreateTransformedCopy(m), c.Interval, c.IsReversed); }
        static ITrimmedCurve Oriented(ITrimmedCurve c, bool reversed) { return reversed ? Reversed(c) : c; }
        static KeyValuePair<ModelerEdge, bool> Fin(ModelerEdge e, bool reversed) { return new KeyValuePair<ModelerEdge, bool>(e, reversed); }

        // chains curves end to end; closed chains go to the result, open ones to 'open'; each element tells whether the curve runs reversed
        public static List<List<KeyValuePair<ITrimmedCurve, bool>>> Chain(IEnumerable<ITrimmedCurve> curves, double tol, List<List<KeyValuePair<ITrimmedCurve, bool>>> open = null)
        {
            var left = curves.ToList();
            var closed = new List<List<KeyValuePair<ITrimmedCurve, bool>>>();
            while (left.Count > 0)
            {
                var chain = new List<KeyValuePair<ITrimmedCurve, bool>> { new KeyValuePair<ITrimmedCurve, bool>(left[0], false) };
                left.RemoveAt(0);
                Point3D start = chain[0].Key.StartPoint, end = chain[0].Key.EndPoint;
                while (!end.IsInVicinity(start, tol) || chain.Count == 0)
                {
                    int i = left.FindIndex(c => c.StartPoint.IsInVicinity(end, tol) || c.EndPoint.IsInVicinity(end, tol));
                    if (i < 0) break;
                    bool rev = !left[i].StartPoint.IsInVicinity(end, tol);
                    chain.Add(new KeyValuePair<ITrimmedCurve, bool>(left[i], rev));
                    end = rev ? left[i].StartPoint : left[i].EndPoint;
                    left.RemoveAt(i);
                }
                if (end.IsInVicinity(start, tol)) closed.Add(chain); else if (open != null) open.Add(chain);
            }
            return closed;
        }

        static List<Point3D> Polygon(List<KeyValuePair<ITrimmedCurve, bool>> loop)
        {
            var pts = new List<Point3D>();
            foreach (var c in loop) { var p = GeoMath.Polyline(Oriented(c.Key, c.Value), 1e-6, 0.05); p.RemoveAt(p.Count - 1); pts.AddRange(p); }
            return pts;
        }

        static bool Inside(IList<Point3D> poly, Point3D p, Frame fr)
        {
            Vector q = fr.ToLocal(p);
            bool inside = false;
            for (int i = 0; i < poly.Count; i++)
            {
                Vector a = fr.ToLocal(poly[i]), b = fr.ToLocal(poly[(i + 1) % poly.Count]);
                if ((a.Y > q.Y) != (b.Y > q.Y) && q.X < a.X + (q.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y)) inside = !inside;
            }
            return inside;
        }

        // best-fit plane through points (Newell normal), or null when they are not coplanar
        public static PlaneSurface FitPlane(IList<Point3D> pts, double tol)
        {
            if (pts.Count < 3) return null;
            Vector n = Vector.Zero, c = Vector.Zero;
            for (int i = 0; i < pts.Count; i++) { n = n + Vector.Cross(pts[i].Vector, pts[(i + 1) % pts.Count].Vector); c = c + pts[i].Vector; }
            if (n.Magnitude < 1e-14) return null;
            Point3D o = Point3D.Origin + c / pts.Count;
            var plane = new PlaneSurface(Frame.FromZ(o, n.Direction));
            return pts.All(p => Math.Abs(plane.SignedDistance(p)) <= tol) ? plane : null;
        }

        public static ModelerBody Sheet(IPlane plane, BoxUV box)
        {
            var body = new ModelerBody();
            var corners = new[] { plane.Evaluate(box.IntervalU.Start, box.IntervalV.Start), plane.Evaluate(box.IntervalU.End, box.IntervalV.Start), plane.Evaluate(box.IntervalU.End, box.IntervalV.End), plane.Evaluate(box.IntervalU.Start, box.IntervalV.End) };
            var edges = Enumerable.Range(0, 4).Select(i => body.AddEdge(new LineSegment(corners[i], corners[(i + 1) % 4]), Tol)).ToList();
            var face = body.AddFace(plane, null, true);
            body.AddLoop(face, true, edges.Select(e => Fin(e, false)));
            face.OrientLoops();
            return body;
        }

        // faces of the regions bounded by closed loops of curves lying in a plane; with allRegions the holes become faces too
        public static ModelerBody Regions(IPlane plane, IEnumerable<ITrimmedCurve> curves, Action<ITrimmedCurve, ModelerEdge> record, bool allRegions = false)
        {
            var body = new ModelerBody();
            var loops = Chain(curves, 1e-6);
            var edgeOf = new Dictionary<ITrimmedCurve, ModelerEdge>();
            foreach (var c in loops.SelectMany(l => l).Select(e => e.Key))
            {
                var e = body.AddEdge(c, 1e-6);
                edgeOf[c] = e;
                if (record != null) record(c, e);
            }
            var polys = loops.Select(Polygon).ToList();
            var areas = polys.Select(p => Math.Abs(ModelerFace.SignedArea(p, plane.DirZ))).ToList();
            int n = loops.Count;
            var parent = new int[n];
            var depth = new int[n];
            for (int i = 0; i < n; i++)
            {
                parent[i] = -1;
                Point3D probe = polys[i][0];
                for (int j = 0; j < n; j++)
                    if (j != i && areas[j] > areas[i] && Inside(polys[j], probe, plane.Frame))
                    {
                        depth[i]++;
                        if (parent[i] < 0 || areas[j] < areas[parent[i]]) parent[i] = j;
                    }
            }
            for (int i = 0; i < n; i++)
            {
                if (depth[i] % 2 == 1 && !allRegions) continue;
                var face = body.AddFace(plane, null, true);
                body.AddLoop(face, true, loops[i].Select(c => Fin(edgeOf[c.Key], c.Value)));
                for (int j = 0; j < n; j++)
                    if (parent[j] == i) body.AddLoop(face, false, loops[j].Select(c => Fin(edgeOf[c.Key], c.Value)));
                face.OrientLoops();
            }
            return body;
        }

        // splits a planar face along each closed loop of curves lying inside it
        public static bool ImprintOnFace(ModelerFace face, IList<ITrimmedCurve> curves, IMultiValueDictionary<ITrimmedCurve, IEdge> records)
        {
            if (!face.IsRegion) return false;
            var body = face.Owner;
            bool any = false;
            var inPlane = OpenImprints.With(face, curves.Where(c => GeoMath.Polyline(c, 1e-5, 0.2).All(p => Math.Abs(face.Plane.SignedDistance(p)) < 1e-6)).ToList());
            foreach (var loop in Chain(inPlane, 1e-6))
            {
                var first = loop[0].Key;
                Point3D mid = RuledSurface.At(first, 0.5);
                if (body.EdgeList.Any(e => e.StartPoint.IsInVicinity(first.StartPoint, 1e-7) && e.EndPoint.IsInVicinity(first.EndPoint, 1e-7) && RuledSurface.At(e.Geometry, 0.5).IsInVicinity(mid, 1e-7))) continue;
                if (!loop.All(c => face.Contains(RuledSurface.At(c.Key, 0.5), 1e-6))) continue;
                var poly = Polygon(loop);
                var edges = new List<KeyValuePair<ModelerEdge, bool>>();
                foreach (var c in loop)
                {
                    var e = body.AddEdge(c.Key, 1e-6);
                    if (records != null) records.Add(c.Key, e);
                    edges.Add(Fin(e, c.Value));
                }
                var inner = body.AddFace(face.Surface, null, face.Sense);
                inner.CopyAttributes(face);
                foreach (var hole in face.LoopList.Where(l => !l.IsOuter && Inside(poly, l.FinList[0].EdgeObject.StartPoint, face.Plane.Frame)).ToList())
                {
                    face.LoopList.Remove(hole);
                    hole.FaceObject = inner;
                    inner.LoopList.Add(hole);
                }
                body.AddLoop(inner, true, edges);
                body.AddLoop(face, false, edges);
                inner.OrientLoops();
                face.OrientLoops();
                any = true;
            }
            return any;
        }

        public static ModelerBody Wire(ITrimmedCurve curve)
        {
            var body = new ModelerBody();
            body.AddEdge(curve, Tol);
            return body;
        }

        static SweepMotion MotionOf(ITrimmedCurve c)
        {
            if (c.Curve is ILine) return new TranslationMotion(c.EndPoint - c.StartPoint);
            var circle = c.Curve as ICircle;
            if (circle != null) return new RotationMotion(circle.Frame.Origin, c.IsReversed ? -circle.Frame.DirZ : circle.Frame.DirZ, c.Interval.Span);
            return new PathMotion(c);
        }

        static ITrimmedCurve Rail(SweepMotion m, Point3D p)
        {
            var t = m as TranslationMotion;
            if (t != null) return t.Offset.Magnitude < Tol ? null : new LineSegment(p, p + t.Offset);
            var r = m as RotationMotion;
            if (r != null)
            {
                Point3D foot = r.Origin + r.Axis.UnitVector * Vector.Dot(p - r.Origin, r.Axis.UnitVector);
                double radius = (p - foot).Magnitude;
                if (radius < Tol) return null;
                Direction x = (p - foot).Direction;
                return new TrimmedCurve(new CircleCurve(new Frame(foot, x, Direction.Cross(r.Axis, x)), radius), new Interval(0, r.Angle));
            }
            return new TrimmedCurve(new MotionCurve(m, p), new Interval(0, 1));
        }

        // the analytic surface a profile curve sweeps under a motion, or null when it is a general swept surface
        static ISurface Recognize(ITrimmedCurve prof, SweepMotion m)
        {
            var t = m as TranslationMotion;
            var line = prof.Curve as ILine;
            var circle = prof.Curve as ICircle;
            if (t != null)
            {
                Direction d = t.Offset.Direction;
                if (line != null)
                {
                    Vector n = Vector.Cross(line.Direction.UnitVector, d.UnitVector);
                    return n.Magnitude < 1e-9 ? null : new PlaneSurface(new Frame(prof.StartPoint, line.Direction, Direction.Cross(n.Direction, line.Direction)));
                }
                if (circle != null && circle.Frame.DirZ.IsParallel(d))
                    return new CylinderSurface(new Frame(circle.Frame.Origin, circle.Frame.DirX, Direction.Cross(d, circle.Frame.DirX)), circle.Radius);
                return null;
            }
            var r = m as RotationMotion;
            if (r == null) return null;
            Vector a = r.Axis.UnitVector;
            Func<Point3D, Point3D> foot = p => r.Origin + a * Vector.Dot(p - r.Origin, a);
            if (line != null)
            {
                Point3D p0 = prof.StartPoint, p1 = prof.EndPoint;
                if (Math.Abs(Vector.Dot(p0 - r.Origin, Vector.Cross(a, line.Direction.UnitVector))) > 1e-9) return null;
                Point3D far = (p0 - foot(p0)).Magnitude > (p1 - foot(p1)).Magnitude ? p0 : p1;
                if ((far - foot(far)).Magnitude < Tol) return null;
                Direction x = (far - foot(far)).Direction;
                var frame = new Frame(foot(far), x, Direction.Cross(r.Axis, x));
                double axial = Vector.Dot(line.Direction.UnitVector, a);
                if (Math.Abs(axial) > 1 - 1e-12) return new CylinderSurface(frame, (far - foot(far)).Magnitude);
                if (Math.Abs(axial) < 1e-12) return new PlaneSurface(new Frame(foot(far), x, Direction.Cross(r.Axis, x)));
                Vector dir = axial > 0 ? line.Direction.UnitVector : -line.Direction.UnitVector;
                return new ConeSurface(frame, (far - foot(far)).Magnitude, Math.Atan2(Vector.Dot(dir, x.UnitVector), Vector.Dot(dir, a)));
            }
            if (circle != null && Math.Abs(Direction.Dot(circle.Frame.DirZ, r.Axis)) < 1e-9 && Math.Abs(Vector.Dot(r.Origin - circle.Frame.Origin, circle.Frame.DirZ.UnitVector)) < 1e-9)
            {
                Point3D c = circle.Frame.Origin, f = foot(c);
                if ((c - f).Magnitude < Tol) return new SphereSurface(Frame.FromZ(f, r.Axis), circle.Radius);
                Direction x = (c - f).Direction;
                return new TorusSurface(new Frame(f, x, Direction.Cross(r.Axis, x)), (c - f).Magnitude, circle.Radius);
            }
            return null;
        }

        // sweeps a section (a planar sheet, or a wire of chained edges) along a chain of path curves
        public static ModelerBody Sweep(ModelerBody section, IList<ITrimmedCurve> path)
        {
            Point3D anchor = section.VertexList.Count > 0 ? section.VertexList[0].Position : Point3D.Origin;
            var chains = Chain(path, 1e-6);
            var open = new List<List<KeyValuePair<ITrimmedCurve, bool>>>();
            Chain(path, 1e-6, open);
            var chain = (chains.Count > 0 ? chains[0] : open.OrderByDescending(c => c.Count).First()).Select(c => Oriented(c.Key, c.Value)).ToList();
            if (chains.Count == 0)
            {
                double ds = section.FaceList.Count > 0 ? Math.Abs(section.FaceList[0].Plane.SignedDistance(chain[0].StartPoint)) : (chain[0].StartPoint - anchor).Magnitude;
                double de = section.FaceList.Count > 0 ? Math.Abs(section.FaceList[0].Plane.SignedDistance(chain.Last().EndPoint)) : (chain.Last().EndPoint - anchor).Magnitude;
                if (de < ds - 1e-9) { chain.Reverse(); chain = chain.Select(Reversed).ToList(); }
            }
            var body = new ModelerBody();
            var v0 = section.VertexList.ToDictionary(v => v, v => body.AddVertex(v.Position));
            var e0 = section.EdgeList.ToDictionary(e => e, e => body.AddEdge(e.Geometry, v0[e.StartVertex], v0[e.EndVertex]));
            var vk = v0;
            var ek = e0;
            Matrix total = Matrix.Identity;
            for (int k = 0; k < chain.Count; k++)
            {
                SweepMotion m = MotionOf(chain[k]);
                Matrix end = m.At(1);
                bool closes = k == chain.Count - 1 && (end * total).IsIdentity;
                var vn = closes ? v0 : vk.ToDictionary(kv => kv.Key, kv => body.AddVertex(end * kv.Value.Position));
                var en = closes ? e0 : ek.ToDictionary(kv => kv.Key, kv => body.AddEdge(Transformed(kv.Value.Geometry, end), vn[kv.Key.StartVertex], vn[kv.Key.EndVertex]));
                var rails = new Dictionary<ModelerVertex, ModelerEdge>();
                foreach (var kv in vk)
                {
                    // the vertex of a closed section edge alone sweeps no edge: the periodic face it bounds has no seam
                    var uses = section.EdgeList.Where(e => e.StartVertex == kv.Key || e.EndVertex == kv.Key).ToList();
                    var rail = uses.Count > 0 && uses.All(e => e.StartVertex == e.EndVertex) ? null : Rail(m, kv.Value.Position);
                    rails[kv.Key] = rail == null ? null : body.AddEdge(rail, kv.Value, vn[kv.Key]);
                }
                foreach (var kv in ek)
                {
                    var sfin = kv.Key.Fins.FirstOrDefault();
                    bool r = sfin != null && sfin.IsReversed;
                    var prof = Oriented(kv.Value.Geometry, r);
                    var domain = new SweptSurface(prof, m);
                    var face = body.AddFace(Recognize(prof, m) ?? domain, domain, true);
                    ModelerVertex ps = r ? kv.Key.EndVertex : kv.Key.StartVertex, pe = r ? kv.Key.StartVertex : kv.Key.EndVertex;
                    if (ps == pe && rails[ps] == null)
                    {
                        body.AddLoop(face, true, new[] { Fin(kv.Value, r) });
                        body.AddLoop(face, false, new[] { Fin(en[kv.Key], !r) });
                        continue;
                    }
                    var fins = new List<KeyValuePair<ModelerEdge, bool>> { Fin(kv.Value, r) };
                    if (rails[pe] != null) fins.Add(Fin(rails[pe], false));
                    fins.Add(Fin(en[kv.Key], !r));
                    if (rails[ps] != null) fins.Add(Fin(rails[ps], true));
                    body.AddLoop(face, true, fins);
                }
                total = end * total;
                vk = vn;
                ek = en;
                if (closes) break;
            }
            bool closed = (total).IsIdentity && chain.Count > 0 && chain[0].StartPoint.IsInVicinity(chain.Last().EndPoint, 1e-6);
            foreach (var f in section.FaceList)
            {
                var bottom = body.AddFace(f.Surface, null, f.Sense);
                foreach (var l in f.LoopList) body.AddLoop(bottom, l.IsOuter, l.FinList.Select(fin => Fin(e0[fin.EdgeObject], fin.IsReversed)));
                bottom.OrientLoops();
                if (closed) continue;
                var top = body.AddFace(f.Surface.CreateTransformedCopy(total), null, f.Sense);
                foreach (var l in f.LoopList) body.AddLoop(top, l.IsOuter, l.FinList.Select(fin => Fin(ek[fin.EdgeObject], fin.IsReversed)));
                top.OrientLoops();
            }
            body.Orient();
            return body;
        }

        // iso-parameter curve of a surface whose parameter is the varying surface parameter (analytic where possible)
        public static ICurve Iso(ISurface s, bool alongU, double f)
        {
            var pl = s as PlaneSurface;
            if (pl != null) return new LineCurve(alongU ? s.Evaluate(0, f) : s.Evaluate(f, 0), alongU ? pl.Frame.DirX : pl.Frame.DirY);
            var cy = s as CylinderSurface;
            if (cy != null) return alongU ? (ICurve)new CircleCurve(new Frame(cy.Frame.At(0, 0, f), cy.Frame.DirX, cy.Frame.DirY), cy.Radius) : new LineCurve(s.Evaluate(f, 0), cy.Frame.DirZ);
            var sp = s as SphereSurface;
            if (sp != null)
            {
                if (alongU) return new CircleCurve(new Frame(sp.Frame.At(0, 0, sp.Radius * Math.Sin(f)), sp.Frame.DirX, sp.Frame.DirY), sp.Radius * Math.Cos(f));
                Direction x = (sp.Evaluate(f, 0) - sp.Frame.Origin).Direction;
                return new CircleCurve(new Frame(sp.Frame.Origin, x, sp.Frame.DirZ), sp.Radius);
            }
            var to = s as TorusSurface;
            if (to != null)
            {
                if (alongU) return new CircleCurve(new Frame(to.Frame.At(0, 0, to.MinorRadius * Math.Sin(f)), to.Frame.DirX, to.Frame.DirY), to.MajorRadius + to.MinorRadius * Math.Cos(f));
                Direction x = (to.Frame.At(Math.Cos(f), Math.Sin(f), 0) - to.Frame.Origin).Direction;
                return new CircleCurve(new Frame(to.Frame.Origin + x.UnitVector * to.MajorRadius, x, to.Frame.DirZ), to.MinorRadius);
            }
            var co = s as ConeSurface;
            if (co != null && alongU) return new CircleCurve(new Frame(co.Frame.At(0, 0, f * Math.Cos(co.HalfAngle)), co.Frame.DirX, co.Frame.DirY), co.Radius + f * Math.Sin(co.HalfAngle));
            if (co != null) return new LineCurve(co.Evaluate(f, 0), (co.Evaluate(f, 1) - co.Evaluate(f, 0)).Direction);
            return new SurfaceIsoCurve(s, alongU, f);
        }

        // sheet body of a surface patch; full periodic ranges share a seam edge, degenerate sides become vertices
        public static ModelerBody Patch(ISurface s, double u0, double u1, double v0, double v1)
        {
            var plane = s as IPlane;
            if (plane != null) return Sheet(plane, new BoxUV(new ParamUV(u0, v0), new ParamUV(u1, v1)));
            var body = new ModelerBody();
            var face = body.AddFace(s, new RectPatch(s, new Interval(u0, u1), new Interval(v0, v1)), true);
            bool seamU = s.ParameterizationU.IsPeriodic && Math.Abs(Math.Abs(u1 - u0) - 2 * Math.PI) < 1e-9;
            bool seamV = s.ParameterizationV.IsPeriodic && Math.Abs(Math.Abs(v1 - v0) - 2 * Math.PI) < 1e-9;
            Func<ITrimmedCurve, ModelerEdge> edge = c => c.Length < 1e-9 ? null : body.AddEdge(c, 1e-7);
            var bottom = edge(new TrimmedCurve(Iso(s, true, v0), new Interval(u0, u1)));
            var right = edge(new TrimmedCurve(Iso(s, false, u1), new Interval(v0, v1)));
            var top = seamV ? bottom : edge(new TrimmedCurve(Iso(s, true, v1), new Interval(u0, u1)));
            var left = seamU ? right : edge(new TrimmedCurve(Iso(s, false, u0), new Interval(v0, v1)));
            var fins = new List<KeyValuePair<ModelerEdge, bool>>();
            if (bottom != null) fins.Add(Fin(bottom, false));
            if (right != null) fins.Add(Fin(right, false));
            if (top != null) fins.Add(Fin(top, true));
            if (left != null) fins.Add(Fin(left, true));
            if (fins.Count > 0) body.AddLoop(face, true, fins);
            return body;
        }

        static ISurface RecognizeRuled(ITrimmedCurve a, ITrimmedCurve b)
        {
            if (a.Curve is ILine && b.Curve is ILine) return FitPlane(new[] { a.StartPoint, a.EndPoint, b.EndPoint, b.StartPoint }, 1e-7);
            var ca = a.Curve as ICircle;
            var cb = b.Curve as ICircle;
            if (ca == null || cb == null || !ca.Frame.DirZ.IsParallel(cb.Frame.DirZ)) return null;
            Vector axis = ca.Frame.DirZ.UnitVector, off = cb.Frame.Origin - ca.Frame.Origin;
            if (Vector.Cross(off, axis).Magnitude > 1e-7) return null;
            double h = Vector.Dot(off, axis);
            if (Math.Abs(h) < 1e-9) return null;
            var frame = new Frame(ca.Frame.Origin, ca.Frame.DirX, ca.Frame.DirY);
            if (Math.Abs(ca.Radius - cb.Radius) < 1e-9) return new CylinderSurface(frame, ca.Radius);
            return new ConeSurface(frame, ca.Radius, Math.Atan2(cb.Radius - ca.Radius, h));
        }

        // one ruled face between matched segments of consecutive profiles (or between whole profiles when their counts differ),
        // planar caps on closed planar end profiles; periodic closes the loft back onto the first profile
        public static ModelerBody Loft(IList<List<ITrimmedCurve>> profiles, bool periodic)
        {
            var body = new ModelerBody();
            var layers = profiles.Select(p => p.Select(c => body.AddEdge(c, 1e-7)).ToList()).ToList();
            int pairs = periodic ? profiles.Count : profiles.Count - 1;
            for (int i = 0; i < pairs; i++)
            {
                var A = profiles[i];
                var B = profiles[(i + 1) % profiles.Count];
                var EA = layers[i];
                var EB = layers[(i + 1) % profiles.Count];
                bool closedA = A[0].StartPoint.IsInVicinity(A.Last().EndPoint, 1e-7);
                Func<Point3D, Point3D, ModelerEdge> rail = (p, q) => (p - q).Magnitude < 1e-9 ? null : body.AddEdge(new LineSegment(p, q), 1e-7);
                if (A.Count == 1 && B.Count == 1 && closedA && B[0].StartPoint.IsInVicinity(B[0].EndPoint, 1e-7))
                {
                    // between two closed curves: a periodic face without seam
                    var domain = new RuledSurface(A[0], B[0]);
                    var face = body.AddFace(RecognizeRuled(A[0], B[0]) ?? domain, domain, true);
                    body.AddLoop(face, true, new[] { Fin(EA[0], false) });
                    body.AddLoop(face, false, new[] { Fin(EB[0], true) });
                }
                else if (A.Count == B.Count)
                {
                    var rails = Enumerable.Range(0, A.Count).Select(j => rail(A[j].StartPoint, B[j].StartPoint)).ToList();
                    rails.Add(closedA ? rails[0] : rail(A.Last().EndPoint, B.Last().EndPoint));
                    for (int j = 0; j < A.Count; j++)
                    {
                        var domain = new RuledSurface(A[j], B[j]);
                        var face = body.AddFace(RecognizeRuled(A[j], B[j]) ?? domain, domain, true);
                        var fins = new List<KeyValuePair<ModelerEdge, bool>> { Fin(EA[j], false) };
                        if (rails[j + 1] != null) fins.Add(Fin(rails[j + 1], false));
                        fins.Add(Fin(EB[j], true));
                        if (rails[j] != null) fins.Add(Fin(rails[j], true));
                        body.AddLoop(face, true, fins);
                    }
                }
                else
                {
                    var ca = new TrimmedCurve(new CompositeCurve(A), new Interval(0, A.Count));
                    var cb = new TrimmedCurve(new CompositeCurve(B), new Interval(0, B.Count));
                    var domain = new RuledSurface(ca, cb);
                    var face = body.AddFace(domain, domain, true);
                    var r0 = rail(A[0].StartPoint, B[0].StartPoint);
                    var r1 = closedA ? r0 : rail(A.Last().EndPoint, B.Last().EndPoint);
                    var fins = EA.Select(e => Fin(e, false)).ToList();
                    if (r1 != null) fins.Add(Fin(r1, false));
                    fins.AddRange(Enumerable.Reverse(EB).Select(e => Fin(e, true)));
                    if (r0 != null) fins.Add(Fin(r0, true));
                    body.AddLoop(face, true, fins);
                }
            }
            if (!periodic)
                foreach (int i in new[] { 0, profiles.Count - 1 })
                {
                    var p = profiles[i];
                    if (!p[0].StartPoint.IsInVicinity(p.Last().EndPoint, 1e-7)) continue;
                    var plane = FitPlane(Polygon(p.Select(c => new KeyValuePair<ITrimmedCurve, bool>(c, false)).ToList()), 1e-6);
                    if (plane == null) continue;
                    var cap = body.AddFace(plane, null, true);
                    body.AddLoop(cap, true, layers[i].Select(e => Fin(e, false)));
                    cap.OrientLoops();
                }
            body.Orient();
            return body;
        }
    }

    // a chain of trimmed curves as one curve, parameter i..i+1 along the i-th piece
    public class CompositeCurve : CurveBase
    {
        public CompositeCurve(IEnumerable<ITrimmedCurve> pieces) { Pieces = pieces.ToList(); }
        public IList<ITrimmedCurve> Pieces { get; }
        public override Interval? Domain { get { return new Interval(0, Pieces.Count); } }
        public override Point3D Evaluate(double t)
        {
            int i = Math.Max(0, Math.Min(Pieces.Count - 1, (int)Math.Floor(t)));
            return RuledSurface.At(Pieces[i], t - i);
        }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new CompositeCurve(Pieces.Select(p => Construction.Transformed(p, trans))); }
    }
}
