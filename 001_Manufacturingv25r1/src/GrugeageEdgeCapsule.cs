/*
 * Registers the edge grooving command. OnInitialize creates its option controls (three text boxes
 * and two check boxes). OnUpdate enables the command only when a licence or trial check returns 0,
 * and it shows any licensing error in a message box. OnExecute installs GrugeageEdgeTool, which
 * lets the user pick only design edges, does nothing itself on clicks or drags, and offers one
 * guide button for the command named by GrugeageEdgeValidateCapsule.CommandName.
 */
using System.Windows.Forms;
using System.Drawing;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using Line = OblaLio.Api.V251.Geometry.Line;

namespace OblaLio.Api.V251.Examples
{
    class GrugeageEdgeCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.GrugeageEdge";

        public GrugeageEdgeCapsule()
            : base(
                CommandName,
                Properties.Resources.GrugeageEdgeText,
                Properties.Resources.GrugeageEdge,
                Properties.Resources.GrugeageEdgeHint
                )
        {
        }

        protected override void OnInitialize(Command command)
        {
            // Disabled until OnUpdate's licence check passes.
            command.IsEnabled = false;
            // The option commands are created before any options panel or reader looks them up by
            // name.
            GrugeageEdgeGapTextBox.Initialize();
            GrugeageEdgeDiametreSphereTextBox.Initialize();
            GrugeageEdgeTolTextBox.Initialize();
            GrugeageEdgeSplineCB.Initialize();
            GrugeageEdgeDiametreSphereCB.Initialize();
        }

        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            try
            {
                Cryptlex.LexActivator.SetProductData(
                    "YOUR_PRODUCT_DATA");

                Cryptlex.LexActivator.SetProductId(
                    "YOUR_PRODUCT_ID",
                    Cryptlex.LexActivator.PermissionFlags.LA_USER
                );

                int isLicenseGenuine = Cryptlex.LexActivator.IsLicenseGenuine();
                int isTrialGenuine = Cryptlex.LexActivator.IsTrialGenuine();

                // Both checks have already run; either a genuine licence or a genuine trial
                // enables the command.
                if (isLicenseGenuine == 0 || isTrialGenuine == 0)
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
                // The command stays disabled, as set before the try, and the user sees the error
                // code and message.
                string message = "Error code: " + e.Code.ToString() + " Error message: " + e.Message;
                MessageBox.Show(message);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Window window = Window.ActiveWindow;
            // Installing the tool changes nothing in the model; the work waits for the validate
            // button.
            window.SetTool(new GrugeageEdgeTool());
        }

        private class GrugeageEdgeTool : Tool
        {
            public GrugeageEdgeTool()
                : base(InteractionMode.Solid)
            {
            }

            public override string OptionsXml
            {
                get { return Properties.Resources.GrugeageEdgeOptions; }
            }

            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }

            // Grugeage des arêtes : seules les arêtes se sélectionnent
            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                // Any picked object that is not an IDesignEdge becomes null, so only edges can be
                // selected.
                return docObject as IDesignEdge;
            }

            protected override bool OnClickEvent(Point cursorPos, Line cursorRay)
            {
                // Returns false for every click without acting on it; drags below are treated the
                // same way.
                return false;
            }

            protected override bool OnDragEvent(Point cursorPos, Line cursorRay)
            {
                return false;
            }

            private void InitializeToolGuides()
            {
                ToolGuideLayout toolGuides = new ToolGuideLayout();
                // The button is looked up by command name, so that command must already be
                // registered when the tool starts.
                toolGuides.AddButton(Command.GetCommand(GrugeageEdgeValidateCapsule.CommandName));

                SetToolGuideLayout(toolGuides);
            }
        }
    }
}
