/*
 * Clears the face colors of each selected body, whether the body itself or one of its faces was
 * picked. Every face of such a body is reset with SetColor(null, null) on its master face. The
 * command is enabled when either the license check or the trial check returns 0.
 */
using System.Drawing;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using Window = OblaLio.Api.V251.Window;
using Cryptlex;


namespace OblaLio.Api.V251.Examples
{
    // le jumeau de AddColorFacesByTypeCapsule : enlève les couleurs des faces des solides sélectionnés
    class SuppressColorCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.SuppressColor";

        public SuppressColorCapsule()
            : base(CommandName,
                  Examples.Properties.Resources.SuppressColorText,
                  Examples.Properties.Resources.SuppressColor,
                  Examples.Properties.Resources.SuppressColorHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // Disabled until a check succeeds; an exception caught below leaves it that way.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");

                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                int status1 = LexActivator.IsLicenseGenuine();
                int status2 = LexActivator.IsTrialGenuine();

                // The single | evaluates both comparisons, and either status equal to 0 enables
                // the command.
                if ((status1 == 0) | (status2 == 0))
                {
                    command.IsEnabled = true;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            foreach (IDocObject selected in Window.ActiveWindow.ActiveContext.Selection)
            {
                // A picked body is used as is and a picked face maps to its parent body; anything
                // else yields null and is skipped.
                IDesignBody body = selected as IDesignBody ?? (selected as IDesignFace)?.Parent;
                if (body == null)
                {
                    continue;
                }
                // A body reached twice, say through two of its faces, is simply cleared twice with
                // the same result.
                foreach (IDesignFace face in body.Faces)
                {
                    // The color is cleared on the master face behind each face occurrence.
                    face.Master.SetColor(null, null);
                }
            }
        }
    }
}
