/*
 * Exercises the modeler facade's static operations on small bodies from two helpers: a 2×1×1 box
 * solid and unit-square planar sheets placed along X. Each test runs one operation and checks its
 * outcome object, its out error info, or the resulting body's face, edge and area counts and
 * volume. It then checks the argument errors that throw. The static Interrupted handler is removed
 * in a finally block so later tests see no leftover subscriber. Attaching a body to a design body
 * in a new document is what turns the knit and laminar-offset calls into refusals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's ModelerOperations and FinMethods: modeler ids, interruption, sweep, thicken, knit, laminar offsets, chain approximation
    public class ModelerOperationsTests
    {
        /// <summary>
        /// A 2 by 1 rectangle extruded by 1 gives a closed solid of volume 2, which Thicken must
        /// reject as not a sheet.
        /// </summary>
        static Body Box() { return Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 1), 1); }
        /// <summary>
        /// The profile is placed at x0 + gap, which the edge search below treats as the square's
        /// centre. Square(0,0) and Square(1,0) then share the side at x = 0.5, and Square(1, 1e-4)
        /// leaves a 1e-4 gap there.
        /// </summary>
        static Body Square(double x0, double gap) { return Body.CreatePlanarBody(Plane.PlaneXY, new RectangleProfile(Plane.PlaneXY, 1, 1, PointUV.Create(x0 + gap, 0)).Boundary); }

        [Fact]
        public void InterruptingTheModelersRaisesTheEventForEachOfThemUntilUnsubscribed()
        {
            // Each raise of Interrupted appends its sender, so the count shows how many raises
            // reached the handler.
            var senders = new List<object>();
            EventHandler<EventArgs> handler = (s, e) => senders.Add(s);
            ModelerOperations.Interrupted += handler;
            try
            {
                ModelerOperations.InterruptModeler();
                Assert.Equal(2, senders.Count); // the solid modeler and the mesh modeler
                // Both raises pass the same default modeler object as sender.
                Assert.All(senders, s => Assert.Same(OblaLio.Modeler.DefaultModeler.Modeler, s));
                // The waiting variant raises the event once more per modeler, taking the count
                // from 2 to 4.
                ModelerOperations.InterruptModelerAndWait();
                Assert.Equal(4, senders.Count);
            }
            finally { ModelerOperations.Interrupted -= handler; }
            // The handler was removed in finally, so a further interrupt must leave the count at
            // 4.
            ModelerOperations.InterruptModeler();
            Assert.Equal(4, senders.Count);
        }

        [Fact]
        public void SweepOutcomeReportsNonPlanarProfilesAndTightToleranceWidensTheFit()
        {
            var path = CurveSegment.Create(Point.Origin, Point.Create(0, 0, 2));
            // Builds a closed four-segment loop around the unit square with the third corner
            // lifted by bump, so any nonzero bump makes the profile non-planar.
            Func<double, IList<ITrimmedCurve>> profile = bump =>
            {
                var p = new[] { Point.Create(0, 0, 0), Point.Create(1, 0, 0), Point.Create(1, 1, bump), Point.Create(0, 1, 0) };
                return Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList();
            };
            var options = SweepOptions.Create();
            options.SolidResult = true;

            // Under the default tolerance a 5e-5 lift is rejected: there is no body and there is a
            // single problem point.
            SweepOutcome warped = ModelerOperations.Sweep(profile(5e-5), path, null, options);
            Assert.Equal(SweepOutcome.ErrorType.ProfileNotPlanar, warped.ErrorCode);
            Assert.False(warped.Success);
            Assert.Null(warped.ResultBody);
            Assert.Single(warped.ProblemPoints);

            // The same options object is reused, so only TightTolerance differs from the failing
            // call.
            options.TightTolerance = true;
            SweepOutcome swept = ModelerOperations.Sweep(profile(5e-5), path, null, options);
            Assert.True(swept.Success);
            Assert.False(swept.HasWarnings);
            Assert.True(swept.ResultBody.IsClosed);
            // The volume is 1×1 swept over 2. It is compared to 3 decimals because the lifted
            // corner shifts it slightly.
            Assert.Equal(2.0, swept.ResultBody.Volume, 3);
        }


        [Fact]
        public void SweepWithoutPathFailsAndGuidesAreReportedAsWarnings()
        {
            var square = new RectangleProfile(Plane.PlaneXY, 1, 1).Boundary.ToList();
            var path = CurveSegment.Create(Point.Origin, Point.Create(0, 0, 3));
            // SolidResult is left unset, so the four sides of the unit square, each 1 by 3, give
            // an open sheet of area 12.
            SweepOutcome sheet = ModelerOperations.Sweep(square, path, null, SweepOptions.Create());
            Assert.True(sheet.Success);
            Assert.False(sheet.ResultBody.IsClosed); // no solid asked: the chain sweeps to a sheet
            Assert.Equal(12, sheet.ResultBody.SurfaceArea, 9);

            // A guide through the square's centre, parallel to the path, does not stop the sweep;
            // it only produces a warning note.
            SweepOutcome guided = ModelerOperations.Sweep(square, path, CurveSegment.Create(Point.Create(0.5, 0.5, 0), Point.Create(0.5, 0.5, 3)), SweepOptions.Create());
            Assert.True(guided.Success);
            Assert.True(guided.HasWarnings);
            Assert.Equal("Guide curves were not used.", guided.Notes);

            // A null path is reported through ErrorCode as a generic Failure, not thrown.
            SweepOutcome none = ModelerOperations.Sweep(square, null, null, SweepOptions.Create());
            Assert.Equal(SweepOutcome.ErrorType.Failure, none.ErrorCode);
            Assert.Null(none.ResultBody);
            // The GaussFactor setter range-checks its value, and 10 falls outside the range.
            Assert.Throws<ArgumentOutOfRangeException>(() => SweepOptions.Create().GaussFactor = 10);
        }

        [Fact]
        public void ThickenReportsItsErrorsAndThickensPlanarSheets()
        {
            Body solid = Box();
            ThickenErrorInfo error;
            // A closed solid is rejected with NoSheet, and the error names that very body as its
            // one problem entity.
            Assert.False(ModelerOperations.Thicken(solid, 0.1, out error));
            Assert.Equal(ThickenErrorInfo.ErrorType.NoSheet, error.Error);
            Assert.Same(solid, error.ProblemEntities.Single());
            Assert.Single(error.HintPoints);

            Body sheet = Body.CreatePlanarBody(Plane.PlaneXY, new RectangleProfile(Plane.PlaneXY, 2, 1).Boundary);
            // Zero thickness on a valid sheet is its own error, NoThickness.
            Assert.False(ModelerOperations.Thicken(sheet, 0, out error));
            Assert.Equal(ThickenErrorInfo.ErrorType.NoThickness, error.Error);

            // Thicken changes the sheet in place. The expected volume 2×1×0.2 = 0.4 means that,
            // with the flag true, 0.1 is applied on each side.
            Assert.True(ModelerOperations.Thicken(sheet, 0.1, true, out error));
            Assert.Equal(ThickenErrorInfo.ErrorType.NoError, error.Error);
            Assert.True(sheet.IsClosed);
            Assert.Equal(2 * 1 * 0.2, sheet.Volume, 9);
        }

        [Fact]
        public void KnittingJoinsSheetsWithinTheTolerance()
        {
            KnitOptions options = KnitOptions.MakeOptions();
            // Default knit options take the modeler's linear resolution as tolerance.
            Assert.Equal(Accuracy.LinearResolution, options.Tolerance);
            Body joined = ModelerOperations.KnitBodies(new[] { Square(0, 0), Square(1, 0) }, options).Single();
            Assert.Equal(2, joined.Faces.Count);
            // Two separate squares have 8 edges; knitting merges the shared side, leaving 7.
            Assert.Equal(7, joined.Edges.Count); // the shared side became one edge
            // Each face has the other as its only neighbour, so the two adjacency lists hold 2
            // faces in total.
            Assert.Equal(2, joined.Faces.First().AdjacentFaces.Concat(joined.Faces.Last().AdjacentFaces).Count());

            // A 1e-4 gap is wider than the default tolerance, so nothing merges and all 8 edges
            // remain.
            Assert.Equal(8, ModelerOperations.KnitBodies(new[] { Square(0, 0), Square(1, 1e-4) }, options).Single().Edges.Count);
            options.Tolerance = 1e-3;
            // Raising the tolerance to 1e-3 covers the gap, and the count drops back to 7.
            Assert.Equal(7, ModelerOperations.KnitBodies(new[] { Square(0, 0), Square(1, 1e-4) }, options).Single().Edges.Count);
            Assert.Throws<InvalidOperationException>(() => ModelerOperations.KnitBodies(new Body[0], options));
        }

        [Fact]
        public void KnittingByEdgePairsJoinsTheChosenEdgesOfFreeBodiesOnly()
        {
            Body left = Square(0, 0), right = Square(1, 0);
            // Selects the edge whose two ends both lie at x = 0.5, the side the two squares share.
            Edge a = left.Edges.Single(e => Math.Abs(e.StartPoint.X - 0.5) < 1e-9 && Math.Abs(e.EndPoint.X - 0.5) < 1e-9);
            Edge b = right.Edges.Single(e => Math.Abs(e.StartPoint.X - 0.5) < 1e-9 && Math.Abs(e.EndPoint.X - 0.5) < 1e-9);
            // Only the chosen pair is knitted, and the result is a new single body.
            Body joined = ModelerOperations.KnitBodies(new[] { new KeyValuePair<Edge, Edge>(a, b) }, KnitOptions.MakeOptions()).Single();
            Assert.Equal(7, joined.Edges.Count);
            Assert.Equal(2, left.Faces.Count + right.Faces.Count); // the inputs are left as they were

            // Adding left to a design body makes the same edge pair a design object, which the
            // knit then refuses.
            DesignBody.Create(Document.Create().MainPart, "Conçu", left);
            var refused = Assert.Throws<InvalidOperationException>(() => ModelerOperations.KnitBodies(new[] { new KeyValuePair<Edge, Edge>(a, b) }, KnitOptions.MakeOptions()));
            Assert.Equal("Design objects not allowed", refused.Message);
        }

        [Fact]
        public void LaminarEdgeOffsetIsRecordedOnFreeSheetsAndRefusedOnDesignBodies()
        {
            Body sheet = Square(0, 0);
            Assert.False(ModelerOperations.OffsetLaminarEdges(sheet, sheet.Edges.Take(2).ToList(), 0.1)); // plain in the stand-in: recorded, not performed
            // The call leaves a history entry on the sheet that names the edge count and the
            // distance.
            Assert.Contains("OffsetLaminarEdges 2 edge(s) by 0.1: not performed", sheet.History);
            // Once the sheet is owned by a design body, the offset throws instead of recording.
            DesignBody.Create(Document.Create().MainPart, "Conçu", sheet);
            Assert.Throws<InvalidOperationException>(() => ModelerOperations.OffsetLaminarEdges(sheet, sheet.Edges, 0.1));
        }

        [Fact]
        public void ChainApproximationKeepsLinesAndArcsOrFollowsTheToleranceWithLines()
        {
            // A unit-radius circle extruded by 1 gives a cylinder; its planar cap has a single
            // loop whose fins form the circle.
            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 1);
            var fins = rod.Faces.First(f => f.Geometry is Plane).Loops.Single().Fins;
            // LinesAndArcs keeps the circular edge as one circle segment.
            Assert.IsType<Circle>(FinMethods.ApproximateChain(0.01, fins, FitMethod.LinesAndArcs).Single().Geometry);

            var lines = FinMethods.ApproximateChain(0.01, fins, FitMethod.Polyline);
            Assert.True(lines.Count >= 12);
            Assert.All(lines, l => Assert.IsType<Line>(l.Geometry));
            // The expression 1 minus the chord-midpoint radius is each chord's gap to the circle.
            // A chord over angle θ has its midpoint at radius cos(θ/2), so a 0.01 gap needs θ ≤
            // about 0.283 rad. That means at least 23 lines, more than the 12 asserted.
            Assert.All(lines, l => Assert.InRange(1 - Math.Sqrt(Math.Pow((l.StartPoint.X + l.EndPoint.X) / 2, 2) + Math.Pow((l.StartPoint.Y + l.EndPoint.Y) / 2, 2)), 0, 0.01));
            Assert.Equal(0, (lines.First().StartPoint - lines.Last().EndPoint).Magnitude, 9); // the chain closes
            // A null fin list throws before any fitting.
            Assert.Throws<ArgumentNullException>(() => FinMethods.ApproximateChain(0.01, null, FitMethod.Polyline));
        }
    }
}
