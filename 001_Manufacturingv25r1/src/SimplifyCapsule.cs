/*
 * Adds a ribbon command that cleans up the current design by running two script repair routines
 * through the host's script environment: StitchFaces, then FixExtraEdges. OnUpdate enables the
 * button only when the licensing library reports a genuine license.
 */
namespace OblaLio.Api.V251.Examples
{
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Unsupported;
    using OblaLio.Api.V251.Collections;


    using Cryptlex;

    class SimplifyCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Simplify";

        //Constructor
        public SimplifyCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.SimplifyText,
            image: Properties.Resources.Simplify,
            hintText: Properties.Resources.SimplifyHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // The button is disabled before the check, so a failed check or a licensing exception
            // leaves it off.
            command.IsEnabled = false;

            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                // Only LA_OK enables Simplify. Trial status is not checked, so a trial alone never
                // enables this command.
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
                // The error code and message from the licensing library are shown to the user in a
                // message box.
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                System.Windows.Forms.MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Simplify();
        }



        private static void Simplify()
        {
            var myScriptApi = ScriptEnvironment.GetOrCreate(false);
            // Stitching runs first, so the extra-edge fix then works on the stitched faces. Both
            // statements run in the same script environment, and their returned values are held
            // only in locals.
            var myMessage = myScriptApi.RunCommand("result = StitchFaces.FindAndFix()");
            var myMessage2 = myScriptApi.RunCommand("result = FixExtraEdges.FindAndFix()");
        }


    }
}
