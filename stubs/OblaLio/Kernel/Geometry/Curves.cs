// Stand-in for the OblaLio host (kernel): curves (lines, circles, ellipses, helices, polylines, general curves) and trimmed curves. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaLio.Geometry
{
    public interface ICurve
    {
        object Geometry { get; }
        Point3D Evaluate(double t);
        Vector Derivative(double t);
        double ProjectParam(Point3D p);
        ICurve CreateTransformedCopy(Matrix trans);
        Interval? Domain { get; }
        bool IsPeriodic { get; }
    }

    public interface ILine : ICurve { Point3D Origin { get; } Direction Direction { get; } }
    public interface ICircle : ICurve { Frame Frame { get; } double Radius { get; } }
    public interface IEllipse : ICurve { Frame Frame { get; } double MajorRadius { get; } double MinorRadius { get; } }
    public interface IHelix : ICurve { Frame Frame { get; } double Radius { get; } double Pitch { get; } }
    public interface IPolygon : ICurve { IList<Point3D> Points { get; } }

    public abstract class CurveBase : ICurve
    {
        public object Geometry { get { return this; } }
        public abstract Point3D Evaluate(double t);
        public virtual Vector Derivative(double t) { double h = 1e-6; return (Evaluate(t + h) - Evaluate(t - h)) / (2 * h); }
        public virtual Interval? Domain { get { return null; } }
        public virtual bool IsPeriodic { get { return false; } }
        public virtual ICurve CreateTransformedCopy(Matrix trans) { return trans.IsIdentity ? this : new MappedCurve(this, trans); }
        public virtual double ProjectParam(Point3D p)
        {
            Interval d = Domain ?? new Interval(-1e3, 1e3);
            return GeoMath.ClosestParam(this, p, d);
        }
    }

    public class LineCurve : CurveBase, ILine
    {
        public LineCurve(Point3D origin, Direction direction) : this(origin, direction, 1) { }
        // speed: length per unit of parameter (1 unless the line was scaled, so that its trimmed intervals still fit)
        public LineCurve(Point3D origin, Direction direction, double speed) { Origin = origin; Direction = direction; Speed = speed; }
        public Point3D Origin { get; }
        public Direction Direction { get; }
        public double Speed { get; }
        public override Point3D Evaluate(double t) { return Origin + Direction.UnitVector * (t * Speed); }
        public override Vector Derivative(double t) { return Direction.UnitVector * Speed; }
        public override double ProjectParam(Point3D p) { return Vector.Dot(p - Origin, Direction.UnitVector) / Speed; }
        public override ICurve CreateTransformedCopy(Matrix trans) { Vector v = trans * (Direction.UnitVector * Speed); return new LineCurve(trans * Origin, v.Direction, v.Magnitude); }
    }

    public class CircleCurve : CurveBase, ICircle
    {
        public CircleCurve(Frame frame, double radius) { Frame = frame; Radius = radius; }
        public Frame Frame { get; }
        public double Radius { get; }
        public override bool IsPeriodic { get { return true; } }
        public override Interval? Domain { get { return new Interval(0, 2 * Math.PI); } }
        public override Point3D Evaluate(double t) { return Frame.At(Radius * Math.Cos(t), Radius * Math.Sin(t), 0); }
        public override Vector Derivative(double t) { return (Frame.DirX.UnitVector * -Math.Sin(t) + Frame.DirY.UnitVector * Math.Cos(t)) * Radius; }
        public override double ProjectParam(Point3D p) { Vector l = Frame.ToLocal(p); return GeoMath.Angle(Math.Atan2(l.Y, l.X)); }
        public override ICurve CreateTransformedCopy(Matrix trans)
        {
            return trans.IsRigidOrUniform ? new CircleCurve(Frame.Transformed(trans), Radius * trans.Scale) : base.CreateTransformedCopy(trans);
        }
    }

    public class EllipseCurve : CurveBase, IEllipse
    {
        public EllipseCurve(Frame frame, double major, double minor) { Frame = frame; MajorRadius = major; MinorRadius = minor; }
        public Frame Frame { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public override bool IsPeriodic { get { return true; } }
        public override Interval? Domain { get { return new Interval(0, 2 * Math.PI); } }
        public override Point3D Evaluate(double t) { return Frame.At(MajorRadius * Math.Cos(t), MinorRadius * Math.Sin(t), 0); }
        public override Vector Derivative(double t) { return Frame.DirX.UnitVector * (-MajorRadius * Math.Sin(t)) + Frame.DirY.UnitVector * (MinorRadius * Math.Cos(t)); }
        public override ICurve CreateTransformedCopy(Matrix trans)
        {
            return trans.IsRigidOrUniform ? new EllipseCurve(Frame.Transformed(trans), MajorRadius * trans.Scale, MinorRadius * trans.Scale) : base.CreateTransformedCopy(trans);
        }
    }

    // Helix around the frame's Z axis; parameter = angle, advance = pitch per turn (negative pitch: left hand), taper = radius growth per unit of height.
    public class HelixCurve : CurveBase, IHelix
    {
        public HelixCurve(Frame frame, double radius, double pitch, double taper) { Frame = frame; Radius = radius; Pitch = pitch; Taper = taper; }
        public Frame Frame { get; }
        public double Radius { get; }
        public double Pitch { get; }
        public double Taper { get; }
        public override Point3D Evaluate(double t)
        {
            double h = Pitch * t / (2 * Math.PI), r = Radius + h * Taper;
            return Frame.At(r * Math.Cos(t), r * Math.Sin(t), h);
        }
        public override ICurve CreateTransformedCopy(Matrix trans)
        {
            return trans.IsRigidOrUniform ? new HelixCurve(Frame.Transformed(trans), Radius * trans.Scale, Pitch * trans.Scale, Taper) : base.CreateTransformedCopy(trans);
        }
    }

    // Polyline through points; parameter i..i+1 runs along the i-th side.
    public class PolylineCurve : CurveBase, IPolygon
    {
        public PolylineCurve(IEnumerable<Point3D> points) { Points = points.ToList(); }
        public IList<Point3D> Points { get; }
        public override Interval? Domain { get { return new Interval(0, Points.Count - 1); } }
        public override Point3D Evaluate(double t)
        {
            int i = Math.Max(0, Math.Min(Points.Count - 2, (int)Math.Floor(t)));
            return Point3D.Lerp(Points[i], Points[i + 1], t - i);
        }
        public override Vector Derivative(double t) { int i = Math.Max(0, Math.Min(Points.Count - 2, (int)Math.Floor(t))); return Points[i + 1] - Points[i]; }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new PolylineCurve(Points.Select(p => trans * p)); }
    }

    // Affine image of another curve.
    public class MappedCurve : CurveBase
    {
        public MappedCurve(ICurve baseCurve, Matrix trans) { Base = baseCurve; Transform = trans; }
        public ICurve Base { get; }
        public Matrix Transform { get; }
        public override Interval? Domain { get { return Base.Domain; } }
        public override bool IsPeriodic { get { return Base.IsPeriodic; } }
        public override Point3D Evaluate(double t) { return Transform * Base.Evaluate(t); }
        public override Vector Derivative(double t) { return Transform * Base.Derivative(t); }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new MappedCurve(Base, trans * Transform); }
    }

    // Orthogonal projection of a curve onto a plane.
    public class ProjectedCurve : CurveBase
    {
        public ProjectedCurve(ICurve baseCurve, IPlane plane) { Base = baseCurve; Plane = plane; }
        public ICurve Base { get; }
        public IPlane Plane { get; }
        public override Interval? Domain { get { return Base.Domain; } }
        public override Point3D Evaluate(double t) { return Plane.ProjectPoint(Base.Evaluate(t)); }
    }

    // Smooth (Catmull-Rom) curve through points, parameter 0..1; the general curve of the stand-in.
    public class SplineCurve : CurveBase
    {
        public SplineCurve(IEnumerable<Point3D> points) { Points = points.ToList(); }
        public IList<Point3D> Points { get; }
        public override Interval? Domain { get { return new Interval(0, 1); } }
        public override Point3D Evaluate(double t) { return GeoMath.CatmullRom(Points, t); }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new SplineCurve(Points.Select(p => trans * p)); }
    }

    // Iso-parameter curve of a surface: u varies (alongU) at fixed v, or v varies at fixed u.
    public class SurfaceIsoCurve : CurveBase
    {
        public SurfaceIsoCurve(ISurface surface, bool alongU, double fixedParam) { Surface = surface; AlongU = alongU; Fixed = fixedParam; }
        public ISurface Surface { get; }
        public bool AlongU { get; }
        public double Fixed { get; }
        public override Point3D Evaluate(double t) { return AlongU ? Surface.Evaluate(t, Fixed) : Surface.Evaluate(Fixed, t); }
        public override ICurve CreateTransformedCopy(Matrix trans) { return new SurfaceIsoCurve(Surface.CreateTransformedCopy(trans), AlongU, Fixed); }
    }

    public interface ITrimmedCurve
    {
        ICurve Curve { get; }
        Interval Interval { get; }
        bool IsReversed { get; }
        double Length { get; }
        bool IsGeometry<T>() where T : class;
        ICurve CurveCreateTransformedCopy(Matrix trans);
        IEnumerable<ITrimmedCurve> SubCurves { get; }
        Point3D StartPoint { get; }
        Point3D EndPoint { get; }
        Box GetBoundingBox(Matrix trans);
    }

    public class TrimmedCurve : ITrimmedCurve
    {
        public TrimmedCurve(ICurve curve, Interval interval, bool isReversed = false)
        {
            Curve = curve;
            Interval = interval.Start <= interval.End ? interval : new Interval(interval.End, interval.Start);
            IsReversed = isReversed ^ interval.Start > interval.End;
        }
        public static ITrimmedCurve Create(ICurve curve, Interval interval) { return new TrimmedCurve(curve, interval); }
        public ICurve Curve { get; }
        public Interval Interval { get; }
        public bool IsReversed { get; }
        public double Length { get { return GeoMath.Length(Curve, Interval); } }
        public bool IsGeometry<T>() where T : class { return Curve is T; }
        public ICurve CurveCreateTransformedCopy(Matrix trans) { return Curve.CreateTransformedCopy(trans); }
        public IEnumerable<ITrimmedCurve> SubCurves
        {
            get
            {
                IPolygon poly = Curve as IPolygon;
                if (poly == null) { yield return this; yield break; }
                for (int i = (int)Math.Floor(Interval.Start); i < (int)Math.Ceiling(Interval.End); i++)
                {
                    Point3D a = Curve.Evaluate(Math.Max(i, Interval.Start)), b = Curve.Evaluate(Math.Min(i + 1, Interval.End));
                    yield return IsReversed ? new LineSegment(b, a) : new LineSegment(a, b);
                }
            }
        }
        public Point3D StartPoint { get { return Curve.Evaluate(IsReversed ? Interval.End : Interval.Start); } }
        public Point3D EndPoint { get { return Curve.Evaluate(IsReversed ? Interval.Start : Interval.End); } }
        public Box GetBoundingBox(Matrix trans) { return Box.Of(GeoMath.Polyline(this, 1e-5, 0.1).Select(p => trans * p)); }
        public override string ToString() { return string.Format("{0} {1}", Curve.GetType().Name, Interval); }
    }

    public class LineSegment : TrimmedCurve
    {
        public LineSegment(Point3D start, Point3D end) : base(new LineCurve(start, (end - start).Direction), new Interval(0, (end - start).Magnitude)) { }
    }

    public static class TrimCurveUpToHelper
    {
        public static ITrimmedCurve ExtendCurvePointUpTo(ITrimmedCurve curve, bool fromStart, Modeler.IFace face) { return ExtendUpTo(curve, fromStart, face.Surface); }
        public static ITrimmedCurve ExtendCurvePointUpTo(ITrimmedCurve curve, bool fromStart, IPlane plane) { return ExtendUpTo(curve, fromStart, plane); }

        // moves the chosen end along the curve's own geometry until it meets the surface (nearest crossing), or returns null
        static ITrimmedCurve ExtendUpTo(ITrimmedCurve curve, bool fromStart, ISurface surface)
        {
            Interval span = curve.Curve.Domain ?? new Interval(curve.Interval.Start - 1e3, curve.Interval.End + 1e3);
            bool atLow = fromStart ^ curve.IsReversed;
            double end = atLow ? curve.Interval.Start : curve.Interval.End, limit = atLow ? span.Start : span.End;
            if (curve.Curve.IsPeriodic) limit = atLow ? end - 2 * Math.PI : end + 2 * Math.PI;
            Func<double, double> f = t => surface.SignedDistance(curve.Curve.Evaluate(t));
            int n = 2000;
            double prev = end, fPrev = f(end);
            for (int i = 1; i <= n; i++)
            {
                double t = end + (limit - end) * i / n, ft = f(t);
                if (Math.Sign(ft) != Math.Sign(fPrev) || ft == 0)
                {
                    double root = GeoMath.Bisect(f, prev, t);
                    Interval iv = atLow ? new Interval(root, curve.Interval.End) : new Interval(curve.Interval.Start, root);
                    return new TrimmedCurve(curve.Curve, iv, curve.IsReversed);
                }
                prev = t; fPrev = ft;
            }
            return null;
        }
    }

    // Numerical helpers shared by the geometry.
    public static class GeoMath
    {
        static readonly double[] gx = { -0.9061798459386640, -0.5384693101056831, 0, 0.5384693101056831, 0.9061798459386640 };
        static readonly double[] gw = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };

        public static double Angle(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }

        public static double Integrate(Func<double, double> f, double a, double b, int pieces)
        {
            double sum = 0, h = (b - a) / pieces;
            for (int i = 0; i < pieces; i++)
            {
                double c = a + h * (i + 0.5);
                for (int k = 0; k < 5; k++) sum += gw[k] * f(c + gx[k] * h / 2) * h / 2;
            }
            return sum;
        }

        public static double Integrate2(Func<double, double, double> f, Interval u, Interval v, int nu, int nv)
        {
            return Integrate(y => Integrate(x => f(x, y), u.Start, u.End, nu), v.Start, v.End, nv);
        }

        public static double Length(ICurve curve, Interval iv)
        {
            if (curve is ILine) return Math.Abs(iv.Span);
            if (curve is ICircle) return Math.Abs(iv.Span) * ((ICircle)curve).Radius;
            return Integrate(t => curve.Derivative(t).Magnitude, iv.Start, iv.End, 32);
        }

        public static double Bisect(Func<double, double> f, double a, double b)
        {
            double fa = f(a);
            for (int i = 0; i < 80; i++)
            {
                double m = (a + b) / 2, fm = f(m);
                if (Math.Sign(fm) == Math.Sign(fa) && fm != 0) { a = m; fa = fm; } else b = m;
            }
            return (a + b) / 2;
        }

        public static double ClosestParam(ICurve curve, Point3D p, Interval d)
        {
            int n = 200;
            double best = d.Start, bestDist = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                double t = d.Lerp((double)i / n), dist = (curve.Evaluate(t) - p).Magnitude;
                if (dist < bestDist) { bestDist = dist; best = t; }
            }
            double step = d.Span / n;
            for (int i = 0; i < 60 && step > 1e-14; i++)
            {
                double a = best - step, b = best + step;
                double da = (curve.Evaluate(a) - p).Magnitude, db = (curve.Evaluate(b) - p).Magnitude;
                if (da < bestDist) { best = a; bestDist = da; } else if (db < bestDist) { best = b; bestDist = db; } else step /= 2;
            }
            return best;
        }

        public static Point3D CatmullRom(IList<Point3D> pts, double t)
        {
            int n = pts.Count;
            if (n == 1) return pts[0];
            double s = Math.Max(0, Math.Min(1, t)) * (n - 1);
            int i = Math.Min(n - 2, (int)Math.Floor(s));
            double u = s - i;
            Point3D p0 = pts[Math.Max(0, i - 1)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(n - 1, i + 2)];
            Vector m1 = (p2 - p0) * 0.5, m2 = (p3 - p1) * 0.5;
            double u2 = u * u, u3 = u2 * u;
            return p1 + (p2 - p1) * (-2 * u3 + 3 * u2) + m1 * (u3 - 2 * u2 + u) + m2 * (u3 - u2);
        }

        // number of segments so that chords stay within deviation and turning angle per segment stays within angle
        public static int Segments(Func<double, Point3D> f, Interval iv, double deviation, double angle)
        {
            const int probe = 32;
            double turning = 0, length = 0;
            Vector prev = Vector.Zero;
            for (int i = 0; i < probe; i++)
            {
                Vector d = f(iv.Lerp((i + 1.0) / probe)) - f(iv.Lerp((double)i / probe));
                length += d.Magnitude;
                if (i > 0 && d.Magnitude > 1e-15 && prev.Magnitude > 1e-15)
                    turning += Math.Acos(Math.Max(-1, Math.Min(1, Vector.Dot(d, prev) / (d.Magnitude * prev.Magnitude))));
                prev = d;
            }
            if (turning < 1e-9) return 1;
            turning *= probe / (probe - 1.0);
            double radius = length / turning, step = Math.Min(angle, deviation < radius ? 2 * Math.Acos(1 - deviation / radius) : angle);
            return Math.Max(1, Math.Min(2000, (int)Math.Ceiling(turning / Math.Max(step, 1e-3))));
        }

        public static List<Point3D> Polyline(ITrimmedCurve c, double deviation, double angle)
        {
            Interval iv = c.IsReversed ? new Interval(c.Interval.End, c.Interval.Start) : c.Interval;
            int n = Segments(c.Curve.Evaluate, iv, deviation, angle);
            return Enumerable.Range(0, n + 1).Select(i => c.Curve.Evaluate(iv.Lerp((double)i / n))).ToList();
        }
    }

    // a curve continued by its tangent line beyond one parameter bound (linear extension)
    public class TangentExtendedCurve : CurveBase
    {
        public TangentExtendedCurve(ICurve baseCurve, double bound, bool beyondLow) { Base = baseCurve; Bound = bound; BeyondLow = beyondLow; }
        public ICurve Base { get; }
        public double Bound { get; }
        public bool BeyondLow { get; }
        bool Beyond(double t) { return BeyondLow ? t < Bound : t > Bound; }
        public override Point3D Evaluate(double t) { return Beyond(t) ? Base.Evaluate(Bound) + Base.Derivative(Bound) * (t - Bound) : Base.Evaluate(t); }
        public override Vector Derivative(double t) { return Base.Derivative(Beyond(t) ? Bound : t); }
    }
}
