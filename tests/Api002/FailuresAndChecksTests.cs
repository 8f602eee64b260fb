/*
 * Exercises the API's argument checks and its mapping of kernel failure, offset-error,
 * check-message, merge-option and sweep-outcome objects onto API types. Each test builds small
 * bodies, either with the Box helper or directly through the kernel namespace aliased KM. It then
 * asserts that fault kinds, messages, problem entities and hint points come through the mapping
 * unchanged. Some checks go through public calls such as Subtract and GetTessellation, and others
 * wrap kernel results by hand, so both the thrown and the returned forms are covered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;
using OblaLio.Api.V251;
using KM = OblaLio.Modeler;

namespace Manufacturing.Tests.Api002
{
    // 002's failure, check, option and outcome classes, where the calls produce or consume them
    public class FailuresAndChecksTests
    {
        /// <summary>
        /// A 2 by 1 rectangle extruded by 1, so its volume is 2. Each call gives a fresh body, so
        /// tests never share topology.
        /// </summary>
        static Body Box() { return Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 1), 1); }

        [Fact]
        public void TessellationOptionsCheckTheirArgumentsAndPassTheAngleInDegrees()
        {
            // Each of these three calls puts one out-of-range value in one position: zero as the
            // first argument, a negative second, and a zero fourth.
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0, 0.5));
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0.001, -0.5));
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0.001, 0.5, 0.5, 0));

            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 1);
            Face side = rod.Faces.Single(f => f.Geometry is Cylinder);
            // Converts degrees to radians before building the options. The triangle count is the
            // side face's index count divided by 3.
            Func<double, int> triangles = degrees => rod.GetTessellation(new[] { side }, new TessellationOptions(10, degrees * Math.PI / 180)).Values.Single().Triangles.Count / 3;
            // The expected counts match ceil(360 / angle) strips of two triangles: 360/50 = 7.2
            // rounds up to 8, and 360/11 ≈ 32.7 rounds up to 33.
            Assert.Equal(2 * 8, triangles(50));
            Assert.Equal(2 * 33, triangles(11));
            // Faces that belong to another body are rejected.
            Assert.Throws<ArgumentException>(() => rod.GetTessellation(Box().Faces, TessellationOptions.Default));
        }

        [Fact]
        public void BooleanFailuresMapOntoTheApiTypes()
        {
            Body box = Box();
            // Subtracting a body from itself throws, and the exception names that body as the
            // target's only problem entity.
            var thrown = Assert.Throws<BooleanException>(() => box.Subtract(box));
            Assert.Equal(BooleanException.BooleanFailureType.SameToolAndTarget, thrown.FaultType);
            Assert.Equal("Input target and tool are the same.", thrown.Message);
            Assert.Same(box, thrown.ProblemEntitiesInTarget.Single());

            // Calls the kernel directly with the same body as both target and tool, then wraps the
            // kernel's result.
            var info = BooleanFailureInfo.Wrap(KM.DefaultModeler.Modeler.Boolean(Body.Unwrap("b", box), new[] { Body.Unwrap("t", box) }, "Subtract"));
            Assert.Equal(BooleanException.BooleanFailureType.SameToolAndTarget, info.ErrorType);
            // The body appears twice, once as target and once as tool.
            Assert.Equal(new Topology[] { box, box }, info.Entities);
            Assert.Empty(info.ProblemPoints);
            Assert.Equal("Subtract: body " + ModelerOperations.GetModelerId(box) + " is both target and tool", info.Notes); // the kernel's notes are carried over
            Assert.Contains(info.Notes, info.ToString());
            // An info built with Create has no entities, and its text reports zero counts.
            BooleanFailureInfo empty = BooleanFailureInfo.Create();
            Assert.Empty(empty.Entities);
            Assert.Contains("Entities 0, Points 0", empty.ToString());

            // A distinct tool body gets past the same-body check. The test expects the volume to
            // stay at 2 and a history entry that starts with Subtract.
            Body tool = Box();
            box.Subtract(tool);
            Assert.Equal(2.0, box.Volume, 9);
            Assert.Contains(box.History, h => h.StartsWith("Subtract"));
        }

        [Fact]
        public void OffsetErrorsMapOntoTheApiTypes()
        {
            Body box = Box();
            // A kernel offset error with one problem topology and one hint point at (1, 2, 3).
            var kernel = new KM.OffsetErrorInfo(KM.OffsetErrorInfo.ErrorType.CannotOffset, "too far", new List<KM.ITopology> { Body.Unwrap("b", box) }, new List<OblaLio.Geometry.Point3D> { new OblaLio.Geometry.Point3D(1, 2, 3) });
            OffsetErrorInfo info = OffsetErrorInfo.Wrap(kernel);
            Assert.Equal(OffsetErrorInfo.ErrorType.CannotOffset, info.Error);
            Assert.Equal("too far", info.Message);
            Assert.Same(box, info.ProblemEntities.Single());
            // A Y of 2 shows that the point's coordinates are carried over in order.
            Assert.Equal(2, info.HintPoints.Single().Y);
            // Kernel error value 7 has no API counterpart, so wrapping it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => OffsetErrorInfo.Wrap(new KM.OffsetErrorInfo((KM.OffsetErrorInfo.ErrorType)7, null, new List<KM.ITopology>(), new List<OblaLio.Geometry.Point3D>())));
        }

        [Fact]
        public void ChecksOptionsAndOutcomesCarryEveryValueOver()
        {
            // Every check-message ID must survive the round trip to the internal enum and back.
            foreach (CheckMessage.CheckMessageID id in Enum.GetValues(typeof(CheckMessage.CheckMessageID)))
                Assert.Equal(id, id.GetInternal().GetExternal());

            MergeBodiesOptions merge = MergeBodiesOptions.Create();
            merge.Merge = true;
            Assert.True(MergeBodiesOptions.UnWrap(merge).Merge);

            Body box = Box();
            SweepOutcome swept = SweepOutcome.Wrap(new KM.SweepOutcome(Body.Unwrap("b", box), null, false)); // a kernel outcome may carry no failure info
            Assert.True(swept.Success);
            Assert.Same(box, swept.ResultBody);
            // A kernel outcome with a null body maps to the Failure error code.
            Assert.Equal(SweepOutcome.ErrorType.Failure, SweepOutcome.Wrap(new KM.SweepOutcome(null, null, false)).ErrorCode);
        }
    }
}
