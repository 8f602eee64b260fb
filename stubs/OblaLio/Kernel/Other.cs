// Stand-in for the OblaLio host (kernel): small namespaces (units, commands, session, scripting, user interface) and namespace anchors. Not the real product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaLio.DocumentModel;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.Numeric
{
    public enum AngleFactor { Radians, Degrees }
    public enum AngularUnits { Radians, Degrees }
    public enum MassType { Kilogram, Gram, Pound, Ounce }
    public enum LengthType { Meter, Centimeter, Millimeter, Micron, Inch, Foot }
    public static class Angle { public static double ToDegrees(double radians) { return radians * 180 / Math.PI; } }
    public class LengthProperties
    {
        public static string GetSymbol(LengthType type) { return new[] { "m", "cm", "mm", "µm", "in", "ft" }[(int)type]; }
        public LengthType Type { get; set; }
        public string Symbol { get; set; }
    }
    public class DocumentUnits
    {
        public DocumentUnits(LengthType length, MassType mass, AngularUnits angular)
        {
            LengthProperties = new LengthProperties { Type = length, Symbol = LengthProperties.GetSymbol(length) };
            MassType = mass; AngularUnits = angular; AngleFactor = angular == Numeric.AngularUnits.Degrees ? AngleFactor.Degrees : AngleFactor.Radians;
        }
        public bool IsMetric { get { return LengthProperties.Type < LengthType.Inch; } }
        public LengthProperties LengthProperties { get; }
        public MassType? MassType { get; set; }
        public AngularUnits? AngularUnits { get; set; }
        public AngleFactor AngleFactor { get; set; }
        public DocumentUnits CreateLocalCopy() { return new DocumentUnits(LengthProperties.Type, MassType ?? Numeric.MassType.Kilogram, AngularUnits ?? Numeric.AngularUnits.Degrees) { AngleFactor = AngleFactor }; }
    }
}

namespace OblaLio.Properties
{
    // the user's settings: a bag of named values that tells who listens when one changes
    public class UserSettings
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static UserSettings Default { get; } = new UserSettings();
        public event EventHandler<string> SettingChanged;
        public Numeric.DocumentUnits DefaultUnits { get; set; } = new Numeric.DocumentUnits(Numeric.LengthType.Millimeter, Numeric.MassType.Kilogram, Numeric.AngularUnits.Degrees);
        public Numeric.DocumentUnits DefaultAlternateUnits { get; set; } = new Numeric.DocumentUnits(Numeric.LengthType.Inch, Numeric.MassType.Pound, Numeric.AngularUnits.Degrees);
        public bool SettingsReset { get; set; }
        public T Get<T>(string name, T fallback)
        {
            object v;
            if (!values.TryGetValue(name, out v)) return fallback;
            if (v is T) return (T)v;
            if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), v.ToString());
            return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture); // values read from the configuration file are text
        }
        // a change is told under the setting's path, and under the name it is registered by when that differs
        public void Set<T>(string name, T value, string registeredName = null)
        {
            object old;
            if (values.TryGetValue(name, out old) && Equals(old, value)) return;
            values[name] = value;
            if (SettingChanged != null) SettingChanged(this, name);
            if (SettingChanged != null && registeredName != null) SettingChanged(this, registeredName);
        }
        // reloads the settings from the configuration file: <settings><setting name="..." value="..." /></settings>
        public void Reload(string configurationFile)
        {
            values.Clear();
            if (File.Exists(configurationFile))
                foreach (var e in System.Xml.Linq.XDocument.Load(configurationFile).Root.Elements("setting"))
                    values[(string)e.Attribute("name")] = (string)e.Attribute("value");
            SettingsReset = true;
        }
    }
}

namespace OblaLio.Scripting
{
    public interface IScriptGroup { string Name { get; } }
}

namespace OblaLio.Context
{
    public sealed class ContextNamespaceAnchor { }
}

