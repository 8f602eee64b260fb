using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Forms = System.Windows.Forms;
using HostApplication = OblaLio.Api.V251.Application;

namespace Manufacturing.Tests.AddIn.Jobs
{
    // the utilities (point table, DXF of a flange) and the jobs the add-in gives the host outside its commands
    public class UtilityJobsTests
    {
        // --- point table to Excel

        static List<object> Rows(Excel.Application excel, int first, int last)
        {
            Excel.Worksheet sheet = excel.ActiveWorkbook.Worksheets[1];
            // Reads columns B to E (name, X, Y, Z) of rows first..last row by row, four values per
            // row; rows 6 to 9 give 16 values.
            return Enumerable.Range(first, last - first + 1).SelectMany(r => Enumerable.Range(2, 4).Select(c => ((Excel.Range)sheet.Cells[r, c]).Value)).ToList();
        }

        /// <summary>
        /// Settings.Default is shared by all tests, so the three values are put back in finally
        /// even when an assertion inside run fails.
        /// </summary>
        static void WithPointSettings(bool curves, Action run)
        {
            Settings settings = Settings.Default;
            bool point = settings.radioButtonPoint, curve = settings.radioButtonPointCurve, rename = settings.checkBoxRenamePoints;
            try
            {
                settings.radioButtonPoint = !curves;
                settings.radioButtonPointCurve = curves;
                settings.checkBoxRenamePoints = true;
                run();
            }
            finally
            {
                settings.radioButtonPoint = point;
                settings.radioButtonPointCurve = curve;
                settings.checkBoxRenamePoints = rename;
            }
        }

        // the datum points of the part, renamed "Points1"..., go to a new visible workbook: a header row 6, then name, X, Y, Z in mm
        [Fact]
        public void PointsTableWritesTheRenamedDatumPointsInMillimetresToANewWorkbook()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DatumPoint.Create(part, "A", Point.Create(0.01, 0.02, 0.03));
            DatumPoint.Create(part, "B", Point.Create(-0.1234567, 0, 0.5));
            // Only the Excel instances started after this count belong to this command; Single
            // also proves exactly one was started.
            int started = Excel.Application.Started.Count;

            WithPointSettings(false, () => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute());

            Excel.Application excel = Excel.Application.Started.Skip(started).Single();
            Assert.True(excel.Visible);
            // 0.01 m gives "10"; -0.1234567 m is -123.4567 mm, shown as -123.46, and ToString uses
            // the current culture like the sheet text. Row 9 is empty: only two points.
            Assert.Equal(new object[] { "Points", "X", "Y", "Z", "Points1", "10", "20", "30", "Points2", (-123.46).ToString(), "0", "500", null, null, null, null }, Rows(excel, 6, 9));
            // With renaming on, the datum points in the part itself are renamed, not only their
            // rows.
            Assert.Equal(new[] { "Points1", "Points2" }, part.GetDescendants<DatumPoint>().Select(p => p.Name));
        }

