using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Host;
using Manufacturing.Tests.AddIn;
using Xunit;
using Journal = OblaLio.UserInterface.Journal;

namespace Manufacturing.Tests.Host
{
    // the host's main window built from the add-in's ribbon, as the example shows it
    public class MainWindowTests
    {
        static readonly string[] CustomUIs = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(p => p.PropertyType == typeof(string) && (p.Name.StartsWith("Ribbon") || p.Name.EndsWith("Options")))
            .Select(p => (string)p.GetValue(null)).Where(x => x.Contains("<customUI")).ToArray();

        [Fact]
        public void TheRibbonsAndTheToolOptionsNameOnlyCommandsTheAddInCreates()
        {
            AddInHost.Load();
            Assert.Equal(2 + 14, CustomUIs.Length);
            foreach (string customUI in CustomUIs)
                using (var window = new MainWindow(customUI))
                    Assert.Empty(window.UnknownCommands);
        }

        [Fact]
        public void WhileTheLicenceIsRefusedTheLaunchersShowDisabledAndAClickRunsNothing()
        {
            AddInHost.Load();
            Document.Create();
            using (var window = new MainWindow(Resources.RibbonBeta))
            {
                // every launcher of the ribbon but the licence activation is gated
                Control[] launchers = XDocument.Parse(Resources.RibbonBeta).Descendants().Where(e => e.Name.LocalName == "button")
                    .Select(e => (string)e.Attribute("command")).Where(n => n != "Manufacturing_v25r1.activation")
                    .SelectMany(n => window.GetControls(n)).ToArray();
                Assert.True(launchers.Length >= 30);
                Assert.All(launchers, b => Assert.False(b.Enabled));

                // a click reaching a launcher (of the first tab) whose button still shows enabled (the licence was refused since the last tick)
                window.Show();
                var hopper = (Button)window.GetControls("Manufacturing_v25r1.TremieRondCarreIncline").Single();
                int journal = Journal.Entries.Count;
                hopper.Enabled = true;
                hopper.PerformClick();
                Assert.Equal(journal, Journal.Entries.Count);
                Assert.Null(Window.ActiveWindow.ActiveTool);
                Assert.False(hopper.Enabled);
            }
        }

        [Fact]
        public void TheHopperIsBuiltFromTheRibbonsSpinBoxesByTheButtonOfItsToolsGuide()
        {
            AddInHost.Load();
            Document.Create();
            using (var window = new MainWindow(Resources.Ribbon))
            {
                window.Show();
                Func<string, NumericUpDown> spinBox = name => (NumericUpDown)window.GetControls("Manufacturing_v25r1.TremieRondCarreIncline" + name).First();
                spinBox("StartLongueur").Value = 400;
                spinBox("StartLargeur").Value = 200;
                spinBox("Diametre").Value = 100;
                spinBox("Hauteur").Value = 250;
                spinBox("Angle").Value = 1;
                Assert.Equal(400, ((SpinBoxState)Command.GetCommand("Manufacturing_v25r1.TremieRondCarreInclineStartLongueur").ControlState).Value);

                // the launcher's tool (started by the scripted path: the licence refuses the ribbon's) shows its options and guide
                Window launched = Window.ActiveWindow;
                Command.GetCommand("Manufacturing_v25r1.TremieRondCarreIncline").Execute();
                window.RefreshState();
                var options = (NumericUpDown)window.GetControls("Manufacturing_v25r1.TremieRondCarreInclineHauteur").Last();
                Assert.NotSame(spinBox("Hauteur"), options);
                Assert.Equal(250, options.Value);
                options.Value = 300;
                window.RefreshState();
                Assert.Equal(300, spinBox("Hauteur").Value);

                // the validate is not gated: the click runs it
                int documents = OblaLio.UserInterface.InteractionWindow.Windows.Count;
                var validate = (Button)window.GetControls("Manufacturing_v25r1.TremieRondCarreInclineValidate").Single();
                Assert.True(validate.Enabled);
                validate.PerformClick();
                Assert.Equal(documents + 1, OblaLio.UserInterface.InteractionWindow.Windows.Count);
                Box box = Window.ActiveWindow.Document.MainPart.Bodies.Single().Shape.GetBoundingBox(Matrix.Identity);
                Assert.Equal(0.4, box.Size.X, 6);
                Assert.Equal(0.2, box.Size.Y, 6);
                Assert.Equal(0.3 + 0.05 * Math.Sin(Math.PI / 180), box.MaxCorner.Z, 6);
                launched.SetTool(null);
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

        [Fact]
        public void TheRibbonsCheckAndTextBoxesWriteThroughToTheirCommandsAndBack()
        {
            AddInHost.Load();
            using (var window = new MainWindow(Resources.Ribbon))
            {
                Command percage = Command.GetCommand("Manufacturing_v25r1.PlatinePartPercage");
                var check = (CheckBox)window.GetControls(percage.Name).Single();
                check.Checked = !percage.IsChecked;
                Assert.Equal(check.Checked, percage.IsChecked);
                percage.IsChecked = !percage.IsChecked;
                window.RefreshState();
                Assert.Equal(percage.IsChecked, check.Checked);

                Command gap = Command.GetCommand("Manufacturing_v25r1.TremieRectangleEpaisseur");
                var text = (TextBox)window.GetControls(gap.Name).Single();
                Assert.Equal(gap.Text, text.Text);
                text.Text = "0.5";
                Assert.Equal("0.5", gap.Text);
                gap.Text = "2";
                window.RefreshState();
                Assert.Equal("2", text.Text);
            }
        }
    }
}
