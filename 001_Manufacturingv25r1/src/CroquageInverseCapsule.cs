/*
 * Registers a licensed command that puts the active window into an edge-picking tool, backed by a
 * spin box that holds a division count. OnInitialize creates the spin box command. OnUpdate
 * enables the command when either the license or the trial is genuine. OnExecute installs the
 * CroquageInverse tool. The tool maps every selection to a design edge or null, handles no clicks
 * or drags itself, and shows the validate command in its guide; the geometry is built there using
 * the selected edges and the spin box value.
 */
using System.Drawing;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Display;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Cryptlex;
using LA = Cryptlex.LexActivator;

namespace OblaLio.Api.V251.Examples
{
    class CroquageInverseCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.CroquageInverse";

        public CroquageInverseCapsule()
            : base(CommandName, Properties.Resources.CroquageInverseText, Properties.Resources.TessellateLoft, Properties.Resources.CroquageInverseHint)
        { }

        protected override void OnInitialize(OblaLio.Api.V251.Command command)
        {
            command.IsEnabled = false; // Add the command but do not make it available to the user. We only enable it when the license is valid
            // The spin box command must exist before the tool or the validate command reads its
            // value.
            CroquageNBInverseSpinBox.Initialize();
        }
        
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            try
            {
                LA.SetProductData("YOUR_LEXACTIVATOR_PRODUCT_DATA");
                //Registrer l'id du produit.
                LA.SetProductId("YOUR_LEXACTIVATOR_PRODUCT_ID", LA.PermissionFlags.LA_USER);

                int result = LA.IsLicenseGenuine();

                int result2 = LA.IsTrialGenuine();
                // Either a genuine license or a genuine trial enables the command, and with | both
                // results are evaluated.
                if (result == (int)LA.Result.LA_OK | result2 == (int)LA.Result.LA_OK)
                {
                    command.IsEnabled = true;
                }
            }
            catch (LexActivatorException ex)
            {
                var message = $"Error code: {ex.Code} Error message: {ex.Message}";
                System.Windows.Forms.MessageBox.Show(message);
            }
            
        }

        protected override void OnExecute(OblaLio.Api.V251.Command command, OblaLio.Api.V251.ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Window window = Window.ActiveWindow;
            window.SetTool(new CroquageInverse());
        }

        
        private class CroquageInverse : Tool
        {
            public CroquageInverse()
                : base(InteractionMode.Geometry)
            { }

            int CroquageNBInverse;


            public override string OptionsXml
            {
                get
                {
                    return Properties.Resources.CroquageInverseOptions;
                }
            }

            protected override void OnInitialize()
            {
                Reset();
                InitializeToolGuides();
            }

            /// <summary>
            /// Anything that is not a design edge is mapped to null.
            /// </summary>
            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                return docObject as IDesignEdge;
            }

            /// <summary>
            /// Returning false leaves clicks, and the drags below, unhandled by this tool.
            /// </summary>
            protected override bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                return false;
            }

            protected override bool OnDragEvent(System.Drawing.Point cursorPos, Line cursorRay)
            {
                return false;
            }

            /// <summary>
            /// Initialize the tool guides
            /// </summary>

            private void InitializeToolGuides()
            {
                ToolGuideLayout layout = new ToolGuideLayout();
                // The guide holds only the validate command, which reads the current selection
                // when it runs.
                layout.AddButton(Command.GetCommand(CroquageInverseValidateCapsule.CommandName));
                SetToolGuideLayout(layout);
            }

            private void Reset()
            {
                Rendering = null;
                StatusText = Properties.Resources.TesselateLoftStatusText;
            }

           
           /// <summary>
           /// The handler is attached when the tool is enabled and detached when it is disabled, so
           /// it listens only while the tool is active.
           /// </summary>
           protected override void OnEnable(bool enable)
            {
                if (enable)
                {
                    //Add a listener to the spinbox
                    CroquageNBInverse = CroquageNBInverseSpinBox.Value;
                    CroquageNBInverseSpinBox.Command.TextChanged += croquageNBInverseCommand_TextChanged;
                }
                else
                { CroquageNBInverseSpinBox.Command.TextChanged -= croquageNBInverseCommand_TextChanged; }
            }

            private void croquageNBInverseCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                // Reads the spin box and writes the value back, which rebuilds its state with the
                // same minimum and maximum.
                CroquageNBInverse = CroquageNBInverseSpinBox.Value;
                    CroquageNBInverseSpinBox.Value = CroquageNBInverse;
            }
        }
    }
}