namespace OblaLio.Core
{
    public enum FileTypes { Unknown, Step, Iges, Acis, Parasolid, Stl, Obj, Catia, Workbench }
    public enum RuntimeEnvironment { Normal, QueryingAssembly, Discovery }
    public enum StatusInformationType { Information, Warning, Error }
    public static class RuntimeHelper { public static RuntimeEnvironment Current { get; set; } = RuntimeEnvironment.Normal; }
    public class StatusInformationItem
    {
        public StatusInformationItem(string message, StatusInformationType type) { Message = message; Type = type; }
        public string Message { get; }
        public StatusInformationType Type { get; }
    }
    public static class ExtendCurveHelper
    {
        // extends the curve's parameter range at one end by 'distance' (parameter units; negative extends the start)
        public static ITrimmedCurve ExtendCurvePoint(ITrimmedCurve curve, double param, bool fromStart, double distance, bool linear, out bool isSplineExtended, bool b)
        {
            isSplineExtended = false;
            bool low = Math.Abs(param - curve.Interval.Start) <= Math.Abs(param - curve.Interval.End);
            if (linear && !(curve.Curve is ILine))
            {
                // linear extension: a tangent line of length |distance| continues the curve beyond the chosen end
                double bound = low ? curve.Interval.Start : curve.Interval.End, dt = Math.Abs(distance) / curve.Curve.Derivative(bound).Magnitude;
                var extended = new TangentExtendedCurve(curve.Curve, bound, low);
                return new TrimmedCurve(extended, low ? new Interval(bound - dt, curve.Interval.End) : new Interval(curve.Interval.Start, bound + dt), curve.IsReversed);
            }
            Interval iv = low ? new Interval(curve.Interval.Start + Math.Min(distance, -distance), curve.Interval.End) : new Interval(curve.Interval.Start, curve.Interval.End + Math.Abs(distance));
            if (curve.Curve.IsPeriodic && iv.Span > 2 * Math.PI) return null;
            return new TrimmedCurve(curve.Curve, iv, curve.IsReversed);
        }
    }
    // id paths: the ids of the nodes from the document down to the object
    public static class NominalPathHelper
    {
        public static string ToIdPath(IEvaluation obj)
        {
            var names = new List<string>();
            for (var n = obj as DocNode; n != null && !(n is DocumentNode); n = n.Parent) names.Insert(0, n.Id.ToString("N"));
            return "/" + string.Join("/", names);
        }
        public static IEvaluation FromIdPath(IDocumentContext context, string path, bool b)
        {
            DocNode node = (DocumentNode)context.Document;
            foreach (var id in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.Children.FirstOrDefault(c => c.Id.ToString("N") == id);
                if (node == null) return null;
            }
            return node;
        }
    }
}

namespace OblaLio.Core.Graphics
{
    public class MelmedexMeshProxy
    {
        public MelmedexMeshProxy(Point3D[] points, int[] polygons, int[] edges, object o)
        {
            if (polygons.Concat(edges).Any(i => i < 0 || i >= points.Length)) throw new ArgumentException("Mesh index out of range.");
            Points = points; Polygons = polygons; Edges = edges;
        }
        public Point3D[] Points { get; }
        public int[] Polygons { get; }
        public int[] Edges { get; }
    }
}

namespace OblaLio.Drawing
{
    public interface IDrawingSheet : IEvaluation { double Width { get; } double Height { get; } }
    public class Drawing
    {
        Drawing(DocumentNode document) { Document = document; }
        public DocumentNode Document { get; }
        public IList<IDrawingSheet> Sheets { get; } = new List<IDrawingSheet>();
        public static Drawing DemandDrawing(Design design) { return design.Document.Drawing ?? (design.Document.Drawing = new Drawing(design.Document)); }
    }
    public static class DrawingSheetFactory
    {
        public static IDrawingSheet CreateSimpleDrawingSheet(Drawing drawing, double width, double height)
        {
            var sheet = drawing.Document.Add(new DrawingSheetNode(width, height) { Name = "Sheet" + (drawing.Sheets.Count + 1) });
            drawing.Sheets.Add(sheet);
            return sheet;
        }
    }
}

namespace OblaLio.Translator
{
    public sealed class TranslatorOptions
    {
        public enum ImportType { Default, Geometry, Assembly, Lightweight }
        public static TranslatorOptions Instance { get; } = new TranslatorOptions();
        public IDictionary<Core.FileTypes, ImportType> ImportTypes { get; } = new Dictionary<Core.FileTypes, ImportType>();
        public void SetImportTypeForFileType(Core.FileTypes fileType, ImportType importType) { ImportTypes[fileType] = importType; }
    }
}

namespace OblaLio.UICommands
{
    public partial class UICommand { public UICommand(string name) { Name = name; } public string Name { get; } }
    public sealed class UICommandManager
    {
        public static UICommandManager Instance { get; } = new UICommandManager();
        public bool DebugSuspendIdleProcessing { get; set; }
        public IList<string> Executed { get; } = new List<string>();
        public void ExecuteUICommand(string name)
        {
            Executed.Add(name);
            if (name == "New") UserInterface.InteractionWindow.Open(DocManager.Instance.CreateDocument());
        }
    }
}

namespace OblaLio.UIObjects
{
    public interface INamedFilletSelection : INamedSelection { }
    public interface IStoredSelectionTable : IEvaluation { }
}

