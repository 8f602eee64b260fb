using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;
using static Manufacturing.Tests.AddIn.AddInHost;

namespace Manufacturing.Tests.AddIn.Jobs
{
    // angles, bends and tubes: croquage inverse, the Multiple chain, the Angle* commands, GetClosestSep, TestReverse, cintrage
    public class AngleJobsTests
    {
        /// <summary>
        /// the length of the facets' edges along X, 300 mm.
        /// </summary>
        const double L = 0.3;
        static readonly Point O = Point.Origin;

        static Body Triangle(params Point[] p)
        {
            Plane plane;
            // fails the case if the three points give no plane, i.e. if they are collinear.
            Assert.True(AddInHelper.TryCreatePlaneFromPoints(p, out plane));
            return Body.CreatePlanarBody(plane, new List<ITrimmedCurve> { CurveSegment.Create(p[0], p[1]), CurveSegment.Create(p[1], p[2]), CurveSegment.Create(p[2], p[0]) });
        }

        // three facets around a corner: the first (XY) folds 90° onto the second (XZ) along X, which folds 45° onto the third
        // (the second's far corner turned 135° about their common edge); no edge lies along Y once unfolded
        static List<DesignBody> FoldedFacets(Part part)
        {
            // OAB lies in XY and OAC in XZ; they share OA along X, which makes the 90° fold.
            Point a = Point.Create(L, 0, 0), b = Point.Create(L / 2, L, 0), c = Point.Create(L / 3, 0, L);
            // d is a turned 135° about OC, so OCD folds 45° from OAC along OC.
            Point d = Matrix.CreateRotation(Line.Create(O, (c - O).Direction), 3 * Math.PI / 4) * a;
            return new[] { Triangle(O, a, b), Triangle(O, a, c), Triangle(O, c, d) }.Select(t => DesignBody.Create(part, "facette", t)).ToList();
        }

        // a strip 200 mm wide along Y of flats 200 mm long, each bent from the previous by the given angle, every flat two
        // facets cut along its diagonal (as croquage leaves a cone frustum); the first facet is the one at the free end
        static List<DesignBody> TriangulatedStrip(Part part, params double[] bends)
        {
            var facets = new List<DesignBody>();
            Vector w = Vector.Create(0, 0.2, 0);
            Point p = O;
            double angle = 0;
            // the leading 0 gives the first flat no bend, so n bends make n + 1 flats and 2(n + 1)
            // facets.
            foreach (double bend in new[] { 0.0 }.Concat(bends))
            {
                angle += bend;
                // each flat runs 0.2 m in the XZ plane at the accumulated angle: 0, then 90°, then
                // 135° for (π/2, π/4).
                Point q = p + Vector.Create(Math.Cos(angle), 0, Math.Sin(angle)) * 0.2;
                // cut along the diagonal p to q + w; this facet holds the edge p to p + w, which
                // for the first flat is the free end.
                facets.Add(DesignBody.Create(part, "facette", Triangle(p, q + w, p + w)));
                facets.Add(DesignBody.Create(part, "facette", Triangle(p, q, q + w)));
                p = q;
            }
            return facets;
        }

        // the places of the flat pattern's notes, and the middles of its bend lines (plane XY)
        static IEnumerable<string> NotePlaces(Part flat) { return flat.GetDescendants<Note>().Select(n => Place(n.Location.U, n.Location.V)); }

        static IEnumerable<string> BendMiddles(Part flat)
        {
            foreach (DesignCurve bend in flat.Curves.Where(c => c.Layer.Name == "Bend"))
            {
                // the parameter halfway through the bounds; on a line this is the midpoint.
                Point middle = bend.Shape.Geometry.Evaluate(bend.Shape.Bounds.GetParameter(0.5)).Point;
                yield return Place(middle.X, middle.Y);
            }
        }

        /// <summary>
        /// rounded to 9 digits so positions compare as text.
        /// </summary>
        static string Place(double x, double y) { return Math.Round(x, 9) + " " + Math.Round(y, 9); }

        static void Select(params IDocObject[] objects) { Window.ActiveWindow.ActiveContext.Selection = objects.ToList(); }

        static void Run(string name) { Command.GetCommand("Manufacturing_v25r1." + name).Execute(); }

        static Part Flat(Part part) { return part.Components.Single().Content.Master; }

