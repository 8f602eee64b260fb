/*
 * Builds small extruded, lofted and planar bodies and wraps them as design bodies in a fresh
 * document's main part. Each test then checks one area: the two-way mapping between modeler and
 * design objects, mass properties under a material, scaling and moving, face and edge
 * tessellation, hole detection, and saving to a file. The helper shapes have simple sizes, so the
 * expected masses, areas and bounds can be worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace Manufacturing.Tests.Api002
{
    // 002's DesignBody is the design body the document model hands out (found through its Creator)
    public class DesignBodyTests
    {
        /// <summary>
        /// A 0.2 × 0.1 plate extruded by 0.05, giving a volume of 0.001 and 6 faces and 12 edges.
        /// </summary>
        static Body Box() { return Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05); }
        /// <summary>
        /// A rod of radius 0.01 and length 0.1, with two cap faces and one cylindrical side.
        /// </summary>
        static Body Rod() { return Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.01, PointUV.Origin), 0.1); }

        [Fact]
        public void DesignBodyWrapsTheModelerBodyInThePart()
        {
            Document doc = Document.Create();
            Body box = Box();
            DesignBody design = DesignBody.Create(doc.MainPart, "Boîte", box);

            // The modeler body maps back to its design body. A body that was never wrapped has no
            // design body.
            Assert.Same(design, DesignBody.GetDesignBody(box));
            Assert.Null(DesignBody.GetDesignBody(Box()));
            Assert.Same(design, doc.MainPart.Bodies.Single());
            Assert.Same(doc.MainPart, design.Parent);
            Assert.Same(box, design.Shape);
            Assert.Equal("Boîte", design.Name);
            design.Name = "Caisse";
            Assert.Equal("Caisse", design.Name);
            Assert.Equal(6, design.Faces.Count);
            // Edges is reached through the IDesignBody interface cast.
            Assert.Equal(12, ((IDesignBody)design).Edges.Count);
            Assert.Equal(design.Faces, design.GetChildren<DesignFace>());
            // Face and edge lookups go from modeler topology to design objects. A null face, or a
            // face of another body, gives null.
            Assert.Same(design.Faces.First(), design.GetDesignFace(box.Faces.First()));
            Edge edge = box.Edges.Last();
            Assert.Same(edge, design.GetDesignEdge(edge).Shape);
            Assert.Null(design.GetDesignFace(null));
            Assert.Null(design.GetDesignFace(Box().Faces.First()));
            // Wrapping a body that already has a design body is refused.
            Assert.Throws<ArgumentException>(() => DesignBody.Create(doc.MainPart, "Encore", box));
            Assert.Throws<ArgumentNullException>(() => DesignBody.Create(null, "Sans pièce", Box()));
        }

        [Fact]
        public void MaterialGivesTheMassAndScalingChangesTheVolume()
        {
            DesignBody design = DesignBody.Create(Document.Create().MainPart, "Acier", Box());
            // With no material set, the mass is 0.
            Assert.Null(design.Material);
            Assert.Equal(0, design.MassProperties.Mass);
            design.Material = DocumentMaterial.Create("Acier", 7850);
            Assert.Equal("Acier", design.EffectiveMaterial.Name);
            // Mass is volume times density: 0.001 × 7850 = 7.85.
            Assert.Equal(0.001 * 7850, design.MassProperties.Mass, 9);
            // The surface area is 2(0.2·0.1 + 0.2·0.05 + 0.1·0.05) = 2(0.02 + 0.01 + 0.005) =
            // 0.07.
            Assert.Equal(2 * (0.02 + 0.01 + 0.005), design.MassProperties.Area, 9);

            design.Scale(Frame.World, 2, 1, 3);
            // Scale factors 2, 1 and 3 multiply the volume by 6: 0.001 × 6 = 0.006.
            Assert.Equal(0.006, design.MassProperties.Volume, 10);
            // A zero scale factor is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => design.Scale(Frame.World, 1, 0, 1));
            design.Transform(Matrix.CreateTranslation(Vector.Create(0, 0, 1)));
            Assert.Equal(1.0, design.Shape.GetBoundingBox(Matrix.Identity).MinCorner.Z, 10);

            var bottom = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.World, 2)) };
            var top = new List<ITrimmedCurve> { CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, 3), Direction.DirX, Direction.DirY), 1)) };
            DesignBody cone = DesignBody.Create(design.Parent, "Cône", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { bottom, top }, false, true));
            // The loft is a frustum with R = 2, r = 1 and h = 3. Its centroid height is h(R² + 2Rr
            // + 3r²)/(4(R² + Rr + r²)) = 3·11/28 ≈ 1.18, below mid-height 1.5.
            Assert.Equal(3 * (4 + 4 + 3) / (4.0 * 7), cone.MassProperties.Center.Z, 3); // the centre of the volume, below mid-height
        }

        [Fact]
        public void TessellationsCoverTheFacesAndFollowTheEdges()
        {
            DesignBody design = DesignBody.Create(Document.Create().MainPart, "Tige", Rod());
            Body rod = design.Shape;
            // A null face list asks for every face, which for the rod is two caps plus the side.
            var all = design.GetTessellation(null);
            Assert.Equal(3, all.Count);
            Face side = rod.Faces.Single(f => f.Geometry is Cylinder);
            // Each side mesh point lies at radius 0.01 from the axis.
            FaceTessellation sideMesh = design.GetTessellation(new[] { side }).Single().Value;
            Assert.All(sideMesh.Points, p => Assert.Equal(0.01, Math.Sqrt(p.X * p.X + p.Y * p.Y), 9));
            Assert.Equal(3, design.GetTessellationCore(null).Count);
            // Faces belonging to another body are rejected.
            Assert.Throws<ArgumentException>(() => design.GetTessellation(Rod().Faces));

            Box box = design.GetTessellationBoundingBox(Matrix.Identity, false);
            Assert.Equal(0.1, box.Size.Z, 9);
            // The mesh bounds follow the given matrix: a max z of 0.1 shifted up by 1 gives 1.1.
            Assert.Equal(1.1, design.GetTessellationBoundingBox(Matrix.CreateTranslation(Vector.Create(0, 0, 1)), true).MaxCorner.Z, 9);

            foreach (var edges in new[] { design.GetEdgeTessellation(null), design.GetEdgeTessellationCore(null) })
            {
                Assert.Equal(2, edges.Count); // the two circles: a closed side has no seam
                foreach (var kv in edges.Where(e => e.Key.Geometry is Circle))
                {
                    var pts = kv.Value.ToList();
                    // The circles are sampled finely, not just at their ends.
                    Assert.True(pts.Count > 8);
                    Assert.Equal(0, (pts.First() - kv.Key.StartPoint).Magnitude, 9);
                    Assert.Equal(0, (pts.Last() - pts.First()).Magnitude, 9); // a circle closes on itself
                    Assert.All(pts, p => Assert.Equal(0.01, Math.Sqrt(p.X * p.X + p.Y * p.Y), 9));
                }
            }
            Edge line = Box().Edges.First();
            DesignBody boxDesign = DesignBody.Create(Document.Create().MainPart, "Boîte", line.Body);
            // A straight edge tessellates to just its two end points.
            var segment = boxDesign.GetEdgeTessellation(new[] { line })[line].ToList();
            Assert.Equal(new[] { line.StartPoint, line.EndPoint }, segment);
        }

        [Fact]
        public void HolesAreIdentifiedAsTheBoresOfTheBody()
        {
            Document doc = Document.Create();
            var square = new RectangleProfile(Plane.PlaneXY, 0.1, 0.1).Boundary;
            var bore = CurveSegment.Create(Circle.Create(Frame.World, 0.01));
            Body plate = Body.ExtrudeProfile(new Profile(Plane.PlaneXY, square.Concat(new[] { bore }).ToList()), 0.02);
            DesignBody design = DesignBody.Create(doc.MainPart, "Plaque", plate);
            Hole hole = design.IdentifyHoles(new IdentifyHoleOptions()).Single();
            // The bore has radius 0.01, so the found hole's diameter is 0.02.
            Assert.Equal(0.02, hole.Diameter, 12);
            // A solid rod has no bores, so no holes are found.
            Assert.Empty(DesignBody.Create(doc.MainPart, "Tige", Rod()).IdentifyHoles(new IdentifyHoleOptions()));
        }

        [Fact]
        public void SaveWritesTheBodyWithItsFaceIds()
        {
            DesignBody design = DesignBody.Create(Document.Create().MainPart, "Sauvée", Box());
            // Both saves write to the same fixed temp file, so the binary save overwrites the text
            // one.
            string path = Path.Combine(Path.GetTempPath(), "designbody-test.txt");
            design.Save(BodySaveFormat.Text, path);
            string text = File.ReadAllText(path);
            Assert.Contains("faces 6 edges 12", text);
            Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(text, @"face \d+ \w+ area \S+ id F\d+").Count); // face ids set before saving
            design.Save(BodySaveFormat.Binary, path, 24, 2, 1);
            // The three trailing numbers passed to Save appear as the version in the binary file's
            // header.
            Assert.StartsWith("OblaLio modeler file 24.2.1 binary", File.ReadAllText(path));
            // A path that is only whitespace is rejected.
            Assert.Throws<ArgumentException>(() => design.Save(BodySaveFormat.Text, "  "));
        }
    }
}
