/*
 * Runs the Detach and Simplify commands on a box body and checks the bodies they leave behind. It
 * also checks that Detach refuses a selection that holds no face. Each test loads the add-in and
 * creates its own document before looking up commands by name.
 */
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    // the repair commands run the host's scripts (stitch faces, fix extra edges) on the active part
    public class RepairTests
    {
        [Fact]
        public void SimplifyStitchesTheFacesDetachMadeBackIntoTheClosedBox()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            // A 0.2 by 0.1 rectangle extruded by 0.05, so the closed box has volume 0.2 × 0.1 ×
            // 0.05 = 0.001, the value the stitched body must give back.
            DesignBody box = DesignBody.Create(doc.MainPart, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1, PointUV.Origin), 0.05));

            // Only one face is selected, yet six Face bodies result: Detach splits the whole body
            // that owns the face into open single-face sheets and hides the box.
            Window.ActiveWindow.ActiveContext.Selection = new List<IDocObject> { box.Faces.First() };
            Command.GetCommand("Manufacturing_v25r1.Detach").Execute();
            Assert.Equal(false, box.GetVisibility(null));
            var faces = doc.MainPart.Bodies.Where(b => b.Name == "Face").ToList();
            Assert.Equal(6, faces.Count);
            Assert.All(faces, f => Assert.False(f.Shape.IsClosed));

            Command.GetCommand("Manufacturing_v25r1.Simplify").Execute();
            // Single requires the six Face bodies to have merged into one, which must be closed,
            // keep all six faces and match the box volume to nine decimals.
            DesignBody stitched = doc.MainPart.Bodies.Single(b => b.Name == "Face");
            Assert.True(stitched.Shape.IsClosed);
            Assert.Equal(6, stitched.Shape.Faces.Count);
            Assert.Equal(0.2 * 0.1 * 0.05, stitched.Shape.Volume, 9);
        }

        // nothing selected, or an edge: the user is asked for a face and nothing is detached
        [Fact]
        public void DetachWantsAFace()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody box = DesignBody.Create(doc.MainPart, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1, PointUV.Origin), 0.05));
            // Two selections are tried in turn: an empty list and a single edge of the box.
            foreach (var selection in new[] { new List<IDocObject>(), new List<IDocObject> { box.Edges.First() } })
            {
                Window.ActiveWindow.ActiveContext.Selection = selection;
                // Answer runs the command and returns the messages it showed; exactly one prompt
                // is expected for each selection.
                Assert.Equal(new[] { "Sélectionnez une face" }, MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.Detach").Execute()));
            }
            // The box must still be the only body and not hidden; NotEqual(false) accepts any
            // visibility value except false.
            Assert.Equal(new[] { box }, doc.MainPart.Bodies);
            Assert.NotEqual(false, box.GetVisibility(null));
        }
    }
}
