/*
 * Options page that mirrors the add-in's user settings. LoadOptions copies each setting from
 * Settings.Default into its control, and SaveOptions copies every control back and then calls
 * Save. InitializeComponent lays out in code a Hexagone group with two text boxes, a
 * mortise-drilling check box, a group of two radio buttons (points, or points and curves), a
 * rename-points check box and a beta-ribbon check box. The controls start empty until LoadOptions
 * is called.
 */
using System.Drawing;
using System.Windows.Forms;
using OblaLio.Api.V251.Examples.Properties;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Options page of the add-in: edits the user settings (Hexagone, mortise drilling, points table, beta ribbon).
    /// </summary>
    public class Manufacturing_v25r1OptionsPageControl : UserControl
    {
        private GroupBox groupBoxHexagone;
        private Label labelHexagone;
        private TextBox textBoxHexagone;
        private Label labelProfondeur;
        private TextBox textBoxHexagoneProfondeur;
        private CheckBox checkBoxOptionPercageMortaise;
        private GroupBox groupBox1;
        private RadioButton radioButtonPoint;
        private RadioButton radioButtonPointCurve;
        private CheckBox checkBoxRenamePoints;
        private CheckBox checkBoxBeta;

        public Manufacturing_v25r1OptionsPageControl()
        {
            InitializeComponent();
        }

        public void LoadOptions()
        {
            Settings settings = Settings.Default;
            textBoxHexagone.Text = settings.textBoxHexagone;
            textBoxHexagoneProfondeur.Text = settings.textBoxHexagoneProfondeur;
            checkBoxOptionPercageMortaise.Checked = settings.checkBoxOptionPercageMortaise;
            // Both radio settings are applied as stored. The two buttons share groupBox1, so
            // checking one clears the other, and if both settings are true, the second assignment
            // wins.
            radioButtonPoint.Checked = settings.radioButtonPoint;
            radioButtonPointCurve.Checked = settings.radioButtonPointCurve;
            checkBoxRenamePoints.Checked = settings.checkBoxRenamePoints;
            // This check box maps to the setting named checkBoxBetaTEXT; its label says the change
            // takes effect at the next start.
            checkBoxBeta.Checked = settings.checkBoxBetaTEXT;
        }

        public void SaveOptions()
        {
            Settings settings = Settings.Default;
            settings.textBoxHexagone = textBoxHexagone.Text;
            settings.textBoxHexagoneProfondeur = textBoxHexagoneProfondeur.Text;
            settings.checkBoxOptionPercageMortaise = checkBoxOptionPercageMortaise.Checked;
            settings.radioButtonPoint = radioButtonPoint.Checked;
            settings.radioButtonPointCurve = radioButtonPointCurve.Checked;
            settings.checkBoxRenamePoints = checkBoxRenamePoints.Checked;
            settings.checkBoxBetaTEXT = checkBoxBeta.Checked;
            // Without Save, the copied values would last only for this session.
            settings.Save();
        }

        private void InitializeComponent()
        {
            labelHexagone = new Label { Name = "labelHexagone", Text = Resources.labelHexagoneText, Location = new Point(10, 24), AutoSize = true };
            textBoxHexagone = new TextBox { Name = "textBoxHexagone", Location = new Point(110, 21), Width = 80 };
            labelProfondeur = new Label { Name = "labelProfondeur", Text = Resources.labelProfondeurText, Location = new Point(10, 52), AutoSize = true };
            textBoxHexagoneProfondeur = new TextBox { Name = "textBoxHexagoneProfondeur", Location = new Point(110, 49), Width = 80 };
            groupBoxHexagone = new GroupBox { Name = "groupBoxHexagone", Text = Resources.groupBoxHexagoneText, Location = new Point(10, 10), Size = new Size(300, 80) };
            groupBoxHexagone.Controls.AddRange(new Control[] { labelHexagone, textBoxHexagone, labelProfondeur, textBoxHexagoneProfondeur });

            checkBoxOptionPercageMortaise = new CheckBox { Name = "checkBoxOptionPercageMortaise", Text = Resources.checkBoxOptionPercageMortaiseText, Location = new Point(16, 100), AutoSize = true };

            radioButtonPoint = new RadioButton { Name = "radioButtonPoint", Text = "Points", Location = new Point(10, 22), AutoSize = true };
            radioButtonPointCurve = new RadioButton { Name = "radioButtonPointCurve", Text = "Points et courbes", Location = new Point(10, 46), AutoSize = true };
            groupBox1 = new GroupBox { Name = "groupBox1", Text = Resources.groupBox1Text, Location = new Point(10, 130), Size = new Size(300, 75) };
            groupBox1.Controls.AddRange(new Control[] { radioButtonPoint, radioButtonPointCurve });

            checkBoxRenamePoints = new CheckBox { Name = "checkBoxRenamePoints", Text = Resources.checkBoxRenamePointsText, Location = new Point(16, 215), AutoSize = true };
            checkBoxBeta = new CheckBox { Name = "checkBoxBeta", Text = "Ruban bêta (au prochain démarrage)", Location = new Point(16, 245), AutoSize = true };

            SuspendLayout();
            Name = "Manufacturing_v25r1OptionsPageControl";
            Size = new Size(330, 280);
            Controls.AddRange(new Control[] { groupBoxHexagone, checkBoxOptionPercageMortaise, groupBox1, checkBoxRenamePoints, checkBoxBeta });
            ResumeLayout(false);
        }
    }
}
