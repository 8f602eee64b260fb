/*
 * Toggles a right-side panel holding a TaraudageControl and then installs the Tap tool in the
 * active window. The command's IsChecked flag records whether the panel is meant to be shown: a
 * click on a checked command closes every panel tab of this command, and a click on an unchecked
 * one creates a tab if none exists. Tap restricts selection to edges and leaves clicks and drags
 * unhandled. The button is enabled when the license or trial check returns 0 and a window is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Geometry;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace OblaLio.Api.V251.Examples
{
    internal class TaraudagePanel3DCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TaraudagePanel3D";

        public TaraudagePanel3DCapsule()
            : base(
                CommandName,
                Properties.Resources.TaraudageText,
                Properties.Resources.Taraudage,
                Properties.Resources.TaraudageHint
                )
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;

        }

        protected override void OnUpdate(Command command)
        {
            // Starts disabled; only a successful check with an open window turns it on.
            command.IsEnabled = false;

            try
            {
                Cryptlex.LexActivator.SetProductData(
                    "YOUR_TARAUDAGE_PRODUCT_DATA");

                Cryptlex.LexActivator.SetProductId(
                    "YOUR_TARAUDAGE_PRODUCT_ID",
                    Cryptlex.LexActivator.PermissionFlags.LA_USER
                );

                int isLicenseGenuine = Cryptlex.LexActivator.IsLicenseGenuine();
                int isTrialGenuine = Cryptlex.LexActivator.IsTrialGenuine();

                // Both checks always run because of the single |; either returning 0 is enough.
                if (isLicenseGenuine == 0 | isTrialGenuine == 0)
                {
                    // Even with a valid license, the command stays off while no window is open.
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (Cryptlex.LexActivatorException) { }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            // The state is captured before it is flipped, so exactly one of the two branches below
            // runs per click.
            bool isChecked = command.IsChecked;
            if (isChecked)
            {
                // If clicked and was active, hide the panel
                command.IsChecked = false;
                // Every panel tab registered for this command is closed, not only the first one.
                int panelInstanceCount = PanelTab.GetTabs(Command.GetCommand(CommandName)).Count();
                if (panelInstanceCount >= 1)
                {
                    ICollection<PanelTab> panelInstances = PanelTab.GetTabs(Command.GetCommand(CommandName));
                    foreach (PanelTab instance in panelInstances)
                    {
                        instance.Close();
                    }
                }
            }
            if (!isChecked)
            {
                command.IsChecked = true;
                int panelInstanceCount = PanelTab.GetTabs(Command.GetCommand(CommandName)).Count();
                // A tab is created only when none exists, so repeated checks do not stack
                // duplicate panels.
                if (panelInstanceCount == 0)
                {
                    PanelTab.Create(Command.GetCommand(CommandName), new TaraudageControl(), Panel.Right);
                }

            }

            Window window = Window.ActiveWindow;
            // A fresh Tap tool is set on every click, whether the panel was just opened or closed.
            window.SetTool(new Tap());
        }

        /// <summary>
        /// Tool used while tapping: it only filters what can be selected and draws nothing.
        /// </summary>
        private class Tap : Tool
        {
            public Tap()
                : base(InteractionMode.Solid)
            {
            }

            protected override void OnInitialize()
            {
                Reset();
            }

            // Taraudage d'un perçage : seules les arêtes se sélectionnent
            protected override IDocObject AdjustSelection(IDocObject docObject)
            {
                // The as cast turns any non-edge into null, so faces and bodies cannot be picked
                // with this tool.
                return docObject as IDesignEdge;
            }

            protected override bool OnClickEvent(Point cursorPos, Line cursorRay)
            {
                // False leaves click handling to the default behavior.
                return false;
            }

            protected override bool OnDragEvent(Point cursorPos, Line cursorRay)
            {
                return false;
            }

            private void Reset()
            {
                // Clearing Rendering removes any preview graphics drawn by the tool.
                Rendering = null;
            }
        }
    }
}
