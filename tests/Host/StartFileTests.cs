/*
 * Checks that the add-in's GetCustomUI returns the Ribbon or RibbonBeta resource text according to
 * the checkBoxBetaTEXT setting.
 */
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using Xunit;

namespace Manufacturing.Tests.Host
{
    // what the add-in's start file gives the host: the ribbon by the beta setting
    public class StartFileTests
    {
        [Fact]
        public void TheCustomUIIsTheBetaRibbonWhenTheBetaSettingIsOn()
        {
            Settings settings = Settings.Default;
            // Settings.Default is shared, so its value is saved here and restored in finally.
            bool before = settings.checkBoxBetaTEXT;
            try
            {
                var addIn = new Manufacturing_v25r1();
                settings.checkBoxBetaTEXT = false;
                // The same add-in instance is reused, so the setting is read on each call.
                Assert.Equal(Resources.Ribbon, addIn.GetCustomUI());
                settings.checkBoxBetaTEXT = true;
                Assert.Equal(Resources.RibbonBeta, addIn.GetCustomUI());
            }
            finally
            {
                settings.checkBoxBetaTEXT = before;
            }
        }
    }
}