        static IEnumerable<string> Notes(Part flat, string layer) { return flat.GetDescendants<Note>().Where(n => n.Layer.Name == layer).Select(n => n.Text); }

        static IEnumerable<double> Round(IEnumerable<double> values, int digits = 9) { return values.Select(v => Math.Round(v, digits)); }

        // two strips bent 90° then 45°, the second 1 m along Y, unfolded with the end face of the first picked (its flat
        // pattern comes first), bend lines drawn; the faces of both
        static List<DesignFace> TwoStripsUnfolded(Part part)
        {
            Func<DesignBody> strip = () => DesignBody.Create(part, "strip", Strip(new[] { 0.15, 0.3, 0.1 }, new[] { Math.PI / 2, Math.PI / 4 }));
            var faces = strip().Faces.ToList();
            DesignBody other = strip();
            other.Transform(Matrix.CreateTranslation(Vector.Create(0, 1, 0)));
            // the first strip's first face: its end face.
            Select(faces[0]);
            Run("Unfold");
            Run("IntersectCurve");
            return faces.Concat(other.Faces).ToList();
        }

        // the user picks two arcs drawn the same way; each of the N steps gives a triangle on the first arc's piece with its
        // apex on the second, and one on the second's piece with its apex on the first
        [Fact]
        public void CroquageInverseFacetsTheStripBetweenTheTwoPickedArcs()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // quarter arcs from 0 to π/2, both with DirX as start, so they run the same way.
            Func<double, double, ITrimmedCurve> arc = (r, z) => CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, z), Direction.DirX, Direction.DirY), r), Interval.Create(0, Math.PI / 2));
            DesignBody cone = DesignBody.Create(part, "cone", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { new[] { arc(0.2, 0) }, new[] { arc(0.1, 0.1) } }, false, true));
            var arcs = cone.Edges.Where(e => e.Shape.Geometry is Circle).OrderBy(e => e.Shape.StartPoint.Z).ToList();

            Run("CroquageInverse");
            AddInHost.SetSpinBox("Manufacturing_v25r1.CroquageNBInverse", 3);
            // the tool CroquageInverse opens has one guide button, the validate command.
            Command validate = Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single();
            Window.ActiveWindow.ActiveContext.Pick(arcs[0], null, false);
            validate.Update();
            Assert.False(validate.IsEnabled);
            // true adds the second arc to the pick instead of replacing the first: with one arc
            // validate is off, with two it is on.
            Window.ActiveWindow.ActiveContext.Pick(arcs[1], null, true);
            validate.Update();
            Assert.True(validate.IsEnabled);
            validate.Execute();
            Window.ActiveWindow.SetTool(null);

            // the 0.2 arc is at z = 0 and the 0.1 arc at z = 0.1; π/6 steps split the quarter into
            // 3.
            Func<double, int, Point> at = (r, k) => Point.Create(r * Math.Cos(k * Math.PI / 6), r * Math.Sin(k * Math.PI / 6), r == 0.2 ? 0 : 0.1);
            Func<IEnumerable<Point>, string> key = ps => string.Join(" ", ps.Select(p => string.Join(",", Round(new[] { p.X, p.Y, p.Z }, 6).Select(v => v + 0.0))).OrderBy(t => t));
            var expected = Enumerable.Range(0, 3).SelectMany(i => new[] { new[] { at(0.2, i), at(0.2, i + 1), at(0.1, i) }, new[] { at(0.1, i), at(0.1, i + 1), at(0.2, i + 1) } }).Select(key);
            var facets = part.Bodies.Where(b => b.Name == "croquage").ToList();
            Assert.Equal(expected.OrderBy(k => k), facets.Select(f => key(f.Shape.Vertices.Select(v => v.Position))).OrderBy(k => k));
            Assert.Equal(false, cone.GetVisibility(null));
            Assert.Empty(part.Curves);
        }

        // Multiple, as a user runs it on separate facets with one picked: unfold, stitch (the pick passes to the stitched face),
        // fix, bend lines, mean angles written on them in the order of the chain from the picked facet
        [Fact]
        public void MultipleUnfoldsStitchesAndWritesTheMeanAnglesFromThePickedFacet()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            List<DesignBody> facets = FoldedFacets(part);
            Select(facets[0].Faces.Single());

            Run("Multiple");

            DesignBody sheet = part.Bodies.Single();
            Assert.Equal(3, sheet.Faces.Count);
            // the picked facet lay in XY; the stitched face it became, the one whose normal is
            // along Z, is marked red.
            Assert.Equal(System.Drawing.Color.Red, sheet.Faces.Single(f => f.Shape.Geometry is Plane && Math.Abs(((Plane)f.Shape.Geometry).Frame.DirZ.Z) > 0.99).GetColor(null));
            Part flat = Flat(part);
            Assert.Equal(3, flat.Bodies.Count);
            var bends = flat.Curves.Where(c => c.Layer.Name == "Bend").ToList();
            // the bends are OA = 0.3 and OC = √(0.09 + 0.01) ≈ 0.3162.
            Assert.Equal(Round(new[] { L, Math.Sqrt(L * L + L * L / 9) }), Round(bends.Select(c => c.Shape.Length)));
            // 90 for the 90° fold, 180 - 45 = 135 for the 45° one, in chain order from the picked
            // facet.
            Assert.Equal(new[] { "90", "135" }, Notes(flat, "Angle"));
            Assert.Equal("ok", flat.CustomProperties["angle"].Value.ToString());
        }

        // facets lying in one plane unfold as one flat body: a bend line only where the sheet turns, one angle note on each
        [Fact]
        public void MultipleWritesOneAngleOnEachRealBendOfCoplanarFacets()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Select(TriangulatedStrip(part, Math.PI / 2, Math.PI / 4)[0].Faces.Single());

            Run("Multiple");

            Part flat = Flat(part);
            // 6 facets, but coplanar pairs unfold as one body each: 3.
            Assert.Equal(3, flat.Bodies.Count);
            Assert.Equal(new[] { "90", "135" }, Notes(flat, "Angle"));
            // the notes sit on the middles of the bend lines, in the same order.
            Assert.Equal(BendMiddles(flat), NotePlaces(flat));
        }

        // the faces of the bent strip walked from the picked end: the angles between their normals on the bend lines (layer Angle+)
        [Fact]
        public void AngleWritesTheBendAnglesOfTheStripFromThePickedEnd()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody strip = DesignBody.Create(part, "strip", Strip(new[] { 0.15, 0.3, 0.1 }, new[] { Math.PI / 2, Math.PI / 4 }));
            var faces = strip.Faces.ToList();
            Select(faces[0]);
            Run("Unfold");
            Run("IntersectCurve");

            var messages = MessageBoxes.Answer(() => Run("Angle"));

            // whether a message appears depends on the machine's installed UI language: one for
            // FRA, ENU or ITA, none otherwise.
            Assert.Equal(new[] { "FRA", "ENU", "ITA" }.Contains(CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName) ? 1 : 0, messages.Count);
            // Angle writes the bend itself (45), where the mean-angle commands write 180 - 45 =
            // 135.
            Assert.Equal(new[] { "90", "45" }, Notes(Flat(part), "Angle+"));
            // every face but the picked one turns blue.
            Assert.All(faces.Skip(1), f => Assert.Equal(System.Drawing.Color.Blue, f.GetColor(null)));
        }

        // two sheets: the angles of the picked one go on its flat pattern, the other's bend lines are left; a face in the
        // middle of a strip is refused (the walk would run out of faces before its end)
        [Theory]
        [InlineData("Angle", "90", "45")]
        [InlineData("AngleTriangulated", "90", "-45")]
        public void AngleWritesOnThePickedSheetOnlyAndRefusesAMiddleFace(string command, string first, string second)
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            var faces = TwoStripsUnfolded(part);
            var flats = part.Components.Select(c => c.Content.Master).ToList();

            MessageBoxes.Answer(() => Run(command));
            Assert.Equal(new[] { first, second }, Notes(flats[0], "Angle+"));
            Assert.Empty(Notes(flats[1], "Angle+"));

            // each strip has three faces, so faces[4] is the middle face of the second strip.
            Select(faces[4]);
            Assert.Equal("Veuillez sélectionner une face d'extrémité", MessageBoxes.Answer(() => Run(command)).Last());
            // still the two notes of the first run: the refused run added none.
            Assert.Equal(2, flats.Sum(f => Notes(f, "Angle+").Count()));
        }

        // the same walk over the stitched facets, the angle of every second bend written negative
        [Fact]
        public void AngleTriangulatedAlternatesTheSignOfTheAnglesBetweenTheStitchedFacets()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Select(FoldedFacets(part)[0].Faces.Single());
            Run("StitchTriangulated");
            IDocObject picked = Window.ActiveWindow.ActiveContext.Selection.Single();
            Run("Unfold");
            Run("IntersectCurve");

            // the second bend comes out as -45: every second angle is negated.
            Run("AngleTriangulated");

            Assert.Equal(new[] { "90", "-45" }, Notes(Flat(part), "Angle+"));
            Assert.All(part.Bodies.Single().Faces.Where(f => f != picked), f => Assert.Equal(System.Drawing.Color.Blue, f.GetColor(null)));
        }

        // every second face is a bend facet: the angles are taken between the faces on each side of it, and written on the bend
        // lines the user drew in the "Croquage" part; the command shows its two counts
        [Fact]
        public void AngleSimplifiedSkipsTheBendFacetsAndWritesOnTheDrawnBendLines()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Part croquage;
            DesignBody strip = StripAndDrawnBendLines(doc, out croquage);
            Select(strip.Faces.First());

            var messages = MessageBoxes.Answer(() => Run("AngleSimplified"));

            Assert.Equal(new[] { "nb courbe : 3", "nb angle : 3" }, messages);
            Assert.Equal(new[] { "90", "45", "90" }, Notes(croquage, "Angle"));
            // the notes sit at the Y of the drawn lines: 0, -0.3 and -0.5.
            Assert.Equal(new[] { 0.0, -0.3, -0.5 }, Round(croquage.GetDescendants<Note>().Select(n => n.Location.V)));
            // the flats are the even faces; the odd ones are the bend facets, which are skipped.
            Assert.All(new[] { 0, 2, 4, 6 }, i => Assert.Equal(System.Drawing.Color.Blue, strip.Faces.ElementAt(i).GetColor(null)));
        }

        // a strip of four flats joined by narrow bend facets (90°, 45°, 90°), and a "Croquage" part placed in the document
        // holding the three bend lines the user drew
        static DesignBody StripAndDrawnBendLines(Document doc, out Part croquage)
        {
            // each bend is split over two facet turns: q + q = 90°, e + e = 45°, q + q = 90°; the
            // flats are 150, 300, 200 and 100 mm, with 20 mm bend facets between them.
            double q = Math.PI / 4, e = Math.PI / 8;
            DesignBody strip = DesignBody.Create(doc.MainPart, "strip", Strip(new[] { 0.15, 0.02, 0.3, 0.02, 0.2, 0.02, 0.1 }, new[] { q, q, e, e, q, q }));
            croquage = Part.Create(doc, "Croquage");
            Component.Create(doc.MainPart, croquage);
            Layer bend = Layer.Create(doc, "Bend", System.Drawing.Color.Gray);
            foreach (double y in new[] { 0.0, -0.3, -0.5 })
                DesignCurve.Create(croquage, CurveSegment.Create(Point.Create(0, y, 0), Point.Create(0.2, y, 0))).Layer = bend;
            return strip;
        }

        // a second "Croquage" part with a bend line: the angles are used up on the first, the second is left; a flat or a
        // bend facet in the middle of the strip is refused (the walk would run out of faces before its end)
        [Fact]
        public void AngleSimplifiedWritesEachAngleOnceAndRefusesAMiddleFace()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Part croquage;
            DesignBody strip = StripAndDrawnBendLines(doc, out croquage);
            Part second = Part.Create(doc, "Croquage");
            Component.Create(doc.MainPart, second);
            // reuses the Bend layer that StripAndDrawnBendLines created.
            DesignCurve.Create(second, CurveSegment.Create(O, Point.Create(0.2, 0, 0))).Layer = doc.GetLayer("Bend");
            Select(strip.Faces.First());
            MessageBoxes.Answer(() => Run("AngleSimplified"));
            Assert.Equal(new[] { "90", "45", "90" }, Notes(croquage, "Angle"));
            Assert.Empty(Notes(second, "Angle"));

            // face 4 is a flat and face 5 a bend facet, both in the middle of the strip.
            foreach (int middle in new[] { 4, 5 })
            {
                // a new document each time, so notes from the previous run are not counted.
                strip = StripAndDrawnBendLines(Document.Create(), out croquage);
                Select(strip.Faces.ElementAt(middle));
                Assert.Equal(new[] { "Veuillez sélectionner une face d'extrémité" }, MessageBoxes.Answer(() => Run("AngleSimplified")));
                Assert.Empty(Notes(croquage, "Angle"));
            }
        }

        // on croquage facets, two to a flat, the diagonal is the skipped facet: the angles go on the unfolded bend lines
        [Fact]
        public void AngleSimplifiedWritesOnTheBendLinesOfTheUnfoldedFacets()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Select(TriangulatedStrip(part, Math.PI / 2, Math.PI / 4)[0].Faces.Single());
            Run("StitchTriangulated");
            Run("Unfold");
            Run("IntersectCurve");

            var messages = MessageBoxes.Answer(() => Run("AngleSimplified"));

            Part flat = Flat(part);
            // two bends, each flat's diagonal skipped as its bend facet.
            Assert.Equal(new[] { "nb courbe : 2", "nb angle : 2" }, messages);
            Assert.Equal(new[] { "90", "45" }, Notes(flat, "Angle"));
            Assert.Equal(BendMiddles(flat), NotePlaces(flat));
        }

        // the faces the user marked red: the mean angle between each and the next (180° less the angle of their normals)
        [Fact]
        public void AngleColorWritesTheAnglesBetweenTheRedFaces()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody strip = DesignBody.Create(part, "strip", Strip(new[] { 0.15, 0.3, 0.1 }, new[] { Math.PI / 2, Math.PI / 4 }));
            var faces = strip.Faces.ToList();
            faces.ForEach(f => f.SetColor(null, System.Drawing.Color.Red));
            Select(faces[0]);
            Run("Unfold");
            Run("IntersectCurve");

            Run("AngleColor");

            Assert.Equal(new[] { "90", "135" }, Notes(Flat(part), "Angle"));
            // the red faces walked become green, the last stays red and becomes the selection.
            Assert.Equal(new[] { System.Drawing.Color.Green, System.Drawing.Color.Green, System.Drawing.Color.Red }, faces.Select(f => f.GetColor(null).Value));
            Assert.Equal(faces[2], Window.ActiveWindow.ActiveContext.Selection.Single());
        }

        // a face left uncoloured is walked over; the one angle between the two red faces goes on the first bend line
        [Fact]
        public void AngleColorWalksOverUncolouredFaces()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            var faces = TwoStripsUnfolded(part);
            // the third face stays uncoloured, so only one angle can be written.
            faces[0].SetColor(null, System.Drawing.Color.Red);
            faces[1].SetColor(null, System.Drawing.Color.Red);

            Run("AngleColor");

            Assert.Equal(new[] { "90" }, part.Components.SelectMany(c => Notes(c.Content.Master, "Angle")));
        }

        // picked near the top's short edge: the gaps (mm) from that edge to the edges parallel to it on the smaller face along
        // it (itself, and the bottom edge), each with that edge's length; nothing is made
        [Fact]
        public void GetClosestSepShowsTheGapsOnTheSmallerFaceAlongThePickedEdge()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // a 0.5 × 0.25 × 0.125 box; its top is at z = 0.125.
            DesignBody box = DesignBody.Create(part, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.5, 0.25), 0.125));
            DesignFace top = box.Faces.Single(f => f.Shape.GetBoundingBox(Matrix.Identity).MinCorner.Z > 0.1);
            // 10 mm from the edge at x = -0.25, the 250 mm short edge; the end face along it (0.25
            // × 0.125) is the smaller face.
            Window.ActiveWindow.ActiveContext.Pick(top, Point.Create(-0.24, 0.05, 0.125), false);

            var messages = MessageBoxes.Answer(() => Run("GetClosestSep"));

            // messages come in pairs (gap, length): the edge itself at 0, the bottom edge 125 mm
            // below, both 250 long.
            Assert.Equal(new[] { "0 250", "125 250" }, Enumerable.Range(0, messages.Count / 2).Select(i => messages[2 * i] + " " + messages[2 * i + 1]).OrderBy(m => m));
            Assert.Single(part.Bodies);
            Assert.Empty(part.Curves);
        }

        // picked on the top of a round bar, the closest edge is a circle: the user is asked for a face near a straight edge
        [Fact]
        public void GetClosestSepWantsAStraightEdge()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody bar = DesignBody.Create(part, "bar", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.05, PointUV.Origin, 0), 0.1));
            DesignFace top = bar.Faces.Single(f => f.Shape.Geometry is Plane && f.Shape.GetBoundingBox(Matrix.Identity).MinCorner.Z > 0.05);
            // 10 mm inside the 50 mm circle, which is the closest edge.
            Window.ActiveWindow.ActiveContext.Pick(top, Point.Create(0.04, 0, 0.1), false);

            Assert.Equal(new[] { "Sélectionnez une face près d'une arête droite" }, MessageBoxes.Answer(() => Run("GetClosestSep")));
        }

        // one message per selected face, saying whether it is reversed (its plane's normal against the outward one); none
        // selected, the user is asked to select; other objects give no message
        [Fact]
        public void TestReverseTellsForEachSelectedFaceWhetherItIsReversed()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody box = DesignBody.Create(part, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.5, 0.25), 0.125));
            var caps = box.Faces.Where(f => f.Shape.Geometry is Plane && Math.Abs(((Plane)f.Shape.Geometry).Frame.DirZ.Z) > 0.99)
                .OrderBy(f => f.Shape.GetBoundingBox(Matrix.Identity).MinCorner.Z).ToList();
            // reversed when the plane's normal along Z points against the outward side: -1 for the
            // bottom, +1 for the top.
            Func<DesignFace, double, string> reversed = (f, outward) => (((Plane)f.Shape.Geometry).Frame.DirZ.Z * outward < 0).ToString();
            Select(caps[0], caps[1]);

            Assert.Equal(new[] { reversed(caps[0], -1), reversed(caps[1], 1) }, MessageBoxes.Answer(() => Run("TestReverse")));
            Select();
            Assert.Equal(new[] { "Veuillez sélectinner des arêtes" }, MessageBoxes.Answer(() => Run("TestReverse")));
            Select(caps[1].Edges.First(), caps[1]); // an edge, as the message asks, is passed over
            Assert.Equal(new[] { reversed(caps[1], 1) }, MessageBoxes.Answer(() => Run("TestReverse")));
        }

        // a tube of the given radii (one: solid; two: hollow) swept along straight runs joined by quarter bends of 100 mm radius
        // in the XY plane; the first run goes along X from the origin
        static DesignBody Tube(Part part, double[] radii, params double[] runs)
        {
            var path = new List<ITrimmedCurve>();
            Point p = O;
            Vector along = Vector.Create(1, 0, 0);
            foreach (int i in Enumerable.Range(0, runs.Length))
            {
                if (i > 0)
                {
                    // along turned +90° about Z, so each bend turns left.
                    Vector side = Vector.Create(-along.Y, along.X, 0);
                    Point center = p + side * 0.1, end = center + along * 0.1;
                    // a quarter arc of radius 0.1 from p to end, around center.
                    path.Add(CurveSegment.CreateArc(center, p, end, Direction.DirZ));
                    p = end;
                    along = side;
                }
                path.Add(CurveSegment.Create(p, p + along * runs[i]));
                p = p + along * runs[i];
            }
            // the section plane's normal is X (DirY × DirZ), square to the first run.
            Plane start = Plane.Create(Frame.Create(O, Direction.DirY, Direction.DirZ));
            Profile profile = new Profile(start, radii.Select(r => (ITrimmedCurve)CurveSegment.Create(Circle.Create(start.Frame, r))).ToList());
            return DesignBody.Create(part, "tube", Body.SweepProfile(profile, path));
        }

        /// <summary>
        /// metres to millimetres to 0.1, e.g. 0.50708 becomes 507.1 mm.
        /// </summary>
        static string Millimetres(double metres) { return Math.Round(metres * 1000, 1) + " mm"; }

        static DesignFace FirstRun(DesignBody tube)
        {
            // the outer cylinder of the run starting at x = 0; the bends are not cylinders, and
            // the later runs start further along.
            return tube.Faces.Where(f => f.Shape.Geometry is Cylinder).OrderBy(f => ((Cylinder)f.Shape.Geometry).Radius).Last(f => f.Shape.GetBoundingBox(Matrix.Identity).MinCorner.X < 0.01);
        }

        // a straight tube along Z of the given length, with cylindrical sides of the given radii
        static void AssertStraightTube(DesignBody tube, double length, params double[] radii)
        {
            // radii are compared sorted ascending, so pass them smallest first.
            Assert.Equal(radii, tube.Shape.Faces.Select(f => f.Geometry).OfType<Cylinder>().Select(c => Math.Round(c.Radius, 9)).OrderBy(r => r));
            Assert.Equal(length, tube.Shape.GetBoundingBox(Matrix.Identity).Size.Z, 9);
        }

        // the centre line of a solid bent tube (runs and bend arcs) is drawn and measured, and the straight tube to bend is made
        [Fact]
        public void CintrageMeasuresTheCentreLineAndMakesTheStraightTube()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody tube = Tube(part, new[] { 0.02 }, 0.2, 0.15);
            Select(FirstRun(tube));

            var messages = MessageBoxes.Answer(() => Run("Cintrage"));

            // 0.2 + 0.15708 + 0.15 ≈ 0.5071 m, shown as 507.1 mm.
            double length = 0.2 + Math.PI / 2 * 0.1 + 0.15;
            Assert.Equal(new[] { Millimetres(length) }, messages);
            // one curve per run and per bend arc.
            Assert.Equal(Round(new[] { 0.2, Math.PI / 2 * 0.1, 0.15 }), Round(part.Curves.Select(c => c.Shape.Length)));
            AssertStraightTube(part.Bodies.Single(b => b.Name == "Tube avant cintrage"), length, 0.02);
        }

        // nothing selected: the user is asked to select and nothing is made; what is not a face in the selection is passed over
        [Fact]
        public void CintrageWantsAFace()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody tube = Tube(part, new[] { 0.02 }, 0.2, 0.15);
            Select();
            Assert.Equal(new[] { Resources.MessageBendSelection }, MessageBoxes.Answer(() => Run("Cintrage")));
            Assert.Empty(part.Curves);

            Select(tube.Edges.First(), FirstRun(tube));
            // the edge is passed over; the face still gives the full length.
            Assert.Equal(new[] { Millimetres(0.35 + Math.PI / 2 * 0.1) }, MessageBoxes.Answer(() => Run("Cintrage")));
        }

        // the same with the bends' positions: the faces walked are marked (runs red, bends black), and the middle of each bend
        // is listed from the start of the tube
        [Fact]
        public void CintrageWithBendInfoListsWhereEachBendIsAlongTheTube()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            DesignBody tube = Tube(part, new[] { 0.02, 0.018 }, 0.2, 0.15, 0.1);
            Select(FirstRun(tube));

            var messages = MessageBoxes.Answer(() => Run("CintrageWithBendInfo"));

            double arc = Math.PI / 2 * 0.1, length = 0.45 + 2 * arc;
            // arc ≈ 157.08 mm and the total is 764.2 mm; the bend middles are 200 + arc/2 = 278.5
            // and 350 + 1.5·arc = 585.6 mm.
            Assert.Equal(new[] { Millimetres(length), string.Format("1 x {0}\n2 x {1}\n", Math.Round(200 + arc * 500, 1), Math.Round(350 + arc * 1500, 1)) }, messages);
            // 3 runs + 2 arcs.
            Assert.Equal(5, part.Curves.Count);
            AssertStraightTube(part.Bodies.Single(b => b.Name == Resources.NameBendTube), length, 0.018, 0.02);
            // the outer faces span the 0.04 diameter in Z; the inner ones span only 0.036, and the
            // planar end caps are left out.
            var outer = tube.Faces.Where(f => !(f.Shape.Geometry is Plane) && f.Shape.GetBoundingBox(Matrix.Identity).Size.Z > 0.039).ToList();
            Assert.Equal(new[] { 3, 2 }, new[] { System.Drawing.Color.Red, System.Drawing.Color.Black }.Select(c => outer.Count(f => f.GetColor(null) == c)));
        }

        // the straight tube keeps the section of the bent one: hollow for Cintrage, solid for CintrageWithBendInfo
        [Fact]
        public void TheStraightTubeIsHollowOrSolidAsTheBentOne()
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Select(FirstRun(Tube(part, new[] { 0.02, 0.018 }, 0.2, 0.15)));
            MessageBoxes.Answer(() => Run("Cintrage"));
            AssertStraightTube(part.Bodies.Single(b => b.Name == "Tube avant cintrage"), 0.35 + Math.PI / 2 * 0.1, 0.018, 0.02);

            part = Document.Create().MainPart;
            Select(FirstRun(Tube(part, new[] { 0.02 }, 0.2, 0.15)));
            MessageBoxes.Answer(() => Run("CintrageWithBendInfo"));
            AssertStraightTube(part.Bodies.Single(b => b.Name == Resources.NameBendTube), 0.35 + Math.PI / 2 * 0.1, 0.02);
        }
    }
}
