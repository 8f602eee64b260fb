// Stand-in for the OblaLio host (public API): geometry values (points, vectors, directions, intervals, boxes, matrices, frames) wrapping the kernel's. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using K = OblaLio.Geometry;

namespace OblaLio.Api.V251.Geometry
{
    public static class Accuracy
    {
        public static double LinearResolution { get { return 1e-8; } }
        public static bool LengthIsZero(double length) { return Math.Abs(length) < LinearResolution; }
        public static bool LengthIsPositive(double length) { return length >= LinearResolution; }
        public static int CompareLengths(double a, double b) { return Math.Abs(a - b) < LinearResolution ? 0 : a.CompareTo(b); }
    }

    public struct Point
    {
        readonly K.Point3D p;
        Point(K.Point3D p) { this.p = p; }
        public static Point Create(double x, double y, double z) { return new Point(new K.Point3D(x, y, z)); }
        public static Point Origin { get { return Create(0, 0, 0); } }
        public double X { get { return p.X; } }
        public double Y { get { return p.Y; } }
        public double Z { get { return p.Z; } }
        public Vector Vector { get { return Vector.Create(X, Y, Z); } }
        public static Vector operator -(Point a, Point b) { return Vector.Wrap(a.p - b.p); }
        public static Point operator +(Point a, Vector v) { return new Point(a.p + Vector.Unwrap("v", v)); }
        public static Point operator -(Point a, Vector v) { return new Point(a.p - Vector.Unwrap("v", v)); }
        internal static Point Wrap(K.Point3D point) { return new Point(point); }
        internal static K.Point3D Unwrap(string argName, Point point) { return point.p; }
        internal static ICollection<K.Point3D> Unwrap(string argName, ICollection<Point> points) { Argument.ObjectIsNotNull(argName, points); return points.Select(x => x.p).ToList(); }
        public override string ToString() { return p.ToString(); }
    }

    public struct Vector
    {
        readonly K.Vector v;
        Vector(K.Vector v) { this.v = v; }
        public static Vector Create(double x, double y, double z) { return new Vector(new K.Vector(x, y, z)); }
        public double X { get { return v.X; } }
        public double Y { get { return v.Y; } }
        public double Z { get { return v.Z; } }
        public double Magnitude { get { return v.Magnitude; } }
        public Direction Direction { get { return Direction.Wrap(v.Direction); } }
        public static Vector operator +(Vector a, Vector b) { return new Vector(a.v + b.v); }
        public static Vector operator -(Vector a, Vector b) { return new Vector(a.v - b.v); }
        public static Vector operator -(Vector a) { return new Vector(-a.v); }
        public static Vector operator *(Vector a, double s) { return new Vector(a.v * s); }
        public static Vector operator *(double s, Vector a) { return new Vector(a.v * s); }
        public static Vector Cross(Vector a, Vector b) { return new Vector(K.Vector.Cross(a.v, b.v)); }
        public static double Dot(Vector a, Vector b) { return K.Vector.Dot(a.v, b.v); }
        internal static Vector Wrap(K.Vector vector) { return new Vector(vector); }
        internal static K.Vector Unwrap(string argName, Vector vector) { return vector.v; }
        public override string ToString() { return v.ToString(); }
    }

    public struct Direction
    {
        readonly K.Direction d;
        Direction(K.Direction d) { this.d = d; }
        public static Direction Create(double x, double y, double z) { return new Direction(new K.Direction(x, y, z)); }
        public static Direction Zero { get { return new Direction(); } }
        public static Direction DirX { get { return Create(1, 0, 0); } }
        public static Direction DirY { get { return Create(0, 1, 0); } }
        public static Direction DirZ { get { return Create(0, 0, 1); } }
        public double X { get { return d.X; } }
        public double Y { get { return d.Y; } }
        public double Z { get { return d.Z; } }
        public bool IsZero { get { return d.IsZero; } }
        public Vector UnitVector { get { return Vector.Wrap(d.UnitVector); } }
        public bool IsParallel(Direction other) { return d.IsParallel(other.d); }
        public bool IsPerpendicular(Direction other) { return Math.Abs(K.Direction.Dot(d, other.d)) < 1e-9; }
        public static Direction Cross(Direction a, Direction b) { return new Direction(K.Direction.Cross(a.d, b.d)); }
        public static Direction operator -(Direction a) { return new Direction(-a.d); }
        public static bool operator ==(Direction a, Direction b) { return a.Equals(b); }
        public static bool operator !=(Direction a, Direction b) { return !a.Equals(b); }
        public override bool Equals(object obj) { return obj is Direction && (((Direction)obj).d.UnitVector - d.UnitVector).Magnitude < 1e-9; }
        public override int GetHashCode() { return Math.Round(d.X * 7 + d.Y * 11 + d.Z * 13, 6).GetHashCode(); }
        internal static Direction Wrap(K.Direction direction) { return new Direction(direction); }
        internal static K.Direction Unwrap(string argName, Direction direction) { return direction.d; }
        public override string ToString() { return d.ToString(); }
    }

