/*
 * Calls the Body factory methods on small shapes whose areas, volumes and topology can be worked
 * out by hand. Each test also checks the argument errors the method raises. The Square helper
 * builds closed square loops at a given height, and the loft and planar-curve tests reuse it. A
 * second class sweeps profiles along an arc and a helix and compares the volumes with closed-form
 * results.
 */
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
        /// <summary>
        /// A square of the given side centred on the Z axis at height z. The corners run (-h,-h),
        /// (h,-h), (h,h), (-h,h), and (i + 1) % 4 joins the last corner back to the first, so the
        /// four segments close. For side 2, h = 1.
        /// </summary>
        static ICollection<ITrimmedCurve> Square(double side, double z)
        {
            double h = side / 2;
            var p = new[] { Point.Create(-h, -h, z), Point.Create(h, -h, z), Point.Create(h, h, z), Point.Create(-h, h, z) };
            return Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList();
        }

        [Fact]
        public void LoftProfilesRefusesTooFewAndEmptyProfiles()
        {
            // One profile is too few, and with the periodic flag set two profiles are still
            // refused, so a periodic loft needs more than two.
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
            // A frustum of height 1 between areas 4 and 1: V = h/3 (A1 + A2 + √(A1·A2)) = (4 + 1 +
            // 2)/3 = 7/3.
            Body body = Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(2, 0), Square(1, 1) }, false, true);

            Assert.True(body.IsClosed);
            Assert.Equal(6, body.Faces.Count);
            Assert.All(body.Faces, f => Assert.IsType<Plane>(f.Geometry));
            Assert.Equal(12, body.Edges.Count);
            Assert.Equal(7.0 / 3.0, body.Volume, 6);
            // Base 4 and top 1, plus four trapezoids with parallel sides 2 and 1 (mean 1.5) and
            // slant height √(1² + 0.5²) = √1.25.
            Assert.Equal(4 + 1 + 4 * (1.5 * Math.Sqrt(1.25)), body.SurfaceArea, 6);
        }

        [Fact]
        public void ExtrudedRectangleIsABoxOfTheRightSize()
        {
            // Volume 0.2 × 0.1 × 0.05 = 0.001; the bounding box confirms the extrusion along Z by
            // the given distance and the 0.2 width along X. A zero distance is refused.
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
        public void PlanarBodyWithAHoleAndTheExperimentalSectionGiveTheSameRegion()
        {
            // An outer square of side 4 and an inner one of side 2 in one curve list: the inner
            // one becomes a hole, so the single face has area 16 - 4 = 12 and two loops.
            var curves = Square(4, 0).Concat(Square(2, 0)).ToList();
            Body imprinted = Body.CreatePlanarBody(Plane.PlaneXY, curves);
            // The incubator option is on only around the second call and is switched off in
            // finally, so the later tests see it off; both calls must give area 12.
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
            // Three sides of a square do not close a loop, so the call is refused.
            Assert.Throws<ArgumentException>(() => Body.CreatePlanarBody(Plane.PlaneXY, Square(2, 0).Take(3).ToList()));
        }

        [Fact]
        public void PlanarBodyFromUvLoopsLiesInItsPlaneAndReportsBadLoops()
        {
            var plane = Plane.Create(Frame.Create(Point.Create(0, 0, 5), Direction.DirX, Direction.DirY));
            var outer = new[] { PointUV.Create(0, 0), PointUV.Create(4, 0), PointUV.Create(4, 3), PointUV.Create(0, 3) };
            var hole = new[] { PointUV.Create(1, 1), PointUV.Create(2, 1), PointUV.Create(2, 2), PointUV.Create(1, 2) };
            var outside = new[] { PointUV.Create(10, 10), PointUV.Create(11, 10), PointUV.Create(11, 11) };
            ICollection<int> bad;
            // The outer 4 × 3 = 12 less the 1 × 1 hole gives 11. The third loop lies outside the
            // outer one and is reported by its index in the inner-loop array, 1, without failing
            // the call.
            Body body = Body.CreatePlanarBody(plane, outer, new ICollection<PointUV>[] { hole, outside }, out bad);

            Assert.Equal(new[] { 1 }, bad);
            Assert.Equal(12 - 1, body.SurfaceArea, 9);
            // The plane's frame sits at z = 5, so the UV loops are placed at that height. With no
            // bad loop, bad comes back null rather than empty, and a null inner-loop collection
            // throws.
            Assert.Equal(5, body.GetBoundingBox(Matrix.Identity).MinCorner.Z, 9);
            Body.CreatePlanarBody(plane, outer, new ICollection<PointUV>[] { hole }, out bad);
            Assert.Null(bad);
            Assert.Throws<ArgumentNullException>(() => Body.CreatePlanarBody(plane, outer, null, out bad));
        }

        [Fact]
        public void PlanarBodyMapsItsCurvesToTheEdgesTheyMade()
        {
            var curves = Square(2, 0);
            var map = new Dictionary<ITrimmedCurve, ICollection<Edge>>();
            Body body = Body.CreatePlanarBody(Plane.PlaneXY, curves, false, true, true, map);

            Assert.Equal(4, map.Count);
            // Keys are matched by start point rather than by reference. Each side of length 2 must
            // be covered by edges whose lengths sum to 2, so a curve split into several edges
            // still passes.
            Assert.All(curves, c => Assert.Equal(c.Length, map.Single(kv => kv.Key.StartPoint.X == c.StartPoint.X && kv.Key.StartPoint.Y == c.StartPoint.Y).Value.Sum(e => e.Length), 9));
            Assert.All(map.Values.SelectMany(v => v), e => Assert.Same(body, e.Body));
        }

        [Fact]
        public void LoftsWithMagnitudesCheckTheirRangeAndJoinTheProfiles()
        {
            var profiles = new List<ICollection<ITrimmedCurve>> { Square(2, 0), Square(2, 3) };
            // Two side-2 squares 3 apart loft into a prism of 4 × 3 = 12, both through the public
            // call and through LoftProfilesInternal with magnitudes -1 and 0.5.
            Body body = Body.LoftProfiles(profiles, 1, 1);
            Assert.Equal(12, body.Volume, 6);
            Assert.Equal(12, Body.LoftProfilesInternal(profiles, -1, 0.5, true).Volume, 6);

            // Of the magnitudes tried, 2.5, -3 and an Internal start of 3 are refused, while 1, -1
            // and 0.5 are accepted; a null profile is refused too.
            Assert.Throws<ArgumentException>(() => Body.LoftProfiles(profiles, 2.5, 1));
            Assert.Throws<ArgumentException>(() => Body.LoftProfiles(profiles, 1, -3));
            Assert.Throws<ArgumentException>(() => Body.LoftProfilesInternal(profiles, 3, 1));
            Assert.Throws<ArgumentException>(() => Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(2, 0), null }, 1, 1));
            var broken = Square(2, 3).ToList();
            // The third side is replaced with a segment away from the others, which leaves the
            // loop open and disconnected; this is reported as an invalid profile.
            broken[2] = CurveSegment.Create(Point.Create(5, 5, 3), Point.Create(6, 5, 3));
            var invalid = Assert.Throws<ArgumentException>(() => Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(2, 0), broken }, 1, 1));
            Assert.Contains("Invalid profile", invalid.Message);
        }

        [Fact]
        public void LoftFromAFaceLoopKeepsItsGuidesAndTracksTheBody()
        {
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 1);
            // Picks the top face by its normal at (0,0,1), the only face there whose normal points
            // up.
            Face top = box.Faces.Single(f => f.NormalAt(Point.Create(0, 0, 1)).Z > 0.5);
            var guide = new ITrimmedCurve[] { CurveSegment.Create(Point.Create(1, 1, 1), Point.Create(0.5, 0.5, 3)) };
            Body loft = Body.LoftProfiles(top.Loops.Single(), new List<ICollection<ITrimmedCurve>> { Square(1, 3) }, null, guide);

            Assert.True(loft.IsClosed);
            // From the 2 × 2 top at z = 1 to the side-1 square at z = 3: a frustum of height 2, V
            // = 2/3 (4 + 1 + 2) = 14/3.
            Assert.Equal(2 * (4 + 2 + 1) / 3.0, loft.Volume, 6);
            Assert.Throws<ArgumentException>(() => Body.LoftProfiles(top.Loops.Single(), new List<ICollection<ITrimmedCurve>> { new List<ITrimmedCurve>() }, null, null));

            var tracker = new LoftTracker();
            // Same checks that the tracker holds the very instance returned, and Single that it
            // recorded exactly one body.
            Body tracked = Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { Square(2, 0), Square(1, 1) }, false, false, tracker);
            Assert.Same(tracked, tracker.Bodies.Single());
        }

        [Fact]
        public void SurfaceBodiesNeedABoundedRegion()
        {
            Body sphere = Body.CreateSurfaceBody(Sphere.Create(Frame.World, 2));
            // A sphere of radius 2 has area 4π·2² = 16π, compared to two decimals only. A 3 × 2 UV
            // box bounds the plane to area 6 with four edges, while a bare plane has no bounds and
            // is refused.
            Assert.Equal(4 * Math.PI * 4, sphere.SurfaceArea, 2);
            Body patch = Body.CreateSurfaceBody(Plane.PlaneXY, BoxUV.Create(Interval.Create(0, 3), Interval.Create(0, 2)));
            Assert.Equal(6, patch.SurfaceArea, 9);
            Assert.Equal(4, patch.Edges.Count);
            var unbounded = Assert.Throws<ArgumentException>(() => Body.CreateSurfaceBody(Plane.PlaneXY));
            Assert.Contains("unbounded", unbounded.Message);
            Assert.Throws<ArgumentNullException>(() => Body.CreateSurfaceBody(null));
        }

        [Fact]
        public void NurbsBodiesKeepTheShapeWithSplineFaces()
        {
            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 2);
            // The rod has radius 1 and length 2. Its converted copy must match the volume to two
            // decimals and must be a new body, not the input.
            Body nurbs = Body.CreateNurbsBody(rod);
            Assert.Equal(new[] { "NurbsSurface", "Plane", "Plane" }, nurbs.Faces.Select(f => f.Geometry.GetType().Name).OrderBy(n => n)); // the stand-in keeps planar regions as planes
            Assert.Equal(rod.Volume, nurbs.Volume, 2);
            Assert.NotSame(rod, nurbs);

            Face side = rod.Faces.Single(f => f.Geometry is Cylinder);
            // Converting only the cylindrical face gives a one-face sheet with NURBS geometry and
            // the same area.
            Body single = Body.CreateNurbsBody(side);
            Assert.IsType<NurbsSurface>(single.Faces.Single().Geometry);
            Assert.Equal(side.Area, single.SurfaceArea, 2);
            Assert.Throws<ArgumentNullException>(() => Body.CreateNurbsBody((Face)null));
        }

        [Fact]
        public void WireBodyHasOneEdgeAndNoFace()
        {
            var arc = CurveSegment.CreateArc(Point.Origin, Point.Create(1, 0, 0), Point.Create(0, 1, 0), Direction.DirZ);
            // A quarter arc of radius 1 from (1,0,0) to (0,1,0) about Z: one edge of length π/2
            // and no faces.
            Body wire = Body.CreateWireBody(arc);
            Assert.Empty(wire.Faces);
            Assert.Equal(Math.PI / 2, wire.Edges.Single().Length, 9);
            Assert.Throws<ArgumentNullException>(() => Body.CreateWireBody(null));
        }

        [Fact]
        public void ImportKnitsThePatchesAndNamesFacesAndEdges()
        {
            var foreign = new ForeignBody();
            foreign.AddPatch("bottom", Plane.PlaneXY, BoxUV.Create(Interval.Create(0, 1), Interval.Create(0, 1)));
            foreign.AddPatch("side", Plane.PlaneZX, BoxUV.Create(Interval.Create(0, 1), Interval.Create(0, 1)));
            IDictionary<string, Face> faces;
            IDictionary<string, Edge> edges;
            // Two unit patches, one in XY and one in ZX, share one side, so knitting leaves 4 + 4
            // - 1 = 7 edges. The edge names reach every edge, and an empty foreign body cannot be
            // imported.
            Body body = Body.Import(foreign, out faces, out edges);

            Assert.Equal(new[] { "bottom", "side" }, faces.Keys.OrderBy(k => k));
            Assert.Equal(1, faces["side"].Area, 9);
            Assert.Equal(7, body.Edges.Count);
            Assert.Equal(body.Edges.Count, edges.Values.Distinct().Count());
            Assert.Throws<InvalidOperationException>(() => Body.Import(new ForeignBody(), out faces, out edges));
        }

        [Fact]
        public void SweptChainIsASheetAlongThePath()
        {
            var chain = new ITrimmedCurve[] { CurveSegment.Create(Point.Origin, Point.Create(1, 0, 0)), CurveSegment.Create(Point.Create(1, 0, 0), Point.Create(1, 1, 0)) };
            // An L of two unit segments swept 2 along Z gives two open 1 × 2 faces, total area 4.
            // An empty profile chain is refused.
            Body sheet = Body.SweepChain(chain, new ITrimmedCurve[] { CurveSegment.Create(Point.Origin, Point.Create(0, 0, 2)) });
            Assert.False(sheet.IsClosed);
            Assert.Equal(2, sheet.Faces.Count);
            Assert.Equal(4, sheet.SurfaceArea, 9);
            Assert.Throws<ArgumentException>(() => Body.SweepChain(new ITrimmedCurve[0], chain));
        }

        [Fact]
        public void HiddenLineImageHidesTheEdgesBehindTheFrontBody()
        {
            Body front = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 4, 4), 1);
            Body back = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1), 1);
            // The small box is moved 3 down along Z, under the larger box, so seen along Z every
            // one of its edges is hidden. Its entry is looked up by this TransformedBody instance,
            // while the front box is found through Body because its wrapper is created inline.
            var placedBack = new TransformedBody(back, Matrix.CreateTranslation(Vector.Create(0, 0, -3)));
            var image = Body.GetHiddenLineImage(new[] { new TransformedBody(front, Matrix.Identity), placedBack }, Direction.DirZ);

            Assert.All(image[placedBack].EdgeRenderings.Values.SelectMany(r => r), r => Assert.False(r.IsVisible));
            Assert.Contains(image.Single(kv => kv.Key.Body == front).Value.EdgeRenderings.Values.SelectMany(r => r), r => r.IsVisible);
            // No bodies give an empty image, and a zero view direction is refused.
            Assert.Empty(Body.GetHiddenLineImage(new TransformedBody[0], Direction.DirZ));
            Assert.Throws<ArgumentException>(() => Body.GetHiddenLineImage(new[] { placedBack }, Direction.Zero));
        }

        [Fact]
        public void NormalIsFoundOnlyOnTheBody()
        {
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 1);
            Direction normal;
            // The box is 2 × 2 × 1 and centred on the Z axis. (0.2, 0.3, 1) lies on the top,
            // normal +Z, and (1, 0.5, 0.5) lies on the x = 1 side, normal +X. (5, 5, 5) is off the
            // body, so the call returns false.
            Assert.True(box.GetNormal(Point.Create(0.2, 0.3, 1), out normal));
            Assert.Equal(Direction.DirZ, normal);
            Assert.True(box.GetNormal(Point.Create(1, 0.5, 0.5), out normal));
            Assert.Equal(Direction.DirX, normal);
            Assert.False(box.GetNormal(Point.Create(5, 5, 5), out normal));
        }
    }
}

