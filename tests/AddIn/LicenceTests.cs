using System.Drawing;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    // the licence check of a launcher is in its OnUpdate: the ribbon runs a command only when Updating left it enabled
    public class LicenceTests
    {
        /// <summary>
        /// Update runs the launcher's OnUpdate, where the licence check lives; Execute does not
        /// depend on the enabled state, so the two halves of the test take separate paths.
        /// </summary>
        [Fact]
        public void AGatedLauncherStaysDisabledAfterUpdatingWhileTheScriptedPathStillRunsIt()
        {
            AddInHost.Load();
            Document.Create();
            Command launcher = Command.GetCommand("Manufacturing_v25r1.PlatinePart");
            Assert.Equal(Resources.PlatineText, launcher.Text);
            Assert.IsType<Bitmap>(launcher.Image);

            launcher.Update();
            // When Updating leaves the launcher disabled, a click does nothing: it returns false
            // and sets no tool.
            Assert.False(launcher.IsEnabled);
            Assert.False(launcher.Click(new Rectangle(0, 0, 32, 32)));
            Assert.Null(Window.ActiveWindow.ActiveTool);

            launcher.Execute();
            Assert.NotNull(Window.ActiveWindow.ActiveTool);
            Assert.Equal(Resources.PlatineOptions, Window.ActiveWindow.ActiveTool.OptionsXml);
            // The active tool is cleared so the next test starts with none.
            Window.ActiveWindow.SetTool(null);
        }
    }
}
