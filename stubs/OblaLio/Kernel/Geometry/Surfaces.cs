// Stand-in for the OblaLio host (kernel): surfaces (plane, cylinder, cone, sphere, torus, ruled, swept, spline) and tessellation settings. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Collections;

namespace OblaLio.Geometry
{
    public class Parameterization
    {
        public Parameterization(double? start, double? end, bool periodic) { Bounds = new Bounds<double?>(start, end); IsPeriodic = periodic; }
        public Bounds<double?> Bounds { get; }
        public bool IsPeriodic { get; }
        public static Parameterization Unbounded { get { return new Parameterization(null, null, false); } }
        public static Parameterization Angle { get { return new Parameterization(0, 2 * Math.PI, true); } }
        public static Parameterization Unit { get { return new Parameterization(0, 1, false); } }
    }

    public interface ISurface
    {
        object Geometry { get; }
        Parameterization ParameterizationU { get; }
        Parameterization ParameterizationV { get; }
        Point3D Evaluate(double u, double v);
        Vector DerivU(double u, double v);
        Vector DerivV(double u, double v);
        Direction Normal(double u, double v);
        ParamUV Project(Point3D p);
        double SignedDistance(Point3D p);
        ISurface CreateTransformedCopy(Matrix trans);
    }

    public interface IPlane : ISurface
    {
        Frame Frame { get; }
        Point3D Origin { get; }
        Direction DirZ { get; }
        Point3D ProjectPoint(Point3D p);
    }

    public interface ITransformable { void Transform(Matrix trans); }
    public interface IScalable { void Scale(NonUniformScale scale); }

    public abstract class SurfaceBase : ISurface
    {
        public object Geometry { get { return this; } }
        public virtual Parameterization ParameterizationU { get { return Parameterization.Unit; } }
        public virtual Parameterization ParameterizationV { get { return Parameterization.Unit; } }
        public abstract Point3D Evaluate(double u, double v);
        public virtual Vector DerivU(double u, double v) { double h = 1e-6; return (Evaluate(u + h, v) - Evaluate(u - h, v)) / (2 * h); }
        public virtual Vector DerivV(double u, double v) { double h = 1e-6; return (Evaluate(u, v + h) - Evaluate(u, v - h)) / (2 * h); }
        public virtual Direction Normal(double u, double v)
        {
            Vector n = Vector.Cross(DerivU(u, v), DerivV(u, v));
            if (n.Magnitude > 1e-12) return n.Direction;
            double e = 1e-4;
            return Vector.Cross(DerivU(u, v + e), DerivV(u + e, v)).Direction;
        }
        public virtual ISurface CreateTransformedCopy(Matrix trans) { return trans.IsIdentity ? this : new MappedSurface(this, trans); }
        public virtual ParamUV Project(Point3D p)
        {
            Interval iu = Range(ParameterizationU), iv = Range(ParameterizationV);
            double bu = iu.Start, bv = iv.Start, best = double.MaxValue;
            int n = 40;
            for (int i = 0; i <= n; i++)
                for (int j = 0; j <= n; j++)
                {
                    double u = iu.Lerp((double)i / n), v = iv.Lerp((double)j / n), d = (Evaluate(u, v) - p).Magnitude;
                    if (d < best) { best = d; bu = u; bv = v; }
                }
            double su = iu.Span / n, sv = iv.Span / n;
            for (int k = 0; k < 80 && (su > 1e-13 || sv > 1e-13); k++)
            {
                bool moved = false;
                foreach (var c in new[] { new[] { su, 0 }, new[] { -su, 0 }, new[] { 0, sv }, new[] { 0, -sv } })
                {
                    double d = (Evaluate(bu + c[0], bv + c[1]) - p).Magnitude;
                    if (d < best) { best = d; bu += c[0]; bv += c[1]; moved = true; break; }
                }
                if (!moved) { su /= 2; sv /= 2; }
            }
            return new ParamUV(bu, bv);
        }
        public virtual double SignedDistance(Point3D p)
        {
            ParamUV uv = Project(p);
            Vector d = p - Evaluate(uv.U, uv.V);
            return Math.Sign(Vector.Dot(d, Normal(uv.U, uv.V).UnitVector)) * d.Magnitude;
        }
        static Interval Range(Parameterization p) { return new Interval(p.Bounds.Start ?? -100, p.Bounds.End ?? 100); }
    }

