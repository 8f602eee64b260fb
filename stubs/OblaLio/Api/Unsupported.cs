// Stand-in for the OblaLio host (public API): the Unsupported and Extensibility members 002 relies on (units, status, events, ray options, fins). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using KN = OblaLio.Numeric;

namespace OblaLio.Api.V251.Extensibility
{
    public abstract partial class AddIn
    {
        protected AddIn() { ((OblaLio.DocumentModel.ApplicationNode)ApplicationManager.Application).RegisterAddIn(this); }
    }
    public abstract class CustomWrapper { }
}

namespace OblaLio.Api.V251.Unsupported
{
    public enum AngleUnit { Radians, Degrees }
    public enum AngularUnit { Radians, Degrees }
    public enum MassUnit { Kilogram, Gram, Pound, Ounce }
    public enum UnitsSystemType { Metric, Imperial }
    public enum ModelerType { Parasolid, Acis }
    public enum HostApplication { OblaLio, Discovery }
    public enum FileType { Unknown, Step, Iges, Acis, Parasolid, Stl, Obj, Catia, Workbench }
    public enum ImportType { Default, Geometry, Assembly, Lightweight }
    public enum StatusMessageType { Information, Warning, Error }
    public enum FeatureTrackMessageType { Information, Warning, Error }

    internal static class FileTypeHelper { public static OblaLio.Core.FileTypes ToInternal(FileType type) { return (OblaLio.Core.FileTypes)(int)type; } }
    internal static class ImportTypeHelper { public static OblaLio.Translator.TranslatorOptions.ImportType ToInternal(ImportType type) { return (OblaLio.Translator.TranslatorOptions.ImportType)(int)type; } }
    internal static class StatusMessageTypeHelper { public static StatusMessageType GetExternalType(OblaLio.Core.StatusInformationType type) { return (StatusMessageType)(int)type; } }
    internal static class FeatureTrackMessageKindExtensions { public static FeatureTrackMessageType ToExternal(this APIHelper.FeatureTrackMessageKind kind) { return (FeatureTrackMessageType)(int)kind; } }

    public class StatusItem
    {
        public StatusItem(string message, StatusMessageType type) { Message = message; Type = type; }
        public string Message { get; }
        public StatusMessageType Type { get; }
    }

    public class FeatureTrackCommandCompleteEventArgs : EventArgs { }
    public class FeatureTrackMessageEventArgs : EventArgs
    {
        public FeatureTrackMessageEventArgs(string message, FeatureTrackMessageType type) { Message = message; Type = type; }
        public string Message { get; }
        public FeatureTrackMessageType Type { get; }
    }
    public class ScriptGeneratedEventArgs : EventArgs { public ScriptGeneratedEventArgs(string script) { Script = script; } public string Script { get; } }
    public class SelectedGroupChangedEventArgs : EventArgs { public SelectedGroupChangedEventArgs(List<Group> groups) { Groups = groups; } public IList<Group> Groups { get; } }

    public interface ICustomWrapperPostUpdate { void PostUpdate(); }

    public class TotalUpdateState
    {
        public TotalUpdateState(OblaLio.UpdateState state) { IsUpToDate = state == OblaLio.UpdateState.UpToDate; }
        public bool IsUpToDate { get; }
    }

    public class MetricUnits
    {
        public MetricUnits(KN.LengthType length, KN.MassType mass, KN.AngularUnits angular) { LengthType = length; MassType = (MassUnit)(int)mass; AngularUnits = (AngularUnit)(int)angular; Angle = angular == KN.AngularUnits.Degrees ? AngleUnit.Degrees : AngleUnit.Radians; }
        public KN.LengthType LengthType { get; }
        public MassUnit MassType { get; }
        public AngularUnit AngularUnits { get; }
        public AngleUnit Angle { get; set; }
    }

    public class ImperialUnits
    {
        public ImperialUnits(KN.LengthType length, KN.MassType mass, KN.AngularUnits angular) { LengthType = length; MassType = (MassUnit)(int)mass; AngularUnits = (AngularUnit)(int)angular; Angle = angular == KN.AngularUnits.Degrees ? AngleUnit.Degrees : AngleUnit.Radians; }
        public KN.LengthType LengthType { get; }
        public MassUnit MassType { get; }
        public AngularUnit AngularUnits { get; }
        public AngleUnit Angle { get; set; }
    }

    public class RayFireOptions
    {
        public double MaxDistance { get; set; }
        public Direction? Direction { get; set; }
        internal static OblaLio.Modeler.RayPickOptions UnWrap(RayFireOptions options)
        {
            if (options == null) return null;
            return new OblaLio.Modeler.RayPickOptions { MaxDistance = options.MaxDistance, Direction = options.Direction.HasValue ? Geometry.Direction.Unwrap("direction", options.Direction.Value) : (OblaLio.Geometry.Direction?)null };
        }
    }

    public class RenderQuality
    {
        public RenderQuality(OblaLio.UserInterface.TessellationQuality quality) { Quality = quality; }
        internal RenderQuality(OblaLio.Properties.UserSettings settings) { Quality = settings.Get("RenderQuality", OblaLio.UserInterface.TessellationQuality.Medium); }
        internal RenderQuality(OblaLio.UserInterface.TessellationQuality quality, OblaLio.UserInterface.CustomTessellationQuality custom)
        {
            Quality = quality;
            if (custom != null) { CustomSurfaceTolerance = custom.SurfaceDeviation; CustomNormalTolerance = custom.AngleDeviation; CustomMaxEdgeLength = custom.MaxEdgeLength; }
        }
        public static RenderQuality Custom(double surfaceTolerance, double normalTolerance, double maxEdgeLength)
        {
            return new RenderQuality(OblaLio.UserInterface.TessellationQuality.Custom) { CustomSurfaceTolerance = surfaceTolerance, CustomNormalTolerance = normalTolerance, CustomMaxEdgeLength = maxEdgeLength };
        }
        public OblaLio.UserInterface.TessellationQuality Quality { get; }
        public bool IsCustom { get { return Quality == OblaLio.UserInterface.TessellationQuality.Custom; } }
        public double? CustomSurfaceTolerance { get; private set; }
        public double? CustomNormalTolerance { get; private set; }
        public double? CustomMaxEdgeLength { get; private set; }
    }

    // approximates a chain of fins by one curve per fin (polyline) or by the fins' own geometry
    internal class FinMethodsStatic : RemoteStatic
    {
        public IList<ITrimmedCurve> ApproximateChain(double tolerance, IList<Modeler.Fin> fins, FitMethod method)
        {
            Argument.ObjectIsNotNull("fins", fins);
            var result = new List<ITrimmedCurve>();
            foreach (var fin in fins)
            {
                var edge = fin.Subject.EdgeObject;
                var geom = fin.IsReversed ? OblaLio.Modeler.Construction.Reversed(edge.Geometry) : edge.Geometry;
                if (method != FitMethod.Polyline && (edge.Curve is OblaLio.Geometry.ILine || edge.Curve is OblaLio.Geometry.ICircle || method == FitMethod.LinesAndSplines)) { result.Add(TrimmedCurve.Wrap(geom)); continue; }
                var pts = OblaLio.Geometry.GeoMath.Polyline(geom, Math.Max(tolerance, 1e-7), Math.PI / 6);
                for (int i = 0; i + 1 < pts.Count; i++) result.Add(TrimmedCurve.Wrap(new OblaLio.Geometry.LineSegment(pts[i], pts[i + 1])));
            }
            return result;
        }
    }
}
