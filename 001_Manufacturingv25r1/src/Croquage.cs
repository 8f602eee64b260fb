/*
 * Registers a command that sets up an edge-picking tool for the "croquage" operation, but only
 * when a license or trial check passes. OnUpdate runs the LexActivator check and enables the
 * command when either result is 0. OnExecute installs a new Croquage tool on the active window.
 * The tool's guide has one button that runs the CroquageValidate command, and the tool reads its
 * count from CroquageNBSpinBox.
 */
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Display;
using System.Windows.Forms;
using System.Drawing;
using Cryptlex;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Examples
{
    class CroquageCapsule : CommandCapsule
    {
        /// <summary>
        /// Other capsules refer to commands by this exact string, so renaming it breaks those
        /// lookups.
        /// </summary>
        public const string CommandName = "Manufacturing_v25r1.Croquage";
        public CroquageCapsule()
            : base(CommandName, Resources.CroquageText, Resources.TessellateLoft, Resources.CroquageHint)
        {
        }

        class Croquage : Tool
        {
            /// <summary>
            /// A copy of the spin box value, read when the tool is enabled and again on each text
            /// change.
            /// </summary>
            int CroquageNB;
            public Croquage()
                : base(InteractionMode.Solid)
            {
            }
            public override string OptionsXml
            {
                get { return Properties.Resources.CroquageOptions; }
            }
            protected override void OnInitialize()
            {
                Reset();
                InitializeToolGuides();
            }
            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                // The "as" cast returns null for anything that is not a design edge.
                return docObject as IDesignEdge;
            }

            protected override bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                return false;
            }

            protected override bool OnDragEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                return false;
            }
            void InitializeToolGuides()
            {
                ToolGuideLayout layout = new ToolGuideLayout();
                // This name matches CroquageValidateCapsule.CommandName, so the button runs the
                // validate step on the current selection.
                layout.AddButton(Command.GetCommand("Manufacturing_v25r1.CroquageValidate"));
                SetToolGuideLayout(layout);
            }
            void Reset()
            {

                Rendering = null;
                StatusText = Resources.TesselateLoftStatusText;
            }

            #region TextBoxParameters
            protected override void OnEnable(bool enable)
            {
                if (enable)
                {
                    // Reads the value before subscribing, so the field is set even if the text
                    // never changes.
                    CroquageNB = CroquageNBSpinBox.Value;
                    // Subscribes only while enabled; the else branch removes the same handler, so
                    // it is never attached twice.
                    CroquageNBSpinBox.Command.TextChanged += croquageNBCommand_TextChanged;
                }
                else
                    CroquageNBSpinBox.Command.TextChanged -= croquageNBCommand_TextChanged;
            }

            private void croquageNBCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                CroquageNB = CroquageNBSpinBox.Value;
                // Writes the value just read back into the spin box.
                CroquageNBSpinBox.Value = CroquageNB;
            }
            #endregion

        }
        protected override void OnInitialize(Command command)
        {
            // Starts disabled and stays that way until OnUpdate's license check succeeds.
            command.IsEnabled = false;
            CroquageNBSpinBox.Initialize();
        }
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("CROQUAGE_PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("CROQUAGE_PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                // is license genuine?
                int rc0;
                int rc1;

                rc0 = LexActivator.IsLicenseGenuine();
                rc1 = LexActivator.IsTrialGenuine();


                // Non-short-circuit "|": the command is enabled when either the full license or
                // the trial reports 0.
                if (rc0 == 0 | rc1 == 0)
                {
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
                MessageBox.Show(message);
            }

        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            var window = Window.ActiveWindow;

            // Each execution creates a fresh tool instance.
            window.SetTool(new Croquage());
        }

    }
}