    public class PlaneSurface : SurfaceBase, IPlane
    {
        public PlaneSurface(Frame frame) { Frame = frame; }
        public Frame Frame { get; }
        public Point3D Origin { get { return Frame.Origin; } }
        public Direction DirZ { get { return Frame.DirZ; } }
        public override Parameterization ParameterizationU { get { return Parameterization.Unbounded; } }
        public override Parameterization ParameterizationV { get { return Parameterization.Unbounded; } }
        public override Point3D Evaluate(double u, double v) { return Frame.At(u, v, 0); }
        public override Vector DerivU(double u, double v) { return Frame.DirX.UnitVector; }
        public override Vector DerivV(double u, double v) { return Frame.DirY.UnitVector; }
        public override Direction Normal(double u, double v) { return Frame.DirZ; }
        public override ParamUV Project(Point3D p) { Vector l = Frame.ToLocal(p); return new ParamUV(l.X, l.Y); }
        public override double SignedDistance(Point3D p) { return Frame.ToLocal(p).Z; }
        public Point3D ProjectPoint(Point3D p) { return p - DirZ.UnitVector * SignedDistance(p); }
        public override ISurface CreateTransformedCopy(Matrix trans) { return new PlaneSurface(Frame.Transformed(trans)); } // an affine image of a plane is a plane
    }

    // u = angle around the frame's Z axis, v = height along it
    public class CylinderSurface : SurfaceBase
    {
        public CylinderSurface(Frame frame, double radius) { Frame = frame; Radius = radius; }
        public Frame Frame { get; }
        public double Radius { get; }
        public override Parameterization ParameterizationU { get { return Parameterization.Angle; } }
        public override Parameterization ParameterizationV { get { return Parameterization.Unbounded; } }
        public override Point3D Evaluate(double u, double v) { return Frame.At(Radius * Math.Cos(u), Radius * Math.Sin(u), v); }
        public override ParamUV Project(Point3D p) { Vector l = Frame.ToLocal(p); return new ParamUV(GeoMath.Angle(Math.Atan2(l.Y, l.X)), l.Z); }
        public override double SignedDistance(Point3D p) { Vector l = Frame.ToLocal(p); return Math.Sqrt(l.X * l.X + l.Y * l.Y) - Radius; }
        public override ISurface CreateTransformedCopy(Matrix trans) { return trans.IsRigidOrUniform ? new CylinderSurface(Frame.Transformed(trans), Radius * trans.Scale) : base.CreateTransformedCopy(trans); }
    }

    // u = angle, v = distance along the generator line from the circle of radius Radius; HalfAngle > 0 widens along +Z
    public class ConeSurface : SurfaceBase
    {
        public ConeSurface(Frame frame, double radius, double halfAngle) { Frame = frame; Radius = radius; HalfAngle = halfAngle; }
        public Frame Frame { get; }
        public double Radius { get; }
        public double HalfAngle { get; }
        public override Parameterization ParameterizationU { get { return Parameterization.Angle; } }
        public override Parameterization ParameterizationV { get { return Parameterization.Unbounded; } }
        public override Point3D Evaluate(double u, double v)
        {
            double r = Radius + v * Math.Sin(HalfAngle);
            return Frame.At(r * Math.Cos(u), r * Math.Sin(u), v * Math.Cos(HalfAngle));
        }
        public override ISurface CreateTransformedCopy(Matrix trans) { return trans.IsRigidOrUniform ? new ConeSurface(Frame.Transformed(trans), Radius * trans.Scale, HalfAngle) : base.CreateTransformedCopy(trans); }
    }

