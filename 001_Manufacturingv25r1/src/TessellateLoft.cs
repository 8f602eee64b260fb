/*
 * Installs a TessellateLoft tool in the active window. With it, picking any face or edge selects
 * the whole body, and the tool guide offers the loft validate button. While enabled, the tool
 * follows the TessellateLoftNumberSpinBox value; the actual facets are made by
 * TessellateLoftValidateCapsule, which reads that same spin box. The command registers the spin
 * box in its own OnInitialize. Enablement here depends only on the license or trial check
 * returning 0, not on whether a window is open.
 */
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using System.Windows.Forms;
using System.Drawing;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class TessellateLoftCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TessellateLoft";
        public TessellateLoftCapsule()
            : base(CommandName, Resources.TessellateLoftText, Resources.TessellateLoft, Resources.TessellateLoftHint)
        {
        }

        class TessellateLoft : Tool
        {
            /// <summary>
            /// Integer copy of the spin box, refreshed on enable and on each text change.
            /// </summary>
            int TessellateLoftNumber;
            public TessellateLoft()
                : base(InteractionMode.Solid)
            {
            }
            public override string OptionsXml
            {
                get { return Properties.Resources.TessellateLoftOptions; }
            }
            protected override void OnInitialize()
            {
                Reset();
                InitializeToolGuides();
            }
            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                // the loft body, whichever of its faces or edges is picked
                if (docObject is IDesignBody)
                    return docObject;
                // Faces and edges are replaced by the body that owns them.
                return docObject.GetAncestor<IDesignBody>();
            }

            protected override bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                // Clicks are left to the default selection handling, which goes through
                // AdjustSelection.
                return false;
            }

            protected override bool OnDragEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                return false;
            }
            void InitializeToolGuides()
            {
                ToolGuideLayout layout = new ToolGuideLayout();
                // The button runs TessellateLoftValidateCapsule on the current selection.
                layout.AddButton(Command.GetCommand(TessellateLoftValidateCapsule.CommandName));
                SetToolGuideLayout(layout);
            }
            void Reset()
            {

                Rendering = null;
                // No preview is drawn; the status text prompts the user.
                StatusText = Resources.TesselateLoftStatusText;
            }

            #region TextBoxParameters
            protected override void OnEnable(bool enable)
            {
                // The handler is attached only while the tool is enabled and detached as soon as
                // it is disabled.
                if (enable)
                {
                    TessellateLoftNumber = TessellateLoftNumberSpinBox.Value;
                    TessellateLoftNumberSpinBox.Command.TextChanged += numberCommand_TextChanged;
                }
                else
                    TessellateLoftNumberSpinBox.Command.TextChanged -= numberCommand_TextChanged;
            }

            private void numberCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                // The getter truncates, so a state value of 8.6 is read as 8.
                TessellateLoftNumber = TessellateLoftNumberSpinBox.Value;
                // The setter writes the truncated value back with the same bounds, so the spin box
                // ends on a whole number: 8.6 becomes 8.
                TessellateLoftNumberSpinBox.Value = TessellateLoftNumber;
            }
            #endregion

        }
        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
            // Registers the spin box before any tool or the validate command reads it.
            TessellateLoftNumberSpinBox.Initialize();
        }
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                // is license genuine?
                int rc0;
                int rc1;

                rc0 = LexActivator.IsLicenseGenuine();
                rc1 = LexActivator.IsTrialGenuine();


                // Either a genuine license or a genuine trial, checked both because of the single
                // |, enables the command.
                if (rc0 == 0 | rc1 == 0)
                {
                    // No window test here, unlike the plain Tessellate command.
                    command.IsEnabled = true;
                }
                else
                {
                    command.IsEnabled = false;
                }

            }
            catch (Cryptlex.LexActivatorException e)
            {
                string message = "Error code: " + e.Code.ToString() + " Error message: " + e.Message;
                // The failure is shown to the user, and the command stays disabled.
                MessageBox.Show(message);
            }

        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            var window = Window.ActiveWindow;

            // Each click sets a fresh tool instance.
            window.SetTool(new TessellateLoft());
        }

    }
}
