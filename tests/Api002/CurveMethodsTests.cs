/*
 * Checks the curve helpers on simple shapes whose answers are known: circles, arcs and straight
 * segments. The tests cover turning arc lengths into curve parameters, measuring length between
 * parameters, flattening curves onto a plane, extending either end by a distance or up to a plane
 * or face, and translating. Modeler failures are checked through the script environment's shared
 * error list, so the test compares that list before and after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's CurveMethods: a ruler along curves, lengths, projection to a plane, extension and translation
    public class CurveMethodsTests
    {
        /// <summary>
        /// Reads the error list of the session's active script environment. The list is shared
        /// session state that is not cleared between tests, so callers must count entries before a
        /// call and look only at what comes after.
        /// </summary>
        static IList<string> ScriptErrors { get { return ((OblaLio.UserInterface.ScriptEnvironmentData)OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment).Errors; } }

        [Fact]
        public void ParametersAtLengthsFollowTheArcLengthAndFlagLengthsOutOfRange()
        {
            Circle circle = Circle.Create(Frame.World, 2);
            // A circle of radius 2 has circumference 4π, so lengths 0, π and 3π from parameter 0
            // map to angles 0, π/2 and 3π/2, and 5π runs past the end of the curve.
            var parameters = CurveMethods.FindCurveParamsAtLengths(circle, 0, new[] { 0, Math.PI, 3 * Math.PI, 5 * Math.PI }).ToList();

            // Each result pairs a found flag with the parameter. Only the out-of-range length 5π
            // is flagged false.
            Assert.Equal(new[] { true, true, true, false }, parameters.Select(p => p.First));
            Assert.Equal(Math.PI / 2, parameters[1].Second, 6);
            Assert.Equal(3 * Math.PI / 2, parameters[2].Second, 6);
            // An unreachable length still yields an entry, with parameter 0 rather than a clamped
            // value.
            Assert.Equal(0, parameters[3].Second);
            // The lengths are measured from the start parameter: π/2 plus an arc of π on radius 2
            // (a further π/2 of angle) gives π.
            Assert.Equal(Math.PI, CurveMethods.FindCurveParamsAtLengths(circle, Math.PI / 2, new[] { Math.PI }).Single().Second, 6);
        }

        [Fact]
        public void ModelerFailuresAreReportedToTheScriptAndGiveNoParameters()
        {
            int before = ScriptErrors.Count;
            // A null length list makes the modeler call fail. That failure is caught and added to
            // the script errors, and the result is empty instead of an exception.
            Assert.Empty(CurveMethods.FindCurveParamsAtLengths(Circle.Create(Frame.World, 1), 0, null));
            Assert.Equal("Exception in modeler.", ScriptErrors.Skip(before).Single());
            // A null curve is rejected up front with an exception, unlike the modeler failure
            // above.
            Assert.Throws<ArgumentNullException>(() => CurveMethods.FindCurveParamsAtLengths(null, 0, new[] { 1.0 }));
        }

        [Fact]
        public void CurveLengthIsMeasuredBetweenTheParameters()
        {
            // Radius 2 over an angle of π/2 gives 2·π/2 = π.
            Assert.Equal(Math.PI, CurveMethods.FindCurveLength(Circle.Create(Frame.World, 2), 0, Math.PI / 2), 6);
            Line line = Line.Create(Point.Origin, Direction.Create(1, 1, 0));
            // The line's parameter runs in length units even though its direction (1,1,0) is not
            // unit-length as written, so parameters 1 to 4 give 3.
            Assert.Equal(3, CurveMethods.FindCurveLength(line, 1, 4), 9);
            Assert.Throws<ArgumentNullException>(() => CurveMethods.FindCurveLength(null, 0, 1));
        }

        [Fact]
        public void ProjectionToAPlaneFlattensTheCurve()
        {
            var segment = CurveSegment.Create(Point.Create(0, 0, 1), Point.Create(1, 1, 3));
            ITrimmedCurve flat = CurveMethods.ProjectToPlane(segment, Plane.PlaneXY).Single();
            Assert.Equal(Point.Create(0, 0, 0), flat.StartPoint);
            Assert.Equal(Point.Create(1, 1, 0), flat.EndPoint);

            // The circle's plane is spanned by X and (0,1,1), so it is tilted 45° about X.
            // Projected onto XY, its X extent stays 2 and its Y extent shrinks to 2·cos 45°.
            var tilted = CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, 5), Direction.DirX, Direction.Create(0, 1, 1)), 1));
            ITrimmedCurve shadow = CurveMethods.ProjectToPlane(tilted, Plane.PlaneXY).Single();
            Box box = ((TrimmedCurve)shadow).GetBoundingBox(Matrix.Identity);
            Assert.Equal(0, box.Size.Z, 9);
            Assert.Equal(2, box.Size.X, 4);
            Assert.Equal(2 * Math.Sqrt(0.5), box.Size.Y, 4); // the circle's shadow is an ellipse
            Assert.Throws<ArgumentNullException>(() => CurveMethods.ProjectToPlane(segment, null));
        }

        [Fact]
        public void ExtensionLengthensTheChosenEndByTheDistance()
        {
            var segment = CurveSegment.Create(Point.Origin, Point.Create(1, 0, 0));
            Assert.Equal(Point.Create(1.5, 0, 0), CurveMethods.Extend(segment, false, 0.5).EndPoint);
            ITrimmedCurve before = CurveMethods.Extend(segment, true, 0.25);
            Assert.Equal(Point.Create(-0.25, 0, 0), before.StartPoint);
            Assert.Equal(1.25, before.Length, 9);

            var arc = CurveSegment.CreateArc(Point.Origin, Point.Create(2, 0, 0), Point.Create(0, 2, 0), Direction.DirZ);
            // The arc is a quarter of a radius-2 circle, length π. Adding π makes a half circle of
            // length 2π that ends at (-2,0,0).
            ITrimmedCurve longer = CurveMethods.Extend(arc, false, Math.PI);
            Assert.Equal(2 * Math.PI, longer.Length, 6);
            Assert.Equal(-2, longer.EndPoint.X, 9);
            // The extra true argument continues along the tangent at the end (0,2,0), which points
            // in -X. One unit further reaches (-1,2,0), for a total length of π + 1.
            ITrimmedCurve tangent = CurveMethods.Extend(arc, false, 1, true);
            Assert.Equal(Math.PI + 1, tangent.Length, 6);
            Assert.Equal(0, (tangent.EndPoint - Point.Create(-1, 2, 0)).Magnitude, 9); // a straight continuation of the arc's tangent

            // The circle is only 4π around, so the quarter arc plus 4π would wrap past its own
            // start. The call gives null instead of throwing.
            Assert.Null(CurveMethods.Extend(arc, false, 4 * Math.PI)); // more than a full turn
            // A distance that is zero or negative throws on either end.
            Assert.Throws<InvalidOperationException>(() => CurveMethods.Extend(segment, false, 0));
            Assert.Throws<InvalidOperationException>(() => CurveMethods.Extend(segment, true, -1));
        }

        [Fact]
        public void ExtensionUpToAPlaneOrAFaceStopsWhereTheCurveMeetsIt()
        {
            var segment = CurveSegment.Create(Point.Origin, Point.Create(1, 0, 0));
            // A plane through x = 3 whose frame axes are Y and Z, so its normal is along X.
            var wall = Plane.Create(Frame.Create(Point.Create(3, 0, 0), Direction.DirY, Direction.DirZ));
            Assert.Equal(3, CurveMethods.ExtendUpTo(segment, false, wall).EndPoint.X, 9);
            // Moving the wall by -6 puts it at x = -3, which is on the far side of the start.
            // Extending the end cannot reach it, so the call gives null.
            Assert.Null(CurveMethods.ExtendUpTo(segment, false, wall.CreateTransformedCopy(Matrix.CreateTranslation(Vector.Create(-6, 0, 0))))); // behind the end

            // A 1×1 square at z = -5 extruded by 2, so its top face lies at z = -3.
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.Create(Frame.Create(Point.Create(0, 0, -5), Direction.DirX, Direction.DirY)), 1, 1), 2);
            Face top = box.Faces.Single(f => f.NormalAt(Point.Create(0, 0, -3)).Z > 0.5);
            var post = CurveSegment.Create(Point.Create(0, 0, 0), Point.Create(0, 0, 1));
            // Extending the start of a post that begins at z = 0 runs downward until it meets the
            // top face at z = -3.
            Assert.Equal(-3, CurveMethods.ExtendUpTo(post, true, top).StartPoint.Z, 9);
        }

        [Fact]
        public void TranslationMovesTheCurveAndKeepsItsBounds()
        {
            var arc = CurveSegment.CreateArc(Point.Origin, Point.Create(1, 0, 0), Point.Create(0, 1, 0), Direction.DirZ);
            ITrimmedCurve moved = CurveMethods.Translate(arc, Vector.Create(0, 0, 2));
            Assert.Equal(Point.Create(1, 0, 2), moved.StartPoint);
            // Translation moves only the geometry. The parameter interval and the circle geometry
            // type are kept.
            Assert.Equal(arc.Bounds.End, moved.Bounds.End);
            Assert.IsType<Circle>(moved.Geometry);
        }
    }
}
