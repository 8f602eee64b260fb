/*
 * Activates the product licence from a command button. OnExecute shows a modal key-entry dialog,
 * and only when it closes with OK does it read the trimmed key and dispose the dialog. It then
 * sets LexActivator's product data, product id and key, in that order, before calling
 * ActivateLicense. The returned status picks the message box shown, and a LexActivatorException
 * thrown by any of these calls is caught and reported with its code.
 */
using System.Drawing;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    // Demande d'activation de la licence : pas de contrôle de licence ici, c'est elle qui l'active
    class activationCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.activation";

        public activationCapsule()
            : base(
                CommandName,
                Properties.Resources.activationCommandText,
                Properties.Resources.activation,
                Properties.Resources.activationCommandHint
                )
        {
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            string licenseKey;
            // The key is copied into a local inside the using block, so the dialog is disposed
            // before any licensing call or message box runs.
            using (activationKeyForm form = new activationKeyForm())
            {
                // Cancel, Escape or closing the window give a result other than OK, and the
                // command then ends without touching the licence.
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                licenseKey = form.LicenseKey;
            }

            try
            {
                LexActivator.SetProductData("YOUR_LEXACTIVATOR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_LEXACTIVATOR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);
                LexActivator.SetLicenseKey(licenseKey);

                int status = LexActivator.ActivateLicense();
                // Only LA_OK counts as success; any other status is shown as its bare number.
                if (status == LexStatusCodes.LA_OK)
                {
                    MessageBox.Show("Licence activée");
                }
                else
                {
                    MessageBox.Show("Activation refusée, code : " + status);
                }
            }
            catch (LexActivatorException ex)
            {
                MessageBox.Show("Error code: " + ex.Code + " Error message: " + ex.Message);
            }
        }

        // Petite boîte de saisie de la clé de licence
        private class activationKeyForm : Form
        {
            private readonly TextBox textBoxKey;

            public activationKeyForm()
            {
                Label label = new Label { Text = "Clé de licence :", Location = new System.Drawing.Point(12, 15), AutoSize = true };
                textBoxKey = new TextBox { Location = new System.Drawing.Point(12, 35), Width = 300 };
                // Each button's DialogResult closes the modal dialog with that result, so no click
                // handlers are needed.
                Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(156, 70) };
                Button buttonCancel = new Button { Text = "Annuler", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(237, 70) };

                Text = Properties.Resources.activationCommandText;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterScreen;
                MinimizeBox = false;
                MaximizeBox = false;
                ClientSize = new Size(324, 105);
                // Enter triggers OK and Escape triggers Cancel.
                AcceptButton = buttonOk;
                CancelButton = buttonCancel;
                Controls.AddRange(new Control[] { label, textBoxKey, buttonOk, buttonCancel });
            }

            public string LicenseKey
            {
                // A key typed as "  ABC  " reaches SetLicenseKey as "ABC"; an all-blank entry
                // becomes an empty string and is still passed on.
                get { return textBoxKey.Text.Trim(); }
            }
        }
    }
}
