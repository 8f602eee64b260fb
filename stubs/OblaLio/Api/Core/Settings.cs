// Stand-in for the OblaLio host (public API): user settings, file settings and import option groups over the kernel's settings bag. Not the real product.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using KS = OblaLio.Properties.UserSettings;

namespace OblaLio.Api.V251
{
    public interface IOptions
    {
        IOptions Capture(UserSettings settings);
        void Apply(UserSettings settings);
    }

    public enum ImportCompleteness { Everything, StructureAndRenderingWithBackup, StructureAndRendering, Structure }

    // a view on the kernel settings bag; names are the settings' dotted paths (a setting registered by another name gives it too)
    public abstract class SettingsView
    {
        internal SettingsView(KS bag, string prefix) { Bag = bag; Prefix = prefix; }
        internal KS Bag { get; }
        internal string Prefix { get; }
        protected bool GetBool(string name, bool fallback = false) { return Bag.Get(Prefix + name, fallback); }
        protected void SetBool(string name, bool value, string registeredName = null) { Bag.Set(Prefix + name, value, registeredName); }
        protected double GetDouble(string name, double fallback) { return Bag.Get(Prefix + name, fallback); }
        protected void SetDouble(string name, double value) { Bag.Set(Prefix + name, value); }
        protected int GetInt(string name, int fallback) { return Bag.Get(Prefix + name, fallback); }
        protected void SetInt(string name, int value, string registeredName = null) { Bag.Set(Prefix + name, value, registeredName); }
    }

    public class UserSettings : SettingsView
    {
        UserSettings(KS bag) : base(bag, "") { }
        public static UserSettings Default { get; } = new UserSettings(KS.Default);
        public bool ImportCreatesExternalAssembly { get { return GetBool("ImportCreatesExternalAssembly"); } set { SetBool("ImportCreatesExternalAssembly", value); } }
        public bool FastImport { get { return GetBool("FastImport"); } set { SetBool("FastImport", value); } }
        public bool SettingsReset { get { return Bag.SettingsReset; } }
        public bool NotSetPullToolOn3DMode { get { return GetBool("NotSetPullToolOn3DMode"); } set { SetBool("NotSetPullToolOn3DMode", value); } }
        public FileSettings FileSettings { get { return new FileSettings(Bag); } }
        public OblaLio.Numeric.DocumentUnits DefaultUnits { get { return Bag.DefaultUnits; } }
        public OblaLio.Numeric.DocumentUnits DefaultAlternateUnits { get { return Bag.DefaultAlternateUnits; } }
    }

    public class FileSettings : SettingsView
    {
        internal FileSettings(KS bag) : base(bag, "FileSettings.") { }
        public LightWeightFileSettings LightWeight { get { return new LightWeightFileSettings(Bag); } }
        public FeatherWeightFileSettings FeatherWeight { get { return new FeatherWeightFileSettings(Bag); } }
        public ImportProcessingFileSettings ImportProcessing { get { return new ImportProcessingFileSettings(Bag); } }
        public ComponentFileSettings ComponentSettings { get { return new ComponentFileSettings(Bag); } }
        public CatiaFileSettings Catia { get { return new CatiaFileSettings(Bag); } }
    }

    public class LightWeightFileSettings : SettingsView
    {
        internal LightWeightFileSettings(KS bag) : base(bag, "FileSettings.LightWeight.") { }
        public bool ImportLightWeightAssemblies { get { return GetBool("ImportLightWeightAssemblies"); } set { SetBool("ImportLightWeightAssemblies", value); } }
        public bool ImportSaveHeavyLoadLight { get { return GetBool("ImportSaveHeavyLoadLight"); } set { SetBool("ImportSaveHeavyLoadLight", value); } }
        public bool ImportLightWeightAssembliesAndGeometry { get { return GetBool("ImportLightWeightAssembliesAndGeometry"); } set { SetBool("ImportLightWeightAssembliesAndGeometry", value); } }
    }

    public class FeatherWeightFileSettings : SettingsView
    {
        internal FeatherWeightFileSettings(KS bag) : base(bag, "FileSettings.FeatherWeight.") { }
        public bool ImportFeatherWeight { get { return GetBool("ImportFeatherWeight"); } set { SetBool("ImportFeatherWeight", value); } }
    }

