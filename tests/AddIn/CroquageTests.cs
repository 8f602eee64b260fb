/*
 * Tests the croquage commands, which facet the surface between two picked edges into planar
 * triangles named croquage. Each test sets the step count in a spin box, selects the two edges in
 * order and runs the validate command. The resulting triangles are turned into order-free text
 * keys and compared with keys built from the expected division points. The forward and inverse
 * commands are run through the same cases, each with its own spin box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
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
            // The hopper's bottom arc lies at Z 0 and its top arc higher.
            DesignEdge bottom = arcs.First(e => e.Shape.StartPoint.Z == 0), top = arcs.First(e => e.Shape.StartPoint.Z > 0);
            AddInHost.SetSpinBox("Manufacturing_v25r1.CroquageNB", 4);

            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { bottom, top };
            Command.GetCommand("Manufacturing_v25r1.CroquageValidate").Execute();

            Part part = Window.ActiveWindow.Document.MainPart;
            var facets = part.Bodies.Where(b => b.Name == "croquage").ToList();
            // Four steps of two triangles each give eight facets.
            Assert.Equal(8, facets.Count);
            Assert.All(facets, f => Assert.Equal(3, f.Shape.Edges.Count));
            // Every triangle corner lies on one of the two picked arcs, within 1e-9.
            Assert.All(facets.SelectMany(f => f.Shape.Edges).Select(e => e.StartPoint),
                p => Assert.True(bottom.Shape.GetClosestSeparation(p.AsCurve()).Distance < 1e-9 || top.Shape.GetClosestSeparation(p.AsCurve()).Distance < 1e-9));
            // The facetted hopper is hidden and no curves are left in the part.
            Assert.Equal(false, hopper.GetVisibility(null));
            Assert.Empty(part.Curves);
        }

        // the two full circles of a cone frustum: start and end coincide, both circles are walked from their start
        [Theory]
        [InlineData("CroquageValidate", "CroquageNB")]
        [InlineData("CroquageInverseValidate", "CroquageNBInverse")]
        public void CroquagesFacetTheFrustumBetweenItsTwoFullCircles(string validate, string steps)
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // A full circle at height z starting on the X axis, so both circles start at angle 0.
            Func<double, double, ITrimmedCurve> circle = (r, z) => CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, z), Direction.DirX, Direction.DirY), r));
            DesignBody frustum = DesignBody.Create(part, "cone", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { new[] { circle(0.2, 0) }, new[] { circle(0.1, 0.1) } }, false, true));
            var circles = frustum.Edges.OrderBy(e => e.Shape.StartPoint.Z).ToList();

            // Four steps put the division points a quarter turn apart.
            var facets = Run(validate, steps, 4, circles[0], circles[1]);

            // Step k pairs the points at angle kπ/2 on each circle; at k = 4 the points return to
            // the start and close the ring.
            Assert.Equal(Strip(k => At(0.2, 0, k * Math.PI / 2), k => At(0.1, 0.1, k * Math.PI / 2), 4), facets);
        }

        // a flat ring sector: its outer arc is drawn anticlockwise, its inner arc clockwise; each facet covers its own piece of the strip
        [Theory]
        [InlineData("CroquageValidate", "CroquageNB")]
        [InlineData("CroquageInverseValidate", "CroquageNBInverse")]
        public void CroquagesFacetTheStripBetweenTwoArcsRunningOppositeWays(string validate, string steps)
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            // Outer arc of radius 0.2 drawn anticlockwise from 0 to 90°, inner arc of radius 0.1
            // drawn clockwise from 90° back to 0.
            var boundary = new List<ITrimmedCurve>
            {
                CurveSegment.CreateArc(Point.Origin, At(0.2, 0, 0), At(0.2, 0, Math.PI / 2), Direction.DirZ),
                CurveSegment.Create(At(0.2, 0, Math.PI / 2), At(0.1, 0, Math.PI / 2)),
                CurveSegment.CreateArc(Point.Origin, At(0.1, 0, Math.PI / 2), At(0.1, 0, 0), -Direction.DirZ),
                CurveSegment.Create(At(0.1, 0, 0), At(0.2, 0, 0))
            };
            DesignBody sector = DesignBody.Create(part, "secteur", Body.CreatePlanarBody(Plane.PlaneXY, boundary));
            // Sorted by radius, so the outer arc is picked first.
            var arcs = sector.Edges.Where(e => e.Shape.Geometry is Circle).OrderByDescending(e => ((Circle)e.Shape.Geometry).Radius).ToList();

            var facets = Run(validate, steps, 3, arcs[0], arcs[1]);

            // Both arcs are divided at kπ/6 from angle 0, so facets pair points at the same angle
            // even though the inner arc runs the other way.
            Assert.Equal(Strip(k => At(0.2, 0, k * Math.PI / 6), k => At(0.1, 0, k * Math.PI / 6), 3), facets);
        }

        // a curve the user drew before the run stays; two design curves picked instead of edges: the user is told, nothing
        // is made; with no window open the command is off
        [Theory]
        [InlineData("CroquageValidate", "CroquageNB")]
        [InlineData("CroquageInverseValidate", "CroquageNBInverse")]
        public void CroquagesKeepTheUserCurvesAndRefuseDesignCurves(string validate, string steps)
        {
            AddInHost.Load();
            Part part = Document.Create().MainPart;
            Func<double, double, ITrimmedCurve> circle = (r, z) => CurveSegment.Create(Circle.Create(Frame.Create(Point.Create(0, 0, z), Direction.DirX, Direction.DirY), r));
            DesignBody frustum = DesignBody.Create(part, "cone", Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { new[] { circle(0.2, 0) }, new[] { circle(0.1, 0.1) } }, false, true));
            var circles = frustum.Edges.OrderBy(e => e.Shape.StartPoint.Z).ToList();
            // A user curve drawn before the run; only the command's own helper curves may go.
            DesignCurve mine = DesignCurve.Create(part, CurveSegment.Create(Point.Origin, Point.Create(0.3, 0, 0)));
            Command command = Command.GetCommand("Manufacturing_v25r1." + validate);

            Assert.Equal(8, Run(validate, steps, 4, circles[0], circles[1]).Count);
            // The helper curves are gone and the user's line remains.
            Assert.Equal(new[] { mine }, part.Curves);

            // Two design curves, not edges: the selection leaves the command enabled, but
            // execution refuses it.
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { mine, DesignCurve.Create(part, circle(0.3, 0)) };
            command.Update();
            Assert.True(command.IsEnabled);
            Assert.Equal(new[] { "Veuillez sélectionner deux arêtes" }, MessageBoxes.Answer(() => command.Execute()));
            // The refusal changes nothing: there are still eight facets and the two curves.
            Assert.Equal(8, part.Bodies.Count(b => b.Name == "croquage"));
            Assert.Equal(2, part.Curves.Count);

            // With every window closed, the command reports itself disabled.
            foreach (var window in OblaLio.UserInterface.InteractionWindow.Windows.ToList())
                OblaLio.UserInterface.InteractionWindow.Close(window);
            command.Update();
            Assert.False(command.IsEnabled);
            // A new document, so the host has an open window again after this test.
            Document.Create();
        }

        /// <summary>
        /// Point at radius r and height z, with the angle in radians measured from the X axis.
        /// </summary>
        static Point At(double r, double z, double angle) { return Point.Create(r * Math.Cos(angle), r * Math.Sin(angle), z); }

        /// <summary>
        /// Sets the step count, selects the first edge then the second, and runs the command. It
        /// returns the keys of all croquage bodies in the main part, sorted so that body order does
        /// not matter.
        /// </summary>
        static List<string> Run(string validate, string steps, int n, DesignEdge first, DesignEdge second)
        {
            AddInHost.SetSpinBox("Manufacturing_v25r1." + steps, n);
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { first, second };
            Command.GetCommand("Manufacturing_v25r1." + validate).Execute();
            var facets = Window.ActiveWindow.Document.MainPart.Bodies.Where(b => b.Name == "croquage");
            return facets.Select(f => Key(f.Shape.Vertices.Select(v => v.Position))).OrderBy(k => k).ToList();
        }

        // step k: a triangle on the first curve's piece with its apex on the second, one on the second's piece with its apex on the first
        static List<string> Strip(Func<int, Point> first, Func<int, Point> second, int n)
        {
            var facets = new List<string>();
            for (int k = 0; k < n; k++)
            {
                facets.Add(Key(new[] { first(k), first(k + 1), second(k) }));
                facets.Add(Key(new[] { second(k), second(k + 1), first(k + 1) }));
            }
            // Sorted like the keys from Run, so the two lists compare element by element.
            return facets.OrderBy(f => f).ToList();
        }

        static string Key(IEnumerable<Point> points)
        {
            // Each coordinate is rounded to 6 decimals; adding 0.0 turns a −0 from rounding into
            // 0, so equal points give equal text.
            var corners = points.Select(p => string.Join(",", new[] { p.X, p.Y, p.Z }.Select(v => Math.Round(v, 6) + 0.0)));
            // Corners are sorted, so a triangle's key does not depend on its vertex order.
            return string.Join(" ", corners.OrderBy(c => c));
        }
    }

    static class PointCurves
    {
        /// <summary>
        /// Wraps a point as a degenerate curve so that GetClosestSeparation can measure its
        /// distance to an edge.
        /// </summary>
        public static ITrimmedCurve AsCurve(this Point p) { return CurveSegment.Create(PointCurve.Create(p)); }
    }
}
