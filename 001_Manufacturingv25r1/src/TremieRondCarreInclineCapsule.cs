/*
 * Registers a command that stays disabled unless the Cryptlex licence or trial check passes, and
 * that installs a tool for the tilted round-to-square tremie. OnInitialize creates the six
 * spin-box commands that the tool and the validate capsule read by name. OnUpdate re-runs the
 * licence check on each update. OnExecute hands the active window a tool whose options panel comes
 * from resources and whose guide offers the validate button. While enabled, the tool listens for
 * text changes on the start length spin box.
 */
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Line = OblaLio.Api.V251.Geometry.Line;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Display;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using Cryptlex;
using System.Windows.Forms;

namespace OblaLio.Api.V251.Examples
{
    internal class TremieRondCarreInclineCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRondCarreIncline";

        //-----------------------------------------------------------------------------
        public TremieRondCarreInclineCapsule()
          : base(TremieRondCarreInclineCapsule.CommandName,
          Resources.TremieRondCarreInclineText,
          Resources.TremieRondCarreIncline,
          Resources.TremieRondCarreInclineHint)
        {
        }
        //-----------------------------------------------------------------------------
        protected override void OnInitialize(Command command)
        {
            // Starts disabled; OnUpdate decides afterwards whether the licence allows it.
            command.IsEnabled = false;
            // These commands are found by name later, so they must exist before the tool opens or
            // the validate command reads their values.
            TremieRondCarreInclineStartLongueurSpinBox.Initialize();
            TremieRondCarreInclineStartLargeurSpinBox.Initialize();
            TremieRondCarreInclineDiametreSpinBox.Initialize();
            TremieRondCarreInclineHauteurSpinBox.Initialize();
            TremieRondCarreInclineAngleSpinBox.Initialize();
            TremieRondCarreInclineRayonSpinBox.Initialize();
        }
        //-----------------------------------------------------------------------------
        protected override void OnUpdate(Command command)
        {
            // Reset on every update so that an exception from the Cryptlex calls, swallowed below,
            // leaves the command off.
            command.IsEnabled = false;
            try
            {

                Cryptlex.LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                Cryptlex.LexActivator.SetProductId("YOUR_PRODUCT_ID", Cryptlex.LexActivator.PermissionFlags.LA_USER);

                int licenseStatus = Cryptlex.LexActivator.IsLicenseGenuine();
                int trialStatus = Cryptlex.LexActivator.IsTrialGenuine();


                // Either a genuine licence or a genuine trial is enough; both statuses are already
                // computed, and any other result keeps the command disabled.
                if (licenseStatus == Cryptlex.LexStatusCodes.LA_OK | trialStatus == Cryptlex.LexStatusCodes.LA_OK)
                {
                    command.IsEnabled = true;
                }

            }
            catch (Cryptlex.LexActivatorException)
            {


            }
        }
        //-----------------------------------------------------------------------------
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            // No document is created here; the validate step creates one when it runs.
            Window w = Window.ActiveWindow;
            w.SetTool(new TremieRondCarreIncline());


        }

        #region TremieRondCarreIncline tool
        //=============================================================================
        private class TremieRondCarreIncline : Tool
        {
            public TremieRondCarreIncline()
              : base(InteractionMode.Solid)
            {
            }
            public override string OptionsXml
            {
                get { return Resources.TremieRondCarreInclineOptions; }
            }
            //-------------------------------------------------------------------------
            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }
            private void InitializeToolGuides()
            {
                ToolGuideLayout guideLayout = new ToolGuideLayout();
                // Uses the validate capsule's CommandName, so the button matches that registered
                // command.
                guideLayout.AddButton(Command.GetCommand(TremieRondCarreInclineValidateCapsule.CommandName));
                this.SetToolGuideLayout(guideLayout);
            }

            //-------------------------------------------------------------------------
            int TremieRondCarreInclineStartLongueur;
            /// <summary>
            /// Attaches the handler when the tool is enabled and removes it when disabled, so it
            /// fires only while the tool is active.
            /// </summary>
            protected override void OnEnable(bool enable)
            {
                if (enable)
                {
                    TremieRondCarreInclineStartLongueur = TremieRondCarreInclineStartLongueurSpinBox.Value;
                    TremieRondCarreInclineStartLongueurSpinBox.Command.TextChanged += this.startLongueurCommand_TextChanged;
                }
                else
                    TremieRondCarreInclineStartLongueurSpinBox.Command.TextChanged -= this.startLongueurCommand_TextChanged;
            }

            private void startLongueurCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                // Reads the spin-box value into the field, then writes it back through the setter,
                // which rebuilds the state with the same range.
                TremieRondCarreInclineStartLongueur = TremieRondCarreInclineStartLongueurSpinBox.Value;
                TremieRondCarreInclineStartLongueurSpinBox.Value = TremieRondCarreInclineStartLongueur;
            }

        }
        #endregion
    }
}
