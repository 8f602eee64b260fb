/*
 * Registers the hopper command and its tool. OnInitialize creates the named commands behind the
 * dimension spin boxes and the thickness box, and makes the inner/outer type buttons act as an
 * exclusive pair. OnUpdate enables the command only when the Cryptlex license or trial is reported
 * genuine and a window is open. OnExecute installs the Tremie1 tool, whose guide shows the button
 * of TremieValidateCapsule, and that command reads the values prepared here.
 */
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    internal class Tremie1Capsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Tremie1";

        //-----------------------------------------------------------------------------
        public Tremie1Capsule()
          : base(Tremie1Capsule.CommandName,
          Resources.Tremie1Text,
          Resources.Tremie1Image,
          Resources.Tremie1Hint)
        {
        }
        //-----------------------------------------------------------------------------
        protected override void OnInitialize(Command command)
        {
            // Disabled until the first OnUpdate has run the license check.
            command.IsEnabled = false;
            // The dimension and thickness commands are created here; their wrappers later fetch
            // them by name, so this must precede any read of their values.
            Tremie1LongSpinBox.Initialize();
            Tremie1LargSpinBox.Initialize();
            Tremie1DiametreSpinBox.Initialize();
            Tremie1HauteurSpinBox.Initialize();
            Tremie1Epaisseur.Initialize();

            // type de la trèmie: les deux boutons (commandes du tableau, initialisées avant) s'excluent, intérieure par défaut
            TypeTremieIntCheckBox.Command.Executing += TypeTremieInt_Executing;
            TypeTremieExtCheckBox.Command.Executing += TypeTremieExt_Executing;
            // Inner is checked only when outer is not already checked, so an outer choice already
            // in place is kept.
            if (!TypeTremieExtCheckBox.Command.IsChecked)
                TypeTremieIntCheckBox.Command.IsChecked = true;
        }

        /// <summary>
        /// Whichever button runs becomes checked and the other unchecked, so clicking the checked
        /// one leaves it checked, like a radio pair.
        /// </summary>
        static void TypeTremieInt_Executing(object sender, CommandExecutingEventArgs e)
        {
            TypeTremieIntCheckBox.Command.IsChecked = true;
            TypeTremieExtCheckBox.Command.IsChecked = false;
        }

        static void TypeTremieExt_Executing(object sender, CommandExecutingEventArgs e)
        {
            TypeTremieExtCheckBox.Command.IsChecked = true;
            TypeTremieIntCheckBox.Command.IsChecked = false;
        }
        //-----------------------------------------------------------------------------
        protected override void OnUpdate(Command command)
        {
            // Disabled first, so a failed check or a LexActivatorException caught below leaves the
            // command off.
            command.IsEnabled = false;
            try
            {

                Cryptlex.LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                Cryptlex.LexActivator.SetProductId("YOUR_PRODUCT_ID", Cryptlex.LexActivator.PermissionFlags.LA_USER);

                int licenseStatus = Cryptlex.LexActivator.IsLicenseGenuine();
                int trialStatus = Cryptlex.LexActivator.IsTrialGenuine();


                // Either status equal to LA_OK is enough; both checks have already run above.
                if (licenseStatus == Cryptlex.LexStatusCodes.LA_OK | trialStatus == Cryptlex.LexStatusCodes.LA_OK)
                {
                    // OnExecute calls SetTool on the active window, so the command also needs one.
                    command.IsEnabled = Window.ActiveWindow != null;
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
            w.SetTool(new Tremie1());

        }

        #region Tremie1 tool
        //=============================================================================
        private class Tremie1 : Tool
        {
            public Tremie1()
              : base(InteractionMode.Solid)
            {
            }
            public override string OptionsXml
            {
                get { return Resources.Tremie1Options; }
            }
            //-------------------------------------------------------------------------
            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }
            private void InitializeToolGuides()
            {
                ToolGuideLayout guideLayout = new ToolGuideLayout();
                // The validation command is fetched by its name and must already be registered.
                guideLayout.AddButton(Command.GetCommand(TremieValidateCapsule.CommandName));
                this.SetToolGuideLayout(guideLayout);
            }
        }
        #endregion
    }
}