namespace OblaLio.SessionCore
{
    public interface IApplicationContext
    {
        string DefaultTabName { get; set; }
        event EventHandler<ICollection<IEvaluation>> SelectedGroupChanged;
        void SetDragDropFilePreSelection(string filter);
        string ConfigurationFilePath { get; }
        bool IsHeadless { get; }
    }
    public class ApplicationContext : IApplicationContext
    {
        public string DefaultTabName { get; set; }
        public string DragDropFilter { get; private set; }
        public event EventHandler<ICollection<IEvaluation>> SelectedGroupChanged;
        public void SetDragDropFilePreSelection(string filter) { DragDropFilter = filter; }
        public string ConfigurationFilePath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "OblaLio.Host", "Settings.config");
                if (!File.Exists(path)) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, "<settings />"); }
                return path;
            }
        }
        public bool IsHeadless { get { return !Environment.UserInteractive; } }
    }
    public static class SessionCore { public static IApplicationContext ApplicationContext { get; } = new ApplicationContext(); }
    public static class ScriptHelper
    {
        public static bool IsScriptRunning { get; private set; }
        public static void ExecuteAllOnMainThread(Task task) { task(); }
        public static T ExecuteAllOnMainThread<T>(Func<T> func) { return func(); }
        public static void ExecuteScriptOnMainThread(Task task) { ExecuteScriptOnMainThread<bool>(() => { task(); return true; }); }
        public static T ExecuteScriptOnMainThread<T>(Func<T> func)
        {
            bool was = IsScriptRunning;
            IsScriptRunning = true;
            try { return func(); } finally { IsScriptRunning = was; }
        }
    }
}

namespace OblaLio.Commands
{
    public abstract class CommandBase { public abstract bool Execute(); }
    public static class FileName
    {
        public static bool DoesFileRequiresPartManagerImport(string path) { return path.Any(c => c > 127 || "#%&{}".IndexOf(c) >= 0); }
    }
    public sealed class ProgressTracker { public static ProgressTracker Instance { get; } = new ProgressTracker(); public bool IsRunning { get; set; } }
    public static class IdentifyStandardHolesCommand
    {
        public static ICollection<INominalHole> CreateHoles(ICollection<UserInterface.IdentifiedHole> holes, UserInterface.IInteractionWindow window, UserInterface.IDesignContext context)
        {
            return holes.Select(h => (INominalHole)((DocNode)h.Body.Parent ?? h.Body).Add(new NominalHoleNode(h.Diameter) { Name = string.Format("Hole Ø{0:0.###}", h.Diameter * 1000) })).ToList();
        }
    }
    public static class MeshBodyHelper
    {
        // plain: the body is copied without deformation (see stubs/README.md); faces map one to one
        public static IList<INominalBody> WarpBodyNew(INominalBody body, IDesignMesh mesh, bool negateDeformation, double fitTol, out IDictionary<IFace, IFace> tracker)
        {
            return WarpBodyNew(body, mesh, mesh, negateDeformation, fitTol, out tracker);
        }
        public static IList<INominalBody> WarpBodyNew(INominalBody body, IDesignMesh mesh, IDesignMesh deformedMesh, bool negateDeformation, double fitTol, out IDictionary<IFace, IFace> tracker)
        {
            var node = (NominalBodyNode)body;
            tracker = new Dictionary<IFace, IFace>();
            var copy = node.Body.CopyFaces(node.Body.FaceList, tracker, null, true);
            copy.History.Add("WarpBodyNew: mesh deformation not applied");
            var part = (PartNode)node.Parent;
            return new List<INominalBody> { part.AddBody(node.Name + " (warped)", copy) };
        }
    }
    public class PatchSheetResult
    {
        public PatchSheetResult(bool outcome, ISolidBody body) { Outcome = outcome; NewBody = body; }
        public bool Outcome { get; }
        public ISolidBody NewBody { get; }
    }
    // a planar closed loop gives a planar sheet; a closed loop of four curves gives a ruled patch between two opposite sides
    public class UICreatePatchSheetCommand
    {
        readonly ICollection<ITrimmedCurve> curves;
        readonly double tolerance;
        public UICreatePatchSheetCommand(ICollection<ITrimmedCurve> curves, double tolerance) { this.curves = curves; this.tolerance = tolerance; }
        public PatchSheetResult Execute()
        {
            var loops = Construction.Chain(curves, Math.Max(tolerance, 1e-7));
            if (loops.Count != 1) return new PatchSheetResult(false, null);
            var plane = Construction.FitPlane(curves.SelectMany(c => GeoMath.Polyline(c, 1e-5, 0.2)).ToList(), Math.Max(tolerance, 1e-7));
            if (plane != null) return new PatchSheetResult(true, Construction.Regions(plane, curves, null));
            var loop = loops[0].Select(kv => kv.Value ? Construction.Reversed(kv.Key) : kv.Key).ToList();
            if (loop.Count != 4) return new PatchSheetResult(false, null);
            var body = Construction.Loft(new List<List<ITrimmedCurve>> { new List<ITrimmedCurve> { loop[0] }, new List<ITrimmedCurve> { Construction.Reversed(loop[2]) } }, false);
            return new PatchSheetResult(true, body);
        }
    }
    public static class SplitOpenTarget
    {
        // plain: records the split on the target and reports that it was not performed
        public static bool Split(ISolidBody target, ICollection<ISolidBody> tools, ICollection<IPlane> toolPlanes, bool extendIntersections)
        {
            ((ModelerBody)target).History.Add(string.Format("Split by {0} body(ies) and {1} plane(s): not performed", tools.Count, toolPlanes.Count));
            return false;
        }
    }
    public class ToggleStrideCommand : CommandBase
    {
        readonly List<INominalBody> bodies;
        public ToggleStrideCommand(UserInterface.IInteractionWindow window, List<INominalBody> bodies) { this.bodies = bodies; }
        public override bool Execute()
        {
            foreach (NominalBodyNode b in bodies.OfType<NominalBodyNode>()) b.IsLightweight = !b.IsLightweight;
            return bodies.Count > 0;
        }
    }
    public static class UserSetUnitsCommand
    {
        public static void Execute(Numeric.DocumentUnits source, Numeric.DocumentUnits defaultUnits, Numeric.DocumentUnits alternateUnits, bool b)
        {
            Properties.UserSettings.Default.DefaultUnits = defaultUnits;
            Properties.UserSettings.Default.DefaultAlternateUnits = alternateUnits;
        }
    }
}

