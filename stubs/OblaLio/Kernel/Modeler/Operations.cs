// Stand-in for the OblaLio host (kernel): the modeler operations (real constructions; the heavy ones plain, see stubs/README.md). Not the real product.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OblaLio.Collections;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public class ModelerModel : IModel
    {
        public ISolidBody CreateCurve(ITrimmedCurve curve) { return Construction.Wire(curve); }
        public ISolidBody CreateSheet(IPlane plane, BoxUV region) { return Construction.Sheet(plane, region); }

        // gathers the foreign body's patches into one body and names its faces and edges by the patch ids
        public ISolidBody ImportBody(IForeignBody foreignBody, object b, ForeignBodyImporterOptions options)
        {
            if (foreignBody.Patches.Count == 0) return null;
            ICollection<ISolidBody> knitted;
            DefaultModeler.Modeler.KnitBodies(foreignBody.Patches.Select(p => p.Value).ToList(), new KnitOptions(), out knitted, null);
            var body = (ModelerBody)knitted.First();
            int i = 0;
            foreach (var f in body.FaceList)
            {
                string id = i < foreignBody.Patches.Count ? foreignBody.Patches[i].Key : "face" + i;
                options.FaceTable[id] = f;
                int j = 0;
                foreach (var e in f.EdgeObjects) if (!options.EdgeTable.ContainsValue(e)) options.EdgeTable[id + "/e" + j++] = e;
                i++;
            }
            return body;
        }

        public ISolidBody ExtrudeSketch(ICollection<ITrimmedCurve> path, ICollection<ITrimmedCurve> profile, ITracker tracker, bool a, bool b)
        {
            var wire = new ModelerBody();
            var open = new List<List<KeyValuePair<ITrimmedCurve, bool>>>();
            var chains = Construction.Chain(profile, 1e-6, open).Concat(open).ToList();
            foreach (var chain in chains)
            {
                var edges = chain.Select(c => wire.AddEdge(c.Value ? Construction.Reversed(c.Key) : c.Key, 1e-6)).ToList();
            }
            return wire.EdgeList.Count == 0 ? null : Construction.Sweep(wire, path.ToList());
        }

        public ISolidBody ExtrudeSketch(ICollection<ITrimmedCurve> path, ISolidBody section, ITracker tracker, bool a, double tol, bool b)
        {
            var s = section as ModelerBody;
            if (s == null || path.Count == 0 || s.EdgeList.Count == 0) return null;
            return Construction.Sweep(s, path.ToList());
        }

        public SweepOutcome ExtrudeSketch(ICollection<ITrimmedCurve> path, ICollection<ITrimmedCurve> profile, ITracker tracker, SweepOptions options, ICollection<ITrimmedCurve> guides)
        {
            var pts = profile.SelectMany(c => GeoMath.Polyline(c, 1e-5, 0.2)).ToList();
            var plane = Construction.FitPlane(pts.Distinct().ToList(), Math.Max(options.FitTolerance, 1e-7));
            var problem = profile.OfType<ITopology>().ToList();
            if (plane == null && Construction.Chain(profile, 1e-6).Count > 0)
                return new SweepOutcome(null, new SweepFailureInfo(SweepError.ProfileNotPlanar, problem, pts.Take(1).ToList(), "The profile is not planar."), false);
            var paths = path.Where(p => p != null).ToList();
            if (paths.Count == 0) return new SweepOutcome(null, new SweepFailureInfo(SweepError.Failure, problem, new List<Point3D>(), "No path."), false);
            ISolidBody body = plane != null && options.SolidResult ? ExtrudeSketch(paths, Construction.Regions(plane, profile, null), tracker, true, options.FitTolerance, true) : ExtrudeSketch(paths, profile, tracker, true, true);
            if (body == null) return new SweepOutcome(null, new SweepFailureInfo(SweepError.Failure, problem, new List<Point3D>(), "Nothing to sweep."), false);
            bool warn = guides != null && guides.Any(g => g != null);
            return new SweepOutcome(body, new SweepFailureInfo(SweepError.NoFailure, new List<ITopology>(), new List<Point3D>(), warn ? "Guide curves were not used." : null), warn);
        }

        // writes a text description of the bodies: topology counts, volume, faces and edges with their geometry
        public bool SaveBody(string path, ICollection<ISolidBody> bodies, ModelerFileSaveOptions options)
        {
            using (var w = new StreamWriter(path))
            {
                w.WriteLine("OblaLio modeler file {0} {1}", options.Version, options.Binary ? "binary" : "text");
                foreach (ModelerBody b in bodies.OfType<ModelerBody>())
                {
                    w.WriteLine("body {0} faces {1} edges {2} vertices {3} volume {4}", b.Key.Value, b.FaceList.Count, b.EdgeList.Count, b.VertexList.Count, b.Volume.ToString("R", CultureInfo.InvariantCulture));
                    foreach (var f in b.FaceList) w.WriteLine("  face {0} {1} area {2} id {3}", f.Key.Value, f.Surface.GetType().Name, f.Area.ToString("R", CultureInfo.InvariantCulture), f.GetAttribute(AttributeType.EName));
                    foreach (var e in b.EdgeList) w.WriteLine("  edge {0} {1} {2} {3}", e.Key.Value, e.Curve.GetType().Name, e.StartPoint, e.EndPoint);
                }
            }
            return true;
        }
    }

    public class MixedModeler : IModeler
    {
        public LightweightModeler LightweightModeler { get; } = new LightweightModeler();
        public int AbortCount { get; private set; }
        public IModel CreateModel() { return new ModelerModel(); }
        public void SignalAbort() { AbortCount++; ModelerEvents.RaiseInterrupt(this); }

        public bool CreatePlanarBody(ICollection<ParamUV> outerLoop, ICollection<ICollection<ParamUV>> innerLoops, out ISolidBody body, out ICollection<int> badLoops, ITracker tracker)
        {
            badLoops = new List<int>();
            body = null;
            Func<ICollection<ParamUV>, List<ITrimmedCurve>> sides = loop =>
            {
                var p = loop.Select(q => new Point3D(q.U, q.V, 0)).ToList();
                return Enumerable.Range(0, p.Count).Select(i => (ITrimmedCurve)new LineSegment(p[i], p[(i + 1) % p.Count])).ToList();
            };
            if (outerLoop.Count < 3) return false;
            var plane = new PlaneSurface(Frame.World);
            var curves = sides(outerLoop);
            var outer = curves.Select(c => c.StartPoint).ToList();
            int index = 0;
            foreach (var inner in innerLoops)
            {
                bool inside = inner.Count >= 3 && inner.All(q => Construction.FitPlane(outer, 1) != null && InPolygon(outer, q));
                if (inside) curves.AddRange(sides(inner)); else badLoops.Add(index);
                index++;
            }
            body = Construction.Regions(plane, curves, null);
            return badLoops.Count == 0;
        }

        static bool InPolygon(IList<Point3D> poly, ParamUV q)
        {
            bool inside = false;
            for (int i = 0; i < poly.Count; i++)
            {
                Point3D a = poly[i], b = poly[(i + 1) % poly.Count];
                if ((a.Y > q.V) != (b.Y > q.V) && q.U < a.X + (q.V - a.Y) * (b.X - a.X) / (b.Y - a.Y)) inside = !inside;
            }
            return inside;
        }

        public ISolidBody CreatePatchSheet(ISurface surface, double u0, double u1, double v0, double v1) { return Construction.Patch(surface, u0, u1, v0, v1); }

        public bool ImprintCurvesOnFace(IFace face, List<ITrimmedCurve> curves, ref IMultiValueDictionary<ITrimmedCurve, IEdge> records, ITracker tracker)
        {
            return Construction.ImprintOnFace((ModelerFace)face, curves, records);
        }

        // hidden lines: each edge is sampled, and a sample is hidden when a facet of any body lies between it and the viewer
        public void CreateWire(RenderingMode mode, RenderingModeQualityFlags flags, Matrix viewProjection, bool a, bool b, bool c, object d, BodyWithTransformation[] bodies, out RenderingModeQualityFlags outFlags)
        {
            outFlags = flags;
            Direction toViewer = viewProjection.Inverse * Direction.DirZ;
            var placed = bodies.Select(x => { var copy = ((ModelerBody)x.Body).Copy(); copy.Transform(x.Transform); return copy; }).ToList();
            var facets = placed.SelectMany(x => x.FaceList.Select(f => f.Tessellate(1e-4, 0.2))).ToList();
            for (int i = 0; i < bodies.Length; i++)
            {
                var list = new List<ExtendedWireRendering>();
                var src = (ModelerBody)bodies[i].Body;
                for (int k = 0; k < src.EdgeList.Count; k++)
                {
                    var e = src.EdgeList[k];
                    var tc = placed[i].EdgeList[k].Geometry;
                    int n = 24;
                    var visible = Enumerable.Range(0, n + 1).Select(j => !facets.Any(t => t.Hit(RuledSurface.At(tc, (double)j / n) + toViewer.UnitVector * 1e-6, toViewer.UnitVector).HasValue)).ToList();
                    int start = 0;
                    for (int j = 1; j <= n; j++)
                    {
                        if (j < n && visible[j] == visible[start]) continue;
                        double s0 = (double)start / n, s1 = (double)j / n;
                        Interval iv = new Interval(e.Interval.Lerp(e.IsReversed ? 1 - s1 : s0), e.Interval.Lerp(e.IsReversed ? 1 - s0 : s1));
                        var piece = new TrimmedCurve(e.Curve, iv, e.IsReversed);
                        list.Add(new ExtendedWireRendering(e, visible[start] ? WireVisibility.Visible : WireVisibility.Hidden, iv, piece, GeoMath.Polyline(piece, 1e-4, 0.2).ToArray()));
                        start = j;
                    }
                }
                bodies[i].WireRendering = new WireRendering(list);
            }
        }

        public bool GetBodyNormal(ISolidBody body, Point3D point, out Direction normal)
        {
            var face = ((ModelerBody)body).FaceList.OrderBy(f => DistanceTo(f, point)).FirstOrDefault();
            normal = face != null ? face.NormalAt(point) : new Direction();
            return face != null && DistanceTo(face, point) < 1e-5;
        }

        static double DistanceTo(ModelerFace f, Point3D p)
        {
            if (f.IsRegion) return f.Contains(f.Plane.ProjectPoint(p), 1e-6) ? Math.Abs(f.Plane.SignedDistance(p)) : double.MaxValue;
            ParamUV st = f.Domain.Project(p);
            return (f.Domain.Evaluate(Math.Max(0, Math.Min(1, st.U)), Math.Max(0, Math.Min(1, st.V))) - p).Magnitude;
        }

        // arc-length ruler: parameters where the curve, measured from startParam, reaches each length
        public void FindCurveParamsAtLengths(ICurve curve, double startParam, ICollection<double> lengths, out ICollection<Pair<bool, double>> parameters)
        {
            parameters = new List<Pair<bool, double>>();
            double end = curve.Domain.HasValue ? curve.Domain.Value.End : startParam + 1e4;
            double total = GeoMath.Length(curve, new Interval(startParam, end));
            foreach (double l in lengths)
            {
                if (l < 0 || l > total + 1e-9) { parameters.Add(new Pair<bool, double>(false, 0)); continue; }
                double lo = startParam, hi = end;
                for (int i = 0; i < 60; i++)
                {
                    double mid = (lo + hi) / 2;
                    if (GeoMath.Length(curve, new Interval(startParam, mid)) < l) lo = mid; else hi = mid;
                }
                parameters.Add(new Pair<bool, double>(true, (lo + hi) / 2));
            }
        }

        public IEnumerable<ITrimmedCurve> ProjectTrimmedCurveToSurface(ITrimmedCurve curve, ISurface surface)
        {
            var plane = surface as IPlane;
            if (plane != null && curve.Curve is ILine)
                return new ITrimmedCurve[] { new LineSegment(plane.ProjectPoint(curve.StartPoint), plane.ProjectPoint(curve.EndPoint)) };
            var circle = curve.Curve as ICircle;
            if (plane != null && circle != null && circle.Frame.DirZ.IsParallel(plane.DirZ))
                return new ITrimmedCurve[] { new TrimmedCurve(new CircleCurve(new Frame(plane.ProjectPoint(circle.Frame.Origin), circle.Frame.DirX, circle.Frame.DirY), circle.Radius), curve.Interval, curve.IsReversed) };
            if (plane != null) return new ITrimmedCurve[] { new TrimmedCurve(new ProjectedCurve(curve.Curve, plane), curve.Interval, curve.IsReversed) };
            var pts = GeoMath.Polyline(curve, 1e-5, 0.05).Select(p => { var uv = surface.Project(p); return surface.Evaluate(uv.U, uv.V); }).ToList();
            return new ITrimmedCurve[] { new TrimmedCurve(new SplineCurve(pts), new Interval(0, 1)) };
        }

        public void FindMiniumRadiusOfCurvature(IFace face, FastIndexList<Pair<double, SurfaceEvaluation>> results, bool searchInAllSurfaceDomain)
        {
            var f = (ModelerFace)face;
            var s = f.Surface;
            double best = double.MaxValue;
            ParamUV at = new ParamUV();
            foreach (var p in f.Tessellate(1e-3, 0.3).Points)
            {
                ParamUV uv = s.Project(p);
                double k = MaxPrincipalCurvature(s, uv);
                if (k > 1e-9 && 1 / k < best) { best = 1 / k; at = uv; }
            }
            if (best < double.MaxValue) results.Add(new Pair<double, SurfaceEvaluation>(best, new SurfaceEvaluation(s, at)));
        }

        // largest principal curvature |H| + sqrt(H² - K), from the first and second fundamental forms (finite differences);
        // 0 where the parameterization is singular (a sphere's poles)
        static double MaxPrincipalCurvature(ISurface s, ParamUV uv)
        {
            double h = 1e-3;
            double u = uv.U;
            double v = uv.V;
            Point3D p = s.Evaluate(u, v);
            Point3D pu1 = s.Evaluate(u + h, v);
            Point3D pu0 = s.Evaluate(u - h, v);
            Point3D pv1 = s.Evaluate(u, v + h);
            Point3D pv0 = s.Evaluate(u, v - h);
            Vector su = (pu1 - pu0) / (2 * h);
            Vector sv = (pv1 - pv0) / (2 * h);
            Vector suu = ((pu1 - p) + (pu0 - p)) / (h * h);
            Vector svv = ((pv1 - p) + (pv0 - p)) / (h * h);
            Vector suv = ((s.Evaluate(u + h, v + h) - s.Evaluate(u + h, v - h)) - (s.Evaluate(u - h, v + h) - s.Evaluate(u - h, v - h))) / (4 * h * h);
            Vector n = Vector.Cross(su, sv);
            if (n.Magnitude < 1e-9) return 0;
            n = n / n.Magnitude;
            double e = Vector.Dot(su, su);
            double f = Vector.Dot(su, sv);
            double g = Vector.Dot(sv, sv);
            double l = Vector.Dot(suu, n);
            double m = Vector.Dot(suv, n);
            double nn = Vector.Dot(svv, n);
            double det = e * g - f * f;
            double mean = (e * nn - 2 * f * m + g * l) / (2 * det);
            double gauss = (l * nn - m * m) / det;
            return Math.Abs(mean) + Math.Sqrt(Math.Max(0, mean * mean - gauss));
        }

        public IEnumerable<IEnumerable<FaceEvaluation>> FindFaceSampleGrid(IFace face, int nU, int nV, double snapTol)
        {
            var f = (ModelerFace)face;
            var rows = new List<IEnumerable<FaceEvaluation>>();
            Box box = Box.Of(f.Tessellate(1e-3, 0.3).Points);
            for (int i = 0; i <= nU; i++)
            {
                var row = new List<FaceEvaluation>();
                for (int j = 0; j <= nV; j++)
                {
                    double s = (double)i / Math.Max(1, nU), t = (double)j / Math.Max(1, nV);
                    Point3D p = f.IsRegion ? f.Plane.ProjectPoint(Point3D.Lerp(box.Min, box.Max, 0) + new Vector((box.Max.X - box.Min.X) * s, (box.Max.Y - box.Min.Y) * t, (box.Max.Z - box.Min.Z) * (s + t) / 2)) : f.Domain.Evaluate(s, t);
                    ParamUV uv = f.Surface.Project(p);
                    bool inside = !f.IsRegion || f.Contains(p, snapTol);
                    row.Add(new FaceEvaluation(f, uv, inside ? p : (Point3D?)null, f.NormalAt(p), null));
                }
                rows.Add(row);
            }
            return rows;
        }

        // plain: records the repair request (see stubs/README.md)
        public void RepairBodyVerticesInXYPlane(ISolidBody body, Matrix transform, double cutoffTol)
        {
            var b = (ModelerBody)body;
            int near = b.VertexList.Count(v => { double z = (transform * v.Position).Z; return z != 0 && Math.Abs(z) < cutoffTol; });
            b.History.Add(string.Format("RepairBodyVerticesInXYPlane: {0} vertex(es) within {1} of the plane, left unchanged", near, cutoffTol));
        }

        // offsets each edge in the face's plane, away from the face by the distance (negative: into the face)
        public ICollection<ITrimmedCurve> OffsetLoops(ICollection<IEdge> edges, double distance, OffsetCurveGapType gapType, IFace face)
        {
            var f = (ModelerFace)face;
            var result = new List<ITrimmedCurve>();
            foreach (ModelerEdge e in edges.OfType<ModelerEdge>())
            {
                var fin = e.Fins.FirstOrDefault(x => x.Loop.FaceObject == f);
                Func<Point3D, Vector> outward = p =>
                {
                    Vector t = RuledSurface.At(e.Geometry, 0.501) - RuledSurface.At(e.Geometry, 0.499);
                    ParamUV uv = e.Geometry.Curve is ILine ? new ParamUV() : new ParamUV();
                    Vector tan = e.Curve.Derivative(e.Curve.ProjectParam(p));
                    if (e.IsReversed ^ (fin != null && fin.IsReversed)) tan = -tan;
                    return Vector.Cross(tan, f.NormalAt(p).UnitVector).Direction.UnitVector;
                };
                var line = e.Curve as ILine;
                if (line != null) { Vector o = outward(e.StartPoint) * distance; result.Add(new LineSegment(e.StartPoint + o, e.EndPoint + o)); continue; }
                var pts = GeoMath.Polyline(e.Geometry, 1e-5, 0.05).Select(p => p + outward(p) * distance).ToList();
                var circle = e.Curve as ICircle;
                if (circle != null)
                {
                    double r = (pts[0] - circle.Frame.Origin).Magnitude;
                    result.Add(new TrimmedCurve(new CircleCurve(circle.Frame, r), e.Interval, e.IsReversed));
                }
                else result.Add(new TrimmedCurve(new SplineCurve(pts), new Interval(0, 1)));
            }
            return result;
        }

        public IEnumerable<RayFireResult> RayPickFaces(ISolidBody body, ICollection<IFace> faces, ICollection<Point3D> points, RayPickOptions options)
        {
            var b = (ModelerBody)body;
            var results = new List<RayFireResult>();
            foreach (Point3D p in points)
            {
                var evals = new List<FaceEvaluation>();
                foreach (ModelerFace f in faces.OfType<ModelerFace>())
                {
                    Direction dir = options != null && options.Direction.HasValue ? options.Direction.Value : f.NormalAt(p);
                    foreach (var sense in new[] { 1.0, -1.0 })
                    {
                        double? t = f.Tessellate(1e-5, 0.05).Hit(p, dir.UnitVector * sense);
                        if (!t.HasValue || (options != null && options.MaxDistance > 0 && t.Value > options.MaxDistance)) continue;
                        Point3D hit = p + dir.UnitVector * (sense * t.Value);
                        evals.Add(new FaceEvaluation(f, f.Surface.Project(hit), hit, f.NormalAt(hit), null));
                    }
                }
                results.Add(new RayFireResult(evals.OrderBy(e => (e.Point.Value - p).Magnitude)));
            }
            return results;
        }

        // knitting gathers the faces of the bodies into one body and merges edges that coincide within the tolerance
        public void KnitBodies(ICollection<ISolidBody> bodies, KnitOptions options, out ICollection<ISolidBody> results, ITracker tracker)
        {
            var result = new ModelerBody();
            foreach (ModelerBody b in bodies.OfType<ModelerBody>())
            {
                var copy = b.Copy();
                foreach (var v in copy.VertexList) { v.Owner = result; result.VertexList.Add(v); }
                foreach (var e in copy.EdgeList) { e.Owner = result; result.EdgeList.Add(e); }
                foreach (var f in copy.FaceList) { f.Owner = result; result.FaceList.Add(f); }
            }
            double tol = Math.Max(options.Tolerance, 1e-9);
            var laminar = result.EdgeList.Where(e => e.Fins.Count == 1).ToList();
            foreach (var a in laminar)
                foreach (var b in laminar.Where(x => x != a && x.Fins.Count == 1 && a.Fins.Count == 1 && result.EdgeList.Contains(x) && result.EdgeList.Contains(a)))
                    if (Coincide(a, b, tol)) Merge(result, a, b);
            result.Orient();
            var t = tracker as Tracker;
            if (t != null) t.Touched.Add(result);
            results = result.FaceList.Count == 0 ? new List<ISolidBody>() : new List<ISolidBody> { result }; // nothing to knit gives no body
        }

        public void KnitBodies(List<Pair<IEdge, IEdge>> edgePairs, KnitOptions options, out ICollection<ISolidBody> results)
        {
            var bodies = edgePairs.SelectMany(p => new[] { p.First.Body, p.Second.Body }).Distinct().OfType<ISolidBody>().ToList();
            var result = new ModelerBody();
            var edgeMap = new Dictionary<IEdge, IEdge>();
            foreach (ModelerBody b in bodies.OfType<ModelerBody>())
            {
                var copy = b.CopyFaces(b.FaceList, null, edgeMap, true);
                foreach (var v in copy.VertexList) { v.Owner = result; result.VertexList.Add(v); }
                foreach (var e in copy.EdgeList) { e.Owner = result; result.EdgeList.Add(e); }
                foreach (var f in copy.FaceList) { f.Owner = result; result.FaceList.Add(f); }
            }
            foreach (var p in edgePairs)
            {
                var a = (ModelerEdge)edgeMap[p.First];
                var b = (ModelerEdge)edgeMap[p.Second];
                if (Coincide(a, b, Math.Max(options.Tolerance, 1e-9))) Merge(result, a, b);
            }
            result.Orient();
            results = result.FaceList.Count == 0 ? new List<ISolidBody>() : new List<ISolidBody> { result }; // nothing to knit gives no body
        }

        static bool Coincide(ModelerEdge a, ModelerEdge b, double tol)
        {
            Point3D am = RuledSurface.At(a.Geometry, 0.5), bm = RuledSurface.At(b.Geometry, 0.5);
            bool same = a.StartPoint.IsInVicinity(b.StartPoint, tol) && a.EndPoint.IsInVicinity(b.EndPoint, tol);
            bool opposite = a.StartPoint.IsInVicinity(b.EndPoint, tol) && a.EndPoint.IsInVicinity(b.StartPoint, tol);
            return (same || opposite) && am.IsInVicinity(bm, Math.Max(tol, 1e-6));
        }

        // moves b's fins onto a and drops b (and b's vertices where a has its own)
        static void Merge(ModelerBody body, ModelerEdge a, ModelerEdge b)
        {
            bool opposite = !a.StartPoint.IsInVicinity(b.StartPoint, 1e-6) || (a.StartVertex == a.EndVertex && false);
            foreach (var fin in b.Fins.ToList())
            {
                fin.EdgeObject = a;
                if (opposite) fin.IsReversed = !fin.IsReversed;
                a.Fins.Add(fin);
            }
            b.Fins.Clear();
            body.EdgeList.Remove(b);
            foreach (var pair in new[] { new[] { b.StartVertex, opposite ? a.EndVertex : a.StartVertex }, new[] { b.EndVertex, opposite ? a.StartVertex : a.EndVertex } })
            {
                if (pair[0] == pair[1]) continue;
                foreach (var e in body.EdgeList)
                {
                    if (e.StartVertex == pair[0]) e.StartVertex = pair[1];
                    if (e.EndVertex == pair[0]) e.EndVertex = pair[1];
                }
                body.VertexList.Remove(pair[0]);
            }
        }

        // planar sheets are thickened for real (swept along their normal); other cases report their error
        public bool ThickenSheetBody(ISolidBody body, double distance, ThickenOptions options, out ThickenErrorInfo errorInfo)
        {
            var b = (ModelerBody)body;
            errorInfo = Check(b, distance);
            if (errorInfo != null) return false;
            Direction n = b.FaceList[0].NormalAt(b.FaceList[0].Plane.Origin);
            var section = b.Copy();
            double d0 = options.BothSides ? -distance : 0;
            if (d0 != 0) section.Transform(Matrix.CreateTranslation(n.UnitVector * d0));
            var solid = Construction.Sweep(section, new ITrimmedCurve[] { new LineSegment(section.VertexList[0].Position, section.VertexList[0].Position + n.UnitVector * (options.BothSides ? 2 * distance : distance)) });
            b.FaceList.Clear(); b.EdgeList.Clear(); b.VertexList.Clear();
            foreach (var v in solid.VertexList) { v.Owner = b; b.VertexList.Add(v); }
            foreach (var e in solid.EdgeList) { e.Owner = b; b.EdgeList.Add(e); }
            foreach (var f in solid.FaceList) { f.Owner = b; b.FaceList.Add(f); }
            errorInfo = new ThickenErrorInfo(ThickenErrorInfo.ErrorType.NoError, null, new List<ITopology>(), new List<Point3D>());
            return true;
        }

        static ThickenErrorInfo Check(ModelerBody b, double distance)
        {
            Func<ThickenErrorInfo.ErrorType, string, ICollection<ITopology>, ThickenErrorInfo> fail = (t, m, ents) =>
                new ThickenErrorInfo(t, m, ents, ents.OfType<ModelerFace>().Select(f => f.SamplePoint).Concat(ents.OfType<ModelerBody>().SelectMany(x => x.VertexList.Take(1).Select(v => v.Position))).ToList());
            if (!b.IsSheet) return fail(ThickenErrorInfo.ErrorType.NoSheet, "The body is not a sheet.", new List<ITopology> { b });
            if (Math.Abs(distance) < Accuracy.LengthAccuracy) return fail(ThickenErrorInfo.ErrorType.NoThickness, "No thickness was given.", new List<ITopology> { b });
            var curved = b.FaceList.Where(f => !f.IsRegion).Cast<ITopology>().ToList();
            if (curved.Count > 0) return fail(ThickenErrorInfo.ErrorType.CannotOffset, "Only planar sheets can be thickened.", curved);
            Direction n = b.FaceList[0].NormalAt(b.FaceList[0].Plane.Origin);
            if (b.FaceList.Any(f => !f.NormalAt(f.Plane.Origin).IsParallel(n))) return fail(ThickenErrorInfo.ErrorType.CannotOffset, "The sheet faces are not parallel.", b.FaceList.Cast<ITopology>().ToList());
            return null;
        }

        // plain: records the request and leaves the sheet unchanged (see stubs/README.md)
        public bool OffsetLaminarEdges(ISolidBody body, ICollection<IEdge> edges, double distance, ITracker tracker)
        {
            ((ModelerBody)body).History.Add(string.Format("OffsetLaminarEdges {0} edge(s) by {1}: not performed", edges.Count, distance));
            return false;
        }

        // plain booleans: the target keeps its shape and records the tools; invalid input is reported
        public BooleanFailureInfo Boolean(ISolidBody target, ICollection<ISolidBody> tools, string operation)
        {
            var none = new List<ITopology>();
            if (tools.Contains(target)) return new BooleanFailureInfo(BooleanFailure.SameToolAndTarget, new List<ITopology> { target }, new List<ITopology> { target }, new List<Point3D>(), operation + ": body " + target.Key.Value + " is both target and tool");
            if (tools.Distinct().Count() != tools.Count) return new BooleanFailureInfo(BooleanFailure.DuplicateTools, none, tools.Cast<ITopology>().ToList(), new List<Point3D>(), operation + ": a tool body is given twice");
            if (((ModelerBody)target).FaceList.Count == 0) return new BooleanFailureInfo(BooleanFailure.InvalidTarget, new List<ITopology> { target }, none, new List<Point3D>(), operation + ": the target has no faces");
            var t = (ModelerBody)target;
            t.History.Add(string.Format("{0} with {1} tool(s): {2}", operation, tools.Count, string.Join(", ", tools.Select(x => x.Key.Value))));
            return new BooleanFailureInfo(BooleanFailure.NoFailure, none, none, new List<Point3D>());
        }
    }
}
