/*
 * Provides a command that moves a part so that two selected straight, perpendicular edges line up
 * with the world axes. Update enables it only when Cryptlex reports a genuine license or trial and
 * exactly two edges are selected in the active window. Execution copies the selection into a list,
 * checks that both edges are lines at right angles, builds a frame at the first edge's start point
 * and applies the inverse of that frame's mapping to the owning component, or to the body when
 * there is no component.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using SC = OblaLio.Api.V251;

using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;

using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class AlignToOriginCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.AlignToOrigin";
        public AlignToOriginCapsule()
      : base(CommandName,
             Examples.Properties.Resources.AlignToOriginText,
             Examples.Properties.Resources.AlignToOrigin,
             Examples.Properties.Resources.AlignToOriginHint)
        { }
        protected override void OnUpdate( Command command ) {

            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");

                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                int status1 = LexActivator.IsLicenseGenuine();
                int status2 = LexActivator.IsTrialGenuine();

                if ((status1 == 0) | (status2 == 0))
                {
                    // The command stays disabled unless exactly two edges are selected, even when
                    // the license check passes.
                    command.IsEnabled = ((SelectedEdge.Count == 2));
                }
            }
            catch (LexActivatorException ex)
            {
                
            }

        }
        protected override void OnExecute( Command command, ExecutionContext context, Rectangle buttonRect ) {
            AlignToOrigin();  
        }
        static void AlignToOrigin()
        {
            Window window = Window.ActiveWindow;
            ICollection<IDocObject> selection1 = window.ActiveContext.Selection;
            // The selection is copied into a list so the edges can be read by index; the first one
            // fixes both the origin and the X direction.
            List<IDocObject> list = new List<IDocObject>();

            foreach (var item in selection1)
            {
                list.Add(item);
            }
            IDesignEdge e1 = list[0] as IDesignEdge;
            IDesignEdge e2 = list[1] as IDesignEdge;
            // Body and component are both taken from the first edge, and the transform is applied
            // to only one of them.
            IDesignBody db = e1.GetAncestor<IDesignBody>();
            OblaLio.Api.V251.IComponent comp = e1.GetAncestor<OblaLio.Api.V251.IComponent>();

            Point orStart = e1.Shape.StartPoint;
            if (!(e1.Shape.Geometry is OblaLio.Api.V251.Geometry.Line) || !(e2.Shape.Geometry is OblaLio.Api.V251.Geometry.Line))
            {
                System.Windows.Forms.MessageBox.Show("Les arêtes ne sont pas droites");
                return;
            }
            Direction d1 = e1.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>().Direction;
            Direction d2 = e2.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>().Direction;

            // Edges that are not at right angles cannot serve as the X and Y axes of a frame, so
            // the command stops with a message.
            if (!d1.IsPerpendicular(d2))
            {
                System.Windows.Forms.MessageBox.Show("Les arêtres ne sont pas perpendiculaires");
                return;
            }
            

            // Frame.Create takes the origin, then the X and Y directions; d1 becomes X and d2
            // becomes Y, and Z follows as their cross product, so swapping the edge order flips Z.
            Frame orFrame = Frame.Create(orStart, d1, d2);
            // The mapping carries the world frame onto orFrame, so its inverse carries orFrame
            // back to the world: an edge starting at (10,0,0) and running along world Y ends up
            // starting at the origin and running along X.
            Matrix mapping = Matrix.CreateMapping(orFrame);

            

            // Exactly one of the two branches runs: the component is moved when the edge lies
            // inside one, otherwise the body itself.
            if (comp != null)
            {
                comp.Transform(mapping.Inverse);
            }
            
            
            if (comp == null)
            {
                db.Transform(mapping.Inverse);
            }
            

        }
        /// <summary>
        /// With no active window this returns an empty array, so the count check in OnUpdate sees
        /// zero instead of failing.
        /// </summary>
        private static ICollection<IDesignEdge> SelectedEdge
        {
            get
            {
                Window window = Window.ActiveWindow;
                if (window != null)
                    return window.ActiveContext.GetSelection<IDesignEdge>();
                return new IDesignEdge[0];
            }
        }
    }
}
