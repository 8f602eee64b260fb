/*
 * Adds a ribbon command that takes the body of a selected face, hides it, and rebuilds each of its
 * faces as a separate body in the active part. Faces on freeform surfaces are marked in red.
 * OnUpdate enables the button only after a license check, and OnExecute calls Detach, which reads
 * the active window's selection.
 */
namespace OblaLio.Api.V251.Examples
{
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Collections;

    using System.Collections.Generic;

    using Cryptlex;

    class DetachCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Detach";

        //Constructor
        public DetachCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.DetachText,
            image: Properties.Resources.Detach,
            hintText: Properties.Resources.DetachHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;
            // The command is disabled at the start of every update and turned on only if a check
            // below passes, so an exception from the licensing library leaves it off.
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                int genuineTrial = LexActivator.IsTrialGenuine();

                // A status of 0 from either check enables the command, so a valid trial alone is
                // enough. No selection test is made here, so Detach must check the selection
                // itself.
                if (genuineLicense == 0 | genuineTrial == 0)
                {
                    command.IsEnabled = true;
                }

            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Detach();
        }



        private static void Detach()
        {
            Window window = Window.ActiveWindow;
            Part mastPart = Window.ActiveWindow.ActiveContext.ActivePart.Master;

            ICollection<IDocObject> selection = window.ActiveContext.Selection;

            List<IDocObject> selected = new List<IDocObject>();


            foreach (IDocObject obj in selection)
            {
                selected.Add(obj);
            }

            // Only the first selected object counts. An empty selection or a first item that is
            // not a face shows a message and stops before anything changes.
            if (selected.Count == 0 || !(selected[0] is DesignFace)) { System.Windows.Forms.MessageBox.Show("Sélectionnez une face"); return; }
            DesignFace selectFace = selected[0] as DesignFace;

            DesignBody bodyPart = selectFace.Parent;
            // The source body is hidden, not deleted, so the face copies created below take its
            // place while the original stays in the model.
            bodyPart.SetVisibility(null, false);

            ICollection<DesignFace> faces = bodyPart.Faces;

            foreach (DesignFace f in faces)
            {
                // Each face becomes its own NURBS body named Face in the active part's master, so
                // a body with six faces yields six new bodies.
                Body copy = Body.CreateNurbsBody(f.Shape);
                DesignBody b = DesignBody.Create(mastPart, "Face", copy);

                // The surface type is matched by its full type name. Faces on procedural or NURBS
                // surfaces are painted red, and other surface types keep the default colour.
                if (f.Shape.Geometry.GetType().ToString() == "OblaLio.Api.V251.Geometry.ProceduralSurface" | f.Shape.Geometry.GetType().ToString() == "OblaLio.Api.V251.Geometry.NurbsSurface")
                {
                    b.SetColor(null, System.Drawing.Color.Red);
                }
            }



        }


    }
}