namespace OblaLio.Commands.Scripting.Helpers
{
    public interface IMeshingAttribute { }
    public interface IMeshingEdgeAttribute : IMeshingAttribute
    {
        bool IsSuppressed { get; set; }
        bool IsStartPointSuppressed { get; set; }
        bool IsEndPointSuppressed { get; set; }
    }
    public class MeshingEdgeAttribute : IMeshingEdgeAttribute
    {
        public bool IsSuppressed { get; set; }
        public bool IsStartPointSuppressed { get; set; }
        public bool IsEndPointSuppressed { get; set; }
    }
    public static class MeshingAttributeHelper
    {
        public static bool SetAttribute(IBoundedGeometric entity, IMeshingAttribute attribute)
        {
            var point = entity as EdgePointNode;
            if (point != null)
            {
                var edgeAttr = attribute as IMeshingEdgeAttribute ?? new MeshingEdgeAttribute();
                point.Edge.MeshingAttribute = edgeAttr;
                return true;
            }
            var node = entity as DocNode;
            if (node == null) return false;
            node.MeshingAttribute = attribute;
            return true;
        }
        public static bool GetAttribute(IBoundedGeometric entity, out IMeshingAttribute attribute)
        {
            var node = entity as DocNode;
            attribute = node == null ? null : node.MeshingAttribute as IMeshingAttribute;
            return attribute != null;
        }
        // suppresses an edge end point: the attribute lives on the edge
        public static bool SetSuppressAttribute(IBoundedGeometric entity)
        {
            var point = entity as EdgePointNode;
            if (point == null) return false;
            var attr = point.Edge.MeshingAttribute as IMeshingEdgeAttribute ?? new MeshingEdgeAttribute();
            if (point.Point.IsInVicinity(point.Edge.Edge.StartVertexPoint, 1e-9)) attr.IsStartPointSuppressed = true; else attr.IsEndPointSuppressed = true;
            point.Edge.MeshingAttribute = attr;
            return true;
        }
        public static bool RemoveAttribute(IEvaluation entity)
        {
            var point = entity as EdgePointNode;
            var node = point != null ? point.Edge : entity as DocNode;
            if (node == null || node.MeshingAttribute == null) return false;
            node.MeshingAttribute = null;
            return true;
        }
        public static bool GetSuppressedMeshingAttributedEntities(IEvaluation parent, bool b, out ICollection<IEvaluation> entities)
        {
            var node = parent as DocNode;
            entities = node == null ? new List<IEvaluation>() : node.Descendants.Where(d => d.MeshingAttribute is IMeshingEdgeAttribute && ((IMeshingEdgeAttribute)d.MeshingAttribute).IsSuppressed).Cast<IEvaluation>().ToList();
            return entities.Count > 0;
        }
    }
    public static class SettingsAPIHelper
    {
        // reloads the user settings from the configuration file: the values set since are dropped
        public static void Reset(bool headless) { Properties.UserSettings.Default.Reload(SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath); }
    }
}

