// Stand-in for the OblaLio host (public API): unit vectors, point curves, typed shapes, separations, polygon and star profiles. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using K = OblaLio.Geometry;

namespace OblaLio.Api.V251.Geometry
{
    public struct UnitVector
    {
        UnitVector(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Magnitude { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }
        public static implicit operator UnitVector(Vector v) { Direction d = v.Direction; return new UnitVector(d.X, d.Y, d.Z); }
    }

    public class PointCurve : Curve
    {
        internal PointCurve(K.PointCurve c) : base(c) { }
        public static PointCurve Create(Point point) { return new PointCurve(new K.PointCurve(Point.Unwrap("point", point))); }
        public Point Position { get { return Point.Wrap(((K.PointCurve)Subject).Point); } }
    }

    // names the add-in imports with 'using' aliases without using them
    public enum Flip { None, Flipped }

    public interface ICurveShape<T> : ICurveShape where T : Curve { new T Geometry { get; } }
    public interface ISurfaceShape<T> : ISurfaceShape where T : Surface { new T Geometry { get; } }
    public interface IHasCurveShape<T> where T : Curve { ICurveShape<T> Shape { get; } }

    // the shape of a datum: its unbounded geometry
    internal class CurveShape<T> : ICurveShape<T> where T : Curve
    {
        public CurveShape(T geometry) { Geometry = geometry; }
        public T Geometry { get; }
        Curve ICurveShape.Geometry { get { return Geometry; } }
        public bool IsReversed { get { return false; } }
        public TG GetGeometry<TG>() where TG : class { return Geometry as TG; }
    }
    internal class SurfaceShape<T> : ISurfaceShape<T> where T : Surface
    {
        public SurfaceShape(T geometry) { Geometry = geometry; }
        public T Geometry { get; }
        Surface ISurfaceShape.Geometry { get { return Geometry; } }
        public bool IsReversed { get { return false; } }
        public TG GetGeometry<TG>() where TG : class { return Geometry as TG; }
    }

    // the closest points of two geometries and their distance
    public struct Separation
    {
        Separation(Point a, Point b) { PointA = a; PointB = b; }
        public Point PointA { get; }
        public Point PointB { get; }
        public double Distance { get { return (PointB - PointA).Magnitude; } }
        internal static Separation Between(K.Bounded a, ITrimmedGeometry other)
        {
            Argument.ObjectIsNotNull("other", other);
            var pair = K.Bounded.Closest(a, Bounded(other));
            return new Separation(Point.Wrap(pair.Key), Point.Wrap(pair.Value));
        }
        static K.Bounded Bounded(ITrimmedGeometry g)
        {
            var face = g as Modeler.Face;
            if (face != null) return K.Bounded.Of((OblaLio.Modeler.ModelerFace)Modeler.Face.Unwrap("other", face));
            var body = g as Modeler.Body;
            if (body != null) return K.Bounded.Of((OblaLio.Modeler.ModelerBody)Modeler.Body.Unwrap("other", body));
            var curve = g as ITrimmedCurve;
            if (curve != null) return K.Bounded.Of(TrimmedCurve.Unwrap("other", curve));
            throw new ArgumentException("Unknown geometry kind.", "other");
        }
    }

    // a regular polygon of the given circumradius around the location; angle turns its first corner from the plane's X direction
    public class RegularPolygonProfile : Profile
    {
        public RegularPolygonProfile(Plane plane, int sides, double circumradius, PointUV location) : this(plane, sides, circumradius, location, 0) { }
        public RegularPolygonProfile(Plane plane, int sides, double circumradius, PointUV location, double angle)
            : base(plane, Polygon(plane, location, Corners(sides, circumradius, circumradius, angle))) { }
        internal static IList<K.ParamUV> Corners(int count, double r0, double r1, double angle)
        {
            if (count < 3) throw new ArgumentOutOfRangeException("sides", count, "A polygon has three sides at least.");
            Argument.LengthIsPositive("radius", Math.Min(r0, r1));
            int n = r0 == r1 ? count : 2 * count;
            return Enumerable.Range(0, n).Select(i =>
            {
                double a = angle + 2 * Math.PI * i / n, r = i % 2 == 0 ? r0 : r1;
                return new K.ParamUV(r * Math.Cos(a), r * Math.Sin(a));
            }).ToList();
        }
    }

    // a star of the given number of points around the plane's origin: outer points and inner corners alternate
    public class StarProfile : Profile
    {
        public StarProfile(Plane plane, int points, double innerRadius, double outerRadius)
            : base(plane, Polygon(plane, PointUV.Origin, RegularPolygonProfile.Corners(points, outerRadius, innerRadius, 0))) { }
    }
}