    public class ComponentFileSettings : SettingsView
    {
        internal ComponentFileSettings(KS bag) : base(bag, "FileSettings.ComponentSettings.") { }
        public bool AllowHiddenImport { get { return GetBool("AllowHiddenImport"); } set { SetBool("AllowHiddenImport", value, "FileSettings.ImportProcessing.ImportHiddenComponentsAndGeometry"); } }
    }

    public class CatiaFileSettings : SettingsView
    {
        internal CatiaFileSettings(KS bag) : base(bag, "FileSettings.Catia.") { }
        public bool MapCATIAGeometricSetsToOblaLioGroups { get { return GetBool("MapCATIAGeometricSetsToOblaLioGroups"); } set { SetBool("MapCATIAGeometricSetsToOblaLioGroups", value); } }
        public bool ImportTrimControlPointsOutsideFaceBoundaries { get { return GetBool("ImportTrimControlPointsOutsideFaceBoundaries"); } set { SetBool("ImportTrimControlPointsOutsideFaceBoundaries", value); } }
    }

    public class ImportProcessingFileSettings : SettingsView
    {
        internal ImportProcessingFileSettings(KS bag) : base(bag, "FileSettings.ImportProcessing.") { }
        public bool CleanAndSimplifyGeometry { get { return GetBool("CleanAndSimplifyGeometry"); } set { SetBool("CleanAndSimplifyGeometry", value); } }
        public bool ImproveImportedBodies { get { return GetBool("ImproveImportedBodies", true); } set { SetBool("ImproveImportedBodies", value, "FileSettings.ImportProcessing.ImproveImportedData"); } }
        public bool StitchNearbySurfacesTogether { get { return GetBool("StitchNearbySurfacesTogether"); } set { SetBool("StitchNearbySurfacesTogether", value); } }
        public double StitchTolerance { get { return GetDouble("StitchTolerance", 0); } set { SetDouble("StitchTolerance", value); } }
        public bool ImportFreeCurves { get { return GetBool("ImportFreeCurves"); } set { SetBool("ImportFreeCurves", value); } }
        public bool ImportPoints { get { return GetBool("ImportPoints"); } set { SetBool("ImportPoints", value); } }
        public bool ImportObjectNames { get { return GetBool("ImportObjectNames"); } set { SetBool("ImportObjectNames", value); } }
        public bool ImportPlanes { get { return GetBool("ImportPlanes"); } set { SetBool("ImportPlanes", value); } }
        public bool ImportAxes { get { return GetBool("ImportAxes"); } set { SetBool("ImportAxes", value); } }
        public bool ImportCoordinateSystems { get { return GetBool("ImportCoordinateSystems"); } set { SetBool("ImportCoordinateSystems", value); } }
        public int BodyHealingLevel { get { return GetInt("BodyHealingLevel", 0); } set { SetInt("BodyHealingLevel", value, "FileSettings.ImportProcessing.BodyHealing"); } }
        public bool ImportMaterials { get { return GetBool("ImportMaterials"); } set { SetBool("ImportMaterials", value); } }
    }

    // a group of format options: a value per setting, read from and written to the user settings
    public abstract class ImportOptionsGroup
    {
        readonly string prefix;
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        protected ImportOptionsGroup(string prefix) { this.prefix = prefix; }
        protected ImportOptionsGroup(string prefix, UserSettings settings) : this(prefix) { foreach (var n in Names) values[n] = settings.Bag.Get(prefix + n, false); }
        protected abstract IEnumerable<string> Names { get; }
        protected bool Get(string name) { bool v; return values.TryGetValue(name, out v) && v; }
        protected void Set(string name, bool value) { values[name] = value; }
        internal void Apply(UserSettings settings) { foreach (var kv in values) settings.Bag.Set(prefix + kv.Key, kv.Value); }
    }

