/*
 * Checks that IncubatorOptions reports a built-in host flag as known but off. A new name becomes
 * known only once SetOption is called, and IsEnabled then follows the last value set.
 */
using OblaLio.Api.V251.Unsupported;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's IncubatorOptions: the host's feature flags by name
    public class IncubatorOptionsTests
    {
        [Fact]
        public void OptionsAreKnownBeforeBeingSetAndEnabledOnlyWhenSet()
        {
            Assert.True(IncubatorOptions.HasOption("ValdanoCreatePlanarBodyFix")); // a flag of the host, off by default
            Assert.False(IncubatorOptions.IsEnabled("ValdanoCreatePlanarBodyFix"));
            Assert.False(IncubatorOptions.HasOption("Test.Incubator.NewFlag"));

            IncubatorOptions.SetOption("Test.Incubator.NewFlag", true);
            Assert.True(IncubatorOptions.HasOption("Test.Incubator.NewFlag"));
            Assert.True(IncubatorOptions.IsEnabled("Test.Incubator.NewFlag"));
            // Setting the flag to false disables it but leaves the name known.
            IncubatorOptions.SetOption("Test.Incubator.NewFlag", false);
            Assert.True(IncubatorOptions.HasOption("Test.Incubator.NewFlag"));
            Assert.False(IncubatorOptions.IsEnabled("Test.Incubator.NewFlag"));
        }
    }
}