namespace OblaLio.UserInterface
{
    public enum TessellationQuality { Coarse, Medium, Fine, Custom }
    public class CustomTessellationQuality
    {
        public CustomTessellationQuality(double surfaceDeviation, double angleDeviation, double maxEdgeLength) { SurfaceDeviation = surfaceDeviation; AngleDeviation = angleDeviation; MaxEdgeLength = maxEdgeLength; }
        public double SurfaceDeviation { get; }
        public double AngleDeviation { get; }
        public double MaxEdgeLength { get; }
    }
    public class CommandCommittedEventArgs : EventArgs
    {
        public CommandCommittedEventArgs(string name, bool succeeded, bool undoStepAdded) { Name = name; Succeeded = succeeded; UndoStepAdded = undoStepAdded; CommandTypeName = name; }
        public bool Succeeded { get; }
        public string Name { get; }
        public string CommandTypeName { get; }
        public bool UndoStepAdded { get; }
    }
    public interface IDesignContext { IEvaluation Root { get; } }
    public interface IHasRootContext { IDesignContext RootContext { get; } }
    public interface IInteractionWindow { DocumentNode Document { get; } }
    public class DesignContext : IDesignContext { public DesignContext(IEvaluation root) { Root = root; } public IEvaluation Root { get; } }
    public static class DesignContextHelper
    {
        public static IDesignContext GetDesignContext(IDesignContext rootContext, IEnumerable<IEvaluation> path, IEvaluation subject, ref IDesignContext defaultContext)
        {
            return defaultContext ?? (defaultContext = rootContext);
        }
    }
    public static class AppearanceHelper
    {
        public static FillStyle GetFillStyle(IHasLayer subject, IHasVisualOverride visualOverride) { var n = subject as DocNode; return n == null ? FillStyle.Default : n.FillStyle; }
        public static void SetFillStyle(IHasLayer subject, FillStyle style, IHasVisualOverride visualOverride) { var n = subject as DocNode; if (n != null) n.FillStyle = style; }
    }

    public interface IBodyDisplay
    {
        void EnsureBodyFaceting();
        Dictionary<IFace, IFaceInfo> PerFaceInfo { get; }
        Box BoundingBox { get; }
        Box GetMeshBox(Matrix trans, bool tight);
        bool TryGetEdgeRendering(IEdge edge, out Point3D[] polyLine);
        TessellationQuality TessellationQuality { get; }
        CustomTessellationQuality CustomTessQuality { get; }
        void BuildBodyFaceting(bool b, TessellationQuality quality, double d, object o);
    }

    // the facets of a design body as the graphics would show them
    public class BodyDisplay : IBodyDisplay
    {
        readonly NominalBodyNode body;
        public BodyDisplay(NominalBodyNode body) { this.body = body; }
        public TessellationQuality TessellationQuality { get; private set; } = TessellationQuality.Medium;
        public CustomTessellationQuality CustomTessQuality { get; private set; }
        public Dictionary<IFace, IFaceInfo> PerFaceInfo { get; private set; }
        double Deviation { get { return TessellationQuality == TessellationQuality.Custom ? CustomTessQuality.SurfaceDeviation : new[] { 1e-3, 2.5e-4, 5e-5, 1e-4 }[(int)TessellationQuality]; } }
        double AngleDeviation { get { return TessellationQuality == TessellationQuality.Custom ? CustomTessQuality.AngleDeviation * Math.PI / 180 : new[] { 0.6, 0.35, 0.15, 0.35 }[(int)TessellationQuality]; } }
        public void EnsureBodyFaceting() { if (PerFaceInfo == null || PerFaceInfo.Keys.Any(f => ((ModelerFace)f).Owner != body.Body || f.IsDeleted) || PerFaceInfo.Count != body.Body.FaceList.Count) BuildBodyFaceting(true, TessellationQuality, 0, null); }
        public void BuildBodyFaceting(bool b, TessellationQuality quality, double d, object o)
        {
            TessellationQuality = quality;
            if (quality == TessellationQuality.Custom) CustomTessQuality = new CustomTessellationQuality(TessellationInfo.CustomSurfaceDeviation, TessellationInfo.CustomNormalDeviation, TessellationInfo.CustomMaxEdgeLength);
            PerFaceInfo = body.Body.FaceList.ToDictionary(f => (IFace)f, f => (IFaceInfo)new FaceInfoInternal(f, f.Tessellate(Deviation, AngleDeviation)));
        }
        public Box BoundingBox { get { EnsureBodyFaceting(); return PerFaceInfo.Values.Cast<FaceInfoInternal>().Aggregate(new Box(), (box, f) => box + Box.Of(f.Tessellation.Points)); } }
        public Box GetMeshBox(Matrix trans, bool tight) { EnsureBodyFaceting(); return Box.Of(PerFaceInfo.Values.Cast<FaceInfoInternal>().SelectMany(f => f.Tessellation.Points).Select(p => trans * p)); }
        public bool TryGetEdgeRendering(IEdge edge, out Point3D[] polyLine)
        {
            var e = edge as ModelerEdge;
            polyLine = null;
            if (e == null || e.Owner != body.Body) return false;
            var p = e.Polyline(Deviation, AngleDeviation);
            polyLine = Enumerable.Range(0, p.Count - 1).SelectMany(i => new[] { p[i], p[i + 1] }).ToArray();
            return true;
        }
    }

