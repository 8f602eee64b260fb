/*
 * Stitches only the bodies that own at least one selected face, using the same Collect walk and
 * StitchCapsule.Replace as the all-bodies command. The selected faces are reduced to a set of
 * master bodies, and the set's Contains method becomes the match test. Flat pattern components are
 * not skipped, so a face picked inside one is stitched too. Licensing gates the button the same
 * way: only LA_OK enables it.
 */
namespace OblaLio.Api.V251.Examples
{
    using System.Collections.Generic;
    using System.Linq;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;


    using Cryptlex;

    class StitchTriangulatedSelectedCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.StitchTriangulatedSelected";

        //Constructor
        public StitchTriangulatedSelectedCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.StitchTriangulatedSelectedText,
            image: Properties.Resources.StitchTriangulatedSelected,
            hintText: Properties.Resources.StitchTriangulatedSelectedHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // Reset to disabled, so an exception or a non-OK status leaves the command off.
            command.IsEnabled = false;

            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                // The status is checked on every update.
                int genuineLicense = LexActivator.IsLicenseGenuine();

                // Only LA_OK enables; any other code keeps the command disabled.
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
                // The message box reports the failure; the command stays disabled.
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                System.Windows.Forms.MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            StitchTriangulatedSelected();
        }



        private static void StitchTriangulatedSelected()
        {
            Window window = Window.ActiveWindow;
            if (window == null)
                return;
            Part part = window.ActiveContext.ActivePart.Master;
            // the bodies of the selected faces
            HashSet<DesignBody> selected = new HashSet<DesignBody>();
            foreach (IDocObject docObject in window.ActiveContext.Selection)
            {
                // The owning body is looked up for every selected object, but only faces pass the
                // test below; a picked body or edge on its own is ignored.
                IDesignBody body = docObject.GetAncestor<IDesignBody>();
                // The master is stored because Collect compares against master design bodies, so a
                // face picked through a component occurrence still matches.
                if (docObject is IDesignFace && body != null)
                    selected.Add(body.Master);
            }
            List<DesignBody> bodies = new List<DesignBody>();
            List<Body> shapes = new List<Body>();
            // False keeps the "Multibend part" and "Croquage" components in the walk, unlike the
            // all-bodies command.
            StitchTriangulatedCapsule.Collect(part, Matrix.Identity, false, selected.Contains, bodies, shapes);
            WriteBlock.ExecuteTask(CommandName, delegate ()
            {
                StitchCapsule.Replace(part, bodies, shapes);
            });
        }


    }
}