    public struct PointUV
    {
        public PointUV(double u, double v) { U = u; V = v; }
        public static PointUV Create(double u, double v) { return new PointUV(u, v); }
        public static PointUV Origin { get { return new PointUV(0, 0); } }
        public double U { get; }
        public double V { get; }
        internal static PointUV Wrap(K.ParamUV param) { return new PointUV(param.U, param.V); }
        internal static K.ParamUV Unwrap(string argName, PointUV point) { return new K.ParamUV(point.U, point.V); }
    }

    public struct Interval
    {
        readonly K.Interval i;
        Interval(K.Interval i) { this.i = i; }
        public static Interval Create(double start, double end) { return new Interval(new K.Interval(start, end)); }
        public double Start { get { return i.Start; } }
        public double End { get { return i.End; } }
        public double Span { get { return i.Span; } }
        public double GetParameter(double proportion) { return i.Lerp(proportion); }
        internal static Interval Wrap(K.Interval interval) { return new Interval(interval); }
        internal static K.Interval Unwrap(string argName, Interval interval) { return interval.i; }
        public override string ToString() { return i.ToString(); }
    }

    public struct BoxUV
    {
        readonly K.BoxUV b;
        BoxUV(K.BoxUV b) { this.b = b; }
        public static BoxUV Create(Interval rangeU, Interval rangeV) { return new BoxUV(new K.BoxUV(new K.ParamUV(rangeU.Start, rangeV.Start), new K.ParamUV(rangeU.End, rangeV.End))); }
        public bool IsEmpty { get { return b.IsEmpty; } }
        public Interval RangeV { get { return Interval.Wrap(b.IntervalV); } }
        internal static BoxUV Wrap(K.BoxUV box) { return new BoxUV(box); }
        internal static K.BoxUV Unwrap(string argName, BoxUV box) { return box.b; }
    }

    public struct Box
    {
        readonly K.Box b;
        Box(K.Box b) { this.b = b; }
        public bool IsEmpty { get { return b.IsEmpty; } }
        public Point MinCorner { get { return Point.Wrap(b.Min); } }
        public Point MaxCorner { get { return Point.Wrap(b.Max); } }
        public Point Center { get { return Point.Wrap(b.Center); } }
        public Vector Size { get { return Vector.Wrap(b.Size); } }
        internal static Box Wrap(K.Box box) { return new Box(box); }
    }

    public struct Matrix
    {
        readonly K.Matrix m;
        Matrix(K.Matrix m) { this.m = m; }
        public static Matrix Identity { get { return new Matrix(K.Matrix.Identity); } }
        public static Matrix CreateTranslation(Vector translation) { return new Matrix(K.Matrix.CreateTranslation(Vector.Unwrap("translation", translation))); }
        public static Matrix CreateRotation(Line axis, double angle) { Argument.ObjectIsNotNull("axis", axis); return new Matrix(K.Matrix.CreateRotation(axis.Subject.Origin, axis.Subject.Direction, angle)); }
        public static Matrix CreateMapping(Frame frame) { Argument.ObjectIsNotNull("frame", frame); return new Matrix(K.Matrix.CreateMapping(frame.Subject)); }
        public Matrix Inverse { get { return new Matrix(m.Inverse); } }
        public bool IsIdentity { get { return m.IsIdentity; } }
        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.m * b.m); }
        public static Point operator *(Matrix a, Point p) { return Point.Wrap(a.m * Point.Unwrap("p", p)); }
        public static Direction operator *(Matrix a, Direction d) { return Direction.Wrap(a.m * Direction.Unwrap("d", d)); }
        public static bool operator ==(Matrix a, Matrix b) { return a.m == b.m; }
        public static bool operator !=(Matrix a, Matrix b) { return a.m != b.m; }
        public override bool Equals(object obj) { return obj is Matrix && ((Matrix)obj).m == m; }
        public override int GetHashCode() { return m.GetHashCode(); }
        internal static Matrix Wrap(K.Matrix matrix) { return new Matrix(matrix); }
        internal static K.Matrix Unwrap(string argName, Matrix matrix) { return matrix.m; }
    }

    public class Frame
    {
        Frame(K.Frame f) { Subject = f; }
        internal K.Frame Subject { get; }
        public static Frame Create(Point origin, Direction dirX, Direction dirY) { return new Frame(new K.Frame(Point.Unwrap("origin", origin), Direction.Unwrap("dirX", dirX), Direction.Unwrap("dirY", dirY))); }
        public static Frame Create(Point origin, Direction dirZ) { return new Frame(K.Frame.FromZ(Point.Unwrap("origin", origin), Direction.Unwrap("dirZ", dirZ))); }
        public static Frame World { get { return new Frame(K.Frame.World); } }
        public Point Origin { get { return Point.Wrap(Subject.Origin); } }
        public Direction DirZ { get { return Direction.Wrap(Subject.DirZ); } }
        internal static Frame Wrap(K.Frame frame) { return frame == null ? null : new Frame(frame); }
        internal static K.Frame Unwrap(string argName, Frame frame) { Argument.ObjectIsNotNull(argName, frame); return frame.Subject; }
    }

    public enum FitMethod { Polyline, LinesAndArcs, LinesAndSplines }
    public enum CircularSense { Clockwise, Anticlockwise }
}

namespace OblaLio.Api.V251.Geometry.Path { internal static class GeometryPathNamespaceAnchor { } }
namespace OblaLio.Api.V251.Geometry.Unsupported { internal static class GeometryUnsupportedNamespaceAnchor { } }