    // u = longitude, v = latitude
    public class SphereSurface : SurfaceBase
    {
        public SphereSurface(Frame frame, double radius) { Frame = frame; Radius = radius; }
        public Frame Frame { get; }
        public double Radius { get; }
        public override Parameterization ParameterizationU { get { return Parameterization.Angle; } }
        public override Parameterization ParameterizationV { get { return new Parameterization(-Math.PI / 2, Math.PI / 2, false); } }
        public override Point3D Evaluate(double u, double v) { return Frame.At(Radius * Math.Cos(v) * Math.Cos(u), Radius * Math.Cos(v) * Math.Sin(u), Radius * Math.Sin(v)); }
        public override ParamUV Project(Point3D p) { Vector l = Frame.ToLocal(p); return new ParamUV(GeoMath.Angle(Math.Atan2(l.Y, l.X)), Math.Atan2(l.Z, Math.Sqrt(l.X * l.X + l.Y * l.Y))); }
        public override double SignedDistance(Point3D p) { return (p - Frame.Origin).Magnitude - Radius; }
        public override Direction Normal(double u, double v) { return (Evaluate(u, v) - Frame.Origin).Direction; }
        public override ISurface CreateTransformedCopy(Matrix trans) { return trans.IsRigidOrUniform ? new SphereSurface(Frame.Transformed(trans), Radius * trans.Scale) : base.CreateTransformedCopy(trans); }
    }

    // u = angle around the axis, v = angle around the tube
    public class TorusSurface : SurfaceBase
    {
        public TorusSurface(Frame frame, double majorRadius, double minorRadius) { Frame = frame; MajorRadius = majorRadius; MinorRadius = minorRadius; }
        public Frame Frame { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public override Parameterization ParameterizationU { get { return Parameterization.Angle; } }
        public override Parameterization ParameterizationV { get { return Parameterization.Angle; } }
        public override Point3D Evaluate(double u, double v)
        {
            double r = MajorRadius + MinorRadius * Math.Cos(v);
            return Frame.At(r * Math.Cos(u), r * Math.Sin(u), MinorRadius * Math.Sin(v));
        }
        public override ParamUV Project(Point3D p)
        {
            Vector l = Frame.ToLocal(p);
            double u = Math.Atan2(l.Y, l.X), rho = Math.Sqrt(l.X * l.X + l.Y * l.Y) - MajorRadius;
            return new ParamUV(GeoMath.Angle(u), GeoMath.Angle(Math.Atan2(l.Z, rho)));
        }
        public override double SignedDistance(Point3D p) { Vector l = Frame.ToLocal(p); double rho = Math.Sqrt(l.X * l.X + l.Y * l.Y) - MajorRadius; return Math.Sqrt(rho * rho + l.Z * l.Z) - MinorRadius; }
        public override ISurface CreateTransformedCopy(Matrix trans) { return trans.IsRigidOrUniform ? new TorusSurface(Frame.Transformed(trans), MajorRadius * trans.Scale, MinorRadius * trans.Scale) : base.CreateTransformedCopy(trans); }
    }

    // Ruled surface between two trimmed curves: u runs along both (fraction of each), v from the first to the second.
    public class RuledSurface : SurfaceBase
    {
        public RuledSurface(ITrimmedCurve first, ITrimmedCurve second) { First = first; Second = second; }
        public ITrimmedCurve First { get; }
        public ITrimmedCurve Second { get; }
        public override Point3D Evaluate(double u, double v) { return Point3D.Lerp(At(First, u), At(Second, u), v); }
        public static Point3D At(ITrimmedCurve c, double u) { return c.Curve.Evaluate(c.IsReversed ? c.Interval.Lerp(1 - u) : c.Interval.Lerp(u)); }
        public override ISurface CreateTransformedCopy(Matrix trans)
        {
            return new RuledSurface(new TrimmedCurve(First.CurveCreateTransformedCopy(trans), First.Interval, First.IsReversed), new TrimmedCurve(Second.CurveCreateTransformedCopy(trans), Second.Interval, Second.IsReversed));
        }
    }

