// Stand-in for the OblaLio host (kernel): body checks and measures (inspection, face intersections, closest points,
// moving planar faces, projecting curves onto faces). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public class BodyIntersectionResult : IBodyIntersectionResult
    {
        public BodyIntersectionResult(ITrimmedCurve intersection, ITopology target, ITopology tool) { Intersection = intersection; TargetContributor = target; ToolContributor = tool; }
        public ITrimmedCurve Intersection { get; }
        public ITopology TargetContributor { get; }
        public ITopology ToolContributor { get; }
    }

    // a curve carried along a direction onto a plane
    public class DirectionalProjectionCurve : CurveBase
    {
        public DirectionalProjectionCurve(ICurve baseCurve, IPlane plane, Direction direction) { Base = baseCurve; Plane = plane; Along = direction; }
        public ICurve Base { get; }
        public IPlane Plane { get; }
        public Direction Along { get; }
        public double Travel(double t) { return -Plane.SignedDistance(Base.Evaluate(t)) / Direction.Dot(Along, Plane.DirZ); }
        public override Interval? Domain { get { return Base.Domain; } }
        public override Point3D Evaluate(double t) { return Base.Evaluate(t) + Along.UnitVector * Travel(t); }
    }

    public static class BodyChecks
    {
        // slivers (faces or edges under the tolerances) and separate shells; at most MaxNumberOfIssues issues
        public static InspectResult Inspect(ModelerBody body, InspectOptions options)
        {
            var issues = new List<CheckMessage>();
            foreach (var f in body.FaceList.Where(f => f.Area < options.SliverFaceTolerance))
                issues.Add(new CheckMessage(new List<ITopology> { f }, CheckMessageType.Information, CheckMessageID.InfoSliverFace, "Sliver face.") { ScalarValue = f.Area });
            foreach (var e in body.EdgeList.Where(e => e.Length < options.SliverEdgeTolerance))
                issues.Add(new CheckMessage(new List<ITopology> { e }, CheckMessageType.Information, CheckMessageID.InfoSliverEdge, "Sliver edge.") { ScalarValue = e.Length });
            int shells = Shells(body);
            if (shells > 1) issues.Add(new CheckMessage(new List<ITopology> { body }, CheckMessageType.Warning, CheckMessageID.WarningMultipleShells, "The body has " + shells + " shells.") { ScalarValue = shells });
            var result = new InspectResult();
            foreach (var m in issues.Take(Math.Max(0, options.MaxNumberOfIssues))) result.AddIssue(m);
            return result;
        }

        // sets of faces connected through their edges
        static int Shells(ModelerBody body)
        {
            var seen = new HashSet<ModelerFace>();
            int shells = 0;
            foreach (var start in body.FaceList.Where(f => !seen.Contains(f)))
            {
                shells++;
                var todo = new Stack<ModelerFace>(new[] { start });
                while (todo.Count > 0)
                {
                    var f = todo.Pop();
                    if (!seen.Add(f)) continue;
                    foreach (var g in f.EdgeObjects.SelectMany(e => e.FaceList)) if (!seen.Contains(g)) todo.Push(g);
                }
            }
            return shells;
        }

        // the parameter runs of [t0, t1] where inside holds, with their ends refined
        static IEnumerable<Interval> Runs(Func<double, bool> inside, double t0, double t1, int samples)
        {
            double? open = null;
            double prev = t0;
            bool was = inside(t0);
            if (was) open = t0;
            for (int i = 1; i <= samples; i++)
            {
                double t = t0 + (t1 - t0) * i / samples;
                bool now = inside(t);
                if (now != was)
                {
                    double lo = prev, hi = t;
                    for (int k = 0; k < 50; k++) { double mid = (lo + hi) / 2; if (inside(mid) == was) lo = mid; else hi = mid; }
                    if (now) open = hi; else { yield return new Interval(open.Value, lo); open = null; }
                }
                prev = t; was = now;
            }
            if (open.HasValue) yield return new Interval(open.Value, t1);
        }

        // inside test of a planar face by crossing parity against its loops, taken once in the plane's frame
        static Func<Point3D, bool> PlanarInside(ModelerFace f, double tol)
        {
            Frame frame = f.Plane.Frame;
            var loops = f.LoopList.Select(l => l.Polygon(1e-6, 0.02).Select(q => frame.ToLocal(q)).ToList()).ToList();
            return p =>
            {
                Vector q = frame.ToLocal(p);
                if (Math.Abs(q.Z) > tol) return false;
                int c = 0;
                foreach (var poly in loops)
                    for (int i = 0; i < poly.Count; i++)
                    {
                        Vector a = poly[i], b = poly[(i + 1) % poly.Count];
                        if ((a.Y > q.Y) != (b.Y > q.Y) && q.X < a.X + (q.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y)) c++;
                    }
                return c % 2 == 1;
            };
        }

        // where the planar faces of the two bodies cross each other (curved faces are not intersected: plain)
        public static IList<IBodyIntersectionResult> Intersections(ModelerBody target, ModelerBody tool)
        {
            var result = new List<IBodyIntersectionResult>();
            foreach (var a in target.FaceList.Where(f => f.Plane != null))
                foreach (var b in tool.FaceList.Where(f => f.Plane != null))
                {
                    Vector n1 = a.Plane.DirZ.UnitVector, n2 = b.Plane.DirZ.UnitVector, d = Vector.Cross(n1, n2);
                    if (d.Magnitude < 1e-9) continue;
                    double c = Vector.Dot(n1, n2), h1 = Vector.Dot(n1, a.Plane.Origin.Vector), h2 = Vector.Dot(n2, b.Plane.Origin.Vector);
                    Point3D p = Point3D.Origin + (n1 * (h1 - h2 * c) + n2 * (h2 - h1 * c)) / (1 - c * c);
                    var line = new LineCurve(p, d.Direction);
                    var ts = a.EdgeObjects.Concat(b.EdgeObjects).SelectMany(e => e.Polyline(1e-4, 0.2)).Select(q => line.ProjectParam(q)).ToList();
                    Func<Point3D, bool> inA = PlanarInside(a, 1e-7), inB = PlanarInside(b, 1e-7);
                    foreach (var run in Runs(t => inA(line.Evaluate(t)) && inB(line.Evaluate(t)), ts.Min() - 1e-6, ts.Max() + 1e-6, 400))
                        if (run.Span > 1e-9) result.Add(new BodyIntersectionResult(new TrimmedCurve(line, run), a, b));
                }
            return result;
        }

        // the closest point of the body's faces to p, with the face and its outward normal there
        public static bool ProjectPoint(ModelerBody body, Point3D p, out ModelerFace face, out Point3D closest)
        {
            face = null; closest = p;
            double best = double.MaxValue;
            foreach (var f in body.FaceList)
            {
                var candidates = new List<Point3D>();
                if (f.IsRegion)
                {
                    Point3D q = f.Plane.ProjectPoint(p);
                    if (f.Contains(q, 1e-9)) candidates.Add(q);
                    else foreach (var e in f.EdgeObjects) candidates.Add(e.Curve.Evaluate(Math.Max(e.Interval.Start, Math.Min(e.Interval.End, e.Curve.ProjectParam(p)))));
                }
                else { ParamUV st = f.Domain.Project(p); candidates.Add(f.Domain.Evaluate(Math.Max(0, Math.Min(1, st.U)), Math.Max(0, Math.Min(1, st.V)))); }
                foreach (var q in candidates) if ((q - p).Magnitude < best) { best = (q - p).Magnitude; face = f; closest = q; }
            }
            return face != null;
        }

        // moves planar faces onto new planes: each vertex of a moved face goes where its three face planes meet.
        // Faces meeting curved faces, or vertices with other than three faces, cannot follow.
        public static OffsetErrorInfo MovePlanes(ModelerBody body, IDictionary<ModelerFace, IPlane> planes, bool checkCrossing)
        {
            var none = new List<ITopology>();
            Func<OffsetErrorInfo.ErrorType, string, IEnumerable<ITopology>, IEnumerable<Point3D>, OffsetErrorInfo> fail = (t, m, ents, pts) => new OffsetErrorInfo(t, m, ents.ToList(), pts.ToList());
            var curved = planes.Keys.Where(f => f.Plane == null).ToList();
            if (curved.Count > 0) return fail(OffsetErrorInfo.ErrorType.CannotOffset, "Only planar faces can be moved.", curved, curved.Select(f => f.SamplePoint));
            var moved = new Dictionary<ModelerVertex, Point3D>();
            foreach (var v in planes.Keys.SelectMany(f => f.EdgeObjects).SelectMany(e => new[] { e.StartVertex, e.EndVertex }).Distinct())
            {
                var around = body.EdgeList.Where(e => e.StartVertex == v || e.EndVertex == v).ToList();
                var faces = around.SelectMany(e => e.FaceList).Distinct().ToList();
                if (faces.Count != 3 || faces.Any(f => f.Plane == null) || around.Any(e => !(e.Curve is ILine)))
                    return fail(OffsetErrorInfo.ErrorType.CannotOffset, "The faces around a vertex cannot follow the move.", faces, new[] { v.Position });
                var ps = faces.Select(f => planes.ContainsKey(f) ? planes[f] : f.Plane).ToList();
                Vector n0 = ps[0].DirZ.UnitVector, n1 = ps[1].DirZ.UnitVector, n2 = ps[2].DirZ.UnitVector;
                double det = Vector.Dot(n0, Vector.Cross(n1, n2));
                if (Math.Abs(det) < 1e-12) return fail(OffsetErrorInfo.ErrorType.CannotOffset, "The face planes do not meet in a point.", faces, new[] { v.Position });
                Func<int, double> h = i => Vector.Dot(ps[i].DirZ.UnitVector, ps[i].Origin.Vector);
                moved[v] = Point3D.Origin + (Vector.Cross(n1, n2) * h(0) + Vector.Cross(n2, n0) * h(1) + Vector.Cross(n0, n1) * h(2)) / det;
            }
            Func<ModelerVertex, Point3D> at = v => moved.ContainsKey(v) ? moved[v] : v.Position;
            var touched = body.EdgeList.Where(e => moved.ContainsKey(e.StartVertex) || moved.ContainsKey(e.EndVertex)).ToList();
            var turned = touched.Where(e => Vector.Dot(at(e.EndVertex) - at(e.StartVertex), e.EndVertexPoint - e.StartVertexPoint) <= 1e-15).ToList();
            if (checkCrossing && turned.Count > 0) return fail(OffsetErrorInfo.ErrorType.GeneralError, "The faces would pass through each other.", turned, turned.Select(e => at(e.StartVertex)));
            // planar faces bounded by a parameter domain become regions bounded by their loops, which follow the vertices
            foreach (var f in touched.SelectMany(e => e.FaceList).Distinct().Where(f => !f.IsRegion))
            {
                bool sense = Direction.Dot(f.NormalAt(f.SamplePoint), f.Plane.DirZ) > 0;
                f.Domain = null;
                f.Sense = sense;
            }
            foreach (var kv in moved) kv.Key.Position = kv.Value;
            foreach (var e in touched) e.Geometry = new LineSegment(e.StartVertex.Position, e.EndVertex.Position);
            foreach (var kv in planes)
            {
                Frame fr = kv.Value.Frame;
                kv.Key.Surface = new PlaneSurface(Direction.Dot(fr.DirZ, kv.Key.Plane.DirZ) >= 0 ? fr : new Frame(fr.Origin, fr.DirX, -fr.DirY));
            }
            return new OffsetErrorInfo(OffsetErrorInfo.ErrorType.NoError, null, none, new List<Point3D>());
        }

        // projects the curves along the direction onto the planar faces they land on: every face hit, or only the nearest one
        public static IList<KeyValuePair<IFace, ITrimmedCurve>> ProjectCurves(ModelerBody body, ICollection<ITrimmedCurve> curves, Direction direction, bool allFaces)
        {
            var result = new List<KeyValuePair<IFace, ITrimmedCurve>>();
            foreach (var c in curves)
            {
                var hits = new List<KeyValuePair<double, KeyValuePair<IFace, ITrimmedCurve>>>();
                foreach (var f in body.FaceList.Where(f => f.Plane != null && Math.Abs(Direction.Dot(direction, f.Plane.DirZ)) > 1e-9))
                {
                    var g = new DirectionalProjectionCurve(c.Curve, f.Plane, direction);
                    var inside = PlanarInside(f, 1e-7);
                    foreach (var run in Runs(t => g.Travel(t) >= -1e-9 && inside(g.Evaluate(t)), c.Interval.Start, c.Interval.End, 200))
                        hits.Add(new KeyValuePair<double, KeyValuePair<IFace, ITrimmedCurve>>(g.Travel(run.Lerp(0.5)), new KeyValuePair<IFace, ITrimmedCurve>(f, new TrimmedCurve(g, run, c.IsReversed))));
                }
                if (allFaces) result.AddRange(hits.Select(x => x.Value));
                else if (hits.Count > 0) { double nearest = hits.Min(x => x.Key); result.AddRange(hits.Where(x => x.Key <= nearest + 1e-9).Select(x => x.Value)); }
            }
            return result;
        }
    }
}
