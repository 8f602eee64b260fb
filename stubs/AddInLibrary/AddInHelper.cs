// Stand-in for OblaLio.AddInLibrary, the host maker's helper library: the members the add-in calls, with real computations. Not the real product.
namespace OblaLio.AddInLibrary
{
    // inside the namespace, so that the API's names come before the host kernel's of the enclosing namespace OblaLio
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Geometry;

    public static class AddInHelper
    {
        // the angle between two directions, in radians (0 to pi)
        public static double AngleBetween(Direction a, Direction b)
        {
            double dot = a.X * b.X + a.Y * b.Y + a.Z * b.Z;
            return Math.Acos(Math.Max(-1, Math.Min(1, dot)));
        }

        // the plane through the points (origin at the first, X towards the second); false when they are fewer than three,
        // all on one line, or not in one plane
        public static bool TryCreatePlaneFromPoints(IList<Point> points, out Plane plane)
        {
            plane = null;
            if (points == null || points.Count < 3) return false;
            Vector normal = Vector.Create(0, 0, 0);
            for (int i = 0; i < points.Count; i++) normal = normal + Vector.Cross(points[i] - points[0], points[(i + 1) % points.Count] - points[0]);
            double size = points.Max(p => (p - points[0]).Magnitude);
            if (normal.Magnitude < 1e-12 * Math.Max(size * size, 1e-12)) return false;
            Direction z = normal.Direction;
            if (points.Any(p => Math.Abs(Vector.Dot(p - points[0], z.UnitVector)) > Accuracy.LinearResolution * 100)) return false;
            Point far = points.OrderByDescending(p => (p - points[0]).Magnitude).First();
            Vector x = far - points[0];
            plane = Plane.Create(Frame.Create(points[0], x.Direction, Direction.Cross(z, x.Direction)));
            return true;
        }
    }

    public static class OblaLioExtensions
    {
        // the selected edges and design curves, and the edges of the selected faces and bodies
        public static ICollection<ITrimmedCurve> GetAllSelectedITrimmedCurves(this Window window)
        {
            var curves = new List<ITrimmedCurve>();
            foreach (IDocObject o in window.ActiveContext.Selection)
            {
                if (o is IDesignBody) curves.AddRange(((IDesignBody)o).Edges.Select(e => (ITrimmedCurve)e.Shape));
                else if (o is IDesignFace) curves.AddRange(((IDesignFace)o).Edges.Select(e => (ITrimmedCurve)e.Shape));
                else if (o is IDesignEdge) curves.Add(((IDesignEdge)o).Shape);
                else if (o is IDesignCurve) curves.Add(((IDesignCurve)o).Shape);
            }
            return curves.Distinct().ToList();
        }

        // the selected faces and the faces of the selected bodies
        public static ICollection<IDesignFace> GetAllSelectedIDesignFaces(this Window window)
        {
            var faces = new List<IDesignFace>();
            foreach (IDocObject o in window.ActiveContext.Selection)
            {
                if (o is IDesignBody) faces.AddRange(((IDesignBody)o).Faces);
                else if (o is IDesignFace) faces.Add((IDesignFace)o);
            }
            return faces.Distinct().ToList();
        }
    }

    public static class GeometryExtensions
    {
        public static ITrimmedCurve AsITrimmedCurve(this Point point) { return CurveSegment.Create(PointCurve.Create(point)); }
    }
}
