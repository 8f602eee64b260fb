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
        static Body Box() { return Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 1), 1); }

        [Fact]
        public void TessellationOptionsCheckTheirArgumentsAndPassTheAngleInDegrees()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0, 0.5));
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0.001, -0.5));
            Assert.Throws<ArgumentOutOfRangeException>(() => new TessellationOptions(0.001, 0.5, 0.5, 0));

            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 1);
            Face side = rod.Faces.Single(f => f.Geometry is Cylinder);
            Func<double, int> triangles = degrees => rod.GetTessellation(new[] { side }, new TessellationOptions(10, degrees * Math.PI / 180)).Values.Single().Triangles.Count / 3;
            Assert.Equal(2 * 8, triangles(50));
            Assert.Equal(2 * 33, triangles(11));
            Assert.Throws<ArgumentException>(() => rod.GetTessellation(Box().Faces, TessellationOptions.Default));
        }

        [Fact]
        public void ProjectionReachesAllFacesOrOnlyTheClosestOnes()
        {
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 2);
            var above = new ITrimmedCurve[] { CurveSegment.Create(Point.Create(-3, 0.5, 5), Point.Create(3, 0.5, 5)) };
            var all = BodyMethods.ProjectCurves(box, above, -Direction.DirZ, new ProjectionOptions(ProjectionExtent.AllFaces, false));
            Assert.Equal(new[] { 0.0, 2.0 }, all.Select(c => Math.Round(c.StartPoint.Z, 9)).OrderBy(z => z));
            Assert.All(all, c => Assert.Equal(2, c.Length, 6)); // clipped to the faces
            Assert.Equal(2, BodyMethods.ProjectCurves(box, above, -Direction.DirZ, ProjectionOptions.Default).Count);
            ITrimmedCurve closest = BodyMethods.ProjectCurves(box, above, -Direction.DirZ, new ProjectionOptions(ProjectionExtent.ClosestFaces, false)).Single();
            Assert.Equal(2, closest.EndPoint.Z, 9);
            Assert.Empty(BodyMethods.ProjectCurves(box, above, Direction.DirZ, ProjectionOptions.Default)); // the faces are behind the curve
        }

        [Fact]
        public void BooleanFailuresMapOntoTheApiTypes()
        {
            Body box = Box();
            var thrown = Assert.Throws<BooleanException>(() => box.Subtract(box));
            Assert.Equal(BooleanException.BooleanFailureType.SameToolAndTarget, thrown.FaultType);
            Assert.Equal("Input target and tool are the same.", thrown.Message);
            Assert.Same(box, thrown.ProblemEntitiesInTarget.Single());

            var info = BooleanFailureInfo.Wrap(KM.DefaultModeler.Modeler.Boolean(Body.Unwrap("b", box), new[] { Body.Unwrap("t", box) }, "Subtract"));
            Assert.Equal(BooleanException.BooleanFailureType.SameToolAndTarget, info.ErrorType);
            Assert.Equal(new Topology[] { box, box }, info.Entities);
            Assert.Empty(info.ProblemPoints);
            Assert.Equal("Subtract: body " + ModelerOperations.GetModelerId(box) + " is both target and tool", info.Notes); // the kernel's notes are carried over
            Assert.Contains(info.Notes, info.ToString());

            Body tool = Box();
            box.Subtract(tool);
            Assert.Equal(2.0, box.Volume, 9);
            Assert.Contains(box.History, h => h.StartsWith("Subtract"));
        }

        [Fact]
        public void OffsetErrorsTellWhatCannotMove()
        {
            Body block = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 2);
            Face top = block.Faces.Single(f => f.NormalAt(Point.Create(0, 0, 2)).Z > 0.5);
            OffsetErrorInfo error;
            Assert.True(BodyMethods.OffsetFaces(new[] { top }, 0.5, out error));
            Assert.Equal(OffsetErrorInfo.ErrorType.NoError, error.Error);
            Assert.Equal(10, block.Volume, 9);
            Assert.False(BodyMethods.OffsetFaces(new[] { top }, -3, out error));
            Assert.Equal(OffsetErrorInfo.ErrorType.GeneralError, error.Error);
            Assert.Equal(4, error.ProblemEntities.Count); // the side edges would turn over
            Assert.Equal(10, block.Volume, 9);

            Body rod = Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 1, PointUV.Origin), 1);
            Face side = rod.Faces.Single(f => f.Geometry is Cylinder);
            Assert.False(BodyMethods.OffsetFaces(new[] { side }, 0.1, out error));
            Assert.Equal(OffsetErrorInfo.ErrorType.CannotOffset, error.Error);
            Assert.Same(side, error.ProblemEntities.Single());
            Assert.Single(error.HintPoints);
            Assert.Throws<ArgumentException>(() => BodyMethods.OffsetFaces(new[] { top, side }, 0.1, out error));

            Body box = Box();
            var kernel = new KM.OffsetErrorInfo(KM.OffsetErrorInfo.ErrorType.CannotOffset, "too far", new List<KM.ITopology> { Body.Unwrap("b", box) }, new List<OblaLio.Geometry.Point3D> { new OblaLio.Geometry.Point3D(1, 2, 3) });
            OffsetErrorInfo info = OffsetErrorInfo.Wrap(kernel);
            Assert.Equal(OffsetErrorInfo.ErrorType.CannotOffset, info.Error);
            Assert.Equal("too far", info.Message);
            Assert.Same(box, info.ProblemEntities.Single());
            Assert.Equal(2, info.HintPoints.Single().Y);
            Assert.Throws<ArgumentOutOfRangeException>(() => OffsetErrorInfo.Wrap(new KM.OffsetErrorInfo((KM.OffsetErrorInfo.ErrorType)7, null, new List<KM.ITopology>(), new List<OblaLio.Geometry.Point3D>())));
        }

        [Fact]
        public void InspectionFindsSliversAndShellsAtTheChosenLevel()
        {
            var p = new[] { Point.Create(0, 0, 0), Point.Create(1, 0, 0), Point.Create(1, 1, 0), Point.Create(1 - 1e-6, 1, 0), Point.Create(0, 1, 0) };
            Body sheet = Body.CreatePlanarBody(Plane.PlaneXY, Enumerable.Range(0, 5).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 5])).ToList());
            Edge tiny = sheet.Edges.Single(e => e.Length < 1e-5);

            Assert.Empty(BodyMethods.InspectSolid(sheet, InspectOptions.MakeOptions(0)).Issues);
            InspectResult fine = BodyMethods.InspectSolid(sheet, InspectOptions.MakeOptions(50));
            CheckMessage sliver = fine.Issues.Single();
            Assert.Equal(CheckMessage.CheckMessageID.InfoSliverEdge, sliver.MessageId);
            Assert.Equal(CheckMessage.CheckMessageType.Information, sliver.Type);
            Assert.Equal(1e-6, sliver.ScalarValue, 12);
            Assert.Same(tiny, fine.IssueEntities.Single());
            Assert.Same(sliver, fine.GetIssuesFor(tiny).Single());
            Assert.Equal(new[] { CheckMessage.CheckMessageID.InfoSliverEdge }, fine.IssueTypes);
            Assert.Contains("Sliver edge.", sliver.ToString());

            Body apart = ModelerOperations.KnitBodies(new[] { sheet, Body.CreatePlanarBody(Plane.PlaneXY, new RectangleProfile(Plane.PlaneXY, 1, 1, PointUV.Create(5, 0)).Boundary) }, KnitOptions.MakeOptions()).Single();
            var options = InspectOptions.MakeOptions(50);
            Assert.Equal(2, BodyMethods.InspectSolid(apart, options).Issues.Count);
            Assert.Single(BodyMethods.InspectSolid(apart, options).IssuesOfType(CheckMessage.CheckMessageID.WarningMultipleShells));
            options.MaxNumberOfIssues = 1;
            Assert.Single(BodyMethods.InspectSolid(apart, options).Issues);
            Assert.True(InspectOptions.MakeOptions(30).FindG1Discontinuities);
            Assert.False(InspectOptions.MakeOptions(29).CheckSelfIntersections);
            Assert.True(new InspectOptions().CheckSelfIntersections);
        }

        [Fact]
        public void IntersectionsAreTheSegmentsWhereTheFacesCross()
        {
            Body target = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 2);
            Body tool = Body.ExtrudeProfile(new RectangleProfile(Plane.Create(Frame.Create(Point.Create(1, 1, 1), Direction.DirX, Direction.DirY)), 2, 2), 2);
            var crossings = BodyMethods.GetIntersections(target, tool);

            Assert.Equal(6, crossings.Count);
            Assert.All(crossings, c => Assert.Equal(1, c.Segment.Length, 6));
            Assert.All(crossings, c => { Assert.Same(target, ((Face)c.ContributorA).Body); Assert.Same(tool, ((Face)c.ContributorB).Body); });
            Assert.Empty(BodyMethods.GetIntersections(target, Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1, PointUV.Create(5, 5)), 1)));
        }

        [Fact]
        public void PointsProjectToTheClosestFaceOfTheBody()
        {
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 2);
            BodyProjectResults above = BodyMethods.ProjectPoint(box, Point.Create(0.3, 0.2, 5));
            Assert.True(above.Valid);
            Assert.Equal(0, (above.ProjectedPoint - Point.Create(0.3, 0.2, 2)).Magnitude, 9);
            Assert.Equal(Direction.DirZ, above.Normal);
            Assert.Equal(Point.Create(0.3, 0.2, 5), above.Point);
            Assert.IsType<Face>(above.Entity);
            Assert.Equal(0, (BodyMethods.ProjectPoint(box, Point.Create(3, 3, 5)).ProjectedPoint - Point.Create(1, 1, 2)).Magnitude, 9); // a corner

            BodyProjectResults none = BodyMethods.ProjectPoint(Body.CreateWireBody(CurveSegment.Create(Point.Origin, Point.Create(1, 0, 0))), Point.Origin);
            Assert.False(none.Valid);
            Assert.Equal(Direction.Zero, none.Normal);
        }

        [Fact]
        public void MergingAndReplacingFollowTheirOptions()
        {
            Func<double, Body> square = x => Body.CreatePlanarBody(Plane.PlaneXY, new RectangleProfile(Plane.PlaneXY, 1, 1, PointUV.Create(x, 0)).Boundary);
            MergeBodiesOptions merge = MergeBodiesOptions.Create();
            merge.Tolerance = 1e-3;
            Assert.Equal(7, BodyMethods.MergeBodies(new[] { square(0), square(1 + 1e-4) }, merge).Single().Edges.Count);

            Body block = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 2, 2), 2);
            Face top = block.Faces.Single(f => f.NormalAt(Point.Create(0, 0, 2)).Z > 0.5);
            Body higher = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1, PointUV.Create(5, 5)), 3);
            Face higherTop = higher.Faces.Single(f => f.NormalAt(Point.Create(5, 5, 3)).Z > 0.5);
            Body lower = Body.ExtrudeProfile(new RectangleProfile(Plane.Create(Frame.Create(Point.Create(0, 0, -5), Direction.DirX, Direction.DirY)), 1, 1, PointUV.Create(5, 5)), 1);
            Face lowerTop = lower.Faces.Single(f => f.NormalAt(Point.Create(5, 5, -4)).Z > 0.5);

            Assert.False(BodyMethods.ReplaceFaces(new[] { top }, lowerTop, ReplaceFaceOptions.Create())); // the block would turn inside out
            Assert.True(BodyMethods.ReplaceFaces(new[] { top }, higherTop, new ReplaceFaceOptions()));
            Assert.Equal(12, block.Volume, 9);
            Assert.Equal(3, block.GetBoundingBox(Matrix.Identity).MaxCorner.Z, 9);
        }
    }
}
