// Stand-in for the OblaLio host (kernel): point curves, copies of trimmed curves, closest points between bounded geometries, chain approximation. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Modeler;

namespace OblaLio.Geometry
{
    // a curve that stays at one point (parameter 0)
    public class PointCurve : CurveBase
    {
        public PointCurve(Point3D point) { Point = point; }
        public Point3D Point { get; }
        public override Interval? Domain { get { return new Interval(0, 0); } }
        public override Point3D Evaluate(double t) { return Point; }
        public override Vector Derivative(double t) { return Vector.Zero; }
        public override double ProjectParam(Point3D p) { return 0; }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new PointCurve(trans * Point); }
    }

    public static class TrimmedCurves
    {
        // the curve on its own (an edge gives its geometry, not itself)
        public static ITrimmedCurve Copy(this ITrimmedCurve c) { return new TrimmedCurve(c.Curve, c.Interval, c.IsReversed); }
        public static ITrimmedCurve Transformed(this ITrimmedCurve c, Matrix m) { return m.IsIdentity ? c.Copy() : new TrimmedCurve(c.CurveCreateTransformedCopy(m), c.Interval, c.IsReversed); }
        public static double ClosestParam(this ITrimmedCurve c, Point3D p)
        {
            var line = c.Curve as ILine;
            if (line != null) return Math.Max(c.Interval.Start, Math.Min(c.Interval.End, line.ProjectParam(p)));
            return GeoMath.ClosestParam(c.Curve, p, c.Interval);
        }
    }

    // a bounded geometry seen from outside: points spread over it, and the point of it nearest to a given point
    public class Bounded
    {
        Bounded(IList<Point3D> samples, Func<Point3D, Point3D> nearest) { Samples = samples; Nearest = nearest; }
        public IList<Point3D> Samples { get; }
        public Func<Point3D, Point3D> Nearest { get; }

        public static Bounded Of(ITrimmedCurve c) { return new Bounded(GeoMath.Polyline(c, 1e-4, 0.1), p => c.Curve.Evaluate(c.ClosestParam(p))); }

        public static Bounded Of(ModelerFace f)
        {
            var samples = f.Tessellate(1e-4, 0.2).Points.Concat(f.EdgeObjects.SelectMany(e => GeoMath.Polyline(e.Geometry, 1e-4, 0.1))).ToList();
            var edges = f.EdgeObjects.Select(e => Of(e.Geometry)).ToList();
            Func<Point3D, Point3D> onBoundary = p => edges.Select(e => e.Nearest(p)).OrderBy(q => (q - p).Magnitude).DefaultIfEmpty(p).First();
            if (f.Domain == null)
                return new Bounded(samples, p => { Point3D q = f.Plane.ProjectPoint(p); return f.Contains(q, 1e-9) ? q : onBoundary(p); });
            return new Bounded(samples, p =>
            {
                ParamUV st = f.Domain.Project(p);
                return f.Domain.Evaluate(Math.Max(0, Math.Min(1, st.U)), Math.Max(0, Math.Min(1, st.V)));
            });
        }

        public static Bounded Of(ModelerBody b)
        {
            var parts = b.FaceList.Select(Of).Concat(b.EdgeList.Where(e => e.Fins.Count == 0).Select(e => Of(e.Geometry))).ToList();
            return new Bounded(parts.SelectMany(x => x.Samples).ToList(), p => parts.Select(x => x.Nearest(p)).OrderBy(q => (q - p).Magnitude).First());
        }

        // the closest pair of points: best pair of the samples projected on the other, then alternate projections
        public static KeyValuePair<Point3D, Point3D> Closest(Bounded a, Bounded b)
        {
            Point3D pa = a.Samples[0], pb = b.Nearest(pa);
            double best = (pa - pb).Magnitude;
            foreach (var s in a.Samples) { Point3D q = b.Nearest(s); double d = (q - s).Magnitude; if (d < best) { best = d; pa = s; pb = q; } }
            foreach (var s in b.Samples) { Point3D q = a.Nearest(s); double d = (q - s).Magnitude; if (d < best) { best = d; pa = q; pb = s; } }
            for (int i = 0; i < 50; i++)
            {
                Point3D na = a.Nearest(pb), nb = b.Nearest(na);
                double d = (na - nb).Magnitude;
                if (d >= best - 1e-15) break;
                best = d; pa = na; pb = nb;
            }
            return new KeyValuePair<Point3D, Point3D>(pa, pb);
        }
    }

    public static class ChainApproximation
    {
        // the curve followed by those of the others that chain on to its ends, as lines within the tolerance (polyline),
        // keeping lines and arcs (linesAndArcs), or keeping lines and fitting splines through the rest
        public static IList<ITrimmedCurve> Approximate(ITrimmedCurve first, IEnumerable<ITrimmedCurve> others, double tolerance, int method)
        {
            var chain = new List<ITrimmedCurve> { first };
            var left = others.Where(o => o != first).ToList();
            double tol = Math.Max(tolerance, 1e-6);
            for (bool grown = true; grown && left.Count > 0;)
            {
                grown = false;
                Point3D end = chain.Last().EndPoint, start = chain[0].StartPoint;
                foreach (var c in left)
                {
                    if (c.StartPoint.IsInVicinity(end, tol)) chain.Add(c);
                    else if (c.EndPoint.IsInVicinity(end, tol)) chain.Add(Construction.Reversed(c));
                    else if (c.EndPoint.IsInVicinity(start, tol)) chain.Insert(0, c);
                    else if (c.StartPoint.IsInVicinity(start, tol)) chain.Insert(0, Construction.Reversed(c));
                    else continue;
                    left.Remove(c);
                    grown = true;
                    break;
                }
            }
            var result = new List<ITrimmedCurve>();
            foreach (var c in chain)
            {
                if (c.Curve is ILine || method == 1 && c.Curve is ICircle) { result.Add(c.Copy()); continue; }
                var pts = GeoMath.Polyline(c, tol, Math.PI / 8);
                if (method == 2) { result.Add(new TrimmedCurve(new SplineCurve(pts), new Interval(0, 1))); continue; }
                for (int i = 0; i + 1 < pts.Count; i++) if (!pts[i].IsInVicinity(pts[i + 1], 1e-12)) result.Add(new LineSegment(pts[i], pts[i + 1]));
            }
            return result;
        }
    }
}