    // A rigid motion depending on a parameter 0..1 (the identity at 0), as used by sweeps.
    public abstract class SweepMotion
    {
        public abstract Matrix At(double s);
        public abstract SweepMotion Transformed(Matrix trans);
    }

    public class TranslationMotion : SweepMotion
    {
        public TranslationMotion(Vector offset) { Offset = offset; }
        public Vector Offset { get; }
        public override Matrix At(double s) { return Matrix.CreateTranslation(Offset * s); }
        public override SweepMotion Transformed(Matrix trans) { return new TranslationMotion(trans * Offset); }
    }

    public class RotationMotion : SweepMotion
    {
        public RotationMotion(Point3D origin, Direction axis, double angle) { Origin = origin; Axis = axis; Angle = angle; }
        public Point3D Origin { get; }
        public Direction Axis { get; }
        public double Angle { get; }
        public override Matrix At(double s) { return Matrix.CreateRotation(Origin, Axis, Angle * s); }
        public override SweepMotion Transformed(Matrix trans) { return new RotationMotion(trans * Origin, trans * Axis, Angle); }
    }

    // Motion along a general path with a rotation-minimising frame, sampled and interpolated.
    public class PathMotion : SweepMotion
    {
        readonly List<Matrix> frames = new List<Matrix>();
        public PathMotion(ITrimmedCurve path) : this(path, 256) { }
        PathMotion(ITrimmedCurve path, int n)
        {
            Path = path;
            Func<double, Point3D> at = s => RuledSurface.At(path, s);
            Func<double, Direction> tangent = s => (at(Math.Min(1, s + 1e-5)) - at(Math.Max(0, s - 1e-5))).Direction;
            Direction t0 = tangent(0), x0 = t0.ArbitraryPerpendicular;
            Frame start = new Frame(at(0), x0, Direction.Cross(t0, x0));
            Matrix toStart = Matrix.CreateMapping(start).Inverse;
            Direction x = x0;
            for (int i = 0; i <= n; i++)
            {
                double s = (double)i / n;
                Direction t = tangent(s);
                x = (x.UnitVector - t.UnitVector * Direction.Dot(x, t)).Direction;
                frames.Add(Matrix.CreateMapping(new Frame(at(s), x, Direction.Cross(t, x))) * toStart);
            }
        }
        PathMotion(ITrimmedCurve path, IEnumerable<Matrix> f) { Path = path; frames.AddRange(f); }
        public ITrimmedCurve Path { get; }
        public override Matrix At(double s)
        {
            double x = Math.Max(0, Math.Min(1, s)) * (frames.Count - 1);
            int i = Math.Min(frames.Count - 2, (int)Math.Floor(x));
            double f = x - i;
            Matrix a = frames[i], b = frames[i + 1];
            Frame fa = new Frame(a * Point3D.Origin, a * Direction.DirX, a * Direction.DirY), fb = new Frame(b * Point3D.Origin, b * Direction.DirX, b * Direction.DirY);
            Frame m = new Frame(Point3D.Lerp(fa.Origin, fb.Origin, f), (fa.DirX.UnitVector * (1 - f) + fb.DirX.UnitVector * f).Direction, (fa.DirY.UnitVector * (1 - f) + fb.DirY.UnitVector * f).Direction);
            return Matrix.CreateMapping(m);
        }
        public override SweepMotion Transformed(Matrix trans)
        {
            return new PathMotion(new TrimmedCurve(Path.CurveCreateTransformedCopy(trans), Path.Interval, Path.IsReversed), frames.Select(f => trans * f * trans.Inverse));
        }
    }

