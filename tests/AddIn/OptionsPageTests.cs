/*
 * Round-trips seven add-in settings through the options page the add-in registered with the host.
 * The test seeds the settings, has the page load them into its controls and checks them. It then
 * edits the controls, saves, and reloads the settings to check what was stored. Controls are found
 * by name anywhere in the page's control tree. The earlier setting values are captured first, then
 * written back and saved whatever the outcome, so the shared default settings end as they began.
 */
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using Xunit;
using HostApplication = OblaLio.Api.V251.Application;

namespace Manufacturing.Tests.AddIn
{
    public class OptionsPageTests
    {
        [Fact]
        public void LoadsTheSettingsIntoItsFieldsAndSavesTheEditedFieldsBack()
        {
            Settings settings = Settings.Default;
            // Captured through the string indexer in the order of Names, so the finally block can
            // put each value back by the same index.
            object[] before = Names.Select(n => settings[n]).ToArray();
            try
            {
                settings.textBoxHexagone = "2";
                settings.textBoxHexagoneProfondeur = "7";
                settings.checkBoxOptionPercageMortaise = true;
                settings.radioButtonPoint = false;
                settings.radioButtonPointCurve = true;
                settings.checkBoxRenamePoints = false;
                settings.checkBoxBetaTEXT = true;

                // the page the add-in registered in Initialize, as the host opens it
                AddInHost.Load();
                // Single throws if no page, or more than one, carries this command name, so a
                // missing or doubled registration fails here.
                OptionsPage options = HostApplication.OptionsPages.Single(p => p.Command.Name == "Manufacturing_v25r1.Manufacturing_v25r1OptionsPage");
                using (Control page = options.CreateControl())
                {
                    // OnLoad fills the controls from the settings, and the reads below depend on
                    // it running first; the page's checkBoxBeta is fed from the checkBoxBetaTEXT
                    // setting.
                    options.OnLoad(page);
                    Assert.Equal("2", Find<TextBox>(page, "textBoxHexagone").Text);
                    Assert.Equal("7", Find<TextBox>(page, "textBoxHexagoneProfondeur").Text);
                    Assert.True(Find<CheckBox>(page, "checkBoxOptionPercageMortaise").Checked);
                    Assert.False(Find<RadioButton>(page, "radioButtonPoint").Checked);
                    Assert.True(Find<RadioButton>(page, "radioButtonPointCurve").Checked);
                    Assert.False(Find<CheckBox>(page, "checkBoxRenamePoints").Checked);
                    Assert.True(Find<CheckBox>(page, "checkBoxBeta").Checked);

                    Find<TextBox>(page, "textBoxHexagone").Text = "3";
                    Find<TextBox>(page, "textBoxHexagoneProfondeur").Text = "4";
                    Find<CheckBox>(page, "checkBoxOptionPercageMortaise").Checked = false;
                    // Only radioButtonPoint is set; radioButtonPointCurve reading false after the
                    // reload relies on the two buttons unchecking each other within the page.
                    Find<RadioButton>(page, "radioButtonPoint").Checked = true;
                    Find<CheckBox>(page, "checkBoxRenamePoints").Checked = true;
                    Find<CheckBox>(page, "checkBoxBeta").Checked = false;
                    // OnSave runs inside the using block while the controls still exist, because
                    // the page is disposed right after it.
                    options.OnSave(page);
                }

                // What SaveOptions stored is what the settings read back.
                settings.Reload();
                Assert.Equal("3", settings.textBoxHexagone);
                Assert.Equal("4", settings.textBoxHexagoneProfondeur);
                Assert.False(settings.checkBoxOptionPercageMortaise);
                Assert.True(settings.radioButtonPoint);
                Assert.False(settings.radioButtonPointCurve);
                Assert.True(settings.checkBoxRenamePoints);
                Assert.False(settings.checkBoxBetaTEXT);
            }
            finally
            {
                // Restores by index and then saves, so the values seeded above do not stay in the
                // stored settings after the test.
                for (int i = 0; i < Names.Length; i++)
                    settings[Names[i]] = before[i];
                settings.Save();
            }
        }

        private static readonly string[] Names =
        {
            "textBoxHexagone", "textBoxHexagoneProfondeur", "checkBoxOptionPercageMortaise", "radioButtonPoint",
            "radioButtonPointCurve", "checkBoxRenamePoints", "checkBoxBetaTEXT"
        };

        private static T Find<T>(Control page, string name) where T : Control
        {
            // Searches all nested child controls; Single throws unless exactly one control has the
            // name, and the cast throws if it is of another type.
            return (T)page.Controls.Find(name, true).Single();
        }
    }
}
