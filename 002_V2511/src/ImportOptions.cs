/*
 * Holds one set of general import options and moves it to and from a UserSettings object. A
 * capture reads each property through a private nested setting class, whose GetValue turns one or
 * more UserSettings flags into the public value. Apply writes the values back through the matching
 * SetValue, then passes the same settings to the five per-format option groups. Several public
 * options share the ImproveImportedBodies flag, so the order of writes in Apply decides its final
 * value. The static change events are registered with OptionsStatic.Instance under each setting's
 * Name, so they are not tied to any one instance.
 */
namespace OblaLio.Api.V251
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using OblaLio.Geometry;

    /// <summary>
    /// Options controlling import.
    /// </summary>
    public class ImportOptions : RemoteObject, IOptions
    {
        /// <summary>
        /// This is a plain stored value. Only Capture and Apply move it to and from
        /// settings.ImportCreatesExternalAssembly, so assigning it has no effect on settings until
        /// Apply runs.
        /// </summary>
        [DefaultValue(false)]
        public bool CreateExternalAssembly
        {
            get;
            set;
        }
        /// <summary>
        /// The event is static, so a handler added here listens for the shared setting named by
        /// CreateExternalAssemblySetting.Name, not for this property on one object. Each add and
        /// remove wraps the handler in a new EventHandlerShim before passing it to
        /// OptionsStatic.Instance.
        /// </summary>
        public static event EventHandler<EventArgs> CreateExternalAssemblyChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(CreateExternalAssemblySetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(CreateExternalAssemblySetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should merge parts and components with matching geometry and almost matching names.
        /// </summary>
        [DefaultValue(false)]
        public bool UseMatchingDocuments
        {
            // Stored in settings as FastImport through UseMatchingDocumentsSetting, not under a
            // name that matches this property.
            get;
            set;
        }
        /// <summary>
        /// Registers under the key "FastImport", the stored name behind this option.
        /// </summary>
        public static event EventHandler<EventArgs> UseMatchingDocumentsChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(UseMatchingDocumentsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(UseMatchingDocumentsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should load all or none of the documents in a multi-component file.  Defaults to loading all.
        /// </summary>
        [DefaultValue(ImportCompleteness.Everything)]
        public ImportCompleteness Completeness
        {
            // Round-trips through four flags spread over LightWeight and FeatherWeight settings;
            // CompletenessSetting defines how the four enum values map onto them.
            get;
            set;
        }
        /// <summary>
        /// The key passed here joins all four setting paths with "|", the same string held in
        /// CompletenessSetting.Name.
        /// </summary>
        public static event EventHandler<EventArgs> CompletenessChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(CompletenessSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(CompletenessSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should merge faces and edges where possible after trying to heal/sew imported bodies.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool CleanUpBodies
        {
            // Reads back true only when ImproveImportedBodies is also on, so a value set here can
            // be captured differently after an Apply; see CleanUpBodiesSetting and the write order
            // in Apply.
            get;
            set;
        }
        public static event EventHandler<EventArgs> CleanUpBodiesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(CleanUpBodiesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(CleanUpBodiesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should automatically create sheet bodies wherever possible.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool StitchSurfaces
        {
            // Like CleanUpBodies, this reads back true only together with ImproveImportedBodies,
            // because both sides of the check live in StitchSurfacesSetting.GetValue.
            get;
            set;
        }
        public static event EventHandler<EventArgs> StitchSurfacesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(StitchSurfacesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(StitchSurfacesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets the tolerance to be used when checking for stitchable sheet bodies.  Only valid when StitchSurfaces == True.  Defaults to zero (default accuracy geometry used for stitching).
        /// </summary>
        [DefaultValue(0)]
        public double StitchTolerance
        {
            // Apply stores a value of 0 as Accuracy.LengthAccuracy. A later capture therefore
            // returns that length and not 0, so code comparing a captured value against 0 will not
            // match.
            get;
            set;
        }
        public static event EventHandler<EventArgs> StitchToleranceChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(StitchToleranceSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(StitchToleranceSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import curves that are not part of a body.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportCurves
        {
            // Maps to ImportProcessing.ImportFreeCurves in settings.
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportCurvesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportCurvesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportCurvesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import points.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportPoints
        {
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportPointsChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportPointsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportPointsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import object names.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportNames
        {
            // Maps to ImportProcessing.ImportObjectNames in settings.
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportNamesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportNamesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportNamesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import planes.  Defaults to False
        /// </summary>
        [DefaultValue(false)]
        public bool ImportPlanes
        {
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportPlanesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportPlanesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportPlanesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import axes.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportAxes
        {
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportNamesAxes
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportAxesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportAxesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import coordinate systems.  Defaults to False
        /// </summary>
        [DefaultValue(false)]
        public bool ImportCoordinateSystems
        {
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportCoordinateSystemsChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportCoordinateSystemsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportCoordinateSystemsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should import hidden components and geometry.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportHiddenComponentsAndGeometry
        {
            // The value is kept under FileSettings.ComponentSettings.AllowHiddenImport, not under
            // ImportProcessing like most of the other options.
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportHiddenComponentsAndGeometryChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportHiddenComponentsAndGeometrySetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportHiddenComponentsAndGeometrySetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should attempt to solve full trim curves into everything they can be.  Defaults to True.
        /// </summary>
        [DefaultValue(true)]
        public bool ImproveImportedData
        {
            // Backed by the same ImproveImportedBodies flag that CleanUpBodies and StitchSurfaces
            // read and may switch on. Apply writes this option after those two, so its value is
            // the one left in settings.
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImproveImportedDataChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImproveImportedDataSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImproveImportedDataSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should attempt to automatically repair / heal imported bodies.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool HealBodies
        {
            // Stored as an integer healing level, not a bool. True becomes level 1 and false
            // becomes level 0; see HealBodiesSetting.
            get;
            set;
        }
        public static event EventHandler<EventArgs> HealBodiesChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(HealBodiesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(HealBodiesSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets or sets whether Discovery should automatically create and apply materials while importing.  Defaults to False.
        /// </summary>
        [DefaultValue(false)]
        public bool ImportMaterials
        {
            get;
            set;
        }
        public static event EventHandler<EventArgs> ImportMaterialsChanged
        {
            add { OptionsStatic.Instance.Add_SettingChanged(ImportMaterialsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
            remove { OptionsStatic.Instance.Remove_SettingChanged(ImportMaterialsSetting.Name, new EventHandlerShim<EventArgs>(value)); }
        }

        /// <summary>
        /// Gets a related group of options.
        /// </summary>
        public AcisImportOptions Acis
        {
            // Only the constructors assign this group. Capture and Apply pass the same
            // UserSettings to it.
            get;
            private set;
        }

        /// <summary>
        /// Gets a related group of options.
        /// </summary>
        public CatiaImportOptions Catia
        {
            // Created and applied together with the other groups, in the same way as Acis.
            get;
            private set;
        }

        /// <summary>
        /// Gets a related group of options.
        /// </summary>
        public StlImportOptions Stl
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a related group of options.
        /// </summary>
        public ObjImportOptions Obj
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a related group of options.
        /// </summary>
        public WorkbenchImportOptions Workbench
        {
            // Unlike the other groups, its setter is public, so a caller may swap in another
            // instance. Apply calls Workbench.Apply, so the property must not be null when Apply
            // runs.
            get;
            set;
        }

        /// <summary>
        /// Creates an option set with default values.
        /// </summary>
        public static ImportOptions Create()
        {
            // Delegates to ApplicationStatic.Instance.CreateImportOptions; the internal
            // parameterless constructor is not called from here.
            return ApplicationStatic.Instance.CreateImportOptions();
        }

        /// <summary>
        /// Builds defaults without reading any UserSettings. OptionsHelper.SetDefaults fills this
        /// object's own properties, then each option group is created with its own parameterless
        /// constructor.
        /// </summary>
        internal ImportOptions()
        {
            OptionsHelper.SetDefaults(this);
            Acis = new AcisImportOptions();
            Catia = new CatiaImportOptions();
            Stl = new StlImportOptions();
            Obj = new ObjImportOptions();
            Workbench = new WorkbenchImportOptions();
        }

        /// <summary>
        /// Captures the current state of settings. Each property goes through its nested setting
        /// class, so derived values such as Completeness, CleanUpBodies and HealBodies are rebuilt
        /// from the raw flags at this point.
        /// </summary>
        internal ImportOptions(OblaLio.Api.V251.UserSettings settings)
        {
            CreateExternalAssembly = CreateExternalAssemblySetting.GetValue(settings);
            UseMatchingDocuments = UseMatchingDocumentsSetting.GetValue(settings);
            Completeness = CompletenessSetting.GetValue(settings);
            CleanUpBodies = CleanUpBodiesSetting.GetValue(settings);
            StitchSurfaces = StitchSurfacesSetting.GetValue(settings);
            StitchTolerance = StitchToleranceSetting.GetValue(settings);
            ImportCurves = ImportCurvesSetting.GetValue(settings);
            ImportPoints = ImportPointsSetting.GetValue(settings);
            ImportNames = ImportNamesSetting.GetValue(settings);
            ImportPlanes = ImportPlanesSetting.GetValue(settings);
            ImportAxes = ImportAxesSetting.GetValue(settings);
            ImportCoordinateSystems = ImportCoordinateSystemsSetting.GetValue(settings);
            ImportHiddenComponentsAndGeometry = ImportHiddenComponentsAndGeometrySetting.GetValue(settings);
            ImproveImportedData = ImproveImportedDataSetting.GetValue(settings);
            HealBodies = HealBodiesSetting.GetValue(settings);
            ImportMaterials = ImportMaterialsSetting.GetValue(settings);

            // Each group reads its own part of the same settings object after the general values
            // have been read.
            Acis = new AcisImportOptions(settings);
            Catia = new CatiaImportOptions(settings);
            Stl = new StlImportOptions(settings);
            Obj = new ObjImportOptions(settings);
            Workbench = new WorkbenchImportOptions(settings);
        }

        /// <summary>
        /// Writes every property into settings in declaration order, then applies the groups. The
        /// order matters: CleanUpBodies and StitchSurfaces may set ImproveImportedBodies to true,
        /// and ImproveImportedData then overwrites that same flag. For example, CleanUpBodies =
        /// true with ImproveImportedData = false leaves CleanAndSimplifyGeometry true but
        /// ImproveImportedBodies false, so a later capture reports CleanUpBodies as false.
        /// </summary>
        internal void Apply(OblaLio.Api.V251.UserSettings settings)
        {
            CreateExternalAssemblySetting.SetValue(settings, CreateExternalAssembly);
            UseMatchingDocumentsSetting.SetValue(settings, UseMatchingDocuments);
            CompletenessSetting.SetValue(settings, Completeness);
            CleanUpBodiesSetting.SetValue(settings, CleanUpBodies);
            StitchSurfacesSetting.SetValue(settings, StitchSurfaces);
            StitchToleranceSetting.SetValue(settings, StitchTolerance);
            ImportCurvesSetting.SetValue(settings, ImportCurves);
            ImportPointsSetting.SetValue(settings, ImportPoints);
            ImportNamesSetting.SetValue(settings, ImportNames);
            ImportPlanesSetting.SetValue(settings, ImportPlanes);
            ImportAxesSetting.SetValue(settings, ImportAxes);
            ImportCoordinateSystemsSetting.SetValue(settings, ImportCoordinateSystems);
            ImportHiddenComponentsAndGeometrySetting.SetValue(settings, ImportHiddenComponentsAndGeometry);
            ImproveImportedDataSetting.SetValue(settings, ImproveImportedData);
            HealBodiesSetting.SetValue(settings, HealBodies);
            ImportMaterialsSetting.SetValue(settings, ImportMaterials);

            // The groups are applied after all general values, so their writes come last.
            Acis.Apply(settings);
            Catia.Apply(settings);
            Stl.Apply(settings);
            Obj.Apply(settings);
            Workbench.Apply(settings);
        }

        /// <summary>
        /// Returns a new snapshot built from settings and leaves this instance unchanged.
        /// </summary>
        IOptions IOptions.Capture(OblaLio.Api.V251.UserSettings settings)
        {
            return new ImportOptions(settings);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the internal Apply, so both entry
        /// points write in the same order.
        /// </summary>
        void IOptions.Apply(OblaLio.Api.V251.UserSettings settings)
        {
            Apply(settings);
        }

        /// <summary>
        /// Each nested setting class pairs a Name, used as the change-event key, with a static
        /// getter and setter on UserSettings. Here the Name matches the single property it reads.
        /// </summary>
        private static class CreateExternalAssemblySetting
        {
            public const string Name = "ImportCreatesExternalAssembly";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.ImportCreatesExternalAssembly;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.ImportCreatesExternalAssembly = value;
            }
        }

        private static class UseMatchingDocumentsSetting
        {
            /// <summary>
            /// This key is used both for the stored value behind UseMatchingDocuments and for its
            /// change event.
            /// </summary>
            public const string Name = "FastImport";

            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FastImport;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FastImport = value;
            }
        }

        /// <summary>
        /// Encodes the four-valued ImportCompleteness enum in four boolean settings, three under
        /// LightWeight and one under FeatherWeight.
        /// </summary>
        private static class CompletenessSetting
        {
            /// <summary>
            /// Lists every flag that GetValue reads, so the joined Name covers all of them for
            /// change notification.
            /// </summary>
            static readonly string[] names = new string[] {
                "FileSettings.LightWeight.ImportLightWeightAssemblies",
                "FileSettings.LightWeight.ImportSaveHeavyLoadLight",
                "FileSettings.LightWeight.ImportLightWeightAssembliesAndGeometry",
                "FileSettings.FeatherWeight.ImportFeatherWeight",
                };
            /// <summary>
            /// Static field initializers run in textual order, so names is already set when it is
            /// joined here. If this line were moved above names, string.Join would receive null and
            /// throw while the class initializes.
            /// </summary>
            public static readonly string Name = string.Join("|", names);

            /// <summary>
            /// Checks the flags in priority order. With light-weight assemblies on,
            /// ImportSaveHeavyLoadLight wins over ImportLightWeightAssembliesAndGeometry, which
            /// wins over FeatherWeight. If light-weight is off, or it is on with none of the three
            /// flags set, the result is Everything. Example: all three flags set gives
            /// StructureAndRenderingWithBackup.
            /// </summary>
            public static ImportCompleteness GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                OblaLio.Api.V251.FileSettings fileSettings = settings.FileSettings;
                OblaLio.Api.V251.LightWeightFileSettings lightWeight = fileSettings.LightWeight;
                if (lightWeight.ImportLightWeightAssemblies)
                {
                    if (lightWeight.ImportSaveHeavyLoadLight)
                        return ImportCompleteness.StructureAndRenderingWithBackup;
                    else if (lightWeight.ImportLightWeightAssembliesAndGeometry)
                        return ImportCompleteness.StructureAndRendering;
                    else if (fileSettings.FeatherWeight.ImportFeatherWeight)
                        return ImportCompleteness.Structure;
                }
                return ImportCompleteness.Everything;
            }
            /// <summary>
            /// For any value other than Everything, turns light-weight on and sets exactly one of
            /// the three flags true and the other two false, so GetValue returns the same value.
            /// For Everything, only ImportLightWeightAssemblies is cleared; the three flags keep
            /// their old values, which GetValue ignores while the outer flag is off.
            /// </summary>
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, ImportCompleteness value)
            {
                OblaLio.Api.V251.FileSettings fileSettings = settings.FileSettings;
                OblaLio.Api.V251.LightWeightFileSettings lightWeight = fileSettings.LightWeight;
                bool lightImport = value != ImportCompleteness.Everything;
                lightWeight.ImportLightWeightAssemblies = lightImport;
                if (lightImport)
                {
                    lightWeight.ImportSaveHeavyLoadLight = value == ImportCompleteness.StructureAndRenderingWithBackup;
                    lightWeight.ImportLightWeightAssembliesAndGeometry = value == ImportCompleteness.StructureAndRendering;
                    // FeatherWeight sits directly under FileSettings, not under LightWeight, which
                    // is why fileSettings is kept alongside lightWeight.
                    fileSettings.FeatherWeight.ImportFeatherWeight = value == ImportCompleteness.Structure;
                }
            }
        }

        /// <summary>
        /// Combines two ImportProcessing flags into one public bool. ImproveImportedBodies is
        /// shared with StitchSurfacesSetting and ImproveImportedDataSetting.
        /// </summary>
        private static class CleanUpBodiesSetting
        {
            static readonly string[] names = new string[] {
                "FileSettings.ImportProcessing.CleanAndSimplifyGeometry",
                "FileSettings.ImportProcessing.ImproveImportedBodies",
                };
            /// <summary>
            /// Joined like CompletenessSetting.Name, so a change to either listed flag is covered
            /// by the same key.
            /// </summary>
            public static readonly string Name = string.Join("|", names);

            /// <summary>
            /// True only when both flags are on. CleanAndSimplifyGeometry alone, without
            /// ImproveImportedBodies, reads as false.
            /// </summary>
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.CleanAndSimplifyGeometry && settings.FileSettings.ImportProcessing.ImproveImportedBodies;
            }
            /// <summary>
            /// Setting true also forces ImproveImportedBodies on, so that GetValue can read the
            /// value back. Setting false clears only CleanAndSimplifyGeometry and leaves
            /// ImproveImportedBodies for the other options to decide.
            /// </summary>
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.CleanAndSimplifyGeometry = value;
                if (value)
                    settings.FileSettings.ImportProcessing.ImproveImportedBodies = true;
            }
        }

        /// <summary>
        /// Same two-flag pattern as CleanUpBodiesSetting, using StitchNearbySurfacesTogether as the
        /// option's own flag.
        /// </summary>
        private static class StitchSurfacesSetting
        {
            static readonly string[] names = new string[] {
                "FileSettings.ImportProcessing.StitchNearbySurfacesTogether",
                "FileSettings.ImportProcessing.ImproveImportedBodies",
                };
            public static readonly string Name = string.Join("|", names);

            /// <summary>
            /// Example: StitchNearbySurfacesTogether true with ImproveImportedBodies false reads as
            /// false.
            /// </summary>
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.StitchNearbySurfacesTogether && settings.FileSettings.ImportProcessing.ImproveImportedBodies;
            }
            /// <summary>
            /// Setting false leaves ImproveImportedBodies unchanged, so switching stitching off
            /// does not affect cleanup or ImproveImportedData.
            /// </summary>
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.StitchNearbySurfacesTogether = value;
                if (value)
                    settings.FileSettings.ImportProcessing.ImproveImportedBodies = true;
            }
        }

        /// <summary>
        /// Holds the stitching distance under ImportProcessing. The read path returns the stored
        /// number unchanged.
        /// </summary>
        private static class StitchToleranceSetting
        {
            public const string Name = "FileSettings.ImportProcessing.StitchTolerance";
            public static double GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.StitchTolerance;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, double value)
            {
                // Zero is replaced by Accuracy.LengthAccuracy before it is stored, so 0 is never
                // written. Any other value, including a negative one, is stored as given.
                settings.FileSettings.ImportProcessing.StitchTolerance = value == 0 ? OblaLio.Geometry.Accuracy.LengthAccuracy : value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping; the stored name is ImportFreeCurves, not ImportCurves.
        /// </summary>
        private static class ImportCurvesSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportFreeCurves";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportFreeCurves;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportFreeCurves = value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping onto ImportProcessing.ImportPoints.
        /// </summary>
        private static class ImportPointsSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportPoints";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportPoints;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportPoints = value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping; the stored name is ImportObjectNames.
        /// </summary>
        private static class ImportNamesSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportObjectNames";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportObjectNames;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportObjectNames = value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping onto ImportProcessing.ImportPlanes.
        /// </summary>
        private static class ImportPlanesSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportPlanes";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportPlanes;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportPlanes = value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping onto ImportProcessing.ImportAxes.
        /// </summary>
        private static class ImportAxesSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportAxes";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportAxes;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportAxes = value;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping onto ImportProcessing.ImportCoordinateSystems.
        /// </summary>
        private static class ImportCoordinateSystemsSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportCoordinateSystems";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportCoordinateSystems;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportCoordinateSystems = value;
            }
        }

        /// <summary>
        /// Name serves as the change-event key, while the value itself is read from and written to
        /// ComponentSettings.AllowHiddenImport.
        /// </summary>
        private static class ImportHiddenComponentsAndGeometrySetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportHiddenComponentsAndGeometry";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ComponentSettings.AllowHiddenImport;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ComponentSettings.AllowHiddenImport = value;
            }
        }

        /// <summary>
        /// Exposes ImproveImportedBodies directly. Because CleanUpBodiesSetting and
        /// StitchSurfacesSetting also write this flag, its final state after Apply comes from this
        /// setter.
        /// </summary>
        private static class ImproveImportedDataSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImproveImportedData";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImproveImportedBodies;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImproveImportedBodies = value;
            }
        }

        /// <summary>
        /// Turns an integer healing level into a bool and back, which loses information for levels
        /// above 1.
        /// </summary>
        private static class HealBodiesSetting
        {
            public const string Name = "FileSettings.ImportProcessing.BodyHealing";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                // Any positive level reads as true. Example: a stored level of 2 reads as true,
                // and a later Apply writes it back as 1.
                return settings.FileSettings.ImportProcessing.BodyHealingLevel > 0;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                // Only levels 0 and 1 are ever written by this setter.
                int level = 0;
                if (value)
                    level = 1;
                settings.FileSettings.ImportProcessing.BodyHealingLevel = level;
            }
        }

        /// <summary>
        /// Direct one-to-one mapping onto ImportProcessing.ImportMaterials; it is the last general
        /// option written in Apply before the groups.
        /// </summary>
        private static class ImportMaterialsSetting
        {
            public const string Name = "FileSettings.ImportProcessing.ImportMaterials";
            public static bool GetValue(OblaLio.Api.V251.UserSettings settings)
            {
                return settings.FileSettings.ImportProcessing.ImportMaterials;
            }
            public static void SetValue(OblaLio.Api.V251.UserSettings settings, bool value)
            {
                settings.FileSettings.ImportProcessing.ImportMaterials = value;
            }
        }
    }
}
