/*
 * Adds a ribbon command that activates a face-picking tool for building a plate. OnInitialize
 * registers the spin box and check box commands that hold the plate parameters. Their Value and
 * IsChecked getters look commands up by name, so this registration must happen before
 * PlatinePartValidateCapsule reads them. OnUpdate enables the command only when the licensing
 * check reports success and a window is active. Licensing errors are shown in a message box.
 * OnExecute sets the PlatinePartHole tool, whose options panel comes from a resource and whose
 * tool guide offers the validate button that builds the plate.
 */
using System.Windows.Forms;
using System.Drawing;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using EX = OblaLio.Api.V251.Extensibility;
using Line = OblaLio.Api.V251.Geometry.Line;

namespace OblaLio.Api.V251.Examples
{
    class PlatinePartCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.PlatinePart";

        public PlatinePartCapsule()
            : base(
                CommandName,
                Properties.Resources.PlatineText,
                Properties.Resources.PlatineCongeHole,
                Properties.Resources.PlatineHint
                )
        {
        }

        protected override void OnInitialize(Command command)
        {
            // Disabled by default; OnUpdate decides enablement after checking the license.
            command.IsEnabled = false;
            // Each Initialize call creates its named command and, for spin boxes, a default value
            // and range. Skipping one would make the later lookup by name return a command with no
            // spin box state, and the cast in Value would fail.
            PlatinePartLongueurSpinBox.Initialize();
            PlatinePartLargeurSpinBox.Initialize();
            PlatinePartHauteurSpinBox.Initialize();
            PlatinePartDiameterSpinBox.Initialize();
            PlatinePartPositionSpinBox.Initialize();
            PlatinePartPercageCheckBox.Initialize();
            PlatinePartCongeRayonCheckBox.Initialize();
            PlatinePartRayonSpinBox.Initialize();
            PlatinePartChanfreinCheckBox.Initialize();
            PlatinePartChanfreinDimensionSpinBox.Initialize();
        }

        protected override void OnUpdate(Command command)
        {
            // Reset to disabled on every update, so any exception below leaves the command
            // unusable.
            command.IsEnabled = false;
            try
            {
                // Product data and ID must be set before IsLicenseGenuine and IsTrialGenuine are
                // queried.
                Cryptlex.LexActivator.SetProductData(
                    "YOUR_PLATINE_PRODUCT_DATA");

                Cryptlex.LexActivator.SetProductId(
                    "YOUR_PLATINE_PRODUCT_ID",
                    Cryptlex.LexActivator.PermissionFlags.LA_USER
                );

                int isLicenseGenuine = Cryptlex.LexActivator.IsLicenseGenuine();
                int isTrialGenuine = Cryptlex.LexActivator.IsTrialGenuine();

                // A 0 from either check is treated as success. For example, an expired license
                // with a valid trial still enables the command.
                if (isLicenseGenuine == 0 || isTrialGenuine == 0)
                {
                    string message = "License is activated: " + isLicenseGenuine.ToString();
                    command.IsEnabled = Window.ActiveWindow != null;
                }
                else
                {
                    string message1 = "License is not activated: " + isLicenseGenuine.ToString();
                    // Any nonzero pair of results keeps the command disabled.
                    command.IsEnabled = false;
                }
            }
            catch (Cryptlex.LexActivatorException e)
            {
                // The error code and message are shown to the user. IsEnabled stays false from the
                // reset above.
                string message = "Error code: " + e.Code.ToString() + " Error message: " + e.Message;
                MessageBox.Show(message);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            Window window = Window.ActiveWindow;
            // The tool replaces whatever tool the active window was using.
            window.SetTool(new PlatinePartHole());
        }

        private class PlatinePartHole : Tool
        {
            private string type;

            public PlatinePartHole()
                : base(InteractionMode.Solid)
            {
            }

            public override string OptionsXml
            {
                // The options panel layout is read from the PlatineOptions resource.
                get { return Properties.Resources.PlatineOptions; }
            }

            protected override void OnInitialize()
            {
                // The guide is built when the tool starts, so the validate button appears as soon
                // as the tool is active.
                InitializeToolGuides();
            }

            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                // Only design faces pass the as-cast, so other picks are ignored.
                return docObject as IDesignFace;
            }

            protected override bool OnClickEvent(Point cursorPos, Line cursorRay)
            {
                // False means the tool does not consume clicks or drags.
                return false;
            }

            protected override bool OnDragEvent(Point cursorPos, Line cursorRay)
            {
                return false;

            }

            private void InitializeToolGuides()
            {
                ToolGuideLayout toolGuides = new ToolGuideLayout();
                // The button runs PlatinePartValidateCapsule, which reads the parameter commands
                // and builds the plate.
                toolGuides.AddButton(Command.GetCommand(PlatinePartValidateCapsule.CommandName));

                SetToolGuideLayout(toolGuides);
            }

            void typeCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {

            }
        }
    }
}
