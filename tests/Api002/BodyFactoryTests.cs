using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's body factories (BodyStatic) reached through the public Body facade, built by the host stand-in's kernel
    public class BodyFactoryTests
    {
        static ICollection<ITrimmedCurve> Square(double side, double z)
        {
            double h = side / 2;
            var p = new[] { Point.Create(-h, -h, z), Point.Create(h, -h, z), Point.Create(h, h, z), Point.Create(-h, h, z) };
            return Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList();
        }

        [Fact]
        public void LoftProfilesRefusesTooFewAndEmptyProfiles()
        {
            var one = Assert.Throws<ArgumentException>(() => Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(1, 0) }, false, true));
            Assert.Contains("Insufficient number of profiles", one.Message);
            var periodic = Assert.Throws<ArgumentException>(() => Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(1, 0), Square(1, 1) }, true, true));
            Assert.Contains("Insufficient number of profiles", periodic.Message);
            var empty = Assert.Throws<ArgumentException>(() => Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(1, 0), new List<ITrimmedCurve>() }, false, true));
            Assert.Contains("Empty profile", empty.Message);
            Assert.Throws<ArgumentNullException>(() => Body.LoftProfiles(null, false, true));
        }

        [Fact]
        public void LoftOfTwoClosedSquaresIsAClosedFrustum()
        {
            Body body = Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(2, 0), Square(1, 1) }, false, true);

            Assert.True(body.IsClosed);
            Assert.Equal(6, body.Faces.Count);
            Assert.All(body.Faces, f => Assert.IsType<Plane>(f.Geometry));
            Assert.Equal(12, body.Edges.Count);
            Assert.Equal(7.0 / 3.0, body.Volume, 6);
            Assert.Equal(4 + 1 + 4 * (1.5 * Math.Sqrt(1.25)), body.SurfaceArea, 6);
        }

        [Fact]
        public void LoftOfCirclesOfDifferentRadiiGivesAConeWithCaps()
        {
            var bottom = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.World, 2)) };
            var top = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, 3), Direction.DirX, Direction.DirY), 1)) };
            Body body = Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { bottom, top }, false, true);

            Assert.True(body.IsClosed);
            Assert.Equal(new[] { "Cone", "Plane", "Plane" }, body.Faces.Select(f => f.Geometry.GetType().Name).OrderBy(n => n));
            Assert.Equal(Math.PI * 3 / 3 * (4 + 2 + 1), body.Volume, 4);
        }

        [Fact]
        public void ExtrudedRectangleIsABoxOfTheRightSize()
        {
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05);

            Assert.True(box.IsClosed);
            Assert.Equal(6, box.Faces.Count);
            Assert.All(box.Faces, f => Assert.IsType<Plane>(f.Geometry));
            Assert.Equal(12, box.Edges.Count);
            Assert.Equal(8, box.Vertices.Count);
            Assert.Equal(0.2 * 0.1 * 0.05, box.Volume, 10);
            Box bounds = box.GetBoundingBox(Matrix.Identity);
            Assert.Equal(0.05, bounds.Size.Z, 10);
            Assert.Equal(0.2, bounds.Size.X, 10);
            Assert.Throws<ArgumentException>(() => Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0));
        }

        [Fact]
        public void ExtrudedCircleHasACylindricalSideAndTwoCaps()
        {
            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.01, PointUV.Origin), -0.1);

            Assert.True(rod.IsClosed);
            Assert.Equal(new[] { "Cylinder", "Plane", "Plane" }, rod.Faces.Select(f => f.Geometry.GetType().Name).OrderBy(n => n));
            Assert.Equal(0.01, ((Cylinder)rod.Faces.Single(f => f.Geometry is Cylinder).Geometry).Radius, 12);
            Assert.Equal(Math.PI * 0.0001 * 0.1, rod.Volume, 8);
            Assert.Equal(-0.1, rod.GetBoundingBox(Matrix.Identity).MinCorner.Z, 8);
        }

        [Fact]
        public void PlanarBodyWithAHoleAndTheExperimentalSectionGiveTheSameRegion()
        {
            var curves = Square(4, 0).Concat(Square(2, 0)).ToList();
            Body imprinted = Body.CreatePlanarBody(Plane.PlaneXY, curves);
            OblaLio.Api.V251.Unsupported.IncubatorOptions.SetOption("ValdanoCreatePlanarBodyFix", true);
            try
            {
                Body layout = Body.CreatePlanarBody(Plane.PlaneXY, curves);
                Assert.Equal(12, layout.Faces.Single().Area, 9);
            }
            finally { OblaLio.Api.V251.Unsupported.IncubatorOptions.SetOption("ValdanoCreatePlanarBodyFix", false); }

            Face face = imprinted.Faces.Single();
            Assert.Equal(12, face.Area, 9);
            Assert.Equal(2, face.Loops.Count);
            Assert.False(imprinted.IsClosed);
            Assert.Throws<ArgumentException>(() => Body.CreatePlanarBody(Plane.PlaneXY, Square(2, 0).Take(3).ToList()));
        }
    }
}

namespace Manufacturing.Tests.Api002
{
    public class SweepTests
    {
        [Fact]
        public void CircleSweptAlongAQuarterArcIsAQuarterTorus()
        {
            // profile: circle of radius 0.1 in the XZ plane centred at (1,0,0); path: quarter arc of radius 1 around Z from (1,0,0)
            var profile = new Profile(Plane.PlaneZX, new ITrimmedCurve[] { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(1, 0, 0), Direction.DirZ, Direction.DirX), 0.1)) });
            var arc = CurveSegment.CreateArc(Point.Origin, Point.Create(1, 0, 0), Point.Create(0, 1, 0), Direction.DirZ);
            Body body = Body.SweepProfile(profile, new ITrimmedCurve[] { arc });

            Assert.True(body.IsClosed);
            Assert.Equal(new[] { "Plane", "Plane", "Torus" }, body.Faces.Select(f => f.Geometry.GetType().Name).OrderBy(n => n));
            Assert.Equal(Math.PI * 0.01 * 2 * Math.PI * 1 / 4, body.Volume, 6);
        }

        [Fact]
        public void SquareSweptAlongAHelixGivesGeneralSweptFaces()
        {
            var profile = new RectangleProfile(Plane.Create(Frame.Create(Point.Create(1, 0, 0), Direction.DirX, Direction.DirZ)), 0.1, 0.1);
            var helix = CurveSegment.CreateHelix(Line.Create(Point.Origin, Direction.DirZ), Point.Create(1, 0, 0), 0.25, 0.5, 0, CircularSense.Anticlockwise);
            Body body = Body.SweepProfile(profile, new ITrimmedCurve[] { helix });

            Assert.True(body.IsClosed);
            Assert.Equal(4, body.Faces.Count(f => f.Geometry is ProceduralSurface));
            Assert.True(helix.EndPoint.Z > 0.249 && helix.EndPoint.X < -0.999);
            Assert.Equal(0.01 * Math.PI, body.Volume, 4); // the section stays inclined to the path: area times the travel across it
        }
    }
}
