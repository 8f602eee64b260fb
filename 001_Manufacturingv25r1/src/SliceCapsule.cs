/*
 * Adds a ribbon command that cuts the body of a selected face with a selected datum plane and
 * replaces that body with one new body per resulting piece. OnUpdate enables the button only after
 * a license or trial check, and only when exactly two objects are selected. Slice then expects the
 * face first and the plane second.
 */
namespace OblaLio.Api.V251.Examples
{
    using System;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Collections;

    using System.IO;
    using System.Collections.Generic;

    using Cryptlex;

    class SliceCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Slice";

        //Constructor
        public SliceCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.SliceText,
            image: Properties.Resources.Slice,
            hintText: Properties.Resources.SliceHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                int genuineTrial = LexActivator.IsTrialGenuine();

                if (genuineLicense == 0 | genuineTrial == 0)
                {
                    command.IsEnabled = true;

                    // This line overrides the one above: even with a valid license, the button is
                    // enabled only when a window is open and exactly two objects are selected.
                    command.IsEnabled = window != null && window.ActiveContext.Selection.Count == 2;
                }

            }
            catch (LexActivatorException ex)
            {
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                System.Windows.Forms.MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Slice();
        }



        private static void Slice()
        {
            Window window = Window.ActiveWindow;
            Part mastPart = Window.ActiveWindow.ActiveContext.ActivePart.Master;

            ICollection<IDocObject> selection = window.ActiveContext.Selection;


            //select a face and a datum plane to slice the solid body of the face
            List<IDocObject> factors = new List<IDocObject>();
            foreach (IDocObject factor in selection)
            {
                factors.Add(factor);
            }
            // Order matters: item 0 must be a face and item 1 a datum plane, in the order the
            // selection enumerates them. The as casts yield null on a mismatch, which the next
            // line reports in a message box.
            DesignFace selectFace = factors[0] as DesignFace;
            DatumPlane selectDatum = factors[1] as DatumPlane;
            if (selectFace == null || selectDatum == null) { System.Windows.Forms.MessageBox.Show("Sélectionnez une face puis un plan de référence"); return; }
            Plane selectPlane = selectDatum.Shape.Geometry;

            // The split is done on a copy of the face's body, so if splitting throws, the original
            // body is never reached and stays untouched.
            Body copy = selectFace.Parent.Shape.Copy();
            DesignBody bodyPart = selectFace.Parent;

            copy.Split(selectPlane, null);
            // SeparatePieces breaks the split copy into disconnected bodies. A plane that crosses
            // the body once gives two pieces, and each is added to the active part's master under
            // the name Split.
            ICollection<Body> bodies = copy.SeparatePieces();
            foreach (Body newbody in bodies)
            {
                DesignBody.Create(mastPart, "Split", newbody);
            }
            // The original body is deleted only after the pieces have been created.
            bodyPart.Delete();
        }


    }
}
