// Stand-in for the OblaLio host (public API): the public facade of 002's UnsupportedApplicationStatic (application state, settings, events). Not the real product.
using System;
using System.Collections.Generic;

namespace OblaLio.Api.V251.Unsupported
{
    public class UnsupportedApplication
    {
        static UnsupportedApplicationStatic factory;
        static UnsupportedApplicationStatic Static { get { return factory ?? (factory = SingleCall.Create<UnsupportedApplicationStatic>()); } }

        public static ModelerType Modeler { get { return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () => Static.Modeler); } }
        public static HostApplication HostApplication { get { return Static.HostApplication; } }
        public static bool IsRolling { get { return Static.IsRolling; } }
        public static bool SettingsReset { get { return Static.SettingsReset; } }
        public static bool ShowDebugMenu { get { return Static.ShowDebugMenu; } }
        public static bool DebugSuspendIdleProcessing { get { return Static.DebugSuspendIdleProcessing; } set { Static.DebugSuspendIdleProcessing = value; } }
        public static bool SoundEnabled { get { return Static.SoundEnabled; } set { Static.SoundEnabled = value; } }
        public static bool SetSelectionToolOn3D { get { return Static.SetSelectionToolOn3D; } set { Static.SetSelectionToolOn3D = value; } }
        public static ICollection<StatusItem> StatusItems { get { return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () => Static.StatusItems); } }

        public static void ClearStatus() { RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () => Static.ClearStatus()); }
        public static void CreateNewDocument() { Static.CreateNewDocument(); }
        public static void TerminateCommand() { Static.TerminateCommand(); }
        public static bool IsScriptGroupParameter(IGroup group) { return Static.IsScriptGroupParameter(group); }
        public static bool UpdateScriptParameters(IDictionary<IGroup, double> newValues)
        {
            Argument.ObjectIsNotNull("newValues", newValues);
            return RemoteObject.Result(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () => Static.UpdateScriptParameters(newValues));
        }
        internal static void SetTranslatorOptions(FileType fileType, ImportType importType) { Static.SetTranslatorOptions(fileType, importType); }
        internal static void OverrideOpenFileFilter(string filterString, int defaultFilterIndex) { Static.OverrideOpenFileFilter(filterString, defaultFilterIndex); }

        public static void SetImportFreeCurvesOption(bool value) { Static.SetImportFreeCurvesOption(value); }
        public static void SetImportPointsOption(bool value) { Static.SetImportPointsOption(value); }
        public static void SetImportPlanesOption(bool value) { Static.SetImportPlanesOption(value); }
        public static void SetImportAxesOption(bool value) { Static.SetImportAxesOption(value); }
        public static void SetImportCoordinateSystemsOption(bool value) { Static.SetImportCoordinateSystemsOption(value); }
        public static void SetImportObjectNamesOption(bool value) { Static.SetImportObjectNamesOption(value); }
        public static void SetImportHiddenComponentsAndGeometryOption(bool value) { Static.SetImportHiddenComponentsAndGeometryOption(value); }
        public static void SetImproveImportedDataOption(bool value) { Static.SetImproveImportedDataOption(value); }
        public static void SetHealBodiesOption(bool value) { Static.SetHealBodiesOption(value); }
        public static void SetImportMaterialsOption(bool value) { Static.SetImportMaterialsOption(value); }
        public static void SetCatiaMapGeometricSetsToGroupsOption(bool value) { Static.SetCatiaMapGeometricSetsToGroupsOption(value); }
        public static void SetCatiaTrimControlPointsOutsideFaceBoundaries(bool value) { Static.SetCatiaTrimControlPointsOutsideFaceBoundaries(value); }

        // raised after each command the session completes successfully
        public static event EventHandler<ExtendedSessionChangedEventArgs> SessionChanged
        {
            add { Static.Add_SessionChanged(new EventHandlerShim<ExtendedSessionChangedEventArgs>(value)); }
            remove { Static.Remove_SessionChanged(new EventHandlerShim<ExtendedSessionChangedEventArgs>(value)); }
        }
    }
}
