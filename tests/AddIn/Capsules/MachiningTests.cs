using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using Xunit;
using static Manufacturing.Tests.AddIn.AddInHost;

namespace Manufacturing.Tests.AddIn.Capsules
{
    // machining group: tube junctions (piquage, tenons through a plate), relief cuts (grugeage), the tap panel, licence activation
    public class MachiningTests
    {
        // a tube along the frame's Z axis from its origin
        static Body Tube(Frame frame, double radius, double innerRadius, double length)
        {
            // Two concentric circles make a ring profile, and the extrusion along the frame's Z
            // gives the tube wall.
            var boundary = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(frame, radius)), CurveSegment.Create(Circle.Create(frame, innerRadius)) };
            return Body.ExtrudeProfile(new Profile(Plane.Create(frame), boundary), length);
        }

        // a body in its own component, whose part has a coordinate system at the origin (as the tube jobs need)
        static DesignBody InComponent(Document doc, string name, Body body)
        {
            Part part = Part.Create(doc, name);
            // The command requires a coordinate system in each component. Tests that delete it
            // expect the refusal message.
            CoordinateSystem.Create(part, "Repère", Frame.World);
            Component.Create(doc.MainPart, part);
            return DesignBody.Create(part, name, body);
        }

        static DesignFace Face(DesignBody body, Func<Surface, bool> which) { return body.Faces.First(f => which(f.Shape.Geometry)); }

        static Box BoxOf(DesignBody body) { return body.Shape.GetBoundingBox(Matrix.Identity); }

        // tube 1 (r 50, wall 10) stands under the side of tube 2 (r 60); the click on tube 1 is near its top end
        [Fact]
        public void PiquageCutsTwoTenonsAndTheirMortisesOnTheSameSideOfTheTubeEndAndDoneRemovesItsHelpers()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody tube1 = InComponent(doc, "Tube1", Tube(Frame.World, 0.05, 0.04, 0.3));
            // The frame's normal is DirY × DirZ = DirX, so tube 2 runs along X from x −300 to 300
            // mm on an axis at z 360 mm. Its underside touches tube 1's top end at z 300 mm, and
            // its inner wall is at z 310 mm.
            DesignBody tube2 = InComponent(doc, "Tube2", Tube(Frame.Create(Point.Create(-0.3, 0, 0.36), Direction.DirY, Direction.DirZ), 0.06, 0.05, 0.6));
            // The click on tube 1 is at z 290 mm, 10 mm below its end edge at 300 mm, which meets
            // the "near the edge" rule. The click on tube 2 is on its underside.
            Pick(At(Face(tube1, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), 0.05, 0, 0.29), At(Face(tube2, s => s is Cylinder && ((Cylinder)s).Radius == 0.06), 0, 0, 0.3));

            Command.GetCommand("Manufacturing_v25r1.JunctionPiquage").Execute();

            Part part1 = tube1.Parent, part2 = tube2.Parent;
            var tenons = part1.Bodies.Where(b => b.Name == "tenon").Select(BoxOf).ToList();
            var mortises = part2.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf).ToList();
            Assert.Equal(2, tenons.Count);
            Assert.Equal(2, mortises.Count);
            // 15 mm of arc on the tube wall, at 0° and 180°; the tenon 11 mm deep (10 mm and the 1 mm play), its mortise 10 mm on the same side
            for (int i = 0; i < 2; i++)
            {
                // The test relies on creation order: the first tenon at +X (0°), the second at −X
                // (180°).
                Assert.Equal(i == 0 ? 1 : -1, Math.Sign(tenons[i].Center.X));
                // Size.Y is the chord across the tenon, so the arc is 2·r·asin(chord/2r). For 15
                // mm on r 50 mm the angle is 0.3 rad and the chord is 2·50·sin(0.15) ≈ 14.94 mm.
                // Four places absorb the chord-to-arc rounding.
                Assert.Equal(0.015, 2 * 0.05 * Math.Asin(tenons[i].Size.Y / 2 / 0.05), 4);
                // Tube 2's wall is 60 − 50 = 10 mm, and the tenon adds the 1 mm play to it, giving
                // 11 mm.
                Assert.Equal(0.011, tenons[i].Size.Z, 9);
                Assert.Equal(0.010, mortises[i].Size.Z, 9);
                // Each mortise sits on the same side of z 300 mm as its tenon.
                Assert.Equal(Math.Sign(tenons[i].Center.Z - 0.3), Math.Sign(mortises[i].Center.Z - 0.3));
                Assert.True(mortises[i].Size.Y > tenons[i].Size.Y);
            }
            Assert.Single(part1.Bodies, b => b.Name == "CylinderSurface");
            // The command adds coord1 and coord2 beside each part's own "Repère"; the Done step
            // must remove them.
            Assert.Equal(new[] { "Repère", "coord1" }, part1.GetChildren<CoordinateSystem>().Select(c => c.Name));
            Assert.Equal(new[] { "Repère", "coord2" }, part2.GetChildren<CoordinateSystem>().Select(c => c.Name));

            Command.GetCommand("Manufacturing_v25r1.JunctionPiquageDone").Execute();

            Assert.DoesNotContain(part1.Bodies, b => b.Name == "CylinderSurface");
            Assert.Equal(new[] { "Repère" }, part1.GetChildren<CoordinateSystem>().Select(c => c.Name));
            Assert.Equal(new[] { "Repère" }, part2.GetChildren<CoordinateSystem>().Select(c => c.Name));
            // Done leaves the cut bodies, in creation order, after the tube.
            Assert.Equal(new[] { "Tube1", "tenon", "tenon" }, part1.Bodies.Select(b => b.Name));
            Assert.Equal(new[] { "Tube2", "mortaise", "mortaise" }, part2.Bodies.Select(b => b.Name));
        }

        static DesignFace Outside(DesignBody tube, double radius) { return Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == radius); }

        /// <summary>
        /// Single throws unless exactly one message box was shown.
        /// </summary>
        static string Run(string command) { return MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1." + command).Execute()).Single(); }

        // tube 1 drawn, up or down (its end face then reversed), to the inside of tube 2's wall (z 310 mm): the tenons
        // run from there through the wall (10 mm) and the 1 mm play into tube 1, their mortises through the wall
        [Fact]
        public void PiquageTenonsCrossTheWallAndThePlayWhicheverWayTheTubeWasDrawn()
        {
            AddInHost.Load();
            // The second frame's normal is DirX × (−DirY) = −DirZ, so that tube runs down from z
            // 310 mm to 0. Both tubes end at the same height but have reversed end faces.
            foreach (Frame frame in new[] { Frame.World, Frame.Create(Point.Create(0, 0, 0.31), Direction.DirX, -Direction.DirY) })
            {
                Document doc = Document.Create();
                DesignBody tube1 = InComponent(doc, "Tube1", Tube(frame, 0.05, 0.04, 0.31));
                DesignBody tube2 = InComponent(doc, "Tube2", Tube(Frame.Create(Point.Create(-0.3, 0, 0.36), Direction.DirY, Direction.DirZ), 0.06, 0.05, 0.6));
                Pick(At(Outside(tube1, 0.05), 0.05, 0, 0.3), At(Outside(tube2, 0.06), 0, 0, 0.3));
                Command.GetCommand("Manufacturing_v25r1.JunctionPiquage").Execute();
                Assert.Equal(2, tube1.Parent.Bodies.Count(b => b.Name == "tenon"));
                // The tenon starts at 310 mm, inside the wall. It runs through the wall to 300 mm
                // and 1 mm further into tube 1, down to 299 mm.
                Assert.All(tube1.Parent.Bodies.Where(b => b.Name == "tenon").Select(BoxOf), t => { Assert.Equal(0.299, t.MinCorner.Z, 9); Assert.Equal(0.31, t.MaxCorner.Z, 9); });
                Assert.All(tube2.Parent.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf), m => { Assert.Equal(0.3, m.MinCorner.Z, 9); Assert.Equal(0.31, m.MaxCorner.Z, 9); });
            }
        }

        // two faces, the first clicked near its end edge, each in a component with a coordinate system; else a message, nothing made
        [Fact]
        public void PiquageWantsTwoFacesTheFirstClickedNearItsEdgeInComponentsWithACoordinateSystem()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignFace face1 = Outside(InComponent(doc, "Tube1", Tube(Frame.World, 0.05, 0.04, 0.3)), 0.05);
            DesignFace face2 = Outside(InComponent(doc, "Tube2", Tube(Frame.Create(Point.Create(-0.3, 0, 0.36), Direction.DirY, Direction.DirZ), 0.06, 0.05, 0.6)), 0.06);
            Pick(At(face1, 0.05, 0, 0.29));
            Assert.Equal("Sélectionnez deux faces cylindriques", Run("JunctionPiquage"));
            // An edge in place of the first face counts as a wrong selection, just like a single
            // face.
            Pick(At(face1.Edges.First(), 0.05, 0, 0.3), At(face2, 0, 0, 0.3));
            Assert.Equal("Sélectionnez deux faces cylindriques", Run("JunctionPiquage"));
            // A selection set without click points has no clicked point to measure against the
            // edge.
            Window.ActiveWindow.ActiveContext.Selection = new IDocObject[] { face1, face2 };
            Assert.Equal("La sélection 1 doit être cliquée près de l'arête", Run("JunctionPiquage"));
            face1.Parent.Parent.GetChildren<CoordinateSystem>().Single().Delete();
            Pick(At(face1, 0.05, 0, 0.29), At(face2, 0, 0, 0.3));
            Assert.Equal("Chaque composant doit avoir un système de coordonnées", Run("JunctionPiquage"));
            // After each refusal the part still holds only the tube.
            Assert.Single(face1.Parent.Parent.Bodies);
        }

        // a plate 20 mm thick lying on the tube's top end (z 300 mm), its top edge at +X chamfered 5 mm
        static DesignBody ChamferedPlate(Document doc)
        {
            // The profile lies in the plane y 100 mm. The last two points make the 5 × 5 mm
            // chamfer between (150, 315) and (145, 320) in x, z.
            var p = new[] { Point.Create(-0.15, 0.1, 0.3), Point.Create(0.15, 0.1, 0.3), Point.Create(0.15, 0.1, 0.315), Point.Create(0.145, 0.1, 0.32), Point.Create(-0.15, 0.1, 0.32) };
            var side = Enumerable.Range(0, 5).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 5])).ToList();
            // The normal DirX × DirZ is −DirY, so the 200 mm extrusion spans y from 100 to −100
            // mm.
            return InComponent(doc, "Plaque", Body.ExtrudeProfile(new Profile(Plane.Create(Frame.Create(p[0], Direction.DirX, Direction.DirZ)), side), 0.2));
        }

        // the tenons go through the plate's thickness (found from its parallel faces) plus the height play, the mortises through
        // the plate, wider by half the length play; both read from the ribbon's spin boxes
        [Fact]
        public void TenonTubeMultipleCutsTenonsThroughThePlateThicknessAndTheirMortisesWithThePlaysOfTheRibbon()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody tube = InComponent(doc, "Tube", Tube(Frame.World, 0.05, 0.04, 0.3));
            DesignBody plate = ChamferedPlate(doc);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleLength", 30);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleQty", 3);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleGapLength", 4);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleGapHeigth", 3);
            // Only the plate's bottom face lies wholly at z ≤ 300 mm.
            Pick(At(Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), 0.05, 0, 0.29), At(plate.Faces.First(f => f.Shape.GetBoundingBox(Matrix.Identity).MaxCorner.Z < 0.3 + 1e-9), 0, 0, 0.3));

            Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute();

            var tenons = tube.Parent.Bodies.Where(b => b.Name == "tenon").Select(BoxOf).ToList();
            var mortises = plate.Parent.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf).ToList();
            Assert.Equal(3, tenons.Count);
            Assert.Equal(3, mortises.Count);
            // the first pair at 0°: 30 mm of arc for the tenon, 30 + 4/2 mm for its mortise, on the tube's outer radius
            Assert.Equal(2 * 0.05 * Math.Sin(0.03 / 0.05 / 2), tenons[0].Size.Y, 9);
            Assert.Equal(2 * 0.05 * Math.Sin(0.032 / 0.05 / 2), mortises[0].Size.Y, 9);
            // The plate is 20 mm thick and the height play adds 3 mm, so the tenons run from z 300
            // to 323 mm. The mortises stop at the plate's top, 320 mm.
            Assert.All(tenons, t => { Assert.Equal(0.3, t.MinCorner.Z, 9); Assert.Equal(0.323, t.MaxCorner.Z, 9); });
            Assert.All(mortises, m => { Assert.Equal(0.3, m.MinCorner.Z, 9); Assert.Equal(0.32, m.MaxCorner.Z, 9); });
            Assert.Empty(doc.MainPart.GetDescendants<DatumLine>());
            Assert.Empty(tube.Parent.GetChildren<DatumPlane>());
        }

        [Fact]
        public void TenonTubeMultipleWantsATubeFaceThenAPlateFace()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody tube = InComponent(doc, "Tube", Tube(Frame.World, 0.05, 0.04, 0.3));
            DesignBody plate = ChamferedPlate(doc);
            DesignFace cylinder = Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.05), top = Face(plate, s => s is Plane);

            Pick(At(top, 0, 0, 0.32), At(cylinder, 0.05, 0, 0.29));
            Assert.Equal(new[] { "La sélection 1 doit être une face cylindrique" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute()));
            Pick(At(cylinder, 0.05, 0, 0.29), At(Face(tube, s => s is Cylinder && ((Cylinder)s).Radius == 0.04), 0.04, 0, 0.29));
            Assert.Equal(new[] { "La sélection 2 doit être une face plane" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute()));
            // the tube selected without a click; the chamfer, which has no parallel face; the tube's part without a coordinate system
            DesignFace bottom = plate.Faces.First(f => f.Shape.GetBoundingBox(Matrix.Identity).MaxCorner.Z < 0.3 + 1e-9);
            Window.ActiveWindow.ActiveContext.Selection = new IDocObject[] { cylinder, bottom };
            Assert.Equal("La sélection 1 doit être cliquée près de l'arête", Run("TenonTubeMultipleValidate"));
            // The chamfer face is the only one 5 mm wide in X. The click at (147.5, 317.5) is its
            // midpoint.
            Pick(At(cylinder, 0.05, 0, 0.29), At(plate.Faces.First(f => Math.Abs(f.Shape.GetBoundingBox(Matrix.Identity).Size.X - 0.005) < 1e-9), 0.1475, 0, 0.3175));
            Assert.Equal("Aucune face parallèle trouvée", Run("TenonTubeMultipleValidate"));
            tube.Parent.GetChildren<CoordinateSystem>().Single().Delete();
            Pick(At(cylinder, 0.05, 0, 0.29), At(bottom, 0, 0, 0.3));
            Assert.Equal("Chaque composant doit avoir un système de coordonnées", Run("TenonTubeMultipleValidate"));
            Assert.Equal(new[] { "Tube" }, tube.Parent.Bodies.Select(b => b.Name));
            // with no document open the validate is disabled
            while (OblaLio.UserInterface.InteractionWindow.Windows.Count > 0) OblaLio.UserInterface.InteractionWindow.Close(OblaLio.UserInterface.InteractionWindow.Windows[0]);
            Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Update();
            Assert.False(Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").IsEnabled);
            // A document is reopened after the windows are closed.
            Document.Create();
        }

        // a tube drawn downwards from the plate (its end face reversed): the tenons still pass the plate by the height play
        [Fact]
        public void TenonTubeMultipleTenonsPassThePlateByTheHeightPlayWhicheverWayTheTubeWasDrawn()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            // The frame's normal is −DirZ, so the tube runs from z 300 mm down to 0 and its end
            // face at the plate is reversed.
            DesignBody tube = InComponent(doc, "Tube", Tube(Frame.Create(Point.Create(0, 0, 0.3), Direction.DirX, -Direction.DirY), 0.05, 0.04, 0.3));
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonTubeMultipleGapHeigth", 3);
            Pick(At(Outside(tube, 0.05), 0.05, 0, 0.29), At(ChamferedPlate(doc).Faces.First(f => f.Shape.GetBoundingBox(Matrix.Identity).MaxCorner.Z < 0.3 + 1e-9), 0, 0, 0.3));
            Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate").Execute();
            Assert.NotEmpty(tube.Parent.Bodies.Where(b => b.Name == "tenon"));
            Assert.All(tube.Parent.Bodies.Where(b => b.Name == "tenon").Select(BoxOf), t => { Assert.Equal(0.3, t.MinCorner.Z, 9); Assert.Equal(0.323, t.MaxCorner.Z, 9); });
        }

        // the inside surface of a tray 200 x 100 mm with walls 1.5 mm high: its short walls (1.5 cm²) are below 2 cm²
        static DesignBody Tray(Part part)
        {
            // The rectangle is centred at (100, 50) mm, so the tray spans x 0–200 mm and y 0–100
            // mm.
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1, PointUV.Create(0.1, 0.05)), 0.0015);
            // Only the top face lies above z 1 mm. RepairAction.None keeps the opening, so the
            // body stays an open sheet.
            box.DeleteFaces(box.Faces.Where(f => f.GetBoundingBox(Matrix.Identity).MinCorner.Z > 0.001).ToList(), RepairAction.None);
            return DesignBody.Create(part, "Bac", box);
        }

        static DesignEdge Corner(DesignBody body)
        {
            // This is the single straight bottom edge along X at y 0, z 0. Single throws if the
            // geometry ever yields two.
            return body.Edges.Single(e => e.Shape.Geometry is Line && new[] { e.Shape.StartPoint, e.Shape.EndPoint }.All(p => p.Y < 1e-9 && p.Z < 1e-9));
        }

        // the launcher's tool picks edges and offers the validate; the cut is made on a copy of the surface, named "Cut Surface",
        // the surface hidden; the imprint of the swept section (and of the sphere) is plain in the host stand-in, so the copy keeps
        // its faces but those under 2 cm²; a cut made again on the cut surface (with the sphere) replaces it
        [Fact]
        public void GrugeageEdgeCutsACopyOfTheSurfaceAlongThePickedEdge()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody tray = Tray(doc.MainPart);

            Command.GetCommand("Manufacturing_v25r1.GrugeageEdge").Execute();
            Tool tool = Window.ActiveWindow.ActiveTool;
            Assert.Equal(Resources.GrugeageEdgeOptions, tool.OptionsXml);
            Assert.Equal("Manufacturing_v25r1.GrugeageEdgeValidate", tool.GuideLayout.Buttons.Single().Name);
            Pick(At(tray.Faces.First(), 0.1, 0.05, 0), At(Corner(tray), 0.19, 0, 0));
            // The tool keeps only the edge from the face and edge picks.
            Assert.Equal(new IDocObject[] { Corner(tray) }, Window.ActiveWindow.ActiveContext.Selection);

            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeValidate").Execute();

            DesignBody cut = doc.MainPart.Bodies.Single(b => b.Name == "Cut Surface");
            Assert.Equal(false, tray.GetVisibility(null));
            Assert.False(cut.Shape.IsClosed);
            // The bottom is 200 × 100 mm = 0.02 m², and each long wall is 200 × 1.5 mm = 3 cm².
            // The short walls are 100 × 1.5 mm = 1.5 cm², below 2 cm², so they are gone.
            Assert.Equal(new[] { 0.0003, 0.0003, 0.02 }, cut.Faces.Select(f => Math.Round(f.Area, 9)).OrderBy(a => a));
            Assert.Single(cut.Shape.History, h => h.StartsWith("Imprint"));

            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeDiametreSphereCheck").IsChecked = true;
            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeDiametreSphereTextBox").Text = "4";
            Pick(At(Corner(cut), 0.01, 0, 0));
            // Bodies created before this point are skipped, so only this validate's sphere is
            // found.
            int made = NewBodies.Created.Count;
            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeValidate").Execute();
            // These options are command state shared across tests, so they are set back and the
            // tool closed.
            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeDiametreSphereCheck").IsChecked = false;
            Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeDiametreSphereTextBox").Text = "2";
            Window.ActiveWindow.SetTool(null);

            // the sphere made for the cut has the typed diameter, 4 mm
            Sphere sphere = NewBodies.Created.Skip(made).Select(b => Body.Wrap(b).Faces.First().Geometry).OfType<Sphere>().Single();
            // The 4 mm diameter typed in the box gives a radius of 0.002 m.
            Assert.Equal(0.002, sphere.Radius, 9);

            // The earlier cut surface is deleted and replaced by a new one of the same name.
            Assert.True(cut.IsDeleted);
            DesignBody again = doc.MainPart.Bodies.Single(b => b.Name == "Cut Surface");
            Assert.Equal(3, again.Faces.Count);
            // The new body's history holds the first imprint and this one.
            Assert.Equal(2, again.Shape.History.Count(h => h.StartsWith("Imprint")));
        }

        [Fact]
        public void GrugeageEdgeWantsEdgesOfASurface()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody box = DesignBody.Create(doc.MainPart, "Bloc", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1, PointUV.Create(0.1, 0.05)), 0.05));
            Command validate = Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeValidate");

            Window.ActiveWindow.ActiveContext.Selection = null;
            Assert.Equal(new[] { "Veuillez sélectinner des arêtes" }, MessageBoxes.Answer(() => validate.Execute()));
            // on a solid the validate warns and stops
            Pick(At(Corner(box), 0.1, 0, 0));
            Assert.Equal(new[] { "Ne fontionne que sur des surfaces. Copier le surfaces intérieures" }, MessageBoxes.Answer(() => validate.Execute()));
            Assert.Equal(new[] { "Bloc" }, doc.MainPart.Bodies.Select(b => b.Name));
            // a width left empty or not a number: the user is asked for numbers
            Command gap = Command.GetCommand("Manufacturing_v25r1.GrugeageEdgeGapTextBox");
            foreach (string text in new[] { "", "a" })
            {
                gap.Text = text;
                Assert.Equal(new[] { "Veuillez saisir des nombres" }, MessageBoxes.Answer(() => validate.Execute()));
            }
            // The shared gap box is set back to a number for later tests.
            gap.Text = "1";
        }

        // the tap panel: the panel tab holds the tap control while the command is checked; the user picks the hole's edge, lets the
        // control read the hole ("Update": size M8 and length from a 9 mm hole 20 mm deep), sets the tap length and inserts the tap:
        // the body is rebuilt under its name and colour, filled to the tap's core and cut by the thread (plain booleans, recorded)
        [Fact]
        public void TaraudagePanelTapsThePickedHole()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var outline = new[] { Point.Create(0, 0, 0), Point.Create(0.1, 0, 0), Point.Create(0.1, 0.06, 0), Point.Create(0, 0.06, 0) };
            var boundary = Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(outline[i], outline[(i + 1) % 4])).ToList();
            boundary.Add(CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0.05, 0.03, 0), Direction.DirX, Direction.DirY), 0.0045)));
            DesignBody plate = DesignBody.Create(doc.MainPart, "Platine", Body.ExtrudeProfile(new Profile(Plane.PlaneXY, boundary), 0.02));
            plate.SetColor(null, System.Drawing.Color.SteelBlue);
            // This is the hole's top edge, at z 20 mm.
            DesignEdge hole = plate.Edges.Single(e => e.Shape.Geometry is Circle && e.Shape.StartPoint.Z > 0.01);
            Command panel = Command.GetCommand("Manufacturing_v25r1.TaraudagePanel3D");

            panel.Execute();
            Assert.True(panel.IsChecked);
            var control = Assert.IsType<TaraudageControl>(PanelTab.GetTabs(panel).Single().Control);
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(control);
                form.Show();
                Func<string, System.Windows.Forms.Control> named = name => control.Controls.Find(name, true).Single();
                var update = (System.Windows.Forms.Button)named("btnUpdateTap");
                var insert = (System.Windows.Forms.Button)named("btnTapInsert");

                Window.ActiveWindow.ActiveContext.Selection = null;
                Assert.Equal(new[] { "Merci de sélectionner une arête" }, MessageBoxes.Answer(update.PerformClick));
                Window.ActiveWindow.ActiveContext.Selection = new IDocObject[] { plate.Edges.First(e => e.Shape.Geometry is Line) };
                Assert.Equal(new[] { "Veuillez sélectionner une arête circulaire" }, MessageBoxes.Answer(update.PerformClick));
                // The point (54.5, 30) mm lies on the hole's rim: the centre at x 50 mm plus the
                // 4.5 mm radius.
                Pick(At(plate.Faces.First(), 0.01, 0.01, 0.02), At(hole, 0.0545, 0.03, 0.02));
                Assert.Empty(MessageBoxes.Answer(update.PerformClick));
                Assert.Equal("M8", named("comboBoxTap2").Text);
                Assert.Equal("M8x1.25", named("comboBoxTap3").Text);
                // The tap length proposed is the hole's 20 mm depth.
                Assert.Equal(20.0, double.Parse(named("textBox1").Text));

                named("textBox1").Text = "";
                Assert.Equal(new[] { "Veuillez saisir une hauteur de taraudage" }, MessageBoxes.Answer(insert.PerformClick));
                named("textBox1").Text = "douze";
                Assert.Equal(new[] { "Veuillez saisir une hauteur de taraudage" }, MessageBoxes.Answer(insert.PerformClick));
                named("textBox1").Text = "12";
                named("comboBoxTap2").Text = "M10";
                // M10 exceeds the 9 mm hole, so it is refused and the plate stays.
                Assert.Equal(new[] { "La valeur du taraudage doit être inférieur au diamètre du perçage" }, MessageBoxes.Answer(insert.PerformClick));
                Assert.False(plate.IsDeleted);

                named("comboBoxTap2").Text = "M8";
                Assert.Empty(MessageBoxes.Answer(insert.PerformClick));
                // The control is detached first because disposing the form also disposes its child
                // controls, and the control belongs to the panel tab.
                form.Controls.Remove(control);
            }

            Assert.True(plate.IsDeleted);
            DesignBody tapped = doc.MainPart.Bodies.Single();
            Assert.Equal("Platine", tapped.Name);
            Assert.Equal(System.Drawing.Color.SteelBlue, tapped.GetColor(null));
            // Only the text before ':' is compared.
            Assert.Equal(new[] { "Unite with 1 tool(s)", "Subtract with 1 tool(s)" }, tapped.Shape.History.Select(h => h.Substring(0, h.IndexOf(':'))));
            // 100 × 60 × 20 mm less the π·4.5²·20 mm hole gives about 1.1873e-4 m³, the holed
            // plate's own volume. The unite and subtract are therefore seen only through the
            // history.
            Assert.Equal(0.1 * 0.06 * 0.02 - Math.PI * 0.0045 * 0.0045 * 0.02, tapped.Shape.Volume, 9);

            // A second execute unchecks the panel and drops its tab.
            panel.Execute();
            Assert.False(panel.IsChecked);
            Assert.Empty(PanelTab.GetTabs(panel));
            Window.ActiveWindow.SetTool(null);
        }

        // a plate 100 x 60 x 20 mm from x0 along X with a hole of r 4.5 mm: the hole's top edge
        static DesignEdge PlateHole(Document doc, string name, double x0)
        {
            var p = new[] { Point.Create(x0, 0, 0), Point.Create(x0 + 0.1, 0, 0), Point.Create(x0 + 0.1, 0.06, 0), Point.Create(x0, 0.06, 0) };
            var boundary = Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList();
            boundary.Add(CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(x0 + 0.05, 0.03, 0), Direction.DirX, Direction.DirY), 0.0045)));
            DesignBody plate = DesignBody.Create(doc.MainPart, name, Body.ExtrudeProfile(new Profile(Plane.PlaneXY, boundary), 0.02));
            return plate.Edges.Single(e => e.Shape.Geometry is Circle && e.Shape.StartPoint.Z > 0.01);
        }

        // under a French culture (comma decimals) the dotted size M3.5 and pitch 0.6 still read; the holes of two plates picked
        // together are tapped once each; with an edge and a face picked, the edge is tapped and the face refused
        [Fact]
        public void TaraudagePanelTapsEachPickedHoleOnce()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var holes = new[] { 0, 0.2, 0.4 }.Select((x, i) => PlateHole(doc, "P" + i, x)).ToList();
            var plates = holes.Select(h => h.GetAncestor<DesignBody>()).ToList();
            Command panel = Command.GetCommand("Manufacturing_v25r1.TaraudagePanel3D");
            panel.Execute();
            var control = (TaraudageControl)PanelTab.GetTabs(panel).Single().Control;
            // The culture is restored in finally so fr-FR cannot leak into other tests after a
            // failure.
            CultureInfo culture = CultureInfo.CurrentCulture;
            using (var form = new System.Windows.Forms.Form { Controls = { control } })
                try
                {
                    form.Show();
                    CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                    control.Controls.Find("textBox1", true)[0].Text = "12";
                    // Under fr-FR the decimal separator is a comma, yet the dotted size must still
                    // parse.
                    control.Controls.Find("comboBoxTap2", true)[0].Text = "M3.5";
                    var insert = (System.Windows.Forms.Button)control.Controls.Find("btnTapInsert", true)[0];
                    Window.ActiveWindow.ActiveContext.Selection = new IDocObject[] { holes[0], holes[1] };
                    Assert.Empty(MessageBoxes.Answer(insert.PerformClick));
                    Window.ActiveWindow.ActiveContext.Selection = new IDocObject[] { holes[2], plates[2].Faces.First() };
                    // The face is refused, but holes[2] is still tapped: all three plates end up
                    // replaced.
                    Assert.Equal(new[] { "Veuillez sélectionner une arête" }, MessageBoxes.Answer(insert.PerformClick));
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                    form.Controls.Remove(control);
                }
            Assert.True(plates.All(p => p.IsDeleted));
            Assert.Equal(new[] { "P0", "P1", "P2" }, doc.MainPart.Bodies.Select(b => b.Name).OrderBy(n => n));
            // Exactly one unite and one subtract per body means each hole was tapped once.
            Assert.All(doc.MainPart.Bodies, b => Assert.Equal(2, b.Shape.History.Count));
            panel.Execute();
            Window.ActiveWindow.SetTool(null);
        }

        // the activation request is not gated: the ribbon runs it; it asks for the key and reports the licence server's answer
        // (the Cryptlex stand-in refuses: an empty key is invalid).
        [Fact]
        public void ActivationAsksForTheKeyAndReportsTheRefusal()
        {
            AddInHost.Load();
            Document.Create();
            Command activation = Command.GetCommand("Manufacturing_v25r1.activation");
            Assert.Equal(Resources.activationCommandText, activation.Text);
            activation.Update();
            Assert.True(activation.IsEnabled);

            bool ran = false;
            // Click reports that it ran. The messages are the key prompt and then the refusal with
            // its status code.
            Assert.Equal(new[] { Resources.activationCommandText, "Activation refusée, code : " + Cryptlex.LexStatusCodes.LA_E_LICENSE_KEY },
                MessageBoxes.Answer(() => ran = activation.Click(new System.Drawing.Rectangle(0, 0, 32, 32))));
            Assert.True(ran);
            // Cancelling the key prompt leaves just that one message: no refusal follows.
            Assert.Equal(new[] { Resources.activationCommandText }, MessageBoxes.Answer(() => activation.Execute(), System.Windows.Forms.DialogResult.Cancel));
        }
    }
}
