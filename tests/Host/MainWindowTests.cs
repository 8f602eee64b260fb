using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Host;
using Manufacturing.Tests.AddIn;
using Xunit;

namespace Manufacturing.Tests.Host
{
    // the host's main window built from the add-in's ribbon, as the example shows it
    public class MainWindowTests
    {
        /// <summary>
        /// Collects by reflection every ribbon and tool-options resource string, keeping only those
        /// that are customUI XML.
        /// </summary>
        static readonly string[] CustomUIs = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(p => p.PropertyType == typeof(string) && (p.Name.StartsWith("Ribbon") || p.Name.EndsWith("Options")))
            .Select(p => (string)p.GetValue(null)).Where(x => x.Contains("<customUI")).ToArray();

        [Fact]
        public void TheRibbonsAndTheToolOptionsNameOnlyCommandsTheAddInCreates()
        {
            // Commands must be registered before a window resolves the names in the XML.
            AddInHost.Load();
            // The count is 2 ribbons plus 14 option panels; adding or removing such a resource
            // changes it.
            Assert.Equal(2 + 14, CustomUIs.Length);
            foreach (string customUI in CustomUIs)
                using (var window = new MainWindow(customUI))
                    Assert.Empty(window.UnknownCommands);
        }

        [Fact]
        public void WhileTheLicenceIsRefusedEveryLauncherOfTheRibbonShowsDisabled()
        {
            AddInHost.Load();
            Document.Create();
            using (var window = new MainWindow(Resources.RibbonBeta))
            {
                // every launcher of the ribbon but the licence activation is gated
                Control[] launchers = XDocument.Parse(Resources.RibbonBeta).Descendants().Where(e => e.Name.LocalName == "button")
                    .Select(e => (string)e.Attribute("command")).Where(n => n != "Manufacturing_v25r1.activation")
                    .SelectMany(n => window.GetControls(n)).ToArray();
                // The lower bound keeps Assert.All below from passing on an empty query.
                Assert.True(launchers.Length >= 30);
                Assert.All(launchers, b => Assert.False(b.Enabled));
            }
        }

        // a tick goes through the host's click as a button does: the state toggles and the command runs, so the hopper's two
        // types (not gated by the licence, so enabled) exclude each other in the window as they do by command
        [Fact]
        public void TickingAHopperTypeInTheRibbonRunsItsCommandAndUnticksTheOther()
        {
            AddInHost.Load();
            using (var window = new MainWindow(Resources.Ribbon))
            {
                Command inner = Command.GetCommand("Manufacturing_v25r1.TypeTremieInt");
                Command outer = Command.GetCommand("Manufacturing_v25r1.TypeTremieExt");
                var innerCheck = (CheckBox)window.GetControls(inner.Name).Single();
                var outerCheck = (CheckBox)window.GetControls(outer.Name).Single();
                // The inner type starts ticked, and the outer one is enabled because the licence
                // does not gate it.
                Assert.True(innerCheck.Checked);
                Assert.True(outerCheck.Enabled);

                outerCheck.Checked = true;
                Assert.Equal(new[] { true, false }, new[] { outer.IsChecked, inner.IsChecked });
                Assert.False(innerCheck.Checked);

                innerCheck.Checked = true;
                Assert.Equal(new[] { true, false }, new[] { inner.IsChecked, outer.IsChecked });
                Assert.False(outerCheck.Checked);
            }
        }
    }
}
