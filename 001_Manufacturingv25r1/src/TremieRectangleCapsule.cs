/*
 * Registers a command that stays disabled unless the Cryptlex licence or trial check passes. When
 * run, it opens a new document and installs a tool whose options panel and guide button drive the
 * rectangular tremie. OnInitialize creates the spin-box and text commands that the tool and the
 * validate step read by name. While enabled, the tool listens for text changes on the start length
 * spin box.
 */
using System.Drawing;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using Line = OblaLio.Api.V251.Geometry.Line;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Display;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using System.IO;
using Cryptlex;
using System.Windows.Forms;


namespace OblaLio.Api.V251.Examples
{
    internal class TremieRectangleCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRectangle";
        //-----------------------------------------------------------------------------
        public TremieRectangleCapsule()
          : base(TremieRectangleCapsule.CommandName,
          Resources.TremieRectangleText,
          Resources.TremieRectangle,
          Resources.TremieRectangleHint)
        {
        }
        //-----------------------------------------------------------------------------
        protected override void OnInitialize(Command command)
        {
            // Starts disabled; OnUpdate decides afterwards whether the licence allows it.
            command.IsEnabled = false;
            // Each Initialize creates a command that later Command and Value accesses find by
            // name, so these calls must run before any value is read.
            TremieRectangleStartLongueurSpinBox.Initialize();
            TremieRectangleStartLargeurSpinBox.Initialize();
            TremieRectangleEndLongueurSpinBox.Initialize();
            TremieRectangleEndLargeurSpinBox.Initialize();
            TremieRectangleHauteurSpinBox.Initialize();
            TremieRectangleEpaisseur.Initialize();
        }
        //-----------------------------------------------------------------------------
        protected override void OnUpdate(Command command)
        {
            // Reset on every update so that an exception from the Cryptlex calls, swallowed by the
            // empty catch, leaves the command off.
            command.IsEnabled = false;
            try
            {

                Cryptlex.LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                Cryptlex.LexActivator.SetProductId("YOUR_PRODUCT_ID", Cryptlex.LexActivator.PermissionFlags.LA_USER);

                int licenseStatus = Cryptlex.LexActivator.IsLicenseGenuine();
                int trialStatus = Cryptlex.LexActivator.IsTrialGenuine();



                // Both statuses are fetched before this test, so either a genuine licence or a
                // genuine trial enables the command; any other status codes keep it disabled.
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
            // A new document is created before the tool is set, so the tool goes to whichever
            // window is active after that call.
            Document.Create();
            Window w = Window.ActiveWindow;
            w.SetTool(new TremieRectangle());
        }
        #region TremieRectangleCapsule tool
        //=============================================================================
        private class TremieRectangle : Tool
        {
            public TremieRectangle()
                : base(InteractionMode.Solid)
            {
            }

            public override string OptionsXml
            {
                get { return Resources.TremieRectangleOptions; }
            }
            //-------------------------------------------------------------------------
            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }
            private void InitializeToolGuides()
            {
                ToolGuideLayout guideLayout = new ToolGuideLayout();
                // The guide button is found by command name, so the validate command must already
                // be registered when the tool initializes.
                guideLayout.AddButton(Command.GetCommand("Manufacturing_v25r1.TremieRectangleValidate"));
                this.SetToolGuideLayout(guideLayout);
            }

            //-------------------------------------------------------------------------
            int TremieRectangleStartLongueur;
            /// <summary>
            /// Subscribing on enable and unsubscribing on disable attaches the handler once per
            /// activation and detaches it when the tool is disabled.
            /// </summary>
            protected override void OnEnable(bool enable)
            {
                if (enable)
                {
                    TremieRectangleStartLongueur = TremieRectangleStartLongueurSpinBox.Value;
                    TremieRectangleStartLongueurSpinBox.Command.TextChanged += this.startLongueurCommand_TextChanged;
                }
                else
                    TremieRectangleStartLongueurSpinBox.Command.TextChanged -= this.startLongueurCommand_TextChanged;
            }

            private void startLongueurCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                // Copies the spin-box value into the field, then writes it back through the Value
                // setter, which rebuilds the control state with the stored minimum and maximum.
                TremieRectangleStartLongueur = TremieRectangleStartLongueurSpinBox.Value;
                TremieRectangleStartLongueurSpinBox.Value = TremieRectangleStartLongueur;
            }

        }
        #endregion
    }
}
