using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;
using static Manufacturing.Tests.AddIn.AddInHost;

namespace Manufacturing.Tests.AddIn.Jobs
{
    // machining jobs and the offset hopper: each through its command as the user runs it, on input drawn through the API
    public class MachiningJobsTests
    {
        static Command Cmd(string name) { return Command.GetCommand("Manufacturing_v25r1." + name); }

        /// <summary>
        /// The master shape lies in its part's space, without the component's placement.
        /// </summary>
        static Box BoxOf(IDesignBody body) { return body.Master.Shape.GetBoundingBox(Matrix.Identity); }

        // a block from its lower corner to its upper corner, with round holes through it along Z (centre x, y and radius)
        static Body Block(Point min, Point max, params double[] holes)
        {
            Plane bottom = Plane.Create(Frame.Create(Point.Create(0, 0, min.Z), Direction.DirX, Direction.DirY));
            var p = new[] { Point.Create(min.X, min.Y, min.Z), Point.Create(max.X, min.Y, min.Z), Point.Create(max.X, max.Y, min.Z), Point.Create(min.X, max.Y, min.Z) };
            // (i + 1) % 4 joins the fourth corner back to the first, closing the outline.
            var boundary = Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList();
            // Holes come in triples. A count that is not a multiple of three reads past the end of
            // the array.
            for (int i = 0; i < holes.Length; i += 3)
                boundary.Add(CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(holes[i], holes[i + 1], min.Z), Direction.DirX, Direction.DirY), holes[i + 2])));
            // The plane's normal is X × Y = +Z, so the block rises from min.Z by its height.
            return Body.ExtrudeProfile(new Profile(bottom, boundary), max.Z - min.Z);
        }

        // a body in its own component, whose part has a coordinate system at the origin
        static DesignBody InComponent(Document doc, string name, Body body)
        {
            Part part = Part.Create(doc, name);
            // The jobs take their frame from a coordinate system in each component's part. The
            // tenon job refuses a part without one.
            CoordinateSystem.Create(part, "Repère", Frame.World);
            Component.Create(doc.MainPart, part);
            return DesignBody.Create(part, name, body);
        }

        static bool Near(Point a, Point b) { return (a - b).Magnitude < 1e-9; }

        static bool Near(Point a, double x, double y, double z) { return Near(a, Point.Create(x, y, z)); }

        static bool Near(Vector a, double x, double y, double z) { return (a - Vector.Create(x, y, z)).Magnitude < 1e-9; }

        static Box BoxOf(IDesignFace face) { return face.Shape.GetBoundingBox(Matrix.Identity); }

        // the launcher's tool leads to the validate; the top (diameter 150, nearly a circle) is tilted by 20° about X at the
        // height, then moved by the centre offsets: it passes the bottom rectangle at +X and +Y
        [Fact]
        public void TremieRondCarreInclineDecentreTiltsAndOffsetsTheTopOfTheHopper()
        {
            AddInHost.Load();
            Document.Create();
            Cmd("TremieRondCarreInclineDecentre").Execute();
            Assert.Equal(Resources.TremieRondCarreInclineDecentreOptions, Window.ActiveWindow.ActiveTool.OptionsXml);
            Assert.Equal("Manufacturing_v25r1.TremieRondCarreInclineDecentreValidate", Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single().Name);
            Window.ActiveWindow.SetTool(null);

            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLongueur", 400);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLargeur", 300);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDecentreDiametre", 150);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDecentreHauteur", 250);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDecentreAngle", 20);
            AddInHost.SetSpinBox("Manufacturing_v25r1.CenterX", 150);
            AddInHost.SetSpinBox("Manufacturing_v25r1.CenterY", 100);
            Document before = Window.ActiveWindow.Document;
            Cmd("TremieRondCarreInclineDecentreValidate").Execute();

            // The validate builds the hopper in a new document.
            Assert.NotSame(before, Window.ActiveWindow.Document);
            Part part = Window.ActiveWindow.Document.MainPart;
            Assert.Equal(new[] { "PlanXZ", "PlanYZ" }, part.GetChildren<DatumPlane>().Select(d => d.Name).OrderBy(n => n));
            // A null visibility counts as visible here and fails the check.
            Assert.All(part.GetChildren<DatumPlane>(), d => Assert.False(d.GetVisibility(null) ?? true));
            Assert.Empty(part.Curves);
            DesignBody hopper = Assert.Single(part.Bodies);
            Assert.Equal(Resources.Tremie1Text, hopper.Name);
            Box box = BoxOf(hopper);
            double a = 20 * Math.PI / 180;
            // The 400 × 300 mm bottom is centred on the origin, so its lower corner lies at half
            // of each side.
            Assert.Equal(-0.2, box.MinCorner.X, 9);
            Assert.Equal(-0.15, box.MinCorner.Y, 9);
            Assert.Equal(0, box.MinCorner.Z, 9);
            // The 150 mm centre offset plus the top's 75 mm radius.
            Assert.Equal(0.15 + 0.075, box.MaxCorner.X, 6);
            // Tilting by 20° about X shortens the top's reach along Y to 75 × cos 20° ≈ 70.5 mm
            // and raises its edge by 75 × sin 20° ≈ 25.7 mm. Six places allow for the top being
            // nearly, not exactly, a circle.
            Assert.Equal(0.1 + 0.075 * Math.Cos(a), box.MaxCorner.Y, 6);
            Assert.Equal(0.25 + 0.075 * Math.Sin(a), box.MaxCorner.Z, 6);
        }

        // the face's body is copied, split by the datum plane (plain in the host: recorded, one piece) and replaced by its pieces
        [Fact]
        public void SliceReplacesTheBodyOfTheFaceByItsPiecesCutByTheDatumPlane()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody block = DesignBody.Create(doc.MainPart, "Bloc", Block(Point.Create(0, 0, 0), Point.Create(0.2, 0.1, 0.05)));
            DatumPlane datum = DatumPlane.Create(doc.MainPart, "Coupe", Plane.Create(Frame.Create(Point.Create(0.08, 0, 0), Direction.DirY, Direction.DirZ)));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { block.Faces.First(), datum };

            Cmd("Slice").Execute();

            Assert.True(block.IsDeleted);
            DesignBody piece = Assert.Single(doc.MainPart.Bodies);
            Assert.Equal("Split", piece.Name);
            // The split is not performed, so the single piece keeps the whole volume.
            Assert.Equal(0.2 * 0.1 * 0.05, piece.Shape.Volume, 12);
            // The frame's X and Y are world Y and Z, so its normal is Y × Z = X.
            Assert.Equal(new[] { "Split by the plane at (0.08, 0, 0) normal (1, 0, 0): not performed" }, piece.Shape.History);
        }

        // the datum plane picked first, or two faces: the user is asked for a face then a datum plane, and nothing is cut
        [Fact]
        public void SliceWantsAFaceThenADatumPlane()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody block = DesignBody.Create(doc.MainPart, "Bloc", Block(Point.Create(0, 0, 0), Point.Create(0.2, 0.1, 0.05)));
            DatumPlane datum = DatumPlane.Create(doc.MainPart, "Coupe", Plane.Create(Frame.Create(Point.Create(0.08, 0, 0), Direction.DirY, Direction.DirZ)));
            // Datum plane first, then two faces: both orders are refused.
            foreach (var selection in new[] { new List<IDocObject> { datum, block.Faces.First() }, new List<IDocObject> { block.Faces.First(), block.Faces.Last() } })
            {
                Window.ActiveWindow.ActiveContext.Selection = selection;
                Assert.Equal(new[] { "Sélectionnez une face puis un plan de référence" }, MessageBoxes.Answer(() => Cmd("Slice").Execute()));
            }
            // The body list is unchanged, so neither selection cut anything.
            Assert.Equal(new[] { block }, doc.MainPart.Bodies);
        }

        // runs the job with the hexagon settings of the options page (clearance and depth, mm)
        static void WithHexagonSettings(string clearance, string depth, Action run)
        {
            Settings settings = Settings.Default;
            // Settings.Default is shared by every test. The values are put back even when the job
            // throws.
            string[] before = { settings.textBoxHexagone, settings.textBoxHexagoneProfondeur };
            settings.textBoxHexagone = clearance;
            settings.textBoxHexagoneProfondeur = depth;
            try { run(); }
            finally { settings.textBoxHexagone = before[0]; settings.textBoxHexagoneProfondeur = before[1]; }
        }

        // a plate 20 mm thick in a component with two tapping holes: r 2.5 mm (M3 in the job's table, slip S7) picked by its top
        // edge, pocket 5 mm deep from the settings; r 4.25 mm (M5) picked by its bore, pocket as deep as the bore; across flats
        // 2 x (table value + clearance / 2); each pocket is a body "Hexagone" in the plate's part, subtracted from the plate;
        // the bore is picked first: the edge after it keeps the depth of the settings
        [Fact]
        public void HexagonePocketsAHexagonAroundEachPickedHoleFromItsSizeTable()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody plate = InComponent(doc, "Platine", Block(Point.Create(0, 0, 0), Point.Create(0.1, 0.06, 0.02), 0.03, 0.03, 0.0025, 0.07, 0.03, 0.00425));
            // A radius under 3 mm picks the 2.5 mm hole. A start above 0.01 picks its top edge of
            // the two.
            DesignEdge edge = plate.Edges.Single(e => e.Shape.Geometry is Circle && ((Circle)e.Shape.Geometry).Radius < 0.003 && e.Shape.StartPoint.Z > 0.01);
            // The only bore over 4 mm in radius is the 4.25 mm one.
            DesignFace bore = plate.Faces.Single(f => f.Shape.Geometry is Cylinder && ((Cylinder)f.Shape.Geometry).Radius > 0.004);
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { bore, edge };

            WithHexagonSettings("1", "5", () => Cmd("Hexagone").Execute());

            // Ordered by X, the edge-picked hole at 0.03 comes first and the bore at 0.07 second.
            var pockets = plate.Parent.Bodies.Where(b => b.Name == "Hexagone").Select(BoxOf).OrderBy(b => b.Center.X).ToList();
            Assert.Equal(2, pockets.Count);
            // Table values 4.5 and 6.5 mm each take half the 1 mm clearance. Across flats is 2 × 5
            // = 10 mm and 2 × 7 = 14 mm.
            double[] flats = { 2 * (4.5 + 0.5) * 0.001, 2 * (6.5 + 0.5) * 0.001 };
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(flats[i], pockets[i].Size.Y, 9);
                // The hexagon's corners lie on X, so its width across corners is flats × 2 / √3.
                // For example, 0.01 m across flats gives about 0.01155 m.
                Assert.Equal(flats[i] * 2 / Math.Sqrt(3), pockets[i].Size.X, 9);
                Assert.Equal(0.03, pockets[i].Center.Y, 9);
            }
            Assert.Equal(0.03, pockets[0].Center.X, 9);
            // Picked by its top edge at Z 0.02, the pocket goes down the 5 mm of the settings, to
            // 0.015.
            Assert.Equal(0.015, pockets[0].MinCorner.Z, 9);
            Assert.Equal(0.02, pockets[0].MaxCorner.Z, 9);
            // Picked by its bore, the pocket runs the bore's full 20 mm.
            Assert.Equal(0, pockets[1].MinCorner.Z, 9);
            Assert.Equal(0.02, pockets[1].MaxCorner.Z, 9);
            Assert.Equal(2, plate.Shape.History.Count(h => h.StartsWith("Subtract with 1 tool(s)")));
        }

        // from a hole of any size: across flats 2 x (r + clearance / 2); picked by its bore in the main part, as deep as the bore
        [Fact]
        public void HexagoneFromCylinderSizesThePocketFromTheHoleRadius()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody plate = DesignBody.Create(doc.MainPart, "Platine", Block(Point.Create(0, 0, 0), Point.Create(0.1, 0.06, 0.012), 0.05, 0.02, 0.003));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { plate.Faces.Single(f => f.Shape.Geometry is Cylinder) };

            WithHexagonSettings("2", "5", () => Cmd("HexagoneFromCylinder").Execute());

            Box pocket = BoxOf(doc.MainPart.Bodies.Single(b => b.Name == "Hexagone"));
            // A 2 mm clearance adds 1 mm to the 3 mm radius, so across flats is 2 × 4 = 8 mm.
            Assert.Equal(2 * (0.003 + 0.001), pocket.Size.Y, 9);
            Assert.Equal(0.05, pocket.Center.X, 9);
            Assert.Equal(0.02, pocket.Center.Y, 9);
            Assert.Equal(0, pocket.MinCorner.Z, 9);
            Assert.Equal(0.012, pocket.MaxCorner.Z, 9);
            Assert.Single(plate.Shape.History, h => h.StartsWith("Subtract with 1 tool(s)"));
        }

        // the old hexagon job is not on the ribbon: its command is made once, as the add-in makes the others
        static void LoadOldHexagone()
        {
            AddInHost.Load();
            // The command is made only when the lookup finds none, so later tests reuse the same
            // one.
            if (Cmd("Hexagone_old") == null) new Hexagone_oldCapsule().Initialize();
        }

        // the hexagon jobs ask for a selection, and pass over what is not a circular edge or a bore: a straight edge, a planar
        // face, the body, the flat end of a round bar (r 2.5 mm), and for the two jobs that need it, the circular edge of an open
        // tube (no plane beside it)
        [Fact]
        public void TheHexagonJobsAskForEdgesAndPassOverStraightOnes()
        {
            LoadOldHexagone();
            Document doc = Document.Create();
            DesignBody plate = InComponent(doc, "Platine", Block(Point.Create(0, 0, 0), Point.Create(0.1, 0.06, 0.02), 0.03, 0.03, 0.0025));
            DesignBody bar = InComponent(doc, "Barre", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.0025, PointUV.Origin), 0.03));
            var circle = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.World, 0.0025)) };
            // A circle swept along Z gives an open tube with no end faces, so its circular edge
            // has no plane beside it.
            DesignBody tube = InComponent(doc, "Tube", Body.SweepChain(circle, new List<ITrimmedCurve> { CurveSegment.Create(Point.Origin, Point.Create(0, 0, 0.03)) }));
            var wrong = new IDocObject[] { plate.Edges.First(e => e.Shape.Geometry is Line), plate.Faces.First(f => f.Shape.Geometry is Plane), plate,
                bar.Faces.First(f => f.Shape.Geometry is Plane), tube.Edges.First(e => e.Shape.Geometry is Circle) };
            foreach (string job in new[] { "Hexagone", "HexagoneFromCylinder", "Hexagone_old" })
            {
                Window.ActiveWindow.ActiveContext.Selection = null;
                Assert.Equal(new[] { "Veuillez sélectinner des arêtes" }, MessageBoxes.Answer(() => WithHexagonSettings("1", "5", () => Cmd(job).Execute())));
                // The old job is run without the open tube's edge, which only the two others pass
                // over.
                foreach (IDocObject o in wrong.Take(job == "Hexagone_old" ? 4 : 5))
                {
                    Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { o };
                    Assert.Empty(MessageBoxes.Answer(() => WithHexagonSettings("1", "5", () => Cmd(job).Execute())));
                }
            }
            // Each component still holds only its own body, so no pocket was made.
            Assert.All(new[] { plate, bar, tube }, b => Assert.Single(b.Parent.Bodies));
            Assert.Empty(plate.Shape.History);
        }

        // a hole of no size of the table (r 3 mm): the table jobs say so and pass over it, no pocket is cut
        [Fact]
        public void TheHexagonTableJobsPassOverAHoleNotInTheTable()
        {
            LoadOldHexagone();
            Document doc = Document.Create();
            DesignBody plate = InComponent(doc, "Platine", Block(Point.Create(0, 0, 0), Point.Create(0.1, 0.06, 0.02), 0.03, 0.03, 0.003));
            foreach (string job in new[] { "Hexagone", "Hexagone_old" })
            {
                Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { plate.Edges.First(e => e.Shape.Geometry is Circle) };
                Assert.Equal(new[] { "Taille de trou non reconnue" }, MessageBoxes.Answer(() => WithHexagonSettings("1", "5", () => Cmd(job).Execute())));
            }
            Assert.Equal(new[] { "Platine" }, plate.Parent.Bodies.Select(b => b.Name));
            Assert.Empty(plate.Shape.History);
        }

        static DesignEdge EdgeBetween(DesignBody body, Point a, Point b)
        {
            // && binds tighter than ||, so the edge matches in either direction. Single needs
            // exactly one such edge.
            return body.Edges.Single(e => Near(e.Shape.StartPoint, a) && Near(e.Shape.EndPoint, b) || Near(e.Shape.StartPoint, b) && Near(e.Shape.EndPoint, a));
        }

        // a block drawn turned by 30° about Z and moved: the first edge's start comes to the origin, the first edge's direction
        // on X, the second edge's direction on Y
        [Fact]
        public void AlignToOriginBringsTheFirstEdgeOnXAndTheSecondOnYFromTheOrigin()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody block = DesignBody.Create(doc.MainPart, "Bloc", Block(Point.Origin, Point.Create(0.1, 0.05, 0.02)));
            DesignEdge along = EdgeBetween(block, Point.Origin, Point.Create(0.1, 0, 0)), across = EdgeBetween(block, Point.Origin, Point.Create(0, 0.05, 0));
            block.Transform(Matrix.CreateTranslation(Vector.Create(0.2, 0.3, 0.1)) * Matrix.CreateRotation(Line.Create(Point.Origin, Direction.DirZ), Math.PI / 6));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { along, across };

            Cmd("AlignToOrigin").Execute();

            Assert.True(Near(along.Shape.StartPoint, 0, 0, 0));
            Assert.True(Near(along.Shape.EndPoint, 0.1, 0, 0));
            // Only the direction is compared. Where the second edge lies is checked through the
            // box below.
            Assert.True((across.Shape.GetGeometry<Line>().Direction.UnitVector - Vector.Create(0, 1, 0)).Magnitude < 1e-9);
            // the second edge runs (as drawn) from the block's far side back to the first edge: the block comes on the -Y side
            Box box = BoxOf(block);
            // The second edge runs from (0, 0.05, 0) to the origin, so its direction is the
            // block's −Y. Bringing it onto +Y turns the block over, and with X kept its +Z goes to
            // −Z. That is why the Y and Z of the corner come out negative.
            Assert.True(Near(box.MinCorner, 0, -0.05, -0.02));
            Assert.True(Near(box.MaxCorner, 0.1, 0, 0));
        }

        // edges that are not perpendicular or not straight: a message, nothing moves; edges of a component's body: the component
        // is placed, its part's body stays where it was drawn
        [Fact]
        public void AlignToOriginWantsPerpendicularEdgesAndPlacesTheComponentOfTheEdges()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Matrix drawn = Matrix.CreateTranslation(Vector.Create(0.2, 0.3, 0.1)) * Matrix.CreateRotation(Line.Create(Point.Origin, Direction.DirZ), Math.PI / 6);
            DesignBody block = InComponent(doc, "Bloc", Block(Point.Origin, Point.Create(0.1, 0.05, 0.02)));
            DesignEdge along = EdgeBetween(block, Point.Origin, Point.Create(0.1, 0, 0)), across = EdgeBetween(block, Point.Origin, Point.Create(0, 0.05, 0));
            DesignEdge opposite = EdgeBetween(block, Point.Create(0, 0.05, 0), Point.Create(0.1, 0.05, 0));
            block.Transform(drawn);
            Point centre = BoxOf(block).Center;
            Component component = doc.MainPart.Components.Single();

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { along, opposite };
            // Along and opposite are the parallel long sides of the bottom face.
            Assert.Equal(new[] { "Les arêtres ne sont pas perpendiculaires" }, MessageBoxes.Answer(() => Cmd("AlignToOrigin").Execute()));
            Assert.True(component.Placement.IsIdentity);
            // A block with a hole, in the main part, supplies a circular edge to pair with a
            // straight one.
            DesignBody ring = DesignBody.Create(doc.MainPart, "Anneau", Block(Point.Origin, Point.Create(0.1, 0.05, 0.02), 0.05, 0.025, 0.01));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { ring.Edges.First(e => e.Shape.Geometry is Circle), across };
            Assert.Equal(new[] { "Les arêtes ne sont pas droites" }, MessageBoxes.Answer(() => Cmd("AlignToOrigin").Execute()));
            Assert.True(component.Placement.IsIdentity);

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { along, across };
            Cmd("AlignToOrigin").Execute();

            // BoxOf reads the master shape in its part's space. An unchanged centre therefore
            // shows that the body itself was not moved and only the component's placement changed.
            Assert.True(Near(centre, BoxOf(block).Center));
            Assert.True(Near(component.Placement * along.Shape.StartPoint, 0, 0, 0));
            Assert.True(Near(component.Placement * along.Shape.EndPoint, 0.1, 0, 0));
        }

        // the thread panel: the panel tab holds the thread control while the command is checked and the tool picks edges; the
        // user picks the end edge of a shaft, lets the control read it ("Update": M8 and the shaft's 30 mm from a shaft of r 4 mm),
        // and inserts the thread: the shaft is rebuilt under its name and colour, cut by the thread and the end chamfer (plain
        // subtract, recorded); the picked shaft is deleted
        [Fact]
        public void FiletagePanelThreadsThePickedShaft()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Body cylinder = Body.ExtrudeProfile(new Profile(Plane.PlaneXY, new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.World, 0.004)) }), 0.03);
            DesignBody shaft = DesignBody.Create(doc.MainPart, "Axe", cylinder);
            shaft.SetColor(null, System.Drawing.Color.Goldenrod);
            DesignEdge end = shaft.Edges.Single(e => e.Shape.StartPoint.Z > 0.01);
            Command panel = Cmd("FiletagePanel3D");

            panel.Execute();
            Assert.True(panel.IsChecked);
            var control = Assert.IsType<FiletageControl>(PanelTab.GetTabs(panel).Single().Control);
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(control);
                form.Show();
                Func<string, System.Windows.Forms.Control> named = name => control.Controls.Find(name, true).Single();
                var update = (System.Windows.Forms.Button)named("btnUpdateThread");
                var insert = (System.Windows.Forms.Button)named("btnThreadInsert");

                Window.ActiveWindow.ActiveContext.Selection = null;
                Assert.Equal(new[] { "Merci de sélectionner une arête" }, MessageBoxes.Answer(update.PerformClick));
                // The tool keeps only edges. Of the face and the edge clicked, only the edge stays
                // selected.
                Pick(At(shaft.Faces.First(f => f.Shape.Geometry is Cylinder), 0.004, 0, 0.01), At(end, 0.004, 0, 0.03));
                Assert.Equal(new IDocObject[] { end }, Window.ActiveWindow.ActiveContext.Selection);
                Assert.Empty(MessageBoxes.Answer(update.PerformClick));
                Assert.Equal("M8", named("comboBoxThread2").Text);
                Assert.Equal("M8x1.25", named("comboBoxThread3").Text);
                // 30 is the shaft's 0.03 m read in millimetres. The culture is still the one the
                // test started with.
                Assert.Equal(30.0, double.Parse(named("textBox1").Text));

                named("textBox1").Text = "";
                Assert.Equal(new[] { "Veuillez saisir une hauteur de Filetage" }, MessageBoxes.Answer(insert.PerformClick));
                // Text that is not a number is refused like an empty box.
                named("textBox1").Text = "douze";
                Assert.Equal(new[] { "Veuillez saisir une hauteur de Filetage" }, MessageBoxes.Answer(insert.PerformClick));
                Assert.False(shaft.IsDeleted);
                named("textBox1").Text = "12";
                Assert.Empty(MessageBoxes.Answer(insert.PerformClick));
                // Disposing a form disposes its child controls. The control the panel tab still
                // holds is taken out before the using block ends.
                form.Controls.Remove(control);
            }

            Assert.True(shaft.IsDeleted);
            DesignBody threaded = doc.MainPart.Bodies.Single();
            Assert.Equal("Axe", threaded.Name);
            Assert.Equal(System.Drawing.Color.Goldenrod, threaded.GetColor(null));
            // The subtract is only recorded, so the volume stays the shaft's π × 4² × 30 mm³.
            Assert.Equal(1, threaded.Shape.Volume / (Math.PI * 0.004 * 0.004 * 0.03), 4);
            Assert.Equal(new[] { "Subtract with 2 tool(s)" }, threaded.Shape.History.Select(h => h.Substring(0, h.IndexOf(':'))));

            // A second run unchecks the command and removes its tab.
            panel.Execute();
            Assert.False(panel.IsChecked);
            Assert.Empty(PanelTab.GetTabs(panel));
            Window.ActiveWindow.SetTool(null);
        }

        // "Update" on a straight edge is refused; under a French culture (comma decimals) the dotted pitch 1.25 still reads; the
        // ends of two shafts (r 4 mm) picked together are threaded once each; with an edge and a face picked, the edge is threaded
        // and the face refused
        [Fact]
        public void FiletagePanelThreadsEachPickedShaftOnce()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody block = DesignBody.Create(doc.MainPart, "Bloc", Block(Point.Create(0, 0.1, 0), Point.Create(0.05, 0.15, 0.02)));
            var shafts = new[] { 0, 0.05, 0.1 }.Select((x, i) => DesignBody.Create(doc.MainPart, "Axe" + i, Body.ExtrudeProfile(new Profile(Plane.PlaneXY,
                new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(x, 0, 0), Direction.DirX, Direction.DirY), 0.004)) }), 0.03))).ToList();
            var ends = shafts.Select(s => s.Edges.Single(e => e.Shape.StartPoint.Z > 0.01)).ToList();
            Command panel = Cmd("FiletagePanel3D");
            panel.Execute();
            var control = (FiletageControl)PanelTab.GetTabs(panel).Single().Control;
            CultureInfo culture = CultureInfo.CurrentCulture;
            using (var form = new System.Windows.Forms.Form { Controls = { control } })
                try
                {
                    form.Show();
                    Func<string, IDocObject[], List<string>> click = (button, picked) =>
                    {
                        Window.ActiveWindow.ActiveContext.Selection = picked;
                        return MessageBoxes.Answer(((System.Windows.Forms.Button)control.Controls.Find(button, true)[0]).PerformClick);
                    };
                    Assert.Equal(new[] { "Veuillez sélectionner une arête circulaire" }, click("btnUpdateThread", new IDocObject[] { block.Edges.First() }));
                    Assert.Empty(click("btnUpdateThread", new IDocObject[] { ends[0] }));
                    CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                    // Under fr-FR the comma is the decimal mark, yet the pitch of "M8x1.25" read
                    // by Update above must still parse.
                    Assert.Empty(click("btnThreadInsert", new IDocObject[] { ends[0], ends[1] }));
                    Assert.Equal(new[] { "Veuillez sélectionner une arête" }, click("btnThreadInsert", new IDocObject[] { ends[2], shafts[2].Faces.First() }));
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                    // Taken out before the form is disposed, so it is not disposed with the form.
                    form.Controls.Remove(control);
                }
            Assert.True(shafts.All(s => s.IsDeleted));
            Assert.Equal(new[] { "Axe0", "Axe1", "Axe2", "Bloc" }, doc.MainPart.Bodies.Select(b => b.Name).OrderBy(n => n));
            // One record per rebuilt shaft shows that neither of the two picked together was
            // threaded twice.
            Assert.All(doc.MainPart.Bodies.Where(b => b != block), b => Assert.Single(b.Shape.History));
            panel.Execute();
            Window.ActiveWindow.SetTool(null);
        }

        static void Platine(bool chanfrein, bool percage, bool conge)
        {
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartLongueur", 240);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartLargeur", 160);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartHauteur", 15);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartDiameter", 10);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartPosition", 25);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartRayon", 5);
            AddInHost.SetSpinBox("Manufacturing_v25r1.PlatinePartChanfreinDimension", 20);
            Cmd("PlatinePartChanfrein").IsChecked = chanfrein;
            Cmd("PlatinePartPercage").IsChecked = percage;
            Cmd("PlatinePartCongeRayon").IsChecked = conge;
            Cmd("PlatinePartValidate").Execute();
        }

        // the validate (the launcher is run in LicenceTests) draws the plate 240 x 160 x 15 in the main part, its corners chamfered
        // 20 mm, four holes of 10 mm at 25 mm from the sides, its short edges (under 30 mm) rounded (plain: recorded), then
        // starts the launcher's tool again for the next plate
        [Fact]
        public void PlatinePartValidateDrawsTheChamferedPlateWithItsFourHoles()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Platine(true, true, true);
            Assert.Equal(Resources.PlatineOptions, Window.ActiveWindow.ActiveTool.OptionsXml);
            Window.ActiveWindow.SetTool(null);

            DesignBody plate = Assert.Single(doc.MainPart.Bodies);
            Assert.Equal("plate", plate.Name);
            // The 240 × 160 mm plate, less four corner triangles of 20 × 20 / 2 mm² and four holes
            // of radius 5 mm, times 15 mm thick. The rounding only records, so it removes nothing.
            Assert.Equal((0.24 * 0.16 - 4 * 0.02 * 0.02 / 2 - 4 * Math.PI * 0.005 * 0.005) * 0.015, plate.Shape.Volume, 9);
            var holes = plate.Faces.Where(f => f.Shape.Geometry is Cylinder).Select(f => ((Cylinder)f.Shape.Geometry).Axis.Origin).ToList();
            Assert.Equal(4, holes.Count);
            // From the centre at the origin: 120 − 25 = 95 mm and 80 − 25 = 55 mm.
            Assert.All(holes, h => { Assert.Equal(0.095, Math.Abs(h.X), 9); Assert.Equal(0.055, Math.Abs(h.Y), 9); });
            // Four sides, four chamfer faces, top and bottom.
            Assert.Equal(8 + 2, plate.Faces.Count(f => f.Shape.Geometry is Plane));
            // Sixteen short edges: the 8 upright edges of 15 mm at the chamfered corners, and the
            // 8 chamfer edges on top and bottom of 20·√2 ≈ 28.3 mm. The hole circles, 2π·5 ≈ 31.4
            // mm, are over 30 mm and are not rounded.
            Assert.StartsWith("RoundEdges of 16 edge(s), radii 0.005, ", Assert.Single(plate.Shape.History));
        }

        // without chamfer, holes and rounds: the plain rectangular plate
        [Fact]
        public void PlatinePartValidateDrawsAPlainPlateWhenTheOptionsAreOff()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Platine(false, false, false);
            Window.ActiveWindow.SetTool(null);

            DesignBody plate = Assert.Single(doc.MainPart.Bodies);
            Assert.Equal(6, plate.Faces.Count);
            Assert.Equal(0.24 * 0.16 * 0.015, plate.Shape.Volume, 12);
            Assert.Empty(plate.Shape.History);
        }

        // a post (300 x 20 x 100 high) under a rail 25 mm thick; the user clicks the post's front face near its top edge, then the
        // rail's bottom face. Three tenons 40 mm long share the top edge evenly (45 mm between them), as thick as the post, as high
        // as the rail less the height gap; their mortises go through the rail, wider by the length and width gaps, with a hole of
        // 3 mm at each corner of the tenon (option "Percage Mortaise" of the options page); booleans plain: recorded
        [Fact]
        public void TenonMultipleMatrixSharesTheTenonsAlongTheEdgeAndCutsTheirMortisesThroughTheOtherPart()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody post = InComponent(doc, "Montant", Block(Point.Origin, Point.Create(0.3, 0.02, 0.1)));
            DesignBody rail = InComponent(doc, "Traverse", Block(Point.Create(-0.05, -0.1, 0.1), Point.Create(0.35, 0.12, 0.125)));
            Settings settings = Settings.Default;
            bool before = settings.checkBoxOptionPercageMortaise;
            settings.checkBoxOptionPercageMortaise = true;
            // The launcher copies this option into the corner-hole check box, so the option only
            // has to be set while it runs.
            try { Cmd("TenonMultipleMatrix").Execute(); }
            finally { settings.checkBoxOptionPercageMortaise = before; }
            Assert.Equal(Resources.TenonMultipleOptions, Window.ActiveWindow.ActiveTool.OptionsXml);
            Assert.Equal("Manufacturing_v25r1.TenonMultipleMatrixValidate", Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single().Name);
            Assert.True(Cmd("HoleDiameterCornerCheck").IsChecked);

            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleLength", 40);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleQty", 3);
            Cmd("TenonMultipleGapLengthTextBox").Text = "1";
            Cmd("TenonMultipleGapWidthTextBox").Text = "0.5";
            Cmd("TenonMultipleGapHeigthTextBox").Text = "2";
            Cmd("TenonMultipleHoleDiameterCornerTextBox").Text = "3";
            Cmd("HeightCheck").IsChecked = false;
            Pick(At(post.Faces.Single(f => f.Shape.Geometry is Plane && Math.Abs(BoxOf(f).Size.Y) < 1e-9 && BoxOf(f).Center.Y < 0.01), 0.1, 0, 0.099),
                At(rail.Faces.Single(f => f.Shape.Geometry is Plane && BoxOf(f).MaxCorner.Z < 0.1 + 1e-9), 0.1, 0, 0.1));
            Cmd("TenonMultipleMatrixValidate").Execute();
            Window.ActiveWindow.SetTool(null);

            var tenons = post.Parent.Bodies.Where(b => b.Name == "tenon").Select(BoxOf).OrderBy(b => b.Center.X).ToList();
            var mortises = rail.Parent.Bodies.Where(b => b.Name == "mortaise").Select(BoxOf).OrderBy(b => b.Center.X).ToList();
            // 300 mm less three tenons of 40 mm leaves 180 mm, shared in four gaps of 45 mm. The
            // centres fall at 45 + 20 = 65, 65 + 85 = 150 and 150 + 85 = 235 mm.
            Assert.Equal(new[] { 0.065, 0.15, 0.235 }, tenons.Select(b => Math.Round(b.Center.X, 9)));
            Assert.Equal(new[] { 0.065, 0.15, 0.235 }, mortises.Select(b => Math.Round(b.Center.X, 9)));
            // The rail's 25 mm less the 2 mm height gap gives 23 mm high. Each tenon stands on the
            // post's top at Z 0.1 and is as thick as the post's 20 mm.
            Assert.All(tenons, b => { Assert.True(Near(b.Size, 0.04, 0.02, 0.023)); Assert.Equal(0.1, b.MinCorner.Z, 9); Assert.Equal(0.01, b.Center.Y, 9); });
            // Length 40 + 2 × 1 = 42 mm, width 20 + 2 × 0.5 = 21 mm, through the whole 25 mm of
            // the rail.
            Assert.All(mortises, b => { Assert.True(Near(b.Size, 0.042, 0.021, 0.025)); Assert.Equal(0.1, b.MinCorner.Z, 9); });
            var holes = rail.Parent.Bodies.Where(b => b.Name.StartsWith("H")).ToList();
            // The first tenon's corner holes are named unlike the other two tenons'. Names repeat,
            // so order and count are checked together.
            Assert.Equal(new[] { "Hole1", "Hole2", "Hole3", "Hole4", "H1", "H2", "H3", "H4", "H1", "H2", "H3", "H4" }, holes.Select(b => b.Name));
            Assert.All(holes, h => Assert.True(Near(BoxOf(h).Size, 0.003, 0.003, 0.025)));
            // Each hole centre must lie at an X end of some tenon, and at Y 0 or 0.02, the post's
            // faces. That gives 3 tenons × 4 corners = 12.
            Assert.Equal(12, holes.Select(h => BoxOf(h).Center).Count(c => tenons.Any(t => new[] { t.MinCorner.X, t.MaxCorner.X }.Any(x => Math.Abs(c.X - x) < 1e-9) && (Math.Abs(c.Y) < 1e-9 || Math.Abs(c.Y - 0.02) < 1e-9))));
            Assert.Equal(3, post.Shape.History.Count(h => h.StartsWith("Unite with 1 tool(s)")));
            // One subtract for each mortise and each corner hole.
            Assert.Equal(3 + 12, rail.Shape.History.Count(h => h.StartsWith("Subtract with 1 tool(s)")));
            Assert.Empty(doc.MainPart.GetDescendants<DatumLine>());
        }

        // the tenons' depth is measured between the picked planar face of the other part and its parallel face; on a face that
        // is not planar the user must give it: a message, nothing made; with "height" checked the typed height is used (here
        // with one tenon, centred on the edge, and no corner holes)
        [Fact]
        public void TenonMultipleMatrixTakesTheTypedHeightWhenTheOtherFaceIsNotPlanar()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody post = InComponent(doc, "Montant", Block(Point.Origin, Point.Create(0.3, 0.02, 0.1)));
            DesignBody rail = InComponent(doc, "Traverse", Block(Point.Create(-0.05, -0.1, 0.1), Point.Create(0.35, 0.12, 0.125), 0.15, 0.06, 0.005));
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleLength", 40);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleQty", 1);
            Cmd("TenonMultipleGapLengthTextBox").Text = "1";
            Cmd("TenonMultipleGapWidthTextBox").Text = "0.5";
            Cmd("TenonMultipleGapHeigthTextBox").Text = "2";
            Cmd("TenonMultipleHeightTextBox").Text = "10";
            Cmd("HoleDiameterCornerCheck").IsChecked = false;
            Pick(At(post.Faces.Single(f => f.Shape.Geometry is Plane && Math.Abs(BoxOf(f).Size.Y) < 1e-9 && BoxOf(f).Center.Y < 0.01), 0.1, 0, 0.099),
                At(rail.Faces.Single(f => f.Shape.Geometry is Cylinder), 0.155, 0.06, 0.11));

            Cmd("HeightCheck").IsChecked = false;
            // The picked face is the hole's bore, with no parallel face to measure to. The typed
            // height is not used while the check is off.
            Assert.Equal(new[] { "La face n'est pas plane. Veuillez saisir une profondeur" }, MessageBoxes.Answer(() => Cmd("TenonMultipleMatrixValidate").Execute()));
            Assert.Single(post.Parent.Bodies);
            Cmd("HeightCheck").IsChecked = true;
            Cmd("TenonMultipleMatrixValidate").Execute();
            // Left unchecked so later runs measure the height from the rail again.
            Cmd("HeightCheck").IsChecked = false;

            Box tenon = BoxOf(post.Parent.Bodies.Single(b => b.Name == "tenon")), mortise = BoxOf(rail.Parent.Bodies.Single(b => b.Name == "mortaise"));
            // One tenon centred on the 300 mm edge, 10 − 2 = 8 mm high above the rail's bottom, so
            // its centre is at 0.1 + 0.004.
            Assert.True(Near(tenon.Center, 0.15, 0.01, 0.104));
            Assert.True(Near(tenon.Size, 0.04, 0.02, 0.008));
            // The mortise takes the full typed 10 mm, so its centre is at 0.105.
            Assert.True(Near(mortise.Center, 0.15, 0.01, 0.105));
            Assert.True(Near(mortise.Size, 0.042, 0.021, 0.01));
            Assert.Equal(new[] { "Traverse", "mortaise" }, rail.Parent.Bodies.Select(b => b.Name));
        }

        // one tenon 40 mm long on the post's top edge into the rail, gaps 1 mm, the height from the rail, the typed height and hole
        // diameter left empty (both unused); the post has a hole in its top face and a second coordinate system
        static DesignBody[] OneTenon(Body railBody)
        {
            Document doc = Document.Create();
            DesignBody post = InComponent(doc, "Montant", Block(Point.Origin, Point.Create(0.3, 0.02, 0.1), 0.15, 0.01, 0.005));
            DesignBody rail = InComponent(doc, "Traverse", railBody);
            CoordinateSystem.Create(post.Parent, "Usinage", Frame.Create(Point.Create(0.05, 0, 0), Direction.DirX, Direction.DirY));
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleLength", 40);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TenonMultipleQty", 1);
            foreach (string box in new[] { "GapLength", "GapWidth", "GapHeigth" }) Cmd("TenonMultiple" + box + "TextBox").Text = "1";
            // Both boxes are emptied in one assignment. With their checks off, the job must not
            // read them.
            Cmd("TenonMultipleHeightTextBox").Text = Cmd("TenonMultipleHoleDiameterCornerTextBox").Text = "";
            Cmd("HoleDiameterCornerCheck").IsChecked = Cmd("HeightCheck").IsChecked = false;
            Pick(At(post.Faces.Single(f => f.Shape.Geometry is Plane && Math.Abs(BoxOf(f).Size.Y) < 1e-9 && BoxOf(f).Center.Y < 0.01), 0.1, 0, 0.099),
                At(rail.Faces.First(f => f.Shape.Geometry is Plane && BoxOf(f).MaxCorner.Z < 0.1 + 1e-9), 0.1, 0, 0.1));
            return new[] { post, rail };
        }

        // each body goes by the first coordinate system of its own component: the mortise stays under the tenon
        [Fact]
        public void TenonMultipleMatrixPlacesEachBodyByTheCoordinateSystemOfItsOwnComponent()
        {
            AddInHost.Load();
            DesignBody[] parts = OneTenon(Block(Point.Create(-0.05, -0.1, 0.1), Point.Create(0.35, 0.12, 0.125)));
            Cmd("TenonMultipleMatrixValidate").Execute();
            // Gaps of 1 mm leave a tenon 25 − 1 = 24 mm high, with its centre at 0.1 + 0.012. It
            // stays at X 0.15, not shifted by the 0.05 of "Usinage", since the part's first system
            // is the one at the origin.
            Assert.True(Near(BoxOf(parts[0].Parent.Bodies.Single(b => b.Name == "tenon")).Center, 0.15, 0.01, 0.112));
            // The mortise goes through the 25 mm rail, so its centre is at 0.1 + 0.0125.
            Assert.True(Near(BoxOf(parts[1].Parent.Bodies.Single(b => b.Name == "mortaise")).Center, 0.15, 0.01, 0.1125));
        }

        // what the job cannot use: a message, nothing made; with no document open the validate is disabled
        [Fact]
        public void TenonMultipleMatrixTellsWhatItCannotUse()
        {
            AddInHost.Load();
            // Each case must give exactly one message.
            Func<string> run = () => MessageBoxes.Answer(() => Cmd("TenonMultipleMatrixValidate").Execute()).Single();
            DesignBody[] parts = OneTenon(Block(Point.Create(-0.05, -0.1, 0.1), Point.Create(0.35, 0.12, 0.125)));
            Cmd("TenonMultipleGapWidthTextBox").Text = "";
            Assert.Equal("Veuillez saisir des valeurs numériques", run());
            Cmd("TenonMultipleGapWidthTextBox").Text = "1";
            InteractionContext context = Window.ActiveWindow.ActiveContext;
            // A selection set from code carries no click point, like one made in the tree.
            context.Selection = context.Selection.ToList(); // selected again in the tree: no click point
            Assert.Equal("Veuillez cliquer la face près de l'arête", run());
            // The click at X 0.156 on the post's top face lies beside the circular edge of its
            // hole (centre 0.15, radius 0.005), not near a straight edge.
            Pick(At(parts[0].Faces.Single(f => f.Shape.Geometry is Plane && BoxOf(f).MinCorner.Z > 0.1 - 1e-9), 0.156, 0.01, 0.1), At(parts[1].Faces.First(f => BoxOf(f).MaxCorner.Z < 0.1 + 1e-9), 0.1, 0, 0.1));
            Assert.Equal("Veuillez cliquer près d'une arête droite", run());
            // a rail whose top slopes: no face parallel to its bottom
            var p = new[] { Point.Create(-0.05, 0.12, 0.1), Point.Create(0.35, 0.12, 0.1), Point.Create(0.35, 0.12, 0.125), Point.Create(-0.05, 0.12, 0.14) };
            // The profile lies in the plane Y = 0.12 with normal X × Z = −Y, so the 0.22 extrusion
            // spans Y 0.12 down to −0.1. The top rises from 0.125 at X 0.35 to 0.14 at X −0.05.
            parts = OneTenon(Body.ExtrudeProfile(new Profile(Plane.Create(Frame.Create(p[0], Direction.DirX, Direction.DirZ)), Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList()), 0.22));
            Assert.Equal("Aucune face ou arête parallèle trouvée", run());
            // the rail's part without a coordinate system
            parts = OneTenon(Block(Point.Create(-0.05, -0.1, 0.1), Point.Create(0.35, 0.12, 0.125)));
            parts[1].Parent.GetChildren<CoordinateSystem>().Single().Delete();
            Assert.Equal("Chaque composant doit avoir un système de coordonnées", run());
            Assert.All(parts, d => Assert.Single(d.Parent.Bodies));
            while (OblaLio.UserInterface.InteractionWindow.Windows.Count > 0) OblaLio.UserInterface.InteractionWindow.Close(OblaLio.UserInterface.InteractionWindow.Windows[0]);
            Cmd("TenonMultipleMatrixValidate").Update();
            Assert.False(Cmd("TenonMultipleMatrixValidate").IsEnabled);
            // A document is opened again so the host has an active window afterwards.
            Document.Create();
        }
    }
}