namespace Manufacturing.Tests.Api002
{
    /// <summary>
    /// Sweeps closed profiles along a single curve and checks the volumes against a circle or
    /// square section carried along the path.
    /// </summary>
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
            // Circle area π·0.1² = 0.01π swept along a quarter circle of radius 1, length 2π/4: V
            // = 0.01π · π/2 ≈ 0.0493. Two planar caps close the ends.
            Assert.Equal(Math.PI * 0.01 * 2 * Math.PI * 1 / 4, body.Volume, 6);
        }

        [Fact]
        public void SquareSweptAlongAHelixGivesGeneralSweptFaces()
        {
            var profile = new RectangleProfile(Plane.Create(Frame.Create(Point.Create(1, 0, 0), Direction.DirX, Direction.DirZ)), 0.1, 0.1);
            var helix = CurveSegment.CreateHelix(Line.Create(Point.Origin, Direction.DirZ), Point.Create(1, 0, 0), 0.25, 0.5, 0, CircularSense.Anticlockwise);
            Body body = Body.SweepProfile(profile, new ITrimmedCurve[] { helix });

            Assert.True(body.IsClosed);
            // Four side faces, one for each edge of the square, are general swept surfaces; the
            // two planar end caps are not counted.
            Assert.Equal(4, body.Faces.Count(f => f.Geometry is ProceduralSurface));
            // An end point with x near -1 and z near 0.25 shows half a turn about Z while rising
            // 0.25; half a turn of radius 1 runs π, hence 0.01 × π below.
            Assert.True(helix.EndPoint.Z > 0.249 && helix.EndPoint.X < -0.999);
            Assert.Equal(0.01 * Math.PI, body.Volume, 4); // the section stays inclined to the path: area times the travel across it
        }
    }
}
