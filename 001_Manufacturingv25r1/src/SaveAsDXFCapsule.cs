/*
 * Exports the active window as a DXF file. OnUpdate enables the command only with a passing
 * licence or trial check and an active window. OnExecute writes next to the document with its
 * extension changed, so model.abc becomes model.dxf. A document whose Path is empty first gets a
 * save dialog to choose the file name.
 */
using System.Windows.Forms;
using OblaLio.Api.V251.Extensibility;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class SaveAsDXFCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.SaveAsDXF";

        public SaveAsDXFCapsule()
            : base(CommandName, Properties.Resources.SaveAsDXFText, Properties.Resources.SaveAsDXF, Properties.Resources.SaveAsDXFHint)
        {
        }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // An exception from the licence calls is swallowed and leaves the command disabled.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                int licError = LexActivator.IsLicenseGenuine();
                int trialError = LexActivator.IsTrialGenuine();
                if (licError == LexStatusCodes.LA_OK || trialError == LexStatusCodes.LA_OK)
                {
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        // enregistre la vue active en dxf à côté du document ; sans chemin, demande où l'enregistrer
        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Window window = Window.ActiveWindow;
            string path = window.Document.Path;
            if (path == "")
            {
                // The dialog runs through ExecuteWindowsFormsCode with the main window as owner.
                // The lambda writes the chosen name into the captured path, which the next line
                // reads.
                AddIn.ExecuteWindowsFormsCode(() =>
                {
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        dialog.Filter = "AutoCAD DXF files (*.dxf)|*.dxf";
                        if (dialog.ShowDialog(Application.MainWindow) == DialogResult.OK)
                        {
                            path = dialog.FileName;
                        }
                    }
                });
                // Cancelling the dialog leaves path empty, so nothing is exported.
                if (path == "")
                {
                    return;
                }
            }
            // ChangeExtension also covers a name typed without an extension, e.g. out becomes
            // out.dxf.
            window.Export(WindowExportFormat.Dxf, System.IO.Path.ChangeExtension(path, ".dxf"));
        }
    }
}
