// Stand-in for the OblaLio host (public API): the public facade of 002's MelmedexMethodsStatic (mesh, lightweight, scripting, units, documents, ray firing, events). Not the real product.
using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Unsupported.Internal;
using Body = OblaLio.Api.V251.Modeler.Body;
using Edge = OblaLio.Api.V251.Modeler.Edge;
using Face = OblaLio.Api.V251.Modeler.Face;
using Topology = OblaLio.Api.V251.Modeler.Topology;
using ITrimmedCurve = OblaLio.Api.V251.Geometry.ITrimmedCurve;
using Point = OblaLio.Api.V251.Geometry.Point;
using PointUV = OblaLio.Api.V251.Geometry.PointUV;
using Direction = OblaLio.Api.V251.Geometry.Direction;
using Line = OblaLio.Api.V251.Geometry.Line;
using Matrix = OblaLio.Api.V251.Geometry.Matrix;
using Plane = OblaLio.Api.V251.Geometry.Plane;

namespace OblaLio.Api.V251.Unsupported
{
    public class MelmedexMethods
    {
        static MelmedexMethodsStatic factory;
        static MelmedexMethodsStatic Static { get { return factory ?? (factory = SingleCall.Create<MelmedexMethodsStatic>()); } }

        // bodies and meshes
        public static IList<IDesignBody> WarpBodyByMeshNew(IDesignBody originalCAD, IDesignMesh originalMesh, out IDictionary<Face, Face> faceMap, bool negateDeformation = false, double fitTol = -1)
        { return Static.WarpBodyByMeshNew(originalCAD, originalMesh, out faceMap, negateDeformation, fitTol); }
        public static IList<IDesignBody> WarpBodyByMeshNew(IDesignBody originalCAD, IDesignMesh originalMesh, IDesignMesh deformedMesh, out IDictionary<Face, Face> faceMap, bool negateDeformation = false, double fitTol = -1)
        { return Static.WarpBodyByMeshNew(originalCAD, originalMesh, deformedMesh, out faceMap, negateDeformation, fitTol); }
        public static string GetPName(Topology body) { return Static.GetPName(body); }
        public static bool IsBodyContained(DesignBody desBodyA, DesignBody desBodyB) { return Static.IsBodyContained(desBodyA, desBodyB); }
        public static bool IsBodyContained(IDesignBody desBodyA, IDesignBody desBodyB) { return Static.IsBodyContained(desBodyA, desBodyB); }
        public static void RepairBodyVerticesInXYPlane(DesignBody desBody, Matrix transform, double cutoffTol) { Static.RepairBodyVerticesInXYPlane(desBody, transform, cutoffTol); }
        public static bool SplitOpenBodies(Body targetBody, ICollection<Body> toolBodies, ICollection<Plane> toolPlanes, bool extendIntersections) { return Static.SplitOpenBodies(targetBody, toolBodies, toolPlanes, extendIntersections); }

        // meshing-suppress attributes
        public static bool SetMeshingSuppressAttribute(DesignEdge desEdge) { return Static.SetMeshingSuppressAttribute(desEdge); }
        public static bool GetMeshingSuppressAttribute(DesignEdge desEdge) { return Static.GetMeshingSuppressAttribute(desEdge); }
        public static bool SetMeshingSuppressAttribute(CurvePoint vertexPoint) { return Static.SetMeshingSuppressAttribute(vertexPoint); }
        public static bool GetMeshingSuppressAttribute(CurvePoint vertexPoint) { return Static.GetMeshingSuppressAttribute(vertexPoint); }
        public static IList<IDocObject> GetMeshingSuppressAttributedEntities(DocObject parentObject, bool b) { return Static.GetMeshingSuppressAttributedEntities(parentObject, b); }
        public static bool UnSetMeshingSuppressAttribute(DocObject parentObject, bool allChildren) { return Static.UnSetMeshingSuppressAttribute(parentObject, allChildren); }
        public static bool UnSetMeshingSuppressAttribute(DesignBody body) { return Static.UnSetMeshingSuppressAttribute(body); }
        public static bool UnSetMeshingSuppressAttribute(DesignEdge desEdge) { return Static.UnSetMeshingSuppressAttribute(desEdge); }
        public static bool UnSetMeshingSuppressAttribute(CurvePoint vertexPoint) { return Static.UnSetMeshingSuppressAttribute(vertexPoint); }

        // lightweight and hybrid bodies
        public static bool IsBodyLightweight(IDesignBody body) { return Static.IsBodyLightweight(body); }
        public static bool ConvertToHybrid(IDesignBody body) { return Static.ConvertToHybrid(body); }
        public static bool HybridMultiBodyBoolean(Dictionary<IDesignBody, bool> bodies, Point seedPoint) { return Static.HybridMultiBodyBoolean(bodies, seedPoint); }
        public static bool ToggleHeavyweight(IDesignBody body) { return Static.ToggleHeavyweight(body); }
        public static ICollection<Body> ToggleHeavyweight(Body body) { return Static.ToggleHeavyweight(body); }

