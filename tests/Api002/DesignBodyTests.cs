using System.IO;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's DesignBody is the design body the document model hands out (found through its Creator)
    public class DesignBodyTests
    {
        [Fact]
        public void DesignBodyWrapsTheModelerBodyInThePart()
        {
            Document doc = Document.Create();
            Body box = Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1), 0.05);
            DesignBody design = DesignBody.Create(doc.MainPart, "Boîte", box);

            Assert.Same(design, DesignBody.GetDesignBody(box));
            Assert.Same(design, doc.MainPart.Bodies.Single());
            Assert.Same(doc.MainPart, design.Parent);
            Assert.Same(box, design.Shape);
            Assert.Equal("Boîte", design.Name);
            Assert.Equal(6, design.Faces.Count);
            Assert.Equal(12, ((IDesignBody)design).Edges.Count);
            Assert.Same(design.Faces.First(), design.GetDesignFace(box.Faces.First()));
            Assert.Equal(0.001, design.MassProperties.Volume, 10);

            design.Transform(Matrix.CreateTranslation(Vector.Create(0, 0, 1)));
            Assert.Equal(1.0, box.GetBoundingBox(Matrix.Identity).MinCorner.Z, 10);

            string path = Path.Combine(Path.GetTempPath(), "designbody-test.txt");
            design.Save(BodySaveFormat.Text, path);
            Assert.Contains("faces 6 edges 12", File.ReadAllText(path));
        }
    }
}