    public static class GraphicsSceneContext
    {
        static readonly Dictionary<INominalBody, BodyDisplay> displays = new Dictionary<INominalBody, BodyDisplay>();
        public static IBodyDisplay GetBodyDisplay(INominalBody body)
        {
            var node = body as NominalBodyNode;
            if (node == null) return null;
            BodyDisplay d;
            if (!displays.TryGetValue(body, out d)) displays[body] = d = new BodyDisplay(node);
            return d;
        }
    }

    public class IdentifiedHole
    {
        public IdentifiedHole(NominalBodyNode body, ModelerFace face, double diameter) { Body = body; Face = face; Diameter = diameter; }
        public NominalBodyNode Body { get; }
        public ModelerFace Face { get; }
        public double Diameter { get; }
    }
    public static class StandardHoleIdentifyHelper
    {
        // a hole is a cylindrical face whose outward normal points towards its axis
        public static ICollection<IdentifiedHole> IdentifyHoles(INominalBody[] bodies, bool matchStandardSize, string series, double tolerance, bool through, bool blind, bool counterbore, bool countersink)
        {
            var holes = new List<IdentifiedHole>();
            foreach (NominalBodyNode b in bodies.OfType<NominalBodyNode>())
                foreach (var f in b.Body.FaceList)
                {
                    var cyl = f.Surface as CylinderSurface;
                    if (cyl == null) continue;
                    Point3D p = f.SamplePoint;
                    Vector radial = p - (cyl.Frame.Origin + cyl.Frame.DirZ.UnitVector * Vector.Dot(p - cyl.Frame.Origin, cyl.Frame.DirZ.UnitVector));
                    if (Vector.Dot(radial, f.NormalAt(p).UnitVector) < 0) holes.Add(new IdentifiedHole(b, f, 2 * cyl.Radius));
                }
            return holes;
        }
    }

