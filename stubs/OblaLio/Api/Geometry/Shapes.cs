// Stand-in for the OblaLio host (public API): curves, surfaces, trimmed curves, curve segments and profiles wrapping the kernel's. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using K = OblaLio.Geometry;

namespace OblaLio.Api.V251.Geometry
{
    public interface IShape
    {
        bool IsReversed { get; }
        T GetGeometry<T>() where T : class;
    }
    public interface ITrimmedGeometry { Separation GetClosestSeparation(ITrimmedGeometry other); }
    public interface ITrimmedSpace : ITrimmedGeometry { }
    public interface ICurveShape : IShape { Curve Geometry { get; } }
    public interface ISurfaceShape : IShape { Surface Geometry { get; } }
    public interface ITrimmedCurve : ICurveShape, ITrimmedGeometry
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
        double Length { get; }
        Interval Bounds { get; }
        ITrimmedCurve Shape { get; }
        IList<ITrimmedCurve> ApproximateChain(double tolerance, ICollection<ITrimmedCurve> otherCurves, FitMethod method);
    }
    public interface ITrimmedSurface : ISurfaceShape, ITrimmedGeometry
    {
        double Area { get; }
        BoxUV BoxUV { get; }
    }

    public class CurveEvaluation
    {
        internal CurveEvaluation(K.ICurve curve, double param)
        {
            Param = param;
            Point = Point.Wrap(curve.Evaluate(param));
            K.Vector d1 = curve.Derivative(param);
            Tangent = Direction.Wrap(d1.Direction);
            double h = 1e-4, speed = d1.Magnitude;
            K.Vector d2 = (curve.Derivative(param + h) - curve.Derivative(param - h)) / (2 * h);
            Curvature = speed < 1e-12 ? 0 : K.Vector.Cross(d1, d2).Magnitude / (speed * speed * speed);
        }
        public double Param { get; }
        public Point Point { get; }
        public Direction Tangent { get; }
        public double Curvature { get; }
    }

    public class SurfaceEvaluation
    {
        internal SurfaceEvaluation(K.ISurface surface, K.ParamUV uv) { Param = PointUV.Wrap(uv); Point = Point.Wrap(surface.Evaluate(uv.U, uv.V)); Normal = Direction.Wrap(surface.Normal(uv.U, uv.V)); }
        public PointUV Param { get; }
        public Point Point { get; }
        public Direction Normal { get; }
    }

    public abstract class Curve
    {
        internal Curve(K.ICurve subject) { Subject = subject; }
        internal K.ICurve Subject { get; }
        public CurveEvaluation Evaluate(double param) { return new CurveEvaluation(Subject, param); }
        public CurveEvaluation ProjectPoint(Point point) { return new CurveEvaluation(Subject, Subject.ProjectParam(Point.Unwrap("point", point))); }
        public double GetLength(Interval interval) { return K.GeoMath.Length(Subject, Interval.Unwrap("interval", interval)); }
        internal static Curve Wrap(K.ICurve curve)
        {
            if (curve == null) return null;
            return WrapperCache.Get<Curve>(curve, typeof(Curve), () =>
            {
                if (curve is K.ILine) return new Line((K.ILine)curve);
                if (curve is K.ICircle) return new Circle((K.ICircle)curve);
                if (curve is K.IEllipse) return new Ellipse((K.IEllipse)curve);
                if (curve is K.IHelix) return new Helix((K.IHelix)curve);
                if (curve is K.PointCurve) return new PointCurve((K.PointCurve)curve);
                return new NurbsCurve(curve);
            });
        }
        internal static K.ICurve Unwrap(string argName, Curve curve) { Argument.ObjectIsNotNull(argName, curve); return curve.Subject; }
    }

    public class Line : Curve
    {
        internal Line(K.ILine line) : base(line) { }
        internal new K.ILine Subject { get { return (K.ILine)base.Subject; } }
        public static Line Create(Point origin, Direction direction) { return new Line(new K.LineCurve(Point.Unwrap("origin", origin), Direction.Unwrap("direction", direction))); }
        public static Line CreateThroughPoints(Point a, Point b) { return Create(a, (b - a).Direction); }
        public Point Origin { get { return Point.Wrap(Subject.Origin); } }
        public Direction Direction { get { return Direction.Wrap(Subject.Direction); } }
        internal static K.ILine Unwrap(string argName, Line line) { Argument.ObjectIsNotNull(argName, line); return line.Subject; }
    }

    public class Circle : Curve
    {
        internal Circle(K.ICircle circle) : base(circle) { }
        internal new K.ICircle Subject { get { return (K.ICircle)base.Subject; } }
        public static Circle Create(Frame frame, double radius) { Argument.LengthIsPositive("radius", radius); return new Circle(new K.CircleCurve(Frame.Unwrap("frame", frame), radius)); }
        public double Radius { get { return Subject.Radius; } }
        public Frame Frame { get { return Frame.Wrap(Subject.Frame); } }
        public Plane Plane { get { return (Plane)Surface.Wrap(new K.PlaneSurface(Subject.Frame)); } }
        public Line Axis { get { return (Line)Wrap(new K.LineCurve(Subject.Frame.Origin, Subject.Frame.DirZ)); } }
    }

    public class Ellipse : Curve
    {
        internal Ellipse(K.IEllipse ellipse) : base(ellipse) { }
        public double MajorRadius { get { return ((K.IEllipse)Subject).MajorRadius; } }
        public double MinorRadius { get { return ((K.IEllipse)Subject).MinorRadius; } }
        public Frame Frame { get { return Frame.Wrap(((K.IEllipse)Subject).Frame); } }
    }

    public class Helix : Curve
    {
        internal Helix(K.IHelix helix) : base(helix) { }
        public double Radius { get { return ((K.IHelix)Subject).Radius; } }
        public double Pitch { get { return ((K.IHelix)Subject).Pitch; } }
        public Frame Frame { get { return Frame.Wrap(((K.IHelix)Subject).Frame); } }
    }

    public class NurbsCurve : Curve { internal NurbsCurve(K.ICurve curve) : base(curve) { } }

    public abstract class Surface
    {
        internal Surface(K.ISurface subject) { Subject = subject; }
        internal K.ISurface Subject { get; }
        public SurfaceEvaluation Evaluate(PointUV param) { return new SurfaceEvaluation(Subject, PointUV.Unwrap("param", param)); }
        internal static Surface Wrap(K.ISurface surface)
        {
            if (surface == null) return null;
            return WrapperCache.Get<Surface>(surface, typeof(Surface), () =>
            {
                if (surface is K.IPlane) return new Plane((K.IPlane)surface);
                if (surface is K.CylinderSurface) return new Cylinder((K.CylinderSurface)surface);
                if (surface is K.ConeSurface) return new Cone((K.ConeSurface)surface);
                if (surface is K.SphereSurface) return new Sphere((K.SphereSurface)surface);
                if (surface is K.TorusSurface) return new Torus((K.TorusSurface)surface);
                if (surface is K.SplineSurface) return new NurbsSurface(surface);
                return new ProceduralSurface(surface);
            });
        }
        internal static K.ISurface Unwrap(string argName, Surface surface) { Argument.ObjectIsNotNull(argName, surface); return surface.Subject; }
    }

    public class Plane : Surface
    {
        internal Plane(K.IPlane plane) : base(plane) { }
        internal new K.IPlane Subject { get { return (K.IPlane)base.Subject; } }
        public static Plane Create(Frame frame) { return new Plane(new K.PlaneSurface(Frame.Unwrap("frame", frame))); }
        public static Plane PlaneXY { get { return Create(Frame.World); } }
        public static Plane PlaneYZ { get { return Create(Frame.Create(Point.Origin, Direction.DirY, Direction.DirZ)); } }
        public static Plane PlaneZX { get { return Create(Frame.Create(Point.Origin, Direction.DirZ, Direction.DirX)); } }
        public Frame Frame { get { return Frame.Wrap(Subject.Frame); } }
        public bool IsCoincident(Plane other) { return other != null && Subject.DirZ.IsParallel(other.Subject.DirZ) && Math.Abs(Subject.SignedDistance(other.Subject.Origin)) < Accuracy.LinearResolution; }
        public Plane CreateTransformedCopy(Matrix trans) { return (Plane)Wrap(Subject.CreateTransformedCopy(Matrix.Unwrap("trans", trans))); }
        internal static K.IPlane Unwrap(string argName, Plane plane) { Argument.ObjectIsNotNull(argName, plane); return plane.Subject; }
    }

    public class Cylinder : Surface
    {
        internal Cylinder(K.CylinderSurface c) : base(c) { }
        public double Radius { get { return ((K.CylinderSurface)Subject).Radius; } }
        public Line Axis { get { var c = (K.CylinderSurface)Subject; return (Line)Curve.Wrap(new K.LineCurve(c.Frame.Origin, c.Frame.DirZ)); } }
    }

    public class Cone : Surface
    {
        internal Cone(K.ConeSurface c) : base(c) { }
        public double Radius { get { return ((K.ConeSurface)Subject).Radius; } }
        public double HalfAngle { get { return ((K.ConeSurface)Subject).HalfAngle; } }
        public Line Axis { get { var c = (K.ConeSurface)Subject; return (Line)Curve.Wrap(new K.LineCurve(c.Frame.Origin, c.Frame.DirZ)); } }
    }

    public class Sphere : Surface
    {
        internal Sphere(K.SphereSurface s) : base(s) { }
        public static Sphere Create(Frame frame, double radius) { Argument.LengthIsPositive("radius", radius); return new Sphere(new K.SphereSurface(Frame.Unwrap("frame", frame), radius)); }
        public double Radius { get { return ((K.SphereSurface)Subject).Radius; } }
    }

    public class Torus : Surface
    {
        internal Torus(K.TorusSurface t) : base(t) { }
        public double MajorRadius { get { return ((K.TorusSurface)Subject).MajorRadius; } }
        public double MinorRadius { get { return ((K.TorusSurface)Subject).MinorRadius; } }
        public Line Axis { get { var t = (K.TorusSurface)Subject; return (Line)Curve.Wrap(new K.LineCurve(t.Frame.Origin, t.Frame.DirZ)); } }
    }

    public class NurbsSurface : Surface { internal NurbsSurface(K.ISurface s) : base(s) { } }
    public class ProceduralSurface : Surface { internal ProceduralSurface(K.ISurface s) : base(s) { } }

    // a bounded piece of a curve
    public class TrimmedCurve : ITrimmedCurve
    {
        internal TrimmedCurve(K.ITrimmedCurve subject) { Subject = subject; }
        internal K.ITrimmedCurve Subject { get; }
        public Point StartPoint { get { return Point.Wrap(Subject.StartPoint); } }
        public Point EndPoint { get { return Point.Wrap(Subject.EndPoint); } }
        public double Length { get { return Subject.Length; } }
        // from the start parameter to the end one: a segment created over a swapped interval keeps it as given
        public Interval Bounds { get { return Interval.Wrap(IsReversed ? new K.Interval(Subject.Interval.End, Subject.Interval.Start) : Subject.Interval); } }
        public Curve Geometry { get { return Curve.Wrap(Subject.Curve); } }
        public bool IsReversed { get { return Subject.IsReversed; } }
        public T GetGeometry<T>() where T : class { return Geometry as T; }
        public Box GetBoundingBox(Matrix trans) { return Box.Wrap(Subject.GetBoundingBox(Matrix.Unwrap("trans", trans))); }
        public ITrimmedCurve Shape { get { return this; } }
        public Separation GetClosestSeparation(ITrimmedGeometry other) { return Separation.Between(K.Bounded.Of(Subject), other); }
        public IList<ITrimmedCurve> ApproximateChain(double tolerance, ICollection<ITrimmedCurve> otherCurves, FitMethod method)
        {
            return Approximate(Subject, otherCurves, tolerance, method);
        }
        internal static IList<ITrimmedCurve> Approximate(K.ITrimmedCurve first, ICollection<ITrimmedCurve> otherCurves, double tolerance, FitMethod method)
        {
            var others = otherCurves == null ? new List<K.ITrimmedCurve>() : Unwrap("otherCurves", otherCurves);
            return K.ChainApproximation.Approximate(first, others, tolerance, (int)method).Select(c => (ITrimmedCurve)Wrap(c)).ToList();
        }
        internal static TrimmedCurve Wrap(K.ITrimmedCurve curve) { return curve == null ? null : WrapperCache.Get<TrimmedCurve>(curve, typeof(TrimmedCurve), () => new CurveSegment(curve)); }
        internal static ICollection<ITrimmedCurve> Wrap(ICollection<K.ITrimmedCurve> curves) { return curves == null ? null : curves.Select(c => (ITrimmedCurve)Wrap(c)).ToList(); }
        internal static K.ITrimmedCurve Unwrap(string argName, ITrimmedCurve curve)
        {
            if (curve == null) return null;
            var t = curve as TrimmedCurve;
            if (t != null) return t.Subject;
            var e = curve as Modeler.Edge;
            if (e != null) return (OblaLio.Modeler.ModelerEdge)Modeler.Edge.Unwrap(argName, e);
            throw new ArgumentException("Unknown curve kind.", argName);
        }
        internal static ICollection<K.ITrimmedCurve> Unwrap(string argName, ICollection<ITrimmedCurve> curves)
        {
            Argument.ObjectIsNotNull(argName, curves);
            return curves.Select(c => Unwrap(argName, c)).ToList();
        }
    }

    public class CurveSegment : TrimmedCurve
    {
        internal CurveSegment(K.ITrimmedCurve subject) : base(subject) { }
        static CurveSegment Of(K.ITrimmedCurve c) { return (CurveSegment)Wrap(c); }
        public static CurveSegment Create(Point start, Point end)
        {
            if (Accuracy.LengthIsZero((end - start).Magnitude)) throw new ArgumentException("The points coincide.");
            return Of(new K.LineSegment(Point.Unwrap("start", start), Point.Unwrap("end", end)));
        }
        public static CurveSegment Create(Curve curve)
        {
            K.ICurve c = Curve.Unwrap("curve", curve);
            if (!c.Domain.HasValue) throw new ArgumentException("The curve is unbounded; give its bounds.", "curve");
            return Of(new K.TrimmedCurve(c, c.Domain.Value));
        }
        public static CurveSegment Create(Curve curve, Interval bounds) { return Of(new K.TrimmedCurve(Curve.Unwrap("curve", curve), Interval.Unwrap("bounds", bounds))); }
        public static CurveSegment Create(Curve curve, Interval bounds, bool isReversed) { return Of(new K.TrimmedCurve(Curve.Unwrap("curve", curve), Interval.Unwrap("bounds", bounds), isReversed)); }
        // arc around the centre from start to end, counter-clockwise about the normal
        public static CurveSegment CreateArc(Point center, Point start, Point end, Direction normal)
        {
            K.Point3D c = Point.Unwrap("center", center), s = Point.Unwrap("start", start), e = Point.Unwrap("end", end);
            K.Direction n = Direction.Unwrap("normal", normal), x = (s - c).Direction;
            var frame = new K.Frame(c, x, K.Direction.Cross(n, x));
            double a = K.GeoMath.Angle(Math.Atan2(frame.ToLocal(e).Y, frame.ToLocal(e).X));
            return Of(new K.TrimmedCurve(new K.CircleCurve(frame, (s - c).Magnitude), new K.Interval(0, a < 1e-12 ? 2 * Math.PI : a)));
        }
        // helix around the axis starting at 'start', advancing 'height' along the axis by 'pitch' per turn
        public static CurveSegment CreateHelix(Line axis, Point start, double height, double pitch, double taper, CircularSense sense)
        {
            Argument.LengthIsPositive("pitch", pitch);
            K.ILine a = Line.Unwrap("axis", axis);
            K.Point3D s = Point.Unwrap("start", start), foot = a.Origin + a.Direction.UnitVector * K.Vector.Dot(s - a.Origin, a.Direction.UnitVector);
            var frame = new K.Frame(foot, (s - foot).Direction, K.Direction.Cross(a.Direction, (s - foot).Direction));
            double angle = 2 * Math.PI * height / pitch, sign = sense == CircularSense.Anticlockwise ? 1 : -1;
            return Of(new K.TrimmedCurve(new K.HelixCurve(frame, (s - foot).Magnitude, sign * pitch, Math.Tan(taper)), new K.Interval(0, sign * angle)));
        }
        public CurveSegment CreateReversedCopy() { return Of(new K.TrimmedCurve(Subject.Curve, Subject.Interval, !Subject.IsReversed)); }
        public CurveSegment CreateTransformedCopy(Matrix trans) { return Of(new K.TrimmedCurve(Subject.CurveCreateTransformedCopy(Matrix.Unwrap("trans", trans)), Subject.Interval, Subject.IsReversed)); }
    }

    public class Profile
    {
        public Profile(Plane plane, ICollection<ITrimmedCurve> boundary)
        {
            Argument.ObjectIsNotNull("plane", plane);
            Argument.ObjectIsNotNull("boundary", boundary);
            Plane = plane;
            Boundary = boundary.ToList();
        }
        public Plane Plane { get; }
        public ICollection<ITrimmedCurve> Boundary { get; }
        internal static ICollection<ITrimmedCurve> Polygon(Plane plane, PointUV location, IList<K.ParamUV> corners)
        {
            var pts = corners.Select(c => Point.Wrap(plane.Subject.Evaluate(location.U + c.U, location.V + c.V))).ToList();
            return Enumerable.Range(0, pts.Count).Select(i => (ITrimmedCurve)CurveSegment.Create(pts[i], pts[(i + 1) % pts.Count])).ToList();
        }
    }

    public class RectangleProfile : Profile
    {
        public RectangleProfile(Plane plane, double width, double height, PointUV location)
            : base(plane, Polygon(plane, location, new[] { new K.ParamUV(-width / 2, -height / 2), new K.ParamUV(width / 2, -height / 2), new K.ParamUV(width / 2, height / 2), new K.ParamUV(-width / 2, height / 2) })) { }
        public RectangleProfile(Plane plane, double width, double height) : this(plane, width, height, PointUV.Origin) { }
    }

    public class CircleProfile : Profile
    {
        public CircleProfile(Plane plane, double radius, PointUV location) : this(plane, radius, location, 0) { }
        // angle: where the circle starts, turned from the plane's X direction
        public CircleProfile(Plane plane, double radius, PointUV location, double angle)
            : base(plane, new ITrimmedCurve[] { CurveSegment.Create(Circle.Create(Turned(plane, location, angle), radius)) }) { }
        internal static Frame Turned(Plane plane, PointUV location, double angle)
        {
            K.Frame f = plane.Subject.Frame;
            K.Vector x = f.DirX.UnitVector * Math.Cos(angle) + f.DirY.UnitVector * Math.Sin(angle);
            return Frame.Wrap(new K.Frame(plane.Subject.Evaluate(location.U, location.V), x.Direction, K.Direction.Cross(f.DirZ, x.Direction)));
        }
    }
}
