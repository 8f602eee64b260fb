/*
 * Adds a command that paints every face of each selected body, or of the body that owns each
 * selected face, with a color chosen by the kind of surface under it. The command starts disabled
 * and is enabled on each update only when Cryptlex reports a genuine license or a genuine trial.
 * Execution walks the active selection, resolves each item to its design body and sets every face
 * color from ColorOf.
 */
using System.Drawing;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;
using Cryptlex;


namespace OblaLio.Api.V251.Examples {
class AddColorFacesByTypeCapsule : CommandCapsule {
public const string CommandName = "Manufacturing_v25r1.AddColorFacesByType";
        public AddColorFacesByTypeCapsule()
      : base(CommandName,
            Examples.Properties.Resources.AddColorFacesByTypeText,
            Examples.Properties.Resources.AddColorFacesByType,
            Examples.Properties.Resources.AddColorFacesByTypeHint)
      {}

        protected override void OnInitialize(Command command) {
            command.IsEnabled = false;

        }
        protected override void OnUpdate( Command command ) {
            command.IsEnabled = false;
            try
            {
                // Product data and id are set first so the status calls below know which product
                // to check; this runs again on every update.
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");

                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                int status1 = LexActivator.IsLicenseGenuine();
                int status2 = LexActivator.IsTrialGenuine();
  
                // A zero status counts as a pass, and either a genuine license or a genuine trial
                // is enough; an exception leaves the command disabled as set above.
                if ((status1 == 0) | (status2 == 0))
                {
                    command.IsEnabled = true;
                }
                
            }
            catch (LexActivatorException ex)
            {
                
            }
        }
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect) {
            foreach (IDocObject selected in Window.ActiveWindow.ActiveContext.Selection)
            {
                // A selected body is used as is and a selected face maps to its parent body, so
                // two faces of one body recolor that body twice with the same colors; other kinds
                // of object are skipped.
                IDesignBody body = selected as IDesignBody ?? (selected as IDesignFace)?.Parent;
                if (body == null)
                {
                    continue;
                }
                foreach (IDesignFace face in body.Faces)
                {
                    // The color is written to the face's Master rather than to the occurrence
                    // found in the selection.
                    face.Master.SetColor(null, ColorOf(face.Shape.Geometry));
                }
            }
        }

        // une couleur par type de surface
        static Color ColorOf(Surface surface) {
            // Checks run in order and the first matching surface type wins, so a planar face gets
            // DodgerBlue and a cylindrical one Red; any other surface type falls through to
            // yellow.
            if (surface is Plane)
            {
                return Color.DodgerBlue;
            }
            if (surface is Cylinder)
            {
                return Color.Red;
            }
            if (surface is Cone)
            {
                return Color.Orange;
            }
            if (surface is Torus)
            {
                return Color.Green;
            }
            if (surface is Sphere)
            {
                return Color.Magenta;
            }
            return Color.Yellow;
        }
    }
}