    public interface IScriptEnvironment { bool RecordEnabled { get; set; } bool CanUseMetaData { get; set; } }
    public interface IScriptEnvironmentBase { void ErrorMessage(string message); }
    public class ScriptEnvironmentData : IScriptEnvironment, IScriptEnvironmentBase
    {
        public bool RecordEnabled { get; set; }
        public bool CanUseMetaData { get; set; } = true;
        public IList<string> Errors { get; } = new List<string>();
        public void ErrorMessage(string message) { Errors.Add(message); }
    }
    public class ManualScripter { public string Script { get; set; } public string Name { get; set; } }
    public interface IScriptRecordManager { event EventHandler<string> ScriptGenerated; void Add(ManualScripter scripter); }
    public class ScriptRecordManager : IScriptRecordManager
    {
        public IList<ManualScripter> Recorded { get; } = new List<ManualScripter>();
        public event EventHandler<string> ScriptGenerated;
        public void Add(ManualScripter scripter) { Recorded.Add(scripter); if (ScriptGenerated != null) ScriptGenerated(this, scripter.Script); }
    }
    public interface IScriptGroupManager
    {
        IEnumerable<Scripting.IScriptGroup> GetScriptGroups();
        bool RunPublishedScriptsMainThread(IEnumerable<Scripting.IScriptGroup> groups);
    }
    public class ScriptGroupManager : IScriptGroupManager
    {
        public IList<Scripting.IScriptGroup> Groups { get; } = new List<Scripting.IScriptGroup>();
        public IList<string> Ran { get; } = new List<string>();
        public IEnumerable<Scripting.IScriptGroup> GetScriptGroups() { return Groups; }
        public bool RunPublishedScriptsMainThread(IEnumerable<Scripting.IScriptGroup> groups) { var g = groups.ToList(); foreach (var x in g) Ran.Add(x.Name); return g.Count > 0; }
    }
    public interface IScriptFileManager
    {
        IPart AssociativeImport(IPart part, string fileName, ref byte[] table, IList<IEvaluation> forceId, out IList<IEvaluation> heuristicResolve, bool ignoreUnmodified);
        void OpenSCDocDocument(string path, object o);
        void InsertSCDocDocument(IList<string> paths, object o);
    }
    // plain file handling: an import adds a component part named after the file; opening makes a document with that path
    public class ScriptFileManager : IScriptFileManager
    {
        public IPart AssociativeImport(IPart part, string fileName, ref byte[] table, IList<IEvaluation> forceId, out IList<IEvaluation> heuristicResolve, bool ignoreUnmodified)
        {
            heuristicResolve = new List<IEvaluation>();
            if (!File.Exists(fileName)) throw new FileNotFoundException("The file to import does not exist.", fileName);
            table = File.ReadAllBytes(fileName).Take(64).ToArray();
            return ((PartNode)part).Add(new PartNode { Name = Path.GetFileNameWithoutExtension(fileName) });
        }
        public void OpenSCDocDocument(string path, object o)
        {
            if (!File.Exists(path)) throw new ArgumentException("The document does not exist.", "path");
            var doc = DocManager.Instance.CreateDocument();
            doc.Path = path;
            InteractionWindow.Open(doc);
            ((ScriptingContext)Session.Current.ScriptingContext).RaiseScriptOpenFile(doc);
        }
        public void InsertSCDocDocument(IList<string> paths, object o) { foreach (var p in paths) ApplicationManager.Application.InsertComponent(null, p, false); }
    }
    public interface IScriptingContext
    {
        Guid StartReplace(IList<IEvaluation> items);
        void EndReplace(Guid id, IList<IEvaluation> items);
        event EventHandler<SubjectEventArgs<IDocument>> ScriptOpenFile;
        IScriptRecordManager ScriptRecordManager { get; }
        IScriptEnvironment ActiveEnvironment { get; }
        IScriptFileManager ScriptFileManager { get; }
        IScriptGroupManager ScriptGroupManager { get; }
        bool HasEnvironment { get; }
        void AddReplacement(string originalId, string newId);
        void AttachWorkbenchDocument(IDocument document);
        void DetachWorkbenchDocument(IDocument document);
        UICommands.UICommand UpdateParameterCommand { get; set; }
        bool RunToEnd(IDocument document);
    }
    public interface IScriptingContextImplementation { IScriptEnvironment ActiveEnvironment { get; } }
    public class ScriptingContext : IScriptingContext, IScriptingContextImplementation
    {
        readonly Dictionary<Guid, IList<IEvaluation>> replacing = new Dictionary<Guid, IList<IEvaluation>>();
        public IDictionary<string, string> Replacements { get; } = new Dictionary<string, string>();
        public IDocument WorkbenchDocument { get; private set; }
        public Guid StartReplace(IList<IEvaluation> items) { var id = Guid.NewGuid(); replacing[id] = items; return id; }
        public void EndReplace(Guid id, IList<IEvaluation> items)
        {
            IList<IEvaluation> old;
            if (!replacing.TryGetValue(id, out old)) return;
            replacing.Remove(id);
            foreach (var pair in old.Zip(items, (a, b) => new { a, b }).Where(x => x.a is DocNode && x.b is DocNode)) Replacements[((DocNode)pair.a).Id.ToString("N")] = ((DocNode)pair.b).Id.ToString("N");
        }
        public event EventHandler<SubjectEventArgs<IDocument>> ScriptOpenFile;
        public void RaiseScriptOpenFile(IDocument doc) { if (ScriptOpenFile != null) ScriptOpenFile(this, new SubjectEventArgs<IDocument>(doc)); }
        public IScriptRecordManager ScriptRecordManager { get; } = new ScriptRecordManager();
        public IScriptEnvironment ActiveEnvironment { get; } = new ScriptEnvironmentData();
        public IScriptFileManager ScriptFileManager { get; } = new ScriptFileManager();
        public IScriptGroupManager ScriptGroupManager { get; } = new ScriptGroupManager();
        public bool HasEnvironment { get { return true; } }
        public void AddReplacement(string originalId, string newId) { if (originalId != null && newId != null) Replacements[originalId] = newId; }
        public void AttachWorkbenchDocument(IDocument document) { WorkbenchDocument = document; }
        public void DetachWorkbenchDocument(IDocument document) { if (WorkbenchDocument == document) WorkbenchDocument = null; }
        public UICommands.UICommand UpdateParameterCommand { get; set; }
        public bool RunToEnd(IDocument document) { return document != null; }
    }