    public class AcisImportOptions : ImportOptionsGroup
    {
        public AcisImportOptions() : base("FileSettings.Acis.") { }
        public AcisImportOptions(UserSettings s) : base("FileSettings.Acis.", s) { }
        protected override IEnumerable<string> Names { get { return new[] { "ImportHealing" }; } }
        public bool Healing { get { return Get("ImportHealing"); } set { Set("ImportHealing", value); } }
    }

    public class CatiaImportOptions : ImportOptionsGroup
    {
        public CatiaImportOptions() : base("FileSettings.Catia.") { }
        public CatiaImportOptions(UserSettings s) : base("FileSettings.Catia.", s) { }
        protected override IEnumerable<string> Names { get { return new[] { "MapCATIAGeometricSetsToOblaLioGroups", "ImportTrimControlPointsOutsideFaceBoundaries" }; } }
        public bool MapGeometricSetsToGroups { get { return Get("MapCATIAGeometricSetsToOblaLioGroups"); } set { Set("MapCATIAGeometricSetsToOblaLioGroups", value); } }
    }

    public class StlImportOptions : ImportOptionsGroup
    {
        public StlImportOptions() : base("FileSettings.Stl.") { }
        public StlImportOptions(UserSettings s) : base("FileSettings.Stl.", s) { }
        protected override IEnumerable<string> Names { get { return new[] { "ImportAsSolid" }; } }
        public bool ImportAsSolid { get { return Get("ImportAsSolid"); } set { Set("ImportAsSolid", value); } }
    }

    public class ObjImportOptions : ImportOptionsGroup
    {
        public ObjImportOptions() : base("FileSettings.Obj.") { }
        public ObjImportOptions(UserSettings s) : base("FileSettings.Obj.", s) { }
        protected override IEnumerable<string> Names { get { return new[] { "ImportAsSolid" }; } }
        public bool ImportAsSolid { get { return Get("ImportAsSolid"); } set { Set("ImportAsSolid", value); } }
    }

    public class WorkbenchImportOptions : ImportOptionsGroup
    {
        public WorkbenchImportOptions() : base("FileSettings.Workbench.") { }
        public WorkbenchImportOptions(UserSettings s) : base("FileSettings.Workbench.", s) { }
        protected override IEnumerable<string> Names { get { return new[] { "ImportNamedSelections" }; } }
        public bool ImportNamedSelections { get { return Get("ImportNamedSelections"); } set { Set("ImportNamedSelections", value); } }
    }

    internal static class OptionsHelper
    {
        // gives each property with a [DefaultValue] its default
        public static void SetDefaults(object options)
        {
            foreach (var p in options.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var d = p.GetCustomAttribute<DefaultValueAttribute>();
                if (d != null && p.CanWrite) p.SetValue(options, Convert.ChangeType(d.Value, p.PropertyType));
            }
        }
    }

    // tells add-ins when a named setting changes ("a|b" listens to several)
    internal sealed class OptionsStatic : RemoteStatic
    {
        readonly Dictionary<string, List<EventHandlerShim<EventArgs>>> handlers = new Dictionary<string, List<EventHandlerShim<EventArgs>>>();
        OptionsStatic() { KS.Default.SettingChanged += (s, name) => { foreach (var h in handlers.Where(kv => kv.Key.Split('|').Contains(name)).SelectMany(kv => kv.Value).ToList()) h.Invoke(new EventHandlerArgs<EventArgs>(UserSettings.Default, EventArgs.Empty)); }; }
        public static OptionsStatic Instance { get; } = new OptionsStatic();
        public void Add_SettingChanged(string name, EventHandlerShim<EventArgs> handler) { List<EventHandlerShim<EventArgs>> l; if (!handlers.TryGetValue(name, out l)) handlers[name] = l = new List<EventHandlerShim<EventArgs>>(); l.Add(handler); }
        public void Remove_SettingChanged(string name, EventHandlerShim<EventArgs> handler) { List<EventHandlerShim<EventArgs>> l; if (handlers.TryGetValue(name, out l)) l.Remove(handler); }
    }

    internal sealed class ApplicationStatic : RemoteStatic
    {
        public static ApplicationStatic Instance { get; } = new ApplicationStatic();
        public ImportOptions CreateImportOptions() { return new ImportOptions(UserSettings.Default); }
    }

    public static partial class Application { }
}