        // session, scripting and groups
        public static bool IsScriptRunning() { return Static.IsScriptRunning(); }
        public static Guid StartReplace(IList<IDocObject> items) { return Static.StartReplace(items); }
        public static void EndReplace(Guid id, IList<IDocObject> items) { Static.EndReplace(id, items); }
        public static void AddReplacement<T>(Document document, Moniker<T> original, Moniker<T> replacement) where T : class, IDocObject { Static.AddReplacement(document, original, replacement); }
        public static bool TryGetInvariantCommandName(string commandName, out string invariantCommandName) { return Static.TryGetInvariantCommandName(commandName, out invariantCommandName); }
        public static void StartScriptRecord(bool withMetaData) { Static.StartScriptRecord(withMetaData); }
        public static void EndScriptRecord() { Static.EndScriptRecord(); }
        public static void RecordScript(string script, string comment) { Static.RecordScript(script, comment); }
        public static void RunAfterCommand(Action action) { Static.RunAfterCommand(action); }
        public static void RegisterCustomObjectPostUpdate(CustomWrapper wrapper) { Static.RegisterCustomObjectPostUpdate(wrapper); }
        public static bool IsCustomObjectPostUpdating(ICustomWrapperPostUpdate wrapper) { return Static.IsCustomObjectPostUpdating(wrapper); }
        public static bool IsProgressTrackerEnabled { get { return Static.IsProgressTrackerEnabled; } }
        public static AddIn GetAddInInstance(string typeName) { return Static.GetAddInInstance(typeName); }
        public static bool TryConvertAPI<T>(object obj, out T value) { return Static.TryConvertAPI(obj, out value); }

        // new-document units and render quality
        public static MetricUnits GetNewDocumentMetricUnits() { return Static.GetNewDocumentMetricUnits(); }
        public static void SetNewDocumentMetricUnits(Units sourceUnits, MetricUnits metricUnits) { Static.SetNewDocumentMetricUnits(sourceUnits, metricUnits); }
        public static ImperialUnits GetNewDocumentImperialUnits() { return Static.GetNewDocumentImperialUnits(); }
        public static void SetNewDocumentImperialUnits(Units sourceUnits, ImperialUnits imperialUnits) { Static.SetNewDocumentImperialUnits(sourceUnits, imperialUnits); }
        public static UnitsSystemType GetNewDocumentUnitsSystem() { return Static.GetNewDocumentUnitsSystem(); }
        public static void SetNewDocumentUnitsSystem(Units sourceUnits, UnitsSystemType unitsSystem) { Static.SetNewDocumentUnitsSystem(sourceUnits, unitsSystem); }
        public static RenderQuality RenderQuality { get { return Static.RenderQuality; } }
        public static RenderQuality GetRenderQuality(DesignBody desBody) { return Static.GetRenderQuality(desBody); }
        public static void SetRenderQuality(DesignBody desBody, RenderQuality renderQuality) { Static.SetRenderQuality(desBody, renderQuality); }

        // documents and files
        public static bool DoesFileRequiresPartManagerImportDueToSpecialChars(string path) { return Static.DoesFileRequiresPartManagerImportDueToSpecialChars(path); }
        public static TotalUpdateState GetTotalUpdateState(IDocObject docObject) { return Static.GetTotalUpdateState(docObject); }
        public static IPart AssociativeImport(IPart part, string fileName, bool ignoreUnmodified, ref byte[] table, IList<IDocObject> forceId, out IList<IDocObject> heuristicResolve)
        { return Static.AssociativeImport(part, fileName, ignoreUnmodified, ref table, forceId, out heuristicResolve); }
        public static IPart AssociativeImport(IPart part, string fileName, ref byte[] table, IList<IDocObject> forceId, out IList<IDocObject> heuristicResolve)
        { return Static.AssociativeImport(part, fileName, ref table, forceId, out heuristicResolve); }
        public static Guid GetDocumentId(Document doc) { return Static.GetDocumentId(doc); }
        public static int GetDocumentRuntimeId(Document doc) { return Static.GetDocumentRuntimeId(doc); }
        public static Document GetDocument(Guid id) { return Static.GetDocument(id); }
        public static Document GetDocument(int runtimeId) { return Static.GetDocument(runtimeId); }
        public static ICollection<Document> GetAllDocuments() { return Static.GetAllDocuments(); }
        public static void AttachWorkbenchToDocument(Document doc) { Static.AttachWorkbenchToDocument(doc); }
        public static void DeAttachWorkbenchToDocument(Document doc) { Static.DeAttachWorkbenchToDocument(doc); }
        public static void InsertDocument(string filePath, string configFilePath) { Static.InsertDocument(filePath, configFilePath); }
        public static void OpenDocument(string filePath, string configFilePath) { Static.OpenDocument(filePath, configFilePath); }
        public static void ExportDocument(string filePath, string configFilePath) { Static.ExportDocument(filePath, configFilePath); }