    public partial class InteractionWindow : IInteractionWindow, IHasRootContext
    {
        static readonly List<InteractionWindow> windows = new List<InteractionWindow>();
        InteractionWindow(DocumentNode doc) { Document = doc; RootContext = new DesignContext(doc.MainPart); }
        public static InteractionWindow ActiveWindow { get; private set; }
        public static IList<InteractionWindow> Windows { get { return windows; } }
        public static InteractionWindow Open(DocumentNode doc) { var w = new InteractionWindow(doc); windows.Add(w); ActiveWindow = w; return w; }
        public static void Close(InteractionWindow w) { windows.Remove(w); if (ActiveWindow == w) ActiveWindow = windows.LastOrDefault(); }
        public DocumentNode Document { get; }
        public IDesignContext RootContext { get; }
        public string MelmedexSystemName { get; set; }
    }

    public static class Sounds { public static bool SoundEnabled { get; set; } = true; }

    // the session runs commands: each one is a transaction; actions queued for 'command completed' run when it ends
    public class Session
    {
        readonly List<Action> whenCompleted = new List<Action>();
        int running;
        string current;
        public static Session Current { get; } = new Session();
        public static bool ShowDebugOptions { get; set; }
        public IScriptingContext ScriptingContext { get; } = new ScriptingContext();
        public bool UpdateFromUndoRedo { get; set; }
        public bool Interrupted { get; private set; }
        public event EventHandler<CommandCommittedEventArgs> CommandCompleted;
        public bool ExecuteCommand(string name, Task task)
        {
            StartCommand(name);
            bool ok = false;
            try { task(); ok = !Interrupted; }
            finally { EndCommand(ok); }
            return ok;
        }
        public bool ExecuteCommand(Commands.CommandBase command)
        {
            StartCommand(command.GetType().Name);
            bool ok = false;
            try { ok = command.Execute(); } finally { EndCommand(ok); }
            return ok;
        }
        public void WhenCommandCompleted(Action action) { if (running == 0) action(); else whenCompleted.Add(action); }
        public void StartCommand(string name) { if (running++ == 0) { current = name; Interrupted = false; } }
        public void EndCommand(bool commit)
        {
            if (running == 0 || --running > 0) return;
            if (commit) using (var t = new Transaction()) t.Commit();
            if (CommandCompleted != null) CommandCompleted(this, new CommandCommittedEventArgs(current, commit, commit));
            var actions = whenCompleted.ToList();
            whenCompleted.Clear();
            foreach (var a in actions) a();
        }
        public void Interrupt() { Interrupted = true; }
    }
}

namespace OblaLio.DocumentManipulations { public sealed class DocumentManipulationsNamespaceAnchor { } }
namespace OblaLio.DocumentTemplates { public sealed class DocumentTemplatesNamespaceAnchor { } }
namespace OblaLio.GeometryTools { public sealed class GeometryToolsNamespaceAnchor { } }
namespace OblaLio.Graphics { public sealed class GraphicsNamespaceAnchor { } }
namespace OblaLio.Libraries { public sealed class LibrariesNamespaceAnchor { } }
namespace OblaLio.Measurement { public sealed class MeasurementNamespaceAnchor { } }
namespace OblaLio.MelmedexModeling { public sealed class MelmedexModelingNamespaceAnchor { } }
namespace OblaLio.MelmedexModeling.Interfaces { public sealed class MelmedexModelingInterfacesNamespaceAnchor { } }
namespace OblaLio.ModelTopology { public sealed class ModelTopologyNamespaceAnchor { } }
namespace OblaLio.Playback { public sealed class PlaybackNamespaceAnchor { } }
namespace OblaLio.Recording { public sealed class RecordingNamespaceAnchor { } }
namespace OblaLio.Selection { public sealed class SelectionNamespaceAnchor { } }
namespace OblaLio.Set { public sealed class SetNamespaceAnchor { } }
namespace OblaLio.ToolExtension { public sealed class ToolExtensionNamespaceAnchor { } }
namespace OblaLio.Tools.TypeDerivation.Shims { public sealed class ShimsNamespaceAnchor { } }
namespace OblaLio.UICommands.Event { public sealed class UICommandsEventNamespaceAnchor { } }
namespace OblaLio.UICommands.Host { public sealed class UICommandsHostNamespaceAnchor { } }
namespace OblaLio.UserInterface.Ask { public sealed class UserInterfaceAskNamespaceAnchor { } }
namespace OblaLio.UserInterface.Checks { public sealed class UserInterfaceChecksNamespaceAnchor { } }
