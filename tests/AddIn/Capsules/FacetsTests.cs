/*
 * Tests that drive the add-in's tessellate, hopper and stitch commands the way the host does, then
 * check the bodies they leave. Each test loads the add-in (only the first call connects it) and
 * creates a fresh document. It then runs a launcher command, sets its spin box and runs the tool's
 * single guide button or validate command. The results are measured with AssertFacets, whose
 * triangle count and exact volume show how finely a curved shape was split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    // tessellation (facets through the body's tessellation) and stitching (bodies knitted into one)
    public class FacetsTests
    {
        /// <summary>
        /// An x by y rectangle extruded by z, so its volume is x·y·z and, once tessellated, each of
        /// its 6 faces gives 2 triangles.
        /// </summary>
        static Body Box(double x, double y, double z) { return Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, x, y, PointUV.Origin), z); }

        /// <summary>
        /// A one-face planar sheet bounded by the three segments; the assert fails the test when no
        /// plane fits the points, such as collinear ones.
        /// </summary>
        static Body Triangle(params Point[] p)
        {
            Plane plane;
            Assert.True(AddInHelper.TryCreatePlaneFromPoints(p, out plane));
            return Body.CreatePlanarBody(plane, new List<ITrimmedCurve> { CurveSegment.Create(p[0], p[1]), CurveSegment.Create(p[1], p[2]), CurveSegment.Create(p[2], p[0]) });
        }

        /// <summary>
        /// The origin and the three points 0.1 along each axis are the corners of a tetrahedron of
        /// volume 0.1³/6.
        /// </summary>
        static readonly Point O = Point.Origin, A = Point.Create(0.1, 0, 0), B = Point.Create(0, 0.1, 0), C = Point.Create(0, 0, 0.1);

        /// <summary>
        /// Checks the face count on the design body, then that every face of its shape is a planar
        /// triangle, that the shape is closed and that its volume matches to 12 decimal places.
        /// </summary>
        static void AssertFacets(DesignBody body, int count, double volume)
        {
            Assert.Equal(count, body.Faces.Count);
            Assert.All(body.Shape.Faces, f => { Assert.IsType<Plane>(f.Geometry); Assert.Equal(3, f.Edges.Count); });
            Assert.True(body.Shape.IsClosed);
            Assert.Equal(volume, body.Shape.Volume, 12);
        }

        [Fact]
        public void TessellateReplacesEveryBodyOfThePartAndOfItsComponentsByItsFacets()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody.Create(doc.MainPart, "rond", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.05, PointUV.Origin), 0.1));
            Part sub = Part.Create(doc, "sous-ensemble");
            DesignBody.Create(sub, "boite", Box(0.2, 0.1, 0.05));
            Component.Create(doc.MainPart, sub);

            // The command only opens its tool: the options and status are checked before the spin
            // box is set and the guide button runs the tessellation.
            Command.GetCommand("Manufacturing_v25r1.Tessellate").Execute();
            Tool tool = Window.ActiveWindow.ActiveTool;
            Assert.Equal(Resources.TessellateOptions, tool.OptionsXml);
            Assert.Equal(Resources.TesselateStatusText, tool.Status);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TessellateNumber", 2);
            tool.GuideLayout.Buttons.Single().Execute();

            // 2 segments per quarter turn: an octagonal prism, its sides in 16 triangles, each cap in 6
            DesignBody rond = Assert.Single(doc.MainPart.Bodies);
            Assert.Equal("rond", rond.Name);
            AssertFacets(rond, 16 + 2 * 6, 4 * 0.05 * 0.05 * Math.Sin(Math.PI / 4) * 0.1);
            // The body of the sub-part is replaced too, and the box gives 6 faces × 2 = 12
            // triangles of volume 0.001.
            DesignBody boite = Assert.Single(sub.Bodies);
            Assert.Equal("boite", boite.Name);
            AssertFacets(boite, 12, 0.2 * 0.1 * 0.05);
            // The tool is cleared so it does not stay active in the window for later tests.
            Window.ActiveWindow.SetTool(null);
        }

        [Fact]
        public void TessellateLoftFacetsThePickedLoftIntoBodyLoftAndHidesIt()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var bottom = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.World, 0.1)) };
            var top = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, 0.2), Direction.DirX, Direction.DirY), 0.05)) };
            DesignBody loft = DesignBody.Create(doc.MainPart, "loft", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { bottom, top }, false, false));
            DesignBody box = DesignBody.Create(doc.MainPart, "boite", Box(0.1, 0.1, 0.1));

            Command.GetCommand("Manufacturing_v25r1.TessellateLoft").Execute();
            Assert.Equal(Resources.TesselateLoftStatusText, Window.ActiveWindow.ActiveTool.Status);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TessellateLoftNumber", 3);
            Command validate = Command.GetCommand("Manufacturing_v25r1.TessellateLoftValidate");
            // With nothing selected, the validate command's update leaves it disabled.
            validate.Update();
            Assert.False(validate.IsEnabled);
            // Picking a face of the loft selects the loft body itself, which is what enables
            // validate.
            Window.ActiveWindow.ActiveContext.Pick(loft.Faces.First(), null, false);
            Assert.Equal(loft, Window.ActiveWindow.ActiveContext.Selection.Single());
            validate.Update();
            Assert.True(validate.IsEnabled);
            validate.Execute();

            // 3 segments per quarter turn: a frustum of 12-gons, its side in 24 triangles, each cap in 10
            Assert.Equal(false, loft.GetVisibility(null));
            DesignBody facets = Assert.Single(doc.MainPart.Bodies, b => b.Name == Resources.TessellateLoftBodyName);
            double a1 = 3 * 0.1 * 0.1, a2 = 3 * 0.05 * 0.05;
            AssertFacets(facets, 24 + 2 * 10, 0.2 / 3 * (a1 + a2 + Math.Sqrt(a1 * a2)));
            // The hidden loft, the new facets and the untouched box: three bodies, and the box
            // keeps its 6 faces.
            Assert.Equal(3, doc.MainPart.Bodies.Count);
            Assert.Equal(6, box.Faces.Count);
            Window.ActiveWindow.SetTool(null);
        }

        [Fact]
        public void TremieDecentreAllEndsWithItsFacetsAndLoftsStitchedIntoOneSheet()
        {
            AddInHost.Load();
            Document.Create();
            Command.GetCommand("Manufacturing_v25r1.TremieDecentreAll").Execute();
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieDecentreAllCroquage", 3);
            Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single().Execute();

            // 4 corners of 2·3 facets, 3 lofts and the face: one sheet, open only along its bottom outline and its top ring
            Part part = Window.ActiveWindow.Document.MainPart;
            DesignBody hopper = Assert.Single(part.Bodies);
            Assert.Equal(4 * 2 * 3 + 4, hopper.Faces.Count);
            var free = hopper.Shape.Edges.Where(e => e.Faces.Count == 1).ToList();
            Assert.Equal(4 + 4 * 3, free.Count(e => Math.Abs(e.StartPoint.Z) < 1e-9 && Math.Abs(e.EndPoint.Z) < 1e-9));
            Assert.Equal(4 * 3, free.Count(e => e.StartPoint.Z > 0.1 && e.EndPoint.Z > 0.1));
            // The 16 edges at z = 0 and the 12 above 0.1 make up all 28 free edges, so no seam is
            // left open between the stitched pieces.
            Assert.Equal(28, free.Count);

            // a solid is no surface: stitching again leaves it
            DesignBody box = DesignBody.Create(part, "boite", Box(0.1, 0.1, 0.1));
            // The box is a closed solid, so the stitch command leaves it as a separate body next
            // to the hopper sheet.
            Command.GetCommand("Manufacturing_v25r1.Stitch").Execute();
            Assert.Equal(2, part.Bodies.Count);
            Assert.Contains(box, part.Bodies);
        }

        [Fact]
        public void StitchTriangulatedJoinsTheTrianglesOfThePartAndOfItsPlacedComponentsButNotTheFlatPattern()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            Vector d = Vector.Create(0.5, 0, 0);
            DesignBody.Create(doc.MainPart, "facette", Triangle(O, A, B));
            DesignBody.Create(doc.MainPart, "facette", Triangle(O, A, C));
            DesignBody box = DesignBody.Create(doc.MainPart, "boite", Box(0.1, 0.1, 0.1));
            Part sub = Part.Create(doc, "sous-ensemble");
            DesignBody.Create(sub, "facette", Triangle(O - d, B - d, C - d));
            DesignBody.Create(sub, "facette", Triangle(A - d, B - d, C - d));
            // The sub-part's triangles sit at −d and the component is moved back by d. Only with
            // that placement do they land on faces OBC and ABC and close the tetrahedron with the
            // main part's OAB and OAC.
            Component.Create(doc.MainPart, sub).Transform(Matrix.CreateTranslation(d));
            // This part and its two triangles are expected to be left alone by the stitch.
            Part flat = Part.Create(doc, "Multibend part");
            DesignBody.Create(flat, "pli", Triangle(O, A, B));
            DesignBody.Create(flat, "pli", Triangle(A, B, Point.Create(0.1, 0.1, 0)));
            Component.Create(doc.MainPart, flat);

            Command.GetCommand("Manufacturing_v25r1.StitchTriangulated").Execute();

            // the four triangles, the component's placed where it shows them, close the tetrahedron
            Assert.Equal(2, doc.MainPart.Bodies.Count);
            Assert.Contains(box, doc.MainPart.Bodies);
            DesignBody solid = doc.MainPart.Bodies.Single(b => b != box);
            Assert.Equal("facette", solid.Name);
            AssertFacets(solid, 4, 0.1 * 0.1 * 0.1 / 6);
            // The component's triangles are taken out of the sub-part and joined into the main
            // part's body.
            Assert.Empty(sub.Bodies);
            Assert.Equal(2, flat.Bodies.Count);
        }

        [Fact]
        public void StitchTriangulatedSelectedJoinsOnlyTheBodiesOfTheSelectedFaces()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            var tetrahedron = new[] { Triangle(O, A, B), Triangle(O, A, C), Triangle(O, B, C), Triangle(A, B, C) }
                .Select(t => DesignBody.Create(doc.MainPart, "facette", t)).ToList();
            DesignBody other = DesignBody.Create(doc.MainPart, "autre", Triangle(Point.Create(0, 0, 0.2), Point.Create(0.1, 0, 0.2), Point.Create(0, 0.1, 0.2)));

            // One face of each of the four tetrahedron triangles is selected, and the triangle at
            // z = 0.2 is not.
            Window.ActiveWindow.ActiveContext.Selection = tetrahedron.Select(b => (IDocObject)b.Faces.Single()).ToList();
            Command.GetCommand("Manufacturing_v25r1.StitchTriangulatedSelected").Execute();

            Assert.Equal(2, doc.MainPart.Bodies.Count);
            Assert.Contains(other, doc.MainPart.Bodies);
            AssertFacets(doc.MainPart.Bodies.Single(b => b != other), 4, 0.1 * 0.1 * 0.1 / 6);
        }
    }
}
