/*
 * Provides the validate button that finishes a junction piquage. When licensed, OnExecute runs a
 * single write block that deletes the coordinate systems named coord1 or coord2 and the bodies
 * named CylinderSurface from the active window's main part. SupprimerAides recurses into the
 * master of every component, so helpers at any depth go too. OnUpdate enables the button only when
 * the licence or trial check returns LA_OK, and it shows any licensing error in a message box.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class JunctionPiquageDoneCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.JunctionPiquageDone";

        public JunctionPiquageDoneCapsule()
            : base(
            CommandName,
                Properties.Resources.ValidateText,
                Properties.Resources.Validate,
                Properties.Resources.JunctionPiquageDoneHint)
        {
        }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                int licError = LexActivator.IsLicenseGenuine();
                int trialError = LexActivator.IsTrialGenuine();

                if (licError == LexStatusCodes.LA_OK || trialError == LexStatusCodes.LA_OK)
                {
                    command.IsEnabled = true;
                }
                else
                {
                    command.IsEnabled = false;
                }
            }
            catch (LexActivatorException ex)
            {
                string licErrorString = "Error code: " + ex.Code + " Error message: " + ex.Message;
                MessageBox.Show(licErrorString);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Window window = Window.ActiveWindow;
            // Without an active window there is no document to clean, so nothing happens.
            if (window == null)
                return;

            WriteBlock.ExecuteTask(CommandName, delegate
            {
                SupprimerAides(window.Document.MainPart);
            });
        }

        // Supprime les aides laissées par le piquage (repères "coord1"/"coord2", surface "CylinderSurface")
        // dans la pièce et dans les pièces de ses composants
        static void SupprimerAides(Part part)
        {
            // The cast to IPart reaches CoordinateSystems. ToList copies the matches first, so
            // deleting does not change the sequence being iterated.
            foreach (CoordinateSystem repere in ((IPart)part).CoordinateSystems.OfType<CoordinateSystem>().Where(c => c.Name == "coord1" || c.Name == "coord2").ToList())
            {
                repere.Delete();
            }

            // Bodies are matched by exact name only, so a renamed helper body is left in place.
            foreach (DesignBody surface in part.Bodies.Where(b => b.Name == "CylinderSurface").ToList())
            {
                surface.Delete();
            }

            // If two components share a master, it is visited twice; the second visit finds
            // nothing left to delete.
            foreach (Component component in part.Components)
            {
                SupprimerAides(component.Content.Master);
            }
        }
    }
}