        // sheets and curves
        public static Body CreatePatchSheet(ICollection<ITrimmedCurve> curves) { return Static.CreatePatchSheet(curves); }
        public static Body CreatePatchSheet(ICollection<ITrimmedCurve> curves, double tol) { return Static.CreatePatchSheet(curves, tol); }
        public static ICollection<ITrimmedCurve> OffsetLoops(ICollection<Edge> edges, double distance, Face face) { return Static.OffsetLoops(edges, distance, face); }
        public static ICollection<ITrimmedCurve> CopyEdge(Face face, ICollection<Edge> edges, double distance) { return Static.CopyEdge(face, edges, distance); }

        // ray firing
        public static IList<KeyValuePair<Topology, Point>> RayFire(Body body, Line ray, double maxDistance) { return Static.RayFire(body, ray, maxDistance); }
        public static IList<KeyValuePair<Topology, Point>> RayFire(Body body, ICollection<Face> faces, Line ray, double maxDistance) { return Static.RayFire(body, faces, ray, maxDistance); }
        public static IList<Tuple<Topology, Point, PointUV?>> RayFireUV(Body body, ICollection<Face> faces, Line ray, double maxDistance) { return Static.RayFireUV(body, faces, ray, maxDistance); }
        public static IList<IList<KeyValuePair<Topology, Point>>> RayFireOrdered(Body body, ICollection<Face> faces, Direction direction, double rayRadius, ICollection<Point> points, double maxDistance, bool tightTolerance)
        { return Static.RayFireOrdered(body, faces, direction, rayRadius, points, maxDistance, tightTolerance); }
        public static IList<IList<Tuple<Topology, Point, PointUV?>>> RayFireOrderedUV(Body body, ICollection<Face> faces, Direction direction, double rayRadius, ICollection<Point> points, double maxDistance, bool tightTolerance)
        { return Static.RayFireOrderedUV(body, faces, direction, rayRadius, points, maxDistance, tightTolerance); }
        public static IList<FaceEvaluation> RayFireFaces(Body body, IList<Face> faces, Point point, RayFireOptions options) { return Static.RayFireFaces(body, faces, point, options); }
        public static IList<IList<FaceEvaluation>> RayFireFaces(Body body, IList<Face> faces, IList<Point> points, RayFireOptions options) { return Static.RayFireFaces(body, faces, points, options); }

        // events
        public static event EventHandler<SubjectEventArgs<Document>> ScriptFileOpened
        {
            add { Static.Add_ScriptFileOpened(new EventHandlerShim<SubjectEventArgs<Document>>(value)); }
            remove { Static.Remove_ScriptFileOpened(new EventHandlerShim<SubjectEventArgs<Document>>(value)); }
        }
        public static event EventHandler<SelectedGroupChangedEventArgs> SelectedGroupChanged
        {
            add { Static.Add_SelectedGroupChanged(new EventHandlerShim<SelectedGroupChangedEventArgs>(value)); }
            remove { Static.Remove_SelectedGroupChanged(new EventHandlerShim<SelectedGroupChangedEventArgs>(value)); }
        }
        public static event EventHandler<ScriptGeneratedEventArgs> ScriptGenerated
        {
            add { Static.Add_ScriptGenerated(new EventHandlerShim<ScriptGeneratedEventArgs>(value)); }
            remove { Static.Remove_ScriptGenerated(new EventHandlerShim<ScriptGeneratedEventArgs>(value)); }
        }
        public static event EventHandler<SubjectEventArgs<ICollection<IDocObject>>> ObjectsDeleted
        {
            add { Static.Add_ObjectsDeleted(new EventHandlerShim<SubjectEventArgs<ICollection<IDocObject>>>(value)); }
            remove { Static.Remove_ObjectsDeleted(new EventHandlerShim<SubjectEventArgs<ICollection<IDocObject>>>(value)); }
        }
        // a handler returns true to cancel the deletion
        public static event Func<object, SubjectEventArgs<ICollection<IDocObject>>, bool> ObjectsDeleting
        {
            add { Static.Add_ObjectsDeleting(new CancelHandlerShim<SubjectEventArgs<ICollection<IDocObject>>>(value)); }
            remove { Static.Remove_ObjectsDeleting(new CancelHandlerShim<SubjectEventArgs<ICollection<IDocObject>>>(value)); }
        }
        public static event EventHandler<FeatureTrackCommandCompleteEventArgs> FeatureTrackCommandComplete
        {
            add { Static.Add_FeatureTrackCommandComplete(new EventHandlerShim<FeatureTrackCommandCompleteEventArgs>(value)); }
            remove { Static.Remove_FeatureTrackCommandComplete(new EventHandlerShim<FeatureTrackCommandCompleteEventArgs>(value)); }
        }
        public static event EventHandler<FeatureTrackMessageEventArgs> FeatureTrackMessage
        {
            add { Static.Add_FeatureTrackMessage(new EventHandlerShim<FeatureTrackMessageEventArgs>(value)); }
            remove { Static.Remove_FeatureTrackMessage(new EventHandlerShim<FeatureTrackMessageEventArgs>(value)); }
        }
    }
}
