/*
 * Registers the cone command. OnInitialize creates the three spin-box commands for start diameter,
 * end diameter and height. OnUpdate enables the command only when the licence or trial check
 * reports LA_OK. OnExecute installs the Cone tool in the active window, and the tool shows the
 * options panel from Resources.ConeOptions plus a guide button for ConeValidateCapsule. That
 * validate command reads the spin boxes, so they have to be created here first.
 */
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    internal class ConeCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Cone";

        //-----------------------------------------------------------------------------
        public ConeCapsule()
          : base(ConeCapsule.CommandName,
          Resources.ConeText,
          Resources.Cone,
          Resources.ConeHint)
        {
        }
        //-----------------------------------------------------------------------------
        protected override void OnInitialize(Command command)
        {
            // Disabled until the licence check in OnUpdate enables it.
            command.IsEnabled = false;
            // Each spin box is created once here; their Value accessors later find the command by
            // name and cast its ControlState.
            ConeStartDiameterSpinBox.Initialize();
            ConeEndDiameterSpinBox.Initialize();
            ConeHauteurSpinBox.Initialize();
        }
        //-----------------------------------------------------------------------------
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            // Any LexActivatorException is swallowed, and the command stays disabled as set above.
            try
            {

                Cryptlex.LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                Cryptlex.LexActivator.SetProductId("YOUR_PRODUCT_ID", Cryptlex.LexActivator.PermissionFlags.LA_USER);

                int licenseStatus = Cryptlex.LexActivator.IsLicenseGenuine();
                int trialStatus = Cryptlex.LexActivator.IsTrialGenuine();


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

            Window w = Window.ActiveWindow;
            // Setting the tool only shows the options and the guide; no geometry is built until
            // the validate button is pressed.
            w.SetTool(new Cone());

        }

        #region Cone tool
        //=============================================================================
        private class Cone : Tool
        {
            /// <summary>
            /// The window switches to solid interaction mode while this tool is active.
            /// </summary>
            public Cone()
              : base(InteractionMode.Solid)
            {
            }
            public override string OptionsXml
            {
                // XML describing the tool's options panel.
                get { return Resources.ConeOptions; }
            }
            //-------------------------------------------------------------------------
            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }
            private void InitializeToolGuides()
            {
                // The guide holds a single button, the validate command found by its name.
                ToolGuideLayout guideLayout = new ToolGuideLayout();
                guideLayout.AddButton(Command.GetCommand(ConeValidateCapsule.CommandName));
                this.SetToolGuideLayout(guideLayout);
            }
        }
        #endregion
    }
}