        // in curve mode the ends of the design curves are listed ("Point1"...), not the datum points; without any, the user is told
        [Fact]
        public void PointsTableListsTheCurveEndsInCurveModeAndSaysWhenThereAreNone()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DatumPoint.Create(part, "A", Point.Create(0.01, 0.02, 0.03));
            int started = Excel.Application.Started.Count;
            WithPointSettings(true, () =>
            {
                Assert.Equal(new[] { "no points" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute()));
                // With nothing to list, no Excel instance is started.
                Assert.Equal(started, Excel.Application.Started.Count);

                DesignCurve.Create(part, CurveSegment.Create(Point.Create(0, 0, 0.05), Point.Create(0.1, 0, 0.05)));
                DesignCurve.Create(part, CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0.2, 0.1, 0), Direction.DirZ), 0.025)));
                Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute();
            });

            // The line gives two ends (0,0,50) and (100,0,50); the closed circle gives a single
            // point, (200,125,0). Row 10 is empty: three points in all.
            Assert.Equal(new object[] { "Point1", "0", "0", "50", "Point2", "100", "0", "50", "Point3", "200", "125", "0", null, null, null, null },
                Rows(Excel.Application.Started.Skip(started).Single(), 7, 10));
            // In curve mode the datum point is neither listed nor renamed.
            Assert.Equal("A", part.GetDescendants<DatumPoint>().Single().Name);
        }

        // with a coordinate system selected, the points are given from its origin, in both modes; another object selected: a message
        [Fact]
        public void PointsTableGivesThePointsFromTheSelectedCoordinateSystem()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DatumPoint.Create(part, "A", Point.Create(0.15, 0.05, 0));
            DesignCurve.Create(part, CurveSegment.Create(Point.Create(0, 0, 0.05), Point.Create(0.1, 0, 0.05)));
            CoordinateSystem origin = CoordinateSystem.Create(part, "Repère", Frame.Create(Point.Create(0.1, 0.05, 0.02), Direction.DirZ));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { origin };
            int started = Excel.Application.Started.Count;

            WithPointSettings(false, () => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute());
            WithPointSettings(true, () => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute());

            List<Excel.Application> runs = Excel.Application.Started.Skip(started).ToList();
            // Relative to the origin (100,50,20) mm, A at (150,50,0) gives (50,0,-20); row 8 stays
            // empty.
            Assert.Equal(new object[] { "Points1", "50", "0", "-20", null, null, null, null }, Rows(runs[0], 7, 8));
            // The curve ends (0,0,50) and (100,0,50) become (-100,-50,30) and (0,-50,30); the
            // datum point is not listed in this mode.
            Assert.Equal(new object[] { "Point1", "-100", "-50", "30", "Point2", "0", "-50", "30" }, Rows(runs[1], 7, 8));

            // A selected datum point is not a coordinate system, so both modes refuse it.
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { part.GetDescendants<DatumPoint>().Single() };
            foreach (bool curves in new[] { false, true })
                WithPointSettings(curves, () => Assert.Equal(new[] { "Sélectionnez un repère." }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute())));
        }

        // a main part without points of its own: the points of its placed component are listed once each, where it places them
        [Fact]
        public void PointsTableGivesThePointsOfThePlacedComponentsOnceEach()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Part sub = Part.Create(doc, "sous-ensemble");
            DatumPoint.Create(sub, "A", Point.Create(0.01, 0.02, 0));
            DesignCurve.Create(sub, CurveSegment.Create(Point.Create(0, 0, 0.05), Point.Create(0.1, 0, 0.05)));
            // The 200 mm shift in X moves A from (10,20,0) to (210,20,0) and the curve ends to
            // (200,0,50) and (300,0,50).
            Component.Create(doc.MainPart, sub).Transform(Matrix.CreateTranslation(Vector.Create(0.2, 0, 0)));
            int started = Excel.Application.Started.Count;

            WithPointSettings(false, () => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute());
            WithPointSettings(true, () => Command.GetCommand("Manufacturing_v25r1.PointsTable").Execute());

            List<Excel.Application> runs = Excel.Application.Started.Skip(started).ToList();
            Assert.Equal(new object[] { "Points1", "210", "20", "0", null, null, null, null }, Rows(runs[0], 7, 8));
            // Row 9 is empty, so each end of the component's curve appears only once.
            Assert.Equal(new object[] { "Point1", "200", "0", "50", "Point2", "300", "0", "50", null, null, null, null }, Rows(runs[1], 7, 9));
        }

        // --- DXF of a flange face

        static string TempPath(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "Manufacturing.Tests." + name);
            // Any file left by an earlier run is removed, so the checks only see what this run
            // wrote; File.Delete does nothing when the file is absent.
            File.Delete(path);
            return path;
        }

        static ITrimmedCurve Hole(double x, double y, double radius)
        {
            return CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(x, y, 0), Direction.DirZ), radius));
        }

        // an unsaved document must be saved first (the host's Save asks where); then the flange face goes to DXF with a point at
        // each hole of the picked edge's radius (those holes filled), the other holes kept; the helpers go, the body shows again
        [Fact]
        public void DxfPointAsksToSaveThenWritesTheFaceWithPointsAtTheHolesOfThePickedRadius()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var boundary = new RectangleProfile(Plane.PlaneXY, 0.2, 0.1).Boundary.ToList();
            // Four 5 mm holes at the corners (±80, ±30 mm) and one 20 mm hole at the centre.
            boundary.AddRange(new[] { Hole(-0.08, -0.03, 0.005), Hole(0.08, -0.03, 0.005), Hole(0.08, 0.03, 0.005), Hole(-0.08, 0.03, 0.005), Hole(0, 0, 0.02) });
            DesignBody flange = DesignBody.Create(doc.MainPart, "flange", Body.CreatePlanarBody(Plane.PlaneXY, boundary));
            DesignFace face = flange.Faces.Single();
            // Exact equality works because the radius is the same literal the hole was built with.
            DesignEdge edge = face.Edges.First(e => e.Shape.Geometry is Circle && ((Circle)e.Shape.Geometry).Radius == 0.005);
            string path = TempPath("DxfPoint.scdoc");
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { face, edge };

            // The OK answers the save request and the path answers the save dialog that follows.
            var shown = MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.DxfPoint").Execute(), Forms.DialogResult.OK, path);
            Assert.Equal("Le fichier doit être sauvegardé afin de continuer.", shown.First());
            Assert.Equal(path, doc.Path);
            string saved = File.ReadAllText(path);
            // The DXF is expected beside the document under the same name with the extension .dxf.
            string dxf = TempPath("DxfPoint.dxf");

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { face, edge };
            Command.GetCommand("Manufacturing_v25r1.DxfPoint").Execute();

            // the DXF goes beside the document under its own extension; the document stays as saved
            Assert.Equal(saved, File.ReadAllText(path));
            string[] codes = File.ReadAllLines(dxf);
            // A DXF file is a list of pairs of lines, a group code and then its value; code 0
            // opens an entity, so each entity's name is the value line just after a "0".
            var entities = Enumerable.Range(0, codes.Length / 2).Where(i => codes[2 * i] == "0").Select(i => codes[2 * i + 1]).ToList();
            // Four LINEs from the rectangle, one CIRCLE for the kept centre hole, and four POINTs
            // in place of the four 5 mm holes.
            Assert.Equal(new[] { 4, 1, 4 }, new[] { "LINE", "CIRCLE", "POINT" }.Select(n => entities.Count(x => x == n)));
            // Group code 40 carries a radius, so "20" is the 0.02 m centre hole written in mm.
            Assert.Contains("20", codes.Where((c, i) => i > 0 && codes[i - 1] == "40")); // the big hole stays, radius in mm
            var points = Enumerable.Range(0, codes.Length / 2).Where(i => codes[2 * i + 1] == "POINT").Select(i => codes[2 * i + 5] + " " + codes[2 * i + 7]);
            // Hole centres at x ±80 mm and y ±30 mm come out as "±30 ±80" in the face's own frame;
            // the ordinal sort keeps the order independent of culture.
            Assert.Equal(new[] { "-30 -80", "-30 80", "30 -80", "30 80" }, points.OrderBy(p => p, StringComparer.Ordinal)); // the hole centres, seen along the face normal
            Assert.Equal(new[] { flange }, doc.MainPart.Bodies);
            Assert.Empty(doc.MainPart.Curves);
            // Not false: the body is visible again after the helpers are removed.
            Assert.NotEqual(false, flange.GetVisibility(null));
        }

        // the edge may be picked before the face; a curved face is refused with a message and leaves no helper body
        [Fact]
        public void DxfPointTakesTheEdgeBeforeTheFaceAndWantsAPlanarFace()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var boundary = new RectangleProfile(Plane.PlaneXY, 0.2, 0.1).Boundary.ToList();
            boundary.Add(Hole(0.05, 0, 0.005));
            DesignBody flange = DesignBody.Create(doc.MainPart, "flange", Body.CreatePlanarBody(Plane.PlaneXY, boundary));
            DesignFace face = flange.Faces.Single();
            doc.SaveAs(TempPath("DxfPointOrder.scdoc"));
            string dxf = TempPath("DxfPointOrder.dxf");

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { face.Edges.First(e => e.Shape.Geometry is Circle), face };
            Command.GetCommand("Manufacturing_v25r1.DxfPoint").Execute();
            // The flange has one 5 mm hole, so exactly one POINT is written.
            Assert.Single(File.ReadAllLines(dxf).Where(c => c == "POINT"));

            DesignBody rod = DesignBody.Create(doc.MainPart, "rod", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.01, PointUV.Origin), 0.05));
            DesignFace side = rod.Faces.First(f => f.Shape.Geometry is Cylinder);
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { side, side.Edges.First() };
            Assert.Equal(new[] { "merci de sélectionner une face plane et une arête circulaire" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.DxfPoint").Execute()));
            // The refused run leaves only the two bodies created here.
            Assert.Equal(new[] { flange, rod }, doc.MainPart.Bodies);
        }

        // --- what the start file gives the host besides the commands

        // Connect asks the journal to load the add-in again when it is replayed
        [Fact]
        public void ConnectRecordsTheAutoLoadOfTheAddInInTheJournal()
        {
            Assert.True(new Manufacturing_v25r1().Connect());
            // The entry pairs the ribbon tab's full type name with the manifest text from the
            // resources.
            Assert.Equal("AutoLoadAddIn Manufacturing_v25r1.RibbonTab " + Resources.AddInManifestInfo, OblaLio.UserInterface.Journal.Entries.Last());
        }

        // an L-shaped sheet 2 mm thick bent up by 90° with the given inner radius: its section drawn in the plane y, extruded 100 mm
        static Body Bracket(double radius, double y)
        {
            const double t = 0.002, flange = 0.05;
            // For an inner radius of 5 mm the outer arc has a radius of 7 mm; both arcs are
            // centred at (0, outer).
            double outer = radius + t;
            Func<double, double, Point> p = (x, z) => Point.Create(x, y, z);
            var section = new List<ITrimmedCurve>
            {
                CurveSegment.Create(p(-flange, 0), p(0, 0)),
                CurveSegment.CreateArc(p(0, outer), p(0, 0), p(outer, outer), -Direction.DirY),
                CurveSegment.Create(p(outer, outer), p(outer, outer + flange)),
                CurveSegment.Create(p(outer, outer + flange), p(radius, outer + flange)),
                CurveSegment.Create(p(radius, outer + flange), p(radius, outer)),
                CurveSegment.CreateArc(p(0, outer), p(radius, outer), p(0, t), Direction.DirY),
                CurveSegment.Create(p(0, t), p(-flange, t)),
                CurveSegment.Create(p(-flange, t), p(-flange, 0))
            };
            // The section plane has X and Z as its axes, so the section lies in the plane y and is
            // extruded 100 mm along Y.
            return Body.ExtrudeProfile(new Profile(Plane.Create(Frame.Create(p(0, 0), Direction.DirX, Direction.DirZ)), section), 0.1);
        }

        // selecting a bend offers the bends of the part whose inner radius is not larger
        [Fact]
        public void BendSelectionOffersTheBendsNotLargerThanTheSelectedOne()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Radii of 10, 2, 5 and 2 mm; each bracket goes 0.2 m further along Y so the bodies
            // never touch.
            foreach (double radius in new[] { 0.01, 0.002, 0.005, 0.002 })
                DesignBody.Create(part, "bracket", Bracket(radius, part.Bodies.Count * 0.2));
            SheetMetalAspect sheetMetal = SheetMetalTool.Convert(part, 0.002);
            var bends = sheetMetal.GetChildren<ICylindricalBend>();
            ICylindricalBend selected = bends.Single(b => b.InnerRadius == 0.005);
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { selected };

            SelectionResult result = HostApplication.GetSelectionResults(Window.ActiveWindow.ActiveContext.Selection.Single()).Single();

            Assert.Equal("Bends smaller than or equal to 5 mm", result.Title);
            Assert.Equal(bends.Where(b => b.InnerRadius <= 0.005), result.Objects);
            // Bends of 2, 5 and 2 mm: the duplicate 2 mm radius counts twice.
            Assert.Equal(3, result.Objects.Count);
        }

        // a flat sheet-metal plate 2 mm thick
        static DesignFace Plate(Part part)
        {
            DesignBody plate = DesignBody.Create(part, "plate", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.002));
            SheetMetalTool.Convert(part, 0.002);
            // The top face of the 2 mm plate is the planar face at z = 0.002.
            return plate.Faces.Single(f => f.Shape.Geometry is Plane && ((Plane)f.Shape.Geometry).Frame.Origin.Z == 0.002);
        }

        // the host places a form's preview where the user clicks on the face: its profile carried from its plane onto that frame
        static Profile Place(Profile profile, Frame at)
        {
            // The inverse first takes the profile from its own plane's frame back to the world,
            // then the mapping carries it onto the clicked frame.
            Matrix m = Matrix.CreateMapping(at) * Matrix.CreateMapping(profile.Plane.Frame).Inverse;
            // Every boundary curve is cast to CurveSegment, so a profile built from anything else
            // would throw here.
            return new Profile(profile.Plane.CreateTransformedCopy(m), profile.Boundary.Select(c => (ITrimmedCurve)((CurveSegment)c).CreateTransformedCopy(m)).ToList());
        }

        static SheetMetalFormHandler FormHandler(string name)
        {
            // Handlers are matched by type name, so renaming a handler class breaks this lookup.
            return HostApplication.SheetMetalFormHandlers.Single(h => h.GetType().Name == name);
        }

        // the star form: a six-pointed star (radii 4 and 6 mm) previewed, then extruded out of the face by twice the sheet thickness
        [Fact]
        public void StarFormExtrudesASixPointedStarTwiceTheSheetThickness()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignFace face = Plate(part);
            SheetMetalFormHandler handler = FormHandler("StarFormHandler");

            SheetMetalFormPreview preview = handler.CreatePreview();
            var form = (ExtrusionForm)handler.CreateForm(face, Place(preview.Profile, Frame.Create(Point.Create(0.05, 0.02, 0.002), Direction.DirZ)));

            Assert.Equal("Star Form", preview.Name);
            // Rounding to 9 decimals absorbs floating error in the corner distances.
            var corners = preview.Profile.Boundary.Select(c => Math.Round(c.StartPoint.Vector.Magnitude, 9)).ToList();
            // Twelve corners alternating 6 and 4 mm from the profile origin: the preview is
            // centred on its own origin.
            Assert.Equal(Enumerable.Repeat(new[] { 0.006, 0.004 }, 6).SelectMany(x => x), corners);
            // 4 mm is twice the 2 mm sheet thickness.
            Assert.Equal(0.004, form.Height, 12);
            Assert.Equal(face, form.Substrate);
            Assert.Equal(new[] { form }, part.SheetMetal.Forms);
            Assert.All(form.Profile.Boundary, c => Assert.Equal(0.002, c.StartPoint.Z, 12));
            // The symmetric star averages to its centre, which is the clicked x of 50 mm.
            Assert.Equal(0.05, form.Profile.Boundary.Average(c => c.StartPoint.X), 12);
        }

        // the template form: the user picks a saved document, whose first form is previewed and then copied onto the face;
        // a document without sheet metal gives no preview
        [Fact]
        public void TemplateFormCopiesTheFirstFormOfThePickedDocument()
        {
            AddInHost.Load();
            string plain = TempPath("plain.scdoc"), template = TempPath("template.scdoc");
            Document.Create().SaveAs(plain);
            Document source = Document.Create();
            ExtrusionForm original = ExtrusionForm.Create(Plate(source.MainPart), new RectangleProfile(Plane.Create(Frame.Create(Point.Create(0, 0, 0.002), Direction.DirZ)), 0.03, 0.01), 0.005);
            source.SaveAs(template);
            Part part = Document.Create().MainPart;
            DesignFace face = Plate(part);
            SheetMetalFormHandler handler = FormHandler("TemplateFormHandler");
            SheetMetalFormPreview preview = null;

            MessageBoxes.Answer(() => preview = handler.CreatePreview(), Forms.DialogResult.OK, plain);
            // A document without sheet metal gives no preview.
            Assert.Null(preview);
            MessageBoxes.Answer(() => preview = handler.CreatePreview(), Forms.DialogResult.OK, template);
            // This frame is turned a quarter turn: its X lies along world Y and its Y along -X.
            Frame at = Frame.Create(Point.Create(0.05, 0, 0.002), Direction.DirY, -Direction.DirX);
            var form = (ExtrusionForm)handler.CreateForm(face, Place(preview.Profile, at));

            // The preview is named after the picked file without its extension.
            Assert.Equal("Manufacturing.Tests.template", preview.Name);
            Assert.Equal(original.Profile.Boundary.Select(c => c.StartPoint), preview.Profile.Boundary.Select(c => c.StartPoint));
            Assert.Equal(0.005, form.Height);
            Assert.Equal(new[] { form }, part.SheetMetal.Forms);
            Matrix m = Matrix.CreateMapping(at) * Matrix.CreateMapping(original.Profile.Plane.Frame).Inverse;
            // The copied form's points are the original's carried by the same mapping Place uses.
            Assert.Equal(original.Profile.Boundary.Select(c => m * c.StartPoint), form.Profile.Boundary.Select(c => c.StartPoint));
        }

        // selecting a form offers all the forms of the same type in its part
        [Fact]
        public void FormSelectionOffersTheFormsOfTheSameTypeInThePart()
        {
            AddInHost.Load();
            Part other = Document.Create().MainPart;
            // A form of the same type in another part must not be offered.
            ExtrusionForm.Create(Plate(other), new CircleProfile(Plane.PlaneXY, 0.01, PointUV.Origin), 0.004);
            Part part = Document.Create().MainPart;
            DesignFace face = Plate(part);
            var forms = new[] { 0.0, 0.05 }.Select(x => ExtrusionForm.Create(face, new CircleProfile(Plane.PlaneXY, 0.01, PointUV.Create(x, 0)), 0.004)).ToList();
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { forms[1] };

            SelectionResult result = HostApplication.GetSelectionResults(Window.ActiveWindow.ActiveContext.Selection.Single()).Single();

            Assert.Equal("All forms of same type", result.Title);
            Assert.Equal(forms, result.Objects);
        }

        static PropertyDisplay Display(string name)
        {
            return HostApplication.PropertyDisplays.Single(d => d.Category == "Geometry" && d.Name == name);
        }

        // the area of a circle is shown as an area (slip S1, mended); other curves have no area
        [Fact]
        public void AreaPropertyShowsTheAreaOfACircleInSquareMillimetres()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignCurve circle = DesignCurve.Create(part, CurveSegment.Create(Circle.Create(Frame.World, 0.01)));
            DesignCurve line = DesignCurve.Create(part, CurveSegment.Create(Point.Origin, Point.Create(0.01, 0, 0)));

            // π · 10² mm² = 314.159265 mm², shown with six decimals.
            Assert.Equal("314.159265 mm²", Display("Area").GetValue(circle));
            Assert.Null(Display("Area").GetValue(line));
        }

        // the diameter of a circle, shown and edited: a new diameter rebuilds the circle in place; a wrong one is refused
        [Fact]
        public void DiameterPropertyShowsAndSetsTheDiameterOfACircle()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Frame frame = Frame.Create(Point.Create(0.1, 0.2, 0.3), Direction.DirX);
            DesignCurve circle = DesignCurve.Create(part, CurveSegment.Create(Circle.Create(frame, 0.01)));
            var display = (SimplePropertyDisplay)Display("Diameter");

            Assert.Equal("20 mm", display.GetValue(circle));
            // The text is read in mm: 35 mm gives a radius of 0.0175 m.
            Assert.True(display.SetValue(circle, "35"));
            Assert.Equal("35 mm", display.GetValue(circle));
            Assert.Equal(0.0175, circle.Shape.GetGeometry<Circle>().Radius, 12);
            Assert.Equal(frame.Origin, circle.Shape.GetGeometry<Circle>().Frame.Origin);
            Assert.Equal(frame.DirZ, circle.Shape.GetGeometry<Circle>().Frame.DirZ);

            Assert.False(display.SetValue(circle, "abc"));
            Assert.False(display.SetValue(circle, "-5"));
            // Refused input leaves the diameter unchanged.
            Assert.Equal("35 mm", display.GetValue(circle));

            // an arc keeps its bounds: its ends move out along their radii
            DesignCurve arc = DesignCurve.Create(part, CurveSegment.CreateArc(Point.Origin, Point.Create(0.01, 0, 0), Point.Create(0, 0.01, 0), Direction.DirZ));
            Assert.True(display.SetValue(arc, "40"));
            // With a 40 mm diameter the radius is 20 mm, so the start (10,0,0) mm moves out to
            // (20,0,0) mm.
            Assert.Equal(Point.Create(0.02, 0, 0), arc.Shape.StartPoint);
            Assert.True((arc.Shape.EndPoint - Point.Create(0, 0.02, 0)).Magnitude < 1e-12);
        }
    }
}
