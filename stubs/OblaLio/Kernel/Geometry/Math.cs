// Stand-in for the OblaLio host (kernel): analytic geometry math (points, vectors, frames, matrices, boxes). Not the real product.
using System;
using System.Collections.Generic;

namespace OblaLio.Geometry
{
    public static class Accuracy
    {
        public static double LengthAccuracy { get { return 1e-8; } }
        public static double LengthAccuracySquared { get { return 1e-16; } }
        public static double AngularAccuracy { get { return 1e-9; } }
    }

    public static class UIAccuracy
    {
        public static double AngularThreshold { get { return Math.PI / 180.0; } }
    }

    public struct Point { }

    public struct Vector
    {
        public Vector(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Magnitude { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }
        public Direction Direction { get { return new Direction(X, Y, Z); } }
        public static Vector Zero { get { return new Vector(0, 0, 0); } }
        public static double Dot(Vector a, Vector b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vector Cross(Vector a, Vector b) { return new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
        public static Vector operator +(Vector a, Vector b) { return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector operator -(Vector a, Vector b) { return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector operator -(Vector a) { return new Vector(-a.X, -a.Y, -a.Z); }
        public static Vector operator *(Vector a, double s) { return new Vector(a.X * s, a.Y * s, a.Z * s); }
        public static Vector operator *(double s, Vector a) { return a * s; }
        public static Vector operator /(Vector a, double s) { return new Vector(a.X / s, a.Y / s, a.Z / s); }
        public override string ToString() { return string.Format("({0}, {1}, {2})", X, Y, Z); }
    }

    public struct Direction
    {
        public Direction(double x, double y, double z)
        {
            double m = Math.Sqrt(x * x + y * y + z * z);
            if (m < 1e-300) { X = Y = Z = 0; }
            else { X = x / m; Y = y / m; Z = z / m; }
        }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public bool IsZero { get { return X == 0 && Y == 0 && Z == 0; } }
        public Vector UnitVector { get { return new Vector(X, Y, Z); } }
        public static Direction DirX { get { return new Direction(1, 0, 0); } }
        public static Direction DirY { get { return new Direction(0, 1, 0); } }
        public static Direction DirZ { get { return new Direction(0, 0, 1); } }
        public Direction ArbitraryPerpendicular
        {
            get
            {
                Vector a = Math.Abs(X) < 0.6 ? new Vector(1, 0, 0) : new Vector(0, 1, 0);
                return Vector.Cross(UnitVector, a).Direction;
            }
        }
        public bool IsParallel(Direction other) { return Vector.Cross(UnitVector, other.UnitVector).Magnitude < 1e-9; }
        public static Direction Cross(Direction a, Direction b) { return Vector.Cross(a.UnitVector, b.UnitVector).Direction; }
        public static double Dot(Direction a, Direction b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vector operator *(double d, Direction dir) { return dir.UnitVector * d; }
        public static Direction operator -(Direction d) { return new Direction(-d.X, -d.Y, -d.Z); }
        public override string ToString() { return UnitVector.ToString(); }
    }

    public struct Point3D
    {
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3D Origin { get { return new Point3D(0, 0, 0); } }
        public Vector Vector { get { return new Vector(X, Y, Z); } }
        public bool IsInVicinity(Point3D other, double tolerance) { return (this - other).Magnitude <= tolerance; }
        public static double GetDistanceOfTwoPoints(Point3D a, Point3D b) { return (a - b).Magnitude; }
        public static double GetDistanceSquaredOfTwoPoints(Point3D a, Point3D b) { Vector v = a - b; return Vector.Dot(v, v); }
        public static Point3D operator +(Point3D p, Vector v) { return new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3D operator -(Point3D p, Vector v) { return new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z); }
        public static Vector operator -(Point3D a, Point3D b) { return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3D Lerp(Point3D a, Point3D b, double t) { return a + (b - a) * t; }
        public override string ToString() { return string.Format("({0}, {1}, {2})", X, Y, Z); }
    }

    public struct ParamUV
    {
        public ParamUV(double u, double v) { U = u; V = v; }
        public double U { get; }
        public double V { get; }
    }

    public struct Interval
    {
        public Interval(double start, double end) { Start = start; End = end; }
        public double Start { get; }
        public double End { get; }
        public double Span { get { return End - Start; } }
        public double Lerp(double t) { return Start + (End - Start) * t; }
        public override string ToString() { return string.Format("[{0}, {1}]", Start, End); }
    }

    public class IntervalSet
    {
        public IntervalSet(IEnumerable<Interval> intervals) { Intervals = new List<Interval>(intervals); }
        public IList<Interval> Intervals { get; }
    }

    public struct BoxUV
    {
        readonly bool valid;
        public BoxUV(ParamUV min, ParamUV max) { valid = true; IntervalU = new Interval(min.U, max.U); IntervalV = new Interval(min.V, max.V); }
        public bool IsEmpty { get { return !valid; } }
        public Interval IntervalU { get; }
        public Interval IntervalV { get; }
    }

    public struct Box
    {
        readonly bool valid;
        Box(Point3D min, Point3D max) { valid = true; Min = min; Max = max; }
        public Point3D Min { get; }
        public Point3D Max { get; }
        public bool IsEmpty { get { return !valid; } }
        public Point3D Center { get { return Point3D.Lerp(Min, Max, 0.5); } }
        public Vector Size { get { return Max - Min; } }
        public static Box Create(Point3D a, Point3D b)
        {
            return new Box(new Point3D(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z)), new Point3D(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z)));
        }
        public static Box Of(IEnumerable<Point3D> points)
        {
            Box box = new Box();
            foreach (Point3D p in points) box = box.Include(p);
            return box;
        }
        public Box Include(Point3D p) { return valid ? Create(Create(Min, p).Min, Create(Max, p).Max) : Create(p, p); }
        public static Box operator +(Box a, Box b)
        {
            if (!a.valid) return b;
            if (!b.valid) return a;
            return a.Include(b.Min).Include(b.Max);
        }
    }

    public class Frame
    {
        public Frame(Point3D origin, Direction dirX, Direction dirY)
        {
            Origin = origin;
            DirX = dirX;
            DirZ = Direction.Cross(dirX, dirY);
            DirY = Direction.Cross(DirZ, DirX);
        }
        public static Frame World { get { return new Frame(Point3D.Origin, Direction.DirX, Direction.DirY); } }
        public static Frame FromZ(Point3D origin, Direction dirZ) { Direction x = dirZ.ArbitraryPerpendicular; return new Frame(origin, x, Direction.Cross(dirZ, x)); }
        public Point3D Origin { get; }
        public Direction DirX { get; }
        public Direction DirY { get; }
        public Direction DirZ { get; }
        public Point3D At(double x, double y, double z) { return Origin + DirX.UnitVector * x + DirY.UnitVector * y + DirZ.UnitVector * z; }
        public Vector ToLocal(Point3D p) { Vector v = p - Origin; return new Vector(Vector.Dot(v, DirX.UnitVector), Vector.Dot(v, DirY.UnitVector), Vector.Dot(v, DirZ.UnitVector)); }
        public Frame Transformed(Matrix m) { return new Frame(m * Origin, (m * DirX.UnitVector).Direction, (m * DirY.UnitVector).Direction); }
    }

    public class NonUniformScale
    {
        public NonUniformScale(Frame frame, Vector scale) { Frame = frame; Scale = scale; }
        public Frame Frame { get; }
        public Vector Scale { get; }
        public Matrix Matrix
        {
            get
            {
                Matrix toWorld = Matrix.CreateMapping(Frame);
                return toWorld * Matrix.CreateScale(Scale.X, Scale.Y, Scale.Z) * toWorld.Inverse;
            }
        }
    }

    // Affine transform: 3x3 linear part (row major) and a translation. The default value is the identity.
    public struct Matrix
    {
        readonly double[] m;
        Matrix(double[] values) { m = values; }
        double this[int i] { get { return m != null ? m[i] : (i == 0 || i == 4 || i == 8 ? 1 : 0); } }
        public static Matrix Identity { get { return new Matrix(); } }
        public static Matrix Create(Vector col0, Vector col1, Vector col2, Vector translation)
        {
            return new Matrix(new[] { col0.X, col1.X, col2.X, col0.Y, col1.Y, col2.Y, col0.Z, col1.Z, col2.Z, translation.X, translation.Y, translation.Z });
        }
        public Vector Column(int c) { return new Vector(this[c], this[3 + c], this[6 + c]); }
        public Vector Translation { get { return new Vector(this[9], this[10], this[11]); } }
        public bool IsIdentity
        {
            get
            {
                for (int i = 0; i < 12; i++) if (Math.Abs(this[i] - Identity[i]) > 1e-12) return false;
                return true;
            }
        }
        public double Determinant
        {
            get { return this[0] * (this[4] * this[8] - this[5] * this[7]) - this[1] * (this[3] * this[8] - this[5] * this[6]) + this[2] * (this[3] * this[7] - this[4] * this[6]); }
        }
        public double Scale { get { return Math.Pow(Math.Abs(Determinant), 1.0 / 3.0); } }
        public bool IsRigidOrUniform
        {
            get
            {
                double s = Column(0).Magnitude;
                Vector a = Column(0), b = Column(1), c = Column(2);
                return Math.Abs(b.Magnitude - s) < 1e-9 * Math.Max(1, s) && Math.Abs(c.Magnitude - s) < 1e-9 * Math.Max(1, s)
                    && Math.Abs(Vector.Dot(a, b)) < 1e-9 * s * s && Math.Abs(Vector.Dot(a, c)) < 1e-9 * s * s && Math.Abs(Vector.Dot(b, c)) < 1e-9 * s * s;
            }
        }
        public Matrix Inverse
        {
            get
            {
                double d = Determinant;
                if (Math.Abs(d) < 1e-300) return Identity;
                double[] a = new double[12];
                a[0] = (this[4] * this[8] - this[5] * this[7]) / d; a[1] = (this[2] * this[7] - this[1] * this[8]) / d; a[2] = (this[1] * this[5] - this[2] * this[4]) / d;
                a[3] = (this[5] * this[6] - this[3] * this[8]) / d; a[4] = (this[0] * this[8] - this[2] * this[6]) / d; a[5] = (this[2] * this[3] - this[0] * this[5]) / d;
                a[6] = (this[3] * this[7] - this[4] * this[6]) / d; a[7] = (this[1] * this[6] - this[0] * this[7]) / d; a[8] = (this[0] * this[4] - this[1] * this[3]) / d;
                Matrix lin = new Matrix(a);
                Vector t = lin * Translation;
                a[9] = -t.X; a[10] = -t.Y; a[11] = -t.Z;
                return new Matrix(a);
            }
        }
        public static Point3D operator *(Matrix a, Point3D p) { return new Point3D(0, 0, 0) + (a * p.Vector) + a.Translation; }
        public static Vector operator *(Matrix a, Vector v)
        {
            return new Vector(a[0] * v.X + a[1] * v.Y + a[2] * v.Z, a[3] * v.X + a[4] * v.Y + a[5] * v.Z, a[6] * v.X + a[7] * v.Y + a[8] * v.Z);
        }
        public static Direction operator *(Matrix a, Direction d) { return (a * d.UnitVector).Direction; }
        public static Matrix operator *(Matrix a, Matrix b)
        {
            return Create(a * b.Column(0), a * b.Column(1), a * b.Column(2), (a * b.Translation) + a.Translation);
        }
        public static bool operator ==(Matrix a, Matrix b) { return a.Equals(b); }
        public static bool operator !=(Matrix a, Matrix b) { return !a.Equals(b); }
        public override bool Equals(object obj)
        {
            if (!(obj is Matrix)) return false;
            Matrix o = (Matrix)obj;
            for (int i = 0; i < 12; i++) if (Math.Abs(this[i] - o[i]) > 1e-12) return false;
            return true;
        }
        public override int GetHashCode() { return Math.Round(this[0] + this[4] * 3 + this[8] * 7 + this[9] * 11 + this[10] * 13 + this[11] * 17, 6).GetHashCode(); }
        public static Matrix CreateTranslation(Vector v) { return Create(new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1), v); }
        public static Matrix CreateScale(double sx, double sy, double sz) { return Create(new Vector(sx, 0, 0), new Vector(0, sy, 0), new Vector(0, 0, sz), Vector.Zero); }
        // rotation mapping the world X and Y axes onto dirX and dirY
        public static Matrix CreateRotation(Direction dirX, Direction dirY)
        {
            Frame f = new Frame(Point3D.Origin, dirX, dirY);
            return Create(f.DirX.UnitVector, f.DirY.UnitVector, f.DirZ.UnitVector, Vector.Zero);
        }
        public static Matrix CreateRotation(Point3D origin, Direction axis, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c, x = axis.X, y = axis.Y, z = axis.Z;
            Matrix r = new Matrix(new[] { t * x * x + c, t * x * y - s * z, t * x * z + s * y, t * x * y + s * z, t * y * y + c, t * y * z - s * x, t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0, 0, 0 });
            return CreateTranslation(origin.Vector) * r * CreateTranslation(-origin.Vector);
        }
        // maps world coordinates onto the frame (local x,y,z -> frame point)
        public static Matrix CreateMapping(Frame frame) { return Create(frame.DirX.UnitVector, frame.DirY.UnitVector, frame.DirZ.UnitVector, frame.Origin.Vector); }
        public static Matrix CreateTransformToFrame(Frame frame) { return CreateMapping(frame); }
        public static Matrix CreateMirror(IPlane plane)
        {
            Vector n = plane.DirZ.UnitVector;
            Matrix r = Create(new Vector(1, 0, 0) - n * (2 * n.X), new Vector(0, 1, 0) - n * (2 * n.Y), new Vector(0, 0, 1) - n * (2 * n.Z), Vector.Zero);
            Vector o = plane.Origin.Vector;
            return CreateTranslation(o) * r * CreateTranslation(-o);
        }
    }
}
