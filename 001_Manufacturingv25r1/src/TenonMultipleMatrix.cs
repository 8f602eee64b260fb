/*
 * Registers a command that, once a license or trial check passes, puts a nested interactive tool
 * on the active window. OnInitialize prepares the option controls and leaves the command disabled,
 * and OnUpdate then sets its enabled state from the license state each time it runs. OnExecute
 * installs a new tool and copies a saved setting into the hole-diameter check box. The tool shows
 * a status text, clears its rendering and offers one tool-guide button that runs a separate
 * validate command, while its click handler returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Display;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;
using System.Windows;
using Command = OblaLio.Api.V251.Command;
using Image = System.Drawing.Image;
using Window = OblaLio.Api.V251.Window;
using OblaLio.Api.V251.Examples.Properties;
using Path = System.IO.Path;



namespace OblaLio.Api.V251.Examples
{
    internal class TenonMultipleMatrixCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TenonMultipleMatrix";

        public TenonMultipleMatrixCapsule() :
            base(
                CommandName
                , Resources.TenonText, Resources.TenonImage, Resources.TenonHint)
        { }

        protected override void OnInitialize(OblaLio.Api.V251.Command command)
        {
            // Starts disabled, and OnUpdate decides later whether the command becomes usable.
            command.IsEnabled = false;
            TenonMultipleLengthSpinBox.Initialize();
            TenonMultipleQtySpinBox.Initialize();
            TenonMultipleGapLengthTextBox.Initialize();
            TenonMultipleGapWidthTextBox.Initialize();
            TenonMultipleGapHeigthTextBox.Initialize();
            TenonMultipleHeightTextBox.Initialize();
            TenonMultipleHoleDiameterCornerTextBox.Initialize();
            HoleDiameterCornerCheckBox.Initialize();
            CheckBoxHeight.Initialize();

        }

        protected override void OnUpdate(OblaLio.Api.V251.Command command)
        {
            // Disabled up front so that a licensing call that throws, which jumps straight to the
            // catch block, leaves the command unusable.
            command.IsEnabled = false;

            try
            {
                Cryptlex.LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                Cryptlex.LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", Cryptlex.LexActivator.PermissionFlags.LA_USER);
                
                int licenseStatus = Cryptlex.LexActivator.IsLicenseGenuine();
                int trialStatus = Cryptlex.LexActivator.IsTrialGenuine();

                // Either check returning 0 is enough, so a failed license check with a passing
                // trial check, or the reverse, still enables the command.
                if (licenseStatus == 0 || trialStatus == 0)
                {
                    command.IsEnabled = true;
                }
                else
                {
                    command.IsEnabled = false;
                }
            }
            catch (Cryptlex.LexActivatorException exception)
            {
                string licenseValidityVerbose = "Error code: " + exception.Code + " Error message: " + exception.Message;
                // The error text is shown to the user each time the licensing calls throw during
                // an update.
                System.Windows.Forms.MessageBox.Show(licenseValidityVerbose);
            }
        }

        protected override void OnExecute(OblaLio.Api.V251.Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            
            Window window = Window.ActiveWindow;
            // Each execution creates a new tool instance, so its OnInitialize resets status text
            // and rendering every time.
            window.SetTool(new TenonMultiple());
           
            // When the saved option is true or false, the check box is set to match it.
            if (Settings.Default.checkBoxOptionPercageMortaise.Equals(true))
            {
                HoleDiameterCornerCheckBox.Command.IsChecked = true;
            }
            if (Settings.Default.checkBoxOptionPercageMortaise.Equals(false))
            {
                HoleDiameterCornerCheckBox.Command.IsChecked = false;
            }
         }

        private class TenonMultiple : Tool
        {


            private double TenonMultipleHeigth;
            private double TenonMultipleGapLength;

            public TenonMultiple() : base(InteractionMode.Solid)
            { }

            public override string OptionsXml
            {
                get { return Resources.TenonMultipleOptions; }
            }

            protected override void OnInitialize()
            {
                Reset();
                InitializeToolGuides(); 
            }

            

            /// <summary>
            /// Returns false for every click, so a click does no work in this tool.
            /// </summary>
            protected override bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                
                return false;
            }

            private void InitializeToolGuides()
            {
                ToolGuideLayout toolGuideLayout = new ToolGuideLayout();
                // Adds one button, which runs the separate validate command looked up by its
                // registered name.
                toolGuideLayout.AddButton(Command.GetCommand("Manufacturing_v25r1.TenonMultipleMatrixValidate"));
                SetToolGuideLayout(toolGuideLayout);
            }

            private void Reset()
            {

                // Clears any preview rendering so nothing is drawn for this tool.
                Rendering = null;
                StatusText = Resources.TenonTubeStatusText;

              

            }

            protected override void OnEnable(bool enable)
            { }

        }
    }
}
