/*
 * Tests face queries on bodies with known shapes: minimum radius of curvature on cylinders, tori
 * and spheres, evaluation grids over a face with a hole and over a cylinder, and string tags that
 * can be changed only while the face's body has no design body.
 */
using System;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's FaceMethods and FaceEvaluation: minimum radius, sample grids, tag attributes
    public class FaceMethodsTests
    {
        [Fact]
        public void MinimumRadiusIsTheTightestCurvatureOfTheFace()
        {
            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.5, PointUV.Origin), 2);
            // For a cylinder, the tightest radius is its own radius, 0.5.
            Assert.Equal(0.5, FaceMethods.FindMinRadius(rod.Faces.Single(f => f.Geometry is Cylinder)).Single().First, 3);
            // A planar face has no curvature radius, and with the extra true argument the result
            // is empty.
            Assert.Empty(FaceMethods.FindMinRadius(rod.Faces.First(f => f.Geometry is Plane), true));

            var profile = new Profile(Plane.PlaneZX, new ITrimmedCurve[] { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(2, 0, 0), Direction.DirZ, Direction.DirX), 0.25)) });
            // Sweeping a radius-0.25 circle centred at x = 2 along a radius-2 arc gives a torus
            // whose tighter radius is the tube's 0.25.
            Body ring = Body.SweepProfile(profile, new ITrimmedCurve[] { CurveSegment.CreateArc(Point.Origin, Point.Create(2, 0, 0), Point.Create(0, 2, 0), Direction.DirZ) });
            var tube = FaceMethods.FindMinRadius(ring.Faces.Single(f => f.Geometry is Torus)).Single();
            Assert.Equal(0.25, tube.First, 3);
            Face ball = Body.CreateSurfaceBody(Sphere.Create(Frame.World, 2.5)).Faces.Single();
            Assert.Equal(2.5, FaceMethods.FindMinRadius(ball).Single().First, 3);
            Assert.Throws<ArgumentNullException>(() => FaceMethods.FindMinRadius(null));
        }

        [Fact]
        public void SampleGridEvaluatesTheFaceAndLeavesHolesEmpty()
        {
            var outline = new RectangleProfile(Plane.PlaneXY, 4, 4).Boundary.Concat(new RectangleProfile(Plane.PlaneXY, 1, 1).Boundary).ToList();
            Face plate = Body.CreatePlanarBody(Plane.PlaneXY, outline).Faces.Single();
            // Four intervals per direction give 5 × 5 samples across the 4 × 4 square, which spans
            // -2 to 2. Step 1 puts grid[2][2] at the origin, inside the 1 × 1 hole.
            var grid = FaceMethods.FindFaceSampleGrid(plate, 4, 4);

            Assert.Equal(5, grid.Count);
            Assert.All(grid, row => Assert.Equal(5, row.Count));
            Assert.False(grid[2][2].HasPoint); // the centre is in the hole
            // A sample with no point throws when its Point is read.
            Assert.Throws<InvalidOperationException>(() => grid[2][2].Point);
            FaceEvaluation inside = grid[3][3];
            Assert.True(inside.HasPoint);
            // Index 3 is one step past the centre in each direction, which gives (1,1,0).
            Assert.Equal(0, (inside.Point - Point.Create(1, 1, 0)).Magnitude, 9);
            Assert.Same(plate, inside.Face);
            Assert.Equal(1, Math.Abs(inside.Normal.Z), 12);
            Assert.Null(inside.SecondaryTopology);
            // The last row and column reach the outer boundary, so the grid includes both ends of
            // the parameter range.
            Assert.All(grid[4], e => Assert.True(e.HasPoint)); // the max-u edge
            Assert.All(grid, row => Assert.True(row[4].HasPoint)); // the max-v edge
            Assert.Equal(0, (grid[4][4].Point - Point.Create(2, 2, 0)).Magnitude, 9);

            Face side = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 1).Faces.Single(f => f.Geometry is Cylinder);
            var samples = FaceMethods.FindFaceSampleGrid(side, 3, 2).SelectMany(r => r).ToList();
            // Three and two intervals give 4 × 3 = 12 samples.
            Assert.Equal(12, samples.Count);
            Assert.All(samples, e => Assert.Equal(1, Math.Sqrt(e.Point.X * e.Point.X + e.Point.Y * e.Point.Y), 9));
            // The normal dotted with the radial vector equals 1, so each normal is the outward
            // unit radial direction at radius 1.
            Assert.All(samples, e => Assert.Equal(0, Vector.Dot(e.Normal.UnitVector, e.Point.Vector - Vector.Create(0, 0, e.Point.Z)) - 1, 9));
        }

        [Fact]
        public void TagsAreSetAndCleanedOnlyOnFreeFaces()
        {
            Body free = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1), 1);
            Face face = free.Faces.First();
            string tag = null;
            // GetTagAttribute returns false when no tag is set, and fills the ref argument only
            // when one is found.
            Assert.False(FaceMethods.GetTagAttribute(face, ref tag));
            Assert.True(FaceMethods.SetTagAttribute(face, "dessus"));
            Assert.True(FaceMethods.GetTagAttribute(face, ref tag));
            Assert.Equal("dessus", tag);
            Assert.True(FaceMethods.CleanTagAttribute(face));
            Assert.False(FaceMethods.GetTagAttribute(face, ref tag));
            Assert.True(FaceMethods.SetTagAttribute(face, "dessus"));

            DesignBody.Create(Document.Create().MainPart, "Bloc", free);
            // Once the body is wrapped in a design body, setting a tag throws and cleaning returns
            // false. The tag set earlier stays readable.
            var error = Assert.Throws<ArgumentException>(() => FaceMethods.SetTagAttribute(face, "autre"));
            Assert.Equal("The modeler face belongs to a design body.", error.Message);
            Assert.False(FaceMethods.CleanTagAttribute(face));
            Assert.True(FaceMethods.GetTagAttribute(face, ref tag));
        }
    }
}
