/*
 * For each selected loft body, asks TessellateValidateCapsule.Facets for facet bodies using the
 * spin box count. It creates them as design bodies in the loft's parent, named from the loft body
 * resource, and then hides the loft. A loft that yields no facets is left untouched and visible.
 * The button is enabled only while a window is open and the selection resolves to at least one
 * body.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Examples
{
    class TessellateLoftValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TessellateLoftValidate";
        public TessellateLoftValidateCapsule()
            : base(CommandName, Resources.TessellateLoftValidateText, Resources.ValidateImage, Resources.TessellateLoftValidateHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            // The selection is resolved to bodies on every update, so picking a face or edge of a
            // body is enough to enable the button.
            command.IsEnabled = Window.ActiveWindow != null && SelectedBodies(Window.ActiveWindow).Count > 0;
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TessellateLoftValidate();
        }

        static void TessellateLoftValidate()
        {
            Window window = Window.ActiveWindow;
            if (window == null)
                return;
            // Both the count and the body list are read before the write task, so the task uses
            // values fixed at click time.
            int number = TessellateLoftNumberSpinBox.Value;
            List<DesignBody> lofts = SelectedBodies(window);

            WriteBlock.ExecuteTask(CommandName, delegate ()
            {
                // the loft is hidden, its facets beside it
                foreach (DesignBody loft in lofts)
                {
                    ICollection<Body> facets = TessellateValidateCapsule.Facets(loft, number);
                    // With no facets, nothing is created and the loft stays visible.
                    if (facets.Count == 0)
                        continue;
                    foreach (Body body in facets)
                        DesignBody.Create(loft.Parent, Resources.TessellateLoftBodyName, body);
                    // The loft is hidden only after its facets are created.
                    loft.SetVisibility(null, false);
                }
            });
        }

        // the bodies of the selected objects (a body, or its faces and edges)
        static List<DesignBody> SelectedBodies(Window window)
        {
            List<DesignBody> bodies = new List<DesignBody>();
            foreach (IDocObject docObject in window.ActiveContext.Selection)
            {
                // A picked body is used directly; faces, edges and other objects go to their
                // owning body, if any.
                IDesignBody body = docObject as IDesignBody ?? docObject.GetAncestor<IDesignBody>();
                // Comparing master bodies removes duplicates: a face and an edge of the same loft
                // give one entry.
                if (body != null && !bodies.Contains(body.Master))
                    bodies.Add(body.Master);
            }
            return bodies;
        }
    }
}
