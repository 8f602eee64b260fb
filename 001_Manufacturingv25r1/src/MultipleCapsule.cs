/*
 * Adds a ribbon command that chains five commands of this add-in by their registered names. Its
 * OnUpdate uses the same license-only check as Fix, and OnExecute calls Multiple to run the chain.
 */
namespace OblaLio.Api.V251.Examples
{
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Collections;


    using Cryptlex;


    using System.Windows.Forms;

    class MultipleCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Multiple";

        //Constructor
        public MultipleCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.MultipleText,
            image: Properties.Resources.Multiple,
            hintText: Properties.Resources.MultipleHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // The button starts each update disabled, so only a status of LA_OK in the switch
            // below turns it on.
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                switch (genuineLicense)
                {
                    case LexStatusCodes.LA_OK:
                        {
                            string myMessage = "License is activated: " + genuineLicense;
                            command.IsEnabled = true;
                            break;
                        }
                    default:

                        string myMessage2 = "License is not activated: " + genuineLicense;
                        command.IsEnabled = false;
                        break;
                }
            }
            catch (LexActivatorException ex)
            {
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                // Errors from the licensing library are shown with their code and message, and the
                // button stays disabled.
                MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Multiple();
        }



        private static void Multiple()
        {


            // The commands run in a fixed order, each working on the model left by the one before:
            // unfold, stitch, fix extra edges, draw bend curves, then AngleMoyenne. Each string
            // must match that command's CommandName exactly, as it does for Fix and IntersectCurve
            // in this project.
            Command.Execute("Manufacturing_v25r1.Unfold");
            Command.Execute("Manufacturing_v25r1.StitchTriangulated");
            Command.Execute("Manufacturing_v25r1.Fix");
            // IntersectCurve skips parts already tagged with the curves property, so rerunning the
            // chain does not draw duplicate bend lines.
            Command.Execute("Manufacturing_v25r1.IntersectCurve");
            Command.Execute("Manufacturing_v25r1.AngleMoyenne");

            
        }


    }
}
