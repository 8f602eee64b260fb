using System;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Host;
using Manufacturing.Tests.AddIn;
using Xunit;
using HostApplication = OblaLio.Api.V251.Application;

namespace Manufacturing.Tests.Host
{
    // what the add-in's start file gives the host: the ribbon by the beta setting, and the options page
    public class StartFileTests
    {
        [Fact]
        public void TheCustomUIIsTheBetaRibbonWhenTheBetaSettingIsOn()
        {
            Settings settings = Settings.Default;
            bool before = settings.checkBoxBetaTEXT;
            try
            {
                var addIn = new Manufacturing_v25r1();
                settings.checkBoxBetaTEXT = false;
                Assert.Equal(Resources.Ribbon, addIn.GetCustomUI());
                settings.checkBoxBetaTEXT = true;
                Assert.Equal(Resources.RibbonBeta, addIn.GetCustomUI());
            }
            finally
            {
                settings.checkBoxBetaTEXT = before;
            }
        }

        [Fact]
        public void TheOptionsPageOpensWithTheSettingsAndSavesThemOnOK()
        {
            AddInHost.Load();
            OptionsPage page = HostApplication.OptionsPages.Single(p => p.Command.Name == "Manufacturing_v25r1.Manufacturing_v25r1OptionsPage");
            Settings settings = Settings.Default;
            string before = settings.textBoxHexagone;
            try
            {
                settings.textBoxHexagone = "2";
                string shown = null;
                using (var window = new MainWindow(Resources.Ribbon))
                {
                    ToolStripItem entry = ((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == page.Command.Text);
                    // the user reads the clearance, types another and answers OK, then opens the page again and cancels an edit
                    AnswerDialog(() => entry.PerformClick(), box => { shown = box.Text; box.Text = "3"; }, DialogResult.OK);
                    AnswerDialog(() => entry.PerformClick(), box => box.Text = "4", DialogResult.Cancel);
                }
                Assert.Equal("2", shown);
                settings.Reload();
                Assert.Equal("3", settings.textBoxHexagone);
            }
            finally
            {
                settings.textBoxHexagone = before;
                settings.Save();
            }
        }

        // answers the modal options dialog that run opens: edits its clearance box, then closes it with the answer
        static void AnswerDialog(Action run, Action<TextBox> edit, DialogResult answer)
        {
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                edit((TextBox)dialog.Controls.Find("textBoxHexagone", true).Single());
                dialog.DialogResult = answer;
            };
            timer.Start();
            try
            {
                run();
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
