/*
 * Registers a command that is enabled or disabled by a LexActivator license and trial check, and
 * that activates a contextual tool in the active window when run. Initialization creates the named
 * spin-box and text-box commands that the later workflow reads. The tool sets a status text,
 * clears its rendering and handles no clicks. It places the validate command in its tool guide, so
 * the geometry work happens only when that validate command runs.
 */
using System.Drawing;
using System.Windows.Forms;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Window = OblaLio.Api.V251.Window;
using ToolStripItem = OblaLio.Api.V251.ToolStripItem;
using ToolStripButton = OblaLio.Api.V251.ToolStripButton;
using ToolStripSeparator = OblaLio.Api.V251.ToolStripSeparator;
using Menu = OblaLio.Api.V251.Menu;
using MenuCheckBox = OblaLio.Api.V251.MenuCheckBox;
using MenuItem = OblaLio.Api.V251.MenuItem;
using MenuSeparator = OblaLio.Api.V251.MenuSeparator;
using OblaLioLog = OblaLio.Api.V251.Log;
using Cryptlex;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Examples
{
    internal class TenonTubeMultipleCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TenonTubeMultiple";

        public TenonTubeMultipleCapsule()
            : base(CommandName, Resources.TenonTubeText, Resources.TenonTube, Resources.TenonTubeHint)
        {
        }

        /// <summary>
        /// The command starts disabled. Each Initialize call creates its command by name and sets
        /// its default state, so these calls must run before any Value or Command accessor looks
        /// the command up with Command.GetCommand.
        /// </summary>
        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
            TenonTubeMultipleLengthSpinBox.Initialize();
            TenonTubeMultipleQtySpinBox.Initialize();
            TenonTubeMultipleGapLengthSpinBox.Initialize();
            TenonTubeMultipleGapWidthSpinBox.Initialize();
            TenonTubeMultipleGapHeigthSpinBox.Initialize();
            TenonTubeMultipleGapTextBox.Initialize();
            GapHeightTextBox.Initialize();
        }

        protected override void OnUpdate(Command command)
        {
            // Disabling first means the command stays off if LexActivator throws before either
            // branch runs.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                int isTrialGenuine = LexActivator.IsTrialGenuine();
                // The command is enabled when either IsLicenseGenuine or IsTrialGenuine returns 0;
                // any other pair of codes leaves it disabled.
                if (isLicenseGenuine == 0 || isTrialGenuine == 0)
                {
                    string msg = "License is activated: " + isLicenseGenuine;
                    command.IsEnabled = true;
                }
                else
                {
                    string msg = "License is not activated: " + isLicenseGenuine;
                    command.IsEnabled = false;
                }
            }
            catch (LexActivatorException ex)
            {
                // On an exception the error code and message are shown in a message box, and the
                // command remains disabled from the first step.
                string msg = "Error code: " + ex.Code + " Error message: " + ex.Message;
                MessageBox.Show(msg);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Window window = Window.ActiveWindow;
            // A new tool instance is created on each run, so its OnInitialize and Reset start from
            // a fresh state.
            window.SetTool(new TenonTubeMultiple());
        }

        /// <summary>
        /// This contextual tool draws nothing and consumes no clicks. It exists to show the options
        /// panel stored in resources and a tool guide holding the validate button.
        /// </summary>
        private class TenonTubeMultiple : Tool
        {
            double TenonTubeMultipleHeigth;
            double TenonTubeMultipleGapLength;

            public TenonTubeMultiple()
                : base(InteractionMode.Contextual)
            {
            }


            public override string OptionsXml
            {
                get
                {
                    return Resources.TenonTubeMultipleOptions;
                }
            }

            protected override void OnInitialize()
            {
                Reset();
                InitializeToolGuides();
            }



            protected override bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                // Returning false means the tool never reports a click as handled.
                return false;
            }

            private void InitializeToolGuides()
            {
                ToolGuideLayout layout = new ToolGuideLayout();
                // The button is found by the same command name that
                // TenonTubeMultipleValidateCapsule registers.
                layout.AddButton(Command.GetCommand("Manufacturing_v25r1.TenonTubeMultipleValidate"));
                SetToolGuideLayout(layout);
            }

            private void Reset()
            {
                Rendering = null;
                StatusText = Resources.TenonTubeStatusText;
            }

        }
    }
}
