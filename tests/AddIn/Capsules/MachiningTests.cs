using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.AddIn.Capsules
{
    // machining group: tube junctions (piquage, tenons through a plate), relief cuts (grugeage), the tap panel, licence activation
    public class MachiningTests
    {
        // a tube along the frame's Z axis from its origin
        static Body Tube(Frame frame, double radius, double innerRadius, double length)
        {
            var boundary = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(frame, radius)), CurveSegment.Create(Circle.Create(frame, innerRadius)) };
            return Body.ExtrudeProfile(new Profile(Plane.Create(frame), boundary), length);
        }

        // a body in its own component, whose part has a coordinate system at the origin (as the tube jobs need)
        static DesignBody InComponent(Document doc, string name, Body body)
        {
            Part part = Part.Create(doc, name);
            CoordinateSystem.Create(part, "Repère", Frame.World);
            Component.Create(doc.MainPart, part);
            return DesignBody.Create(part, name, body);
        }

        static DesignFace Face(DesignBody body, Func<Surface, bool> which) { return body.Faces.First(f => which(f.Shape.Geometry)); }

        // the user clicks the objects one after the other, at these points
        static void Pick(params KeyValuePair<IDocObject, Point>[] picks)
        {
            InteractionContext context = Window.ActiveWindow.ActiveContext;
            context.Selection = null;
            foreach (var pick in picks)
                context.Pick(pick.Key, pick.Value, true);
        }

        static KeyValuePair<IDocObject, Point> At(IDocObject o, double x, double y, double z) { return new KeyValuePair<IDocObject, Point>(o, Point.Create(x, y, z)); }

        static Box BoxOf(DesignBody body) { return body.Shape.GetBoundingBox(Matrix.Identity); }

        // tube 1 (r 50, wall 10) stands under the side of tube 2 (r 60); the click on tube 1 is near its top end
        [Fact]
        public void PiquageCutsTwoTenonsAndTheirMortisesOnTheSameSideOfTheTubeEndAndDoneRemovesItsHelpers()
        {
            AddInHost.Load("JunctionPiquageCapsule", "JunctionPiquageDoneCapsule");
            Document doc = Document.Create();
            DesignBody tube1 = InComponent(doc, "Tube1", Tube(Frame.World, 0.05, 0.04, 0.3));
            DesignBody tube2 = InComponent(doc, "Tube2", Tube(Frame.Create(Point.Create(-0.3, 0, 0.36), Direction.DirY, Direction.DirZ), 0.06, 0.05, 0.6));
            Pick(At(Face(tube1, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), 0.05, 0, 0.29), At(Face(tube2, s => s is Cylinder && ((Cylinder)s).Radius == 0.06), 0, 0, 0.3));

            Command.GetCommand("Manufacturing_v25r1.JunctionPiquage").Execute();

            Part part1 = tube1.Parent, part2 = tube2.Parent;
            var tenons = part1.Bodies.Where(b => b.Name == "tenon").Select(BoxOf).ToList();
            var mortises = part2.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf).ToList();
            Assert.Equal(2, tenons.Count);
            Assert.Equal(2, mortises.Count);
            // 15 mm of arc on the tube wall, at 0° and 180°; the tenon 9 mm deep (10 mm less the 1 mm play), its mortise 10 mm on the same side
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(i == 0 ? 1 : -1, Math.Sign(tenons[i].Center.X));
                Assert.Equal(0.015, 2 * 0.05 * Math.Asin(tenons[i].Size.Y / 2 / 0.05), 4);
                Assert.Equal(0.009, tenons[i].Size.Z, 9);
                Assert.Equal(0.010, mortises[i].Size.Z, 9);
                Assert.Equal(Math.Sign(tenons[i].Center.Z - 0.3), Math.Sign(mortises[i].Center.Z - 0.3));
                Assert.True(mortises[i].Size.Y > tenons[i].Size.Y);
            }
            Assert.Single(part1.Bodies, b => b.Name == "CylinderSurface");
            Assert.Equal(new[] { "Repère", "coord1" }, part1.GetChildren<CoordinateSystem>().Select(c => c.Name));
            Assert.Equal(new[] { "Repère", "coord2" }, part2.GetChildren<CoordinateSystem>().Select(c => c.Name));

            Command.GetCommand("Manufacturing_v25r1.JunctionPiquageDone").Execute();

            Assert.DoesNotContain(part1.Bodies, b => b.Name == "CylinderSurface");
            Assert.Equal(new[] { "Repère" }, part1.GetChildren<CoordinateSystem>().Select(c => c.Name));
            Assert.Equal(new[] { "Repère" }, part2.GetChildren<CoordinateSystem>().Select(c => c.Name));
            Assert.Equal(new[] { "Tube1", "tenon", "tenon" }, part1.Bodies.Select(b => b.Name));
            Assert.Equal(new[] { "Tube2", "mortaise", "mortaise" }, part2.Bodies.Select(b => b.Name));
        }

        // a plate 20 mm thick lying on the tube's top end (z 300 mm), its top edge at +X chamfered 5 mm
        static DesignBody ChamferedPlate(Document doc)
        {
            var p = new[] { Point.Create(-0.15, 0.1, 0.3), Point.Create(0.15, 0.1, 0.3), Point.Create(0.15, 0.1, 0.315), Point.Create(0.145, 0.1, 0.32), Point.Create(-0.15, 0.1, 0.32) };
            var side = Enumerable.Range(0, 5).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 5])).ToList();
            return InComponent(doc, "Plaque", Body.ExtrudeProfile(new Profile(Plane.Create(Frame.Create(p[0], Direction.DirX, Direction.DirZ)), side), 0.2));
        }

        // the tenons go through the plate's thickness (found from its parallel faces) plus the height play, the mortises through
        // the plate, wider by half the length play; both read from the ribbon's spin boxes
        [Fact]
        public void TenonTubeMultipleCutsTenonsThroughThePlateThicknessAndTheirMortisesWithThePlaysOfTheRibbon()
        {
            AddInHost.Load("TenonTubeMultipleCapsule", "TenonTubeMultipleValidateCapsule");
            Document doc = Document.Create();
            DesignBody tube = InComponent(doc, "Tube", Tube(Frame.World, 0.05, 0.04, 0.3));
            DesignBody plate = ChamferedPlate(doc);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleLength", 30);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleQty", 3);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleGapLength", 4);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleGapHeigth", 3);
            Pick(At(Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), 0.05, 0, 0.29), At(plate.Faces.First(f => f.Shape.GetBoundingBox(Matrix.Identity).MaxCorner.Z < 0.3 + 1e-9), 0, 0, 0.3));

            Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute();

            var tenons = tube.Parent.Bodies.Where(b => b.Name == "tenon").Select(BoxOf).ToList();
            var mortises = plate.Parent.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf).ToList();
            Assert.Equal(3, tenons.Count);
            Assert.Equal(3, mortises.Count);
            // the first pair at 0°: 30 mm of arc for the tenon, 30 + 4/2 mm for its mortise, on the tube's outer radius
            Assert.Equal(2 * 0.05 * Math.Sin(0.03 / 0.05 / 2), tenons[0].Size.Y, 9);
            Assert.Equal(2 * 0.05 * Math.Sin(0.032 / 0.05 / 2), mortises[0].Size.Y, 9);
            Assert.All(tenons, t => { Assert.Equal(0.3, t.MinCorner.Z, 9); Assert.Equal(0.323, t.MaxCorner.Z, 9); });
            Assert.All(mortises, m => { Assert.Equal(0.3, m.MinCorner.Z, 9); Assert.Equal(0.32, m.MaxCorner.Z, 9); });
            Assert.Empty(doc.MainPart.GetDescendants<DatumLine>());
            Assert.Empty(tube.Parent.GetChildren<DatumPlane>());
        }

        [Fact]
        public void TenonTubeMultipleWantsATubeFaceThenAPlateFace()
        {
            AddInHost.Load("TenonTubeMultipleCapsule", "TenonTubeMultipleValidateCapsule");
            Document doc = Document.Create();
            DesignBody tube = InComponent(doc, "Tube", Tube(Frame.World, 0.05, 0.04, 0.3));
            DesignBody plate = ChamferedPlate(doc);
            DesignFace cylinder = Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), top = Face(plate, s => s is Plane);

            Pick(At(top, 0, 0, 0.32), At(cylinder, 0.05, 0, 0.29));
            Assert.Equal(new[] { "La sélection 1 doit être une face cylindrique" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute()));
            Pick(At(cylinder, 0.05, 0, 0.29), At(Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.04), 0.04, 0, 0.29));
            Assert.Equal(new[] { "La sélection 2 doit être une face plane" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute()));
            Assert.Equal(new[] { "Tube" }, tube.Parent.Bodies.Select(b => b.Name));
        }
    }
}