    // A profile curve carried along by a motion: u along the profile (fraction), v along the motion.
    public class SweptSurface : SurfaceBase
    {
        public SweptSurface(ITrimmedCurve profile, SweepMotion motion) { Profile = profile; Motion = motion; }
        public ITrimmedCurve Profile { get; }
        public SweepMotion Motion { get; }
        public override Point3D Evaluate(double u, double v) { return Motion.At(v) * RuledSurface.At(Profile, u); }
        public override ISurface CreateTransformedCopy(Matrix trans)
        {
            return new SweptSurface(new TrimmedCurve(Profile.CurveCreateTransformedCopy(trans), Profile.Interval, Profile.IsReversed), Motion.Transformed(trans));
        }
    }

    // Smooth surface interpolating a grid of points (u over the first index, v over the second), parameters 0..1.
    public class SplineSurface : SurfaceBase
    {
        public SplineSurface(Point3D[,] points) { Points = points; }
        public Point3D[,] Points { get; }
        public override Point3D Evaluate(double u, double v)
        {
            int nu = Points.GetLength(0), nv = Points.GetLength(1);
            var column = new List<Point3D>();
            for (int i = 0; i < nu; i++)
            {
                var row = new List<Point3D>();
                for (int j = 0; j < nv; j++) row.Add(Points[i, j]);
                column.Add(GeoMath.CatmullRom(row, v));
            }
            return GeoMath.CatmullRom(column, u);
        }
        public override ISurface CreateTransformedCopy(Matrix trans)
        {
            var p = (Point3D[,])Points.Clone();
            for (int i = 0; i < p.GetLength(0); i++) for (int j = 0; j < p.GetLength(1); j++) p[i, j] = trans * p[i, j];
            return new SplineSurface(p);
        }
    }

    public class MappedSurface : SurfaceBase
    {
        public MappedSurface(ISurface baseSurface, Matrix trans) { Base = baseSurface; Transform = trans; }
        public ISurface Base { get; }
        public Matrix Transform { get; }
        public override Parameterization ParameterizationU { get { return Base.ParameterizationU; } }
        public override Parameterization ParameterizationV { get { return Base.ParameterizationV; } }
        public override Point3D Evaluate(double u, double v) { return Transform * Base.Evaluate(u, v); }
        public override ISurface CreateTransformedCopy(Matrix trans) { return new MappedSurface(Base, trans * Transform); }
    }

    public class SurfaceEvaluation
    {
        public SurfaceEvaluation(ISurface surface, ParamUV param) { Surface = surface; Param = param; }
        public ISurface Surface { get; }
        public ParamUV Param { get; }
        public Point3D Point { get { return Surface.Evaluate(Param.U, Param.V); } }
        public Direction Normal { get { return Surface.Normal(Param.U, Param.V); } }
    }

    public class TessellationInfo
    {
        public TessellationInfo(double surfaceDeviation, double angleDeviationDegrees, double maxAspectRatio, double maxEdgeLength, bool b)
        {
            SurfaceDeviation = surfaceDeviation;
            AngleDeviationDegrees = angleDeviationDegrees;
            MaxAspectRatio = maxAspectRatio;
            MaxEdgeLength = maxEdgeLength;
        }
        public double SurfaceDeviation { get; }
        public double AngleDeviationDegrees { get; }
        public double AngleDeviation { get { return AngleDeviationDegrees * Math.PI / 180; } }
        public double MaxAspectRatio { get; }
        public double MaxEdgeLength { get; }
        public bool Watertight { get; set; }
        public bool ReturnEmptyErrorFaces { get; set; }
        public static double CustomSurfaceDeviation { get; set; } = 0.00075;
        public static double CustomNormalDeviation { get; set; } = 20;
        public static double CustomMaxEdgeLength { get; set; }
        public static TessellationInfo Default { get { return new TessellationInfo(0.00075, 20, 0, 0, false); } }
    }
}
