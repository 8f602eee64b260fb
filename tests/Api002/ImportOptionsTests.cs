/*
 * Checks that ImportOptions persist through the shared user settings. The Apply helper writes an
 * options object into UserSettings.Default and then reads a brand-new one back, so each assertion
 * sees only what went through the settings. Because those settings are global and never reset,
 * later Apply calls inherit earlier values. Tests therefore set a known baseline before checking a
 * change. Change events are static, so every subscription is removed in a finally block.
 */
using System;
using System.Collections.Generic;
using OblaLio.Api.V251;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's ImportOptions, read from and written to the user settings
    public class ImportOptionsTests
    {
        /// <summary>
        /// Returns a freshly created ImportOptions rather than the changed one. Values that the
        /// settings do not store, or store differently, show up as differences.
        /// </summary>
        static ImportOptions Apply(Action<ImportOptions> change)
        {
            ImportOptions options = ImportOptions.Create();
            change(options);
            ((IOptions)options).Apply(UserSettings.Default);
            return ImportOptions.Create();
        }

        [Fact]
        public void OptionsWrittenToTheSettingsAreReadBack()
        {
            // Sets seven flags in one pass. Several of them are stored under setting names unlike
            // the option names, which the next three assertions check.
            ImportOptions back = Apply(o => { o.ImportCurves = true; o.ImportNames = true; o.UseMatchingDocuments = true; o.CreateExternalAssembly = true; o.HealBodies = true; o.ImportHiddenComponentsAndGeometry = true; o.Stl.ImportAsSolid = true; });
            Assert.True(back.ImportCurves && back.ImportNames && back.UseMatchingDocuments && back.CreateExternalAssembly && back.HealBodies && back.ImportHiddenComponentsAndGeometry && back.Stl.ImportAsSolid);
            // The test expects FastImport to be true, the healing level to be 1 and hidden import
            // to be allowed after the write above.
            Assert.True(UserSettings.Default.FastImport);
            Assert.Equal(1, UserSettings.Default.FileSettings.ImportProcessing.BodyHealingLevel);
            Assert.True(UserSettings.Default.FileSettings.ComponentSettings.AllowHiddenImport);

            // ImportNames is not touched here. It stays true from the previous Apply because the
            // settings persist.
            back = Apply(o => { o.ImportCurves = false; o.HealBodies = false; o.Stl.ImportAsSolid = false; });
            Assert.False(back.ImportCurves || back.HealBodies || back.Stl.ImportAsSolid);
            // Turning HealBodies off stores healing level 0.
            Assert.Equal(0, UserSettings.Default.FileSettings.ImportProcessing.BodyHealingLevel);
            Assert.True(back.ImportNames);
        }

        [Fact]
        public void CompletenessIsCodedOnTheLightweightSettings()
        {
            // Every completeness value must read back as itself.
            foreach (ImportCompleteness value in Enum.GetValues(typeof(ImportCompleteness)))
                Assert.Equal(value, Apply(o => o.Completeness = value).Completeness);
            // Structure turns on the feather-weight flag, and Everything turns off lightweight
            // assemblies.
            Apply(o => o.Completeness = ImportCompleteness.Structure);
            Assert.True(UserSettings.Default.FileSettings.FeatherWeight.ImportFeatherWeight);
            Apply(o => o.Completeness = ImportCompleteness.Everything);
            Assert.False(UserSettings.Default.FileSettings.LightWeight.ImportLightWeightAssemblies);
        }

        [Fact]
        public void CleanUpAndStitchingCountOnlyWithTheImprovementOfImportedBodies()
        {
            // The two settings flags are still written as true, even though the options read back
            // false.
            ImportOptions back = Apply(o => { o.CleanUpBodies = true; o.StitchSurfaces = true; o.ImproveImportedData = false; });
            Assert.True(UserSettings.Default.FileSettings.ImportProcessing.CleanAndSimplifyGeometry);
            Assert.True(UserSettings.Default.FileSettings.ImportProcessing.StitchNearbySurfacesTogether);
            Assert.False(back.CleanUpBodies || back.StitchSurfaces); // the improvement, written after them, was turned off
            back = Apply(o => { o.CleanUpBodies = true; o.StitchSurfaces = true; o.ImproveImportedData = true; });
            Assert.True(back.CleanUpBodies && back.StitchSurfaces);
        }

        [Fact]
        public void ZeroStitchToleranceBecomesTheModelerAccuracy()
        {
            // A tolerance of zero reads back as the modeler's length accuracy, while 0.002 is kept
            // as given.
            Assert.Equal(OblaLio.Geometry.Accuracy.LengthAccuracy, Apply(o => o.StitchTolerance = 0).StitchTolerance);
            Assert.Equal(0.002, Apply(o => o.StitchTolerance = 0.002).StitchTolerance);
        }

        [Fact]
        public void ChangesOfASettingAreAnnouncedToItsListeners()
        {
            var heard = new List<string>();
            EventHandler<EventArgs> completeness = (s, e) => heard.Add("Completeness");
            EventHandler<EventArgs> curves = (s, e) => heard.Add("ImportCurves");
            // Sets a baseline before subscribing, so the writes below are real changes and this
            // write is not heard.
            Apply(o => { o.Completeness = ImportCompleteness.Everything; o.ImportCurves = false; });
            ImportOptions.CompletenessChanged += completeness;
            ImportOptions.ImportCurvesChanged += curves;
            try
            {
                Apply(o => o.Completeness = ImportCompleteness.StructureAndRendering);
                Assert.Contains("Completeness", heard);
                // Only a setting whose value changed raises its event; ImportCurves was written
                // again with the same value.
                Assert.DoesNotContain("ImportCurves", heard);
                heard.Clear();
                Apply(o => o.ImportCurves = true);
                Assert.Equal(new[] { "ImportCurves" }, heard);
            }
            finally
            {
                // The events are static, so handlers left attached would fire during other tests.
                ImportOptions.CompletenessChanged -= completeness;
                ImportOptions.ImportCurvesChanged -= curves;
            }
            heard.Clear();
            // After unsubscribing, a real change is no longer heard.
            Apply(o => o.ImportCurves = false);
            Assert.Empty(heard);
        }

        [Fact]
        public void SettingsNamedApartFromTheirPathAnnounceTheirChangesToo()
        {
            var heard = new List<string>();
            EventHandler<EventArgs> heal = (s, e) => heard.Add("HealBodies");
            EventHandler<EventArgs> improve = (s, e) => heard.Add("ImproveImportedData");
            EventHandler<EventArgs> hidden = (s, e) => heard.Add("ImportHiddenComponentsAndGeometry");
            // Baseline of false for all three, written before the handlers attach.
            Apply(o => { o.HealBodies = false; o.ImproveImportedData = false; o.ImportHiddenComponentsAndGeometry = false; });
            ImportOptions.HealBodiesChanged += heal;
            ImportOptions.ImproveImportedDataChanged += improve;
            ImportOptions.ImportHiddenComponentsAndGeometryChanged += hidden;
            try
            {
                Apply(o => o.HealBodies = true);
                Apply(o => o.ImproveImportedData = true);
                Apply(o => o.ImportHiddenComponentsAndGeometry = true);
                // Each event fires once, in the order of the Apply calls, even though these
                // options are stored under other setting paths.
                Assert.Equal(new[] { "HealBodies", "ImproveImportedData", "ImportHiddenComponentsAndGeometry" }, heard);
            }
            finally
            {
                ImportOptions.HealBodiesChanged -= heal;
                ImportOptions.ImproveImportedDataChanged -= improve;
                ImportOptions.ImportHiddenComponentsAndGeometryChanged -= hidden;
            }
        }
    }
}
