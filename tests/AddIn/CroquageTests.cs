using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    public class CroquageTests
    {
        // facetting between two selected edges: each step gives two planar triangles between the arcs' division points
        [Fact]
        public void CroquageFacetsTheHopperCornerBetweenTheTwoSelectedArcs()
        {
            AddInHost.Load();
            Command.GetCommand("Manufacturing_v25r1.TremieRondCarreInclineValidate").Execute();
            DesignBody hopper = Window.ActiveWindow.Document.MainPart.Bodies.Single();
            var arcs = hopper.Edges.Where(e => e.Shape.Geometry is Circle).ToList();
            DesignEdge bottom = arcs.First(e => e.Shape.StartPoint.Z == 0), top = arcs.First(e => e.Shape.StartPoint.Z > 0);
            AddInHost.SetSpinBox("Manufacturing_v25r1.CroquageNB", 4);

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { bottom, top };
            Command.GetCommand("Manufacturing_v25r1.CroquageValidate").Execute();

            Part part = Window.ActiveWindow.Document.MainPart;
            var facets = part.Bodies.Where(b => b.Name == "croquage").ToList();
            Assert.Equal(8, facets.Count);
            Assert.All(facets, f => Assert.Equal(3, f.Shape.Edges.Count));
            Assert.All(facets.SelectMany(f => f.Shape.Edges).Select(e => e.StartPoint),
                p => Assert.True(bottom.Shape.GetClosestSeparation(p.AsCurve()).Distance < 1e-9 || top.Shape.GetClosestSeparation(p.AsCurve()).Distance < 1e-9));
            Assert.Equal(false, hopper.GetVisibility(null));
            Assert.Empty(part.Curves);
        }
    }

    static class PointCurves
    {
        public static ITrimmedCurve AsCurve(this Point p) { return CurveSegment.Create(PointCurve.Create(p)); }
    }
}
