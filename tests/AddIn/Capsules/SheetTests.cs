/*
 * Drives the add-in's sheet-metal and curve commands end to end through the host. Each test builds
 * geometry in a new document, sets the window selection, runs commands by their registered names,
 * and checks the parts, curves, notes, colours or files they leave. Unfold, IntersectCurve and
 * AngleMoyenne act on the same flat-pattern component, so they run in that order, and that
 * component's Master part is what gets inspected. Lengths are in metres and are compared after
 * rounding to nine decimals to absorb modeller noise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;
using static Manufacturing.Tests.AddIn.AddInHost;

namespace Manufacturing.Tests.AddIn.Capsules
{
    public class SheetTests
    {
        /// <summary>
        /// Equality to nine decimal places, the tolerance used by every geometric check in this
        /// class.
        /// </summary>
        static void AssertNear(double expected, double actual) { Assert.Equal(expected, actual, 9); }

        // the chain Multiple runs: the strip bent at 90° then 45° develops from the clicked end face into a "Multibend part",
        // one flat body per face down from the X axis, the sketch line of the middle face carried with it; IntersectCurve
        // draws the bend lines and AngleMoyenne writes the angles on them, in the same order
        [Fact]
        public void UnfoldLaysTheBentStripFlatForIntersectCurveAndAngleMoyenne()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Flats 0.15, 0.3 and 0.1 long joined by bends of 90° and 45°; the picked Faces.Last()
            // is the 0.1 flat, so it is laid first.
            DesignBody strip = DesignBody.Create(part, "strip", Strip(new[] { 0.15, 0.3, 0.1 }, new[] { Math.PI / 2, Math.PI / 4 }));
            // Drawn over the middle flat: once unfolded it must land inside the middle body (Y
            // −0.2 to −0.1) and keep its length of √0.02 ≈ 0.1414.
            DesignCurve sketch = DesignCurve.Create(part, CurveSegment.Create(Point.Create(0.15, 0.05, 0.1), Point.Create(0.15, 0.15, 0.2)));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { strip.Faces.Last() };

            Command.GetCommand("Manufacturing_v25r1.Unfold").Execute();

            // Single(): the unfold must create exactly one component, which holds the flat
            // pattern.
            Part flat = part.Components.Single().Content.Master;
            Assert.Equal("Multibend part", flat.Name);
            var boxes = flat.Bodies.Select(b => b.Shape.GetBoundingBox(Matrix.Identity)).ToList();
            // Bodies come in chain order from the picked face, 0.1, then 0.3, then 0.15 deep along
            // Y.
            Assert.Equal(new[] { 0.1, 0.3, 0.15 }, boxes.Select(b => Math.Round(b.Size.Y, 9)));
            // Laid edge to edge downwards: the first spans 0..0.1 above the X axis, the second
            // 0..−0.3, the third −0.3..−0.45.
            Assert.Equal(new[] { 0.1, 0.0, -0.3 }, boxes.Select(b => Math.Round(b.MaxCorner.Y, 9)));
            // Every body is 0.2 wide from X 0 and has zero size in Z, so all of them lie in the XY
            // plane.
            Assert.All(boxes, b => { AssertNear(0, b.MinCorner.X); AssertNear(0.2, b.MaxCorner.X); AssertNear(0, b.Size.Z); });
            DesignCurve carried = flat.Curves.Single();
            AssertNear(sketch.Shape.Length, carried.Shape.Length);
            Assert.Equal(new[] { -0.2, -0.1 }, new[] { carried.Shape.StartPoint.Y, carried.Shape.EndPoint.Y }.Select(y => Math.Round(y, 9)));

            Command.GetCommand("Manufacturing_v25r1.IntersectCurve").Execute();
            Command.GetCommand("Manufacturing_v25r1.AngleMoyenne").Execute();

            // The layer tells bend lines apart from the carried sketch line; the null check keeps
            // curves that have no layer out.
            var bendLines = flat.Curves.Where(c => c.Layer != null && c.Layer.Name == "Bend").ToList();
            // One line per bend, at the joins Y 0 and −0.3, each horizontal and as wide as the
            // strip.
            Assert.Equal(new[] { 0.0, -0.3 }, bendLines.Select(c => Math.Round(c.Shape.StartPoint.Y, 9)));
            Assert.All(bendLines, c => { AssertNear(c.Shape.StartPoint.Y, c.Shape.EndPoint.Y); AssertNear(0.2, c.Shape.Length); });
            var notes = flat.GetDescendants<Note>();
            // Angles follow the chain from the picked end: the 45° bend met first gives 180 − 45 =
            // 135, then the 90° bend gives 90. Each note sits on its bend line, at V 0 and −0.3.
            Assert.Equal(new[] { "135", "90" }, notes.Select(n => n.Text));
            Assert.Equal(new[] { 0.0, -0.3 }, notes.Select(n => Math.Round(n.Location.V, 9)));
        }

        // the end face split in two (a flat 150 mm long in two faces, then a 90° bend): the first body is the whole flat above
        // the X axis, its real bend on the axis; IntersectCurve draws that bend and skips a "Croquage" component without bodies
        [Fact]
        public void UnfoldPutsTheRealBendOfASplitFirstFlatOnTheXAxis()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Flats 0.3, 0.1 and 0.05 with bends of 90° and 0°. The last two are coplanar and form
            // one 0.15 flat in two faces, and the pick is its 0.05 end.
            DesignBody strip = DesignBody.Create(part, "strip", Strip(new[] { 0.3, 0.1, 0.05 }, new[] { Math.PI / 2, 0 }));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { strip.Faces.Last() };

            Command.GetCommand("Manufacturing_v25r1.Unfold").Execute();
            // An empty part named Croquage is added after unfolding, so IntersectCurve meets a
            // component without bodies and must pass over it.
            Component.Create(part, Part.Create(part.Document, "Croquage"));
            Command.GetCommand("Manufacturing_v25r1.IntersectCurve").Execute();

            // First(): the flat pattern precedes the empty Croquage component.
            Part flat = part.Components.First().Content.Master;
            var boxes = flat.Bodies.Select(b => b.Shape.GetBoundingBox(Matrix.Identity)).ToList();
            // The split flat becomes one body from Y 0 to 0.15, so the real bend sits at Y 0 and
            // the 0.3 flat runs down to −0.3.
            Assert.Equal(new[] { 0.15, 0.0 }, boxes.Select(b => Math.Round(b.MaxCorner.Y, 9)));
            Assert.Equal(new[] { 0.0, -0.3 }, boxes.Select(b => Math.Round(b.MinCorner.Y, 9)));
            DesignCurve bend = flat.Curves.Single(c => c.Layer.Name == "Bend");
            // Single(): only the 90° bend gets a line, and it runs along the X axis; the 0° join
            // inside the flat gets none.
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { bend.Shape.StartPoint.Y, bend.Shape.EndPoint.Y }.Select(y => Math.Round(y, 9)));
        }

        // two sheets in the part: AngleMoyenne writes the picked one's angles on its flat pattern, the other's is left
        [Fact]
        public void AngleMoyenneWritesOnThePickedSheetsFlatPatternOnly()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Each call creates a new strip. The first one's end face is picked, and the second,
            // made next, is moved 1 m along Y.
            Func<DesignBody> strip = () => DesignBody.Create(part, "strip", Strip(new[] { 0.15, 0.3, 0.1 }, new[] { Math.PI / 2, Math.PI / 4 }));
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { strip().Faces.Last() };
            strip().Transform(Matrix.CreateTranslation(Vector.Create(0, 1, 0)));

            // Run in chain order; Unfold leaves a component for each strip, read back below in
            // creation order.
            foreach (string command in new[] { "Unfold", "IntersectCurve", "AngleMoyenne" })
                Command.GetCommand("Manufacturing_v25r1." + command).Execute();

            var flats = part.Components.Select(c => c.Content.Master).ToList();
            // Only the picked strip's pattern receives the angles, 135 then 90 as in the
            // single-strip chain.
            Assert.Equal(new[] { "135", "90" }, flats[0].GetDescendants<Note>().Select(n => n.Text));
            Assert.Empty(flats[1].GetDescendants<Note>());
        }

        // facets of a hopper corner (separate triangle bodies) unfold as one chain: the triangles keep their areas,
        // each shares its bend line with the next, so IntersectCurve finds them all
        [Fact]
        public void UnfoldDevelopsTheCroquageTrianglesIntoOneChain()
        {
            AddInHost.Load();
            // Builds the hopper with the spin-box values currently set, in a document that becomes
            // the active window's.
            Command.GetCommand("Manufacturing_v25r1.TremieRondCarreInclineValidate").Execute();
            Part part = Window.ActiveWindow.Document.MainPart;
            // The hopper's circular edges; the one starting at Z 0 and one above it bound the
            // corner to facet.
            var arcs = part.Bodies.Single().Edges.Where(e => e.Shape.Geometry is Circle).ToList();
            // Four steps give eight triangles, two per step.
            AddInHost.SetSpinBox("Manufacturing_v25r1.CroquageNB", 4);
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { arcs.First(e => e.Shape.StartPoint.Z == 0), arcs.First(e => e.Shape.StartPoint.Z > 0) };
            Command.GetCommand("Manufacturing_v25r1.CroquageValidate").Execute();
            // The query is evaluated only at the comparison below, after the unfold, so the
            // croquage bodies must still be in the main part then. Rounding to 12 decimals and
            // sorting make the check ignore noise and body order.
            var triangles = part.Bodies.Where(b => b.Name == "croquage").Select(b => Math.Round(b.Shape.SurfaceArea, 12)).OrderBy(a => a);

            Command.GetCommand("Manufacturing_v25r1.Unfold").Execute();
            Command.GetCommand("Manufacturing_v25r1.IntersectCurve").Execute();

            Part flat = part.Components.Single().Content.Master;
            Assert.Equal(triangles, flat.Bodies.Select(b => Math.Round(b.Shape.SurfaceArea, 12)).OrderBy(a => a));
            // Every vertex lies at Z 0, so the whole chain is laid flat in XY.
            Assert.All(flat.Bodies, b => Assert.All(b.Shape.Vertices, v => AssertNear(0, v.Position.Z)));
            // Eight triangles in one chain share seven edges, and each of those is drawn as a bend
            // line.
            Assert.Equal(7, flat.Curves.Count(c => c.Layer.Name == "Bend"));
        }

        // faces coloured by their surface type: one colour per type, on the selected bodies only
        [Fact]
        public void AddColorFacesByTypeGivesEachSurfaceTypeItsColour()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Circle at height z with radius 0.05 + z: z = 0 gives 0.05 and z = 0.1 gives 0.15, so
            // lofting the two makes a cone frustum.
            Func<double, ICollection<ITrimmedCurve>> circle = z => new ITrimmedCurve[] { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, z), Direction.DirZ), 0.05 + z)) };
            var bodies = new List<DesignBody>
            {
                DesignBody.Create(part, "cylinder", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.05, PointUV.Origin), 0.1)),
                DesignBody.Create(part, "cone", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { circle(0), circle(0.1) }, false, true)),
                DesignBody.Create(part, "sphere", Body.CreateSurfaceBody(Sphere.Create(Frame.World, 0.05))),
                DesignBody.Create(part, "twisted", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>>
                {
                    new ITrimmedCurve[] { CurveSegment.Create(Point.Origin, Point.Create(0.1, 0, 0)) },
                    new ITrimmedCurve[] { CurveSegment.Create(Point.Create(0, 0.1, 0.1), Point.Create(0, 0.2, 0.1)) }
                }, false, true))
            };
            DesignBody other = DesignBody.Create(part, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05));
            // Whole bodies are picked, plus one face of the cone. The checks below require the
            // cone's planar caps to be coloured as well, so a picked face brings its whole body
            // in.
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { bodies[0], bodies[1].Faces.First(), bodies[2], bodies[3] };

            Command.GetCommand("Manufacturing_v25r1.AddColorFacesByType").Execute();

            // Faces of the four picked bodies, grouped by the runtime type of their surface
            // geometry.
            var byType = bodies.SelectMany(b => b.Faces).GroupBy(f => f.Shape.Geometry.GetType()).ToList();
            Assert.Equal(new[] { "Cone", "Cylinder", "Plane", "ProceduralSurface", "Sphere" }, byType.Select(g => g.Key.Name).OrderBy(n => n));
            // Each type has one colour only; a face left uncoloured would add null as a second
            // value.
            Assert.All(byType, g => Assert.Single(g.Select(f => f.GetColor(null)).Distinct()));
            // Five distinct non-null colours: every type is coloured and no two types share a
            // colour.
            Assert.Equal(5, byType.Select(g => g.First().GetColor(null)).Where(c => c.HasValue).Distinct().Count());
            // The unselected box keeps no colour.
            Assert.All(other.Faces, f => Assert.Null(f.GetColor(null)));
        }

        // the face colours of the selected solid go, those of other solids stay
        [Fact]
        public void SuppressColorRemovesTheFaceColoursOfTheSelectedSolid()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody box = DesignBody.Create(part, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05));
            // A copy of the box's shape, so the two solids are separate bodies with matching
            // faces.
            DesignBody other = DesignBody.Create(part, "other", box.Shape.Copy());
            foreach (DesignFace f in box.Faces.Concat(other.Faces)) f.SetColor(null, System.Drawing.Color.Red);
            // Only one face is picked; the command clears the whole solid it belongs to.
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { box.Faces.First() };

            Command.GetCommand("Manufacturing_v25r1.SuppressColor").Execute();

            Assert.All(box.Faces, f => Assert.Null(f.GetColor(null)));
            Assert.All(other.Faces, f => Assert.Equal(System.Drawing.Color.Red, f.GetColor(null)));
        }

        /// <summary>
        /// Draws a segment in the part's XY plane from (x0, y0) to (x1, y1).
        /// </summary>
        static DesignCurve Line(Part part, double x0, double y0, double x1, double y1)
        {
            return DesignCurve.Create(part, CurveSegment.Create(Point.Create(x0, y0, 0), Point.Create(x1, y1, 0)));
        }

        /// <summary>
        /// Endpoints sorted by X then Y, so a segment compares the same whichever way it runs.
        /// </summary>
        static IEnumerable<Point> Ends(ITrimmedCurve c) { return new[] { c.StartPoint, c.EndPoint }.OrderBy(p => p.X).ThenBy(p => p.Y); }

        // the open chains (three lines drawn any way round, an arc) get the segment between their free ends
        [Fact]
        public void CloseAllJoinsTheFreeEndsOfEachOpenChain()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // A U of three lines, the middle one drawn right to left; its free ends are (0, 0.1)
            // and (0.2, 0.1).
            Line(part, 0, 0, 0, 0.1); Line(part, 0.2, 0, 0, 0); Line(part, 0.2, 0, 0.2, 0.1);
            // A half circle about (0.5, 0) from (0.6, 0) to (0.4, 0), open between those two ends.
            DesignCurve.Create(part, CurveSegment.CreateArc(Point.Create(0.5, 0, 0), Point.Create(0.6, 0, 0), Point.Create(0.4, 0, 0), Direction.DirZ));

            Command.GetCommand("Manufacturing_v25r1.CloseAll").Execute();

            // The four drawn curves come first, so whatever follows them was added by CloseAll.
            var added = part.Curves.Skip(4).Select(c => c.Shape).ToList();
            Assert.Equal(2, added.Count);
            Assert.All(added, c => Assert.IsType<OblaLio.Api.V251.Geometry.Line>(c.Geometry));
            // Sorted ends flattened to X,Y: (0, 0.1) to (0.2, 0.1) closes the U, then (0.4, 0) to
            // (0.6, 0) closes the arc.
            Assert.Equal(new[] { 0, 0.1, 0.2, 0.1, 0.4, 0, 0.6, 0 }, added.SelectMany(Ends).SelectMany(p => new[] { Math.Round(p.X, 9), Math.Round(p.Y, 9) }));
        }

        // what is already closed, a lone line, aligned lines and branching lines are left as they are
        [Fact]
        public void CloseAllLeavesClosedAlignedAndBranchingCurves()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Closed square (4), full circle (1), lone line (1), two collinear lines (2), and
            // three lines branching at (3.1, 0) (3): 11 curves.
            Line(part, 0, 0, 0.1, 0); Line(part, 0.1, 0, 0.1, 0.1); Line(part, 0.1, 0.1, 0, 0.1); Line(part, 0, 0.1, 0, 0);
            DesignCurve.Create(part, CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0.5, 0, 0), Direction.DirZ), 0.05)));
            Line(part, 1, 0, 1.1, 0);
            Line(part, 2, 0, 2.1, 0); Line(part, 2.1, 0, 2.3, 0);
            Line(part, 3, 0, 3.1, 0); Line(part, 3.1, 0, 3.2, 0.1); Line(part, 3.1, 0, 3.2, -0.1);

            Command.GetCommand("Manufacturing_v25r1.CloseAll").Execute();

            // Still 11, so no closing segment was added anywhere.
            Assert.Equal(11, part.Curves.Count);
        }

        // the view goes to a DXF beside the saved document; an unsaved document asks where, and a cancelled dialog writes nothing
        [Fact]
        public void SaveAsDXFWritesTheViewBesideTheDocumentOrAsksWhere()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody.Create(doc.MainPart, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05));
            // The document has no file yet, so the command asks where to save; the single message
            // is answered with Cancel.
            var messages = MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.SaveAsDXF").Execute(), System.Windows.Forms.DialogResult.Cancel);
            Assert.Single(messages);

            // The DXF path is the saved document's path with its extension changed.
            string path = Path.Combine(Path.GetTempPath(), "Manufacturing.Tests.SaveAsDXF.scdoc"), dxf = Path.ChangeExtension(path, ".dxf");
            // Deleted first, so the lines read below come from this run only.
            File.Delete(dxf);
            doc.SaveAs(path);
            Command.GetCommand("Manufacturing_v25r1.SaveAsDXF").Execute();

            Assert.Equal(8, File.ReadAllLines(dxf).Count(l => l == "LINE")); // the box seen from above
        }

        // a flat sheet has nothing to unfold, nor has a closed solid: the user is told, nothing is made
        [Fact]
        public void UnfoldRefusesASheetWithoutBend()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // A planar sheet with no bend and a closed box: neither can be unfolded.
            DesignBody.Create(part, "plate", Body.CreatePlanarBody(Plane.PlaneXY, new RectangleProfile(Plane.PlaneXY, 0.2, 0.1).Boundary));
            DesignBody.Create(part, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05));

            var messages = MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.Unfold").Execute());

            // Exactly one message, the not-planar error, even though two bodies are present.
            Assert.Equal(new[] { Resources.UnfoldNotPlanarError }, messages);
            Assert.Empty(part.Components);
        }
    }
}
