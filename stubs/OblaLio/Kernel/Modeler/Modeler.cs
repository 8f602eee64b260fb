// Stand-in for the OblaLio host (kernel): the modeler's operation surface (IModeler, IModel), options, outcomes and trackers. Not the real product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaLio.Collections;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public enum ModelerImplementation { Parasolid, Acis }
    public enum ClampedEdgeType { None, Forward }
    public enum OffsetCurveGapType { None, Round, Extended }
    public enum RenderingMode { WIREFRAME, HIDDENLINE }
    [Flags] public enum RenderingModeQualityFlags { NONE = 0, EXACT = 1 }
    [Flags] public enum WireVisibility { Hidden = 0x1, Visible = 0x100 }
    public enum ModelerCheckLevel { LowestQualityConsistentGeometry, HighestQualityGeometricallySmallRisk, HighestQualityGeometricallyInaccurate }
    public enum CheckMessageType { Unknown = 0, Information = 1, Warning = 2, Error = 3 }
    public enum CheckMessageID
    {
        Unknown = 0, None = 1, NoError = 2, ErrorBodyTopology = 3, ErrorFaceTopology = 4, ErrorFaceLoop = 5, ErrorFaceGeometry = 6, ErrorFaceEdgeGeometry = 7,
        ErrorEdgeGeometry = 8, ErrorEdgeNonmanifold = 9, ErrorEdgeTopology = 10, ErrorVertex = 11, ErrorVertexNonmanifold = 12, ErrorMeshSelfIntersects = 13,
        WarningMultipleShells = 14, ErrorMeshIsOpen = 15, ErrorMeshIsNonManifold = 16, UnknowFaceError = 17, UnknownEdgeError = 18, InternalError = 19,
        ErrorFaceDisplay = 20, InfoSliverFace = 21, InfoSliverEdge = 22, ErrorFaceIntersection = 23, ErrorFaceSelfIntersectingTopology = 24, ErrorEdgeOffInexact = 25,
        ErrorEdgeSelfIntersectingTopology = 26, ErrorMeshInconsistentOrientation = 27, WarningGeometryNonG1 = 28, WarningGeometrySelfIntersects = 29,
        WarningLoopIsNotClosedProperly = 30, WarningCurveIsNotClosedProperly = 31, WarningSurfaceIsNotClosedProperly = 32, WarningMeshHasFoldovers = 33,
        ErrorMesh = 34, ErrorNoGeometry = 35, VertexOverlap = 36
    }
    public enum BooleanFailure
    {
        NoFailure, Failure, OpposedSheets, SolidHasVoid, PartialCoincidence, TSheet, NonManifold, NonManifoldTarget, NonManifoldTool, ImprintingFailed,
        IntersectFailed, InvalidFace, InsideOut, SameToolAndTarget, MissingGeom, DuplicateTools, InvalidTarget, InvalidTool, ResultNotSolid, TargetConsumed
    }
    public enum SweepError { NoFailure, Failure, SelfIntersect, ProfileNotPlanar }

    public interface ITracker { }
    public interface IFaceInfo { }
    public interface IForeignBody { IList<KeyValuePair<string, ISolidBody>> Patches { get; } }
    public interface IBodyIntersectionResult { ITrimmedCurve Intersection { get; } ITopology TargetContributor { get; } ITopology ToolContributor { get; } }

    // trackers record which bodies an operation touched
    public class Tracker : ITracker, IDisposable
    {
        public readonly List<object> Touched = new List<object>();
        public bool IsOpen { get; private set; } = true;
        public void Dispose() { IsOpen = false; }
    }
    public class BodyTracker : Tracker { public BodyTracker(INominalBody main, ICollection<INominalBody> others, object c) { Touched.Add(main); Touched.AddRange(others); } }
    public class BodyModificationAndCreationTracker : Tracker { public BodyModificationAndCreationTracker(INominalBody body) { Touched.Add(body); } }
    public class BodyReplacementModificationAndCreationTracker : Tracker { public BodyReplacementModificationAndCreationTracker(INominalBody body) { Touched.Add(body); } }
    public class EdgeModificationTracker : Tracker { }
    public class LoftTracker : Tracker { public IList<IFace> EndFaces { get; } = new List<IFace>(); }
    public class TrackerBlock : IDisposable
    {
        public TrackerBlock(ITracker tracker) { Tracker = tracker; }
        public ITracker Tracker { get; private set; }
        public void Dispose() { Tracker = null; }
    }
    public class BufferedTrackerBlock : TrackerBlock { public BufferedTrackerBlock(ITracker tracker) : base(tracker) { } }
    public class MergeAttributeModifier<T> : IDisposable
    {
        public MergeAttributeModifier(IEnumerable<T> items) { Items = items.ToList(); }
        public IList<T> Items { get; }
        public void Dispose() { }
    }

    public class FailureInfo
    {
        public FailureInfo(ICollection<ITopology> entities, ICollection<Point3D> points, string notes) { Entities = entities; ProblemPoints = points; Notes = notes; }
        public ICollection<ITopology> Entities { get; }
        public ICollection<Point3D> ProblemPoints { get; }
        public string Notes { get; }
    }
    public class SweepFailureInfo : FailureInfo
    {
        public SweepFailureInfo(SweepError code, ICollection<ITopology> entities, ICollection<Point3D> points, string notes) : base(entities, points, notes) { ErrorCode = code; }
        public SweepError ErrorCode { get; }
    }
    public class SweepOutcome
    {
        public SweepOutcome(ISolidBody body, SweepFailureInfo info, bool warnings) { SweptBody = body; FailInfo = info; HasWarnings = warnings; }
        public FailureInfo FailInfo { get; }
        public bool HasWarnings { get; }
        public ISolidBody SweptBody { get; }
    }
    public class SweepOptions
    {
        public bool Merge { get; set; }
        public double PathTolerance { get; set; }
        public double FitTolerance { get; set; }
        public int GaussFactor { get; set; }
        public bool SolidResult { get; set; }
        public bool RepairSelfIntersections { get; set; }
        public bool SweepNormalTrajectory { get; set; }
    }
    public class BooleanFailureInfo
    {
        public BooleanFailureInfo(BooleanFailure type, ICollection<ITopology> target, ICollection<ITopology> tool, ICollection<Point3D> points, string notes = null)
        { ErrorType = type; TargetEntities = target; ToolEntities = tool; ProblemPoints = points; Notes = notes; }
        public string Notes { get; }
        public BooleanFailure ErrorType { get; }
        public ICollection<ITopology> TargetEntities { get; }
        public ICollection<ITopology> ToolEntities { get; }
        public ICollection<Point3D> ProblemPoints { get; }
    }
    public class OffsetErrorInfo
    {
        public enum ErrorType { NoError, CannotOffset, GeneralError }
        public OffsetErrorInfo(ErrorType error, string message, ICollection<ITopology> entities, ICollection<Point3D> points) { Error = error; Message = message; ProblemEntities = entities; HintPoints = points; }
        public ErrorType Error { get; }
        public string Message { get; }
        public ICollection<Point3D> HintPoints { get; }
        public ICollection<ITopology> ProblemEntities { get; }
    }
    public class ThickenErrorInfo
    {
        public enum ErrorType { NoError, ThickenFailed, BadThickness, NoSheet, SmallTolerance, NoThickness, BadSense, CannotOffset }
        public ThickenErrorInfo(ErrorType error, string message, ICollection<ITopology> entities, ICollection<Point3D> points) { Error = error; Message = message; ProblemEntities = entities; HintPoints = points; }
        public ErrorType Error { get; }
        public string Message { get; }
        public ICollection<Point3D> HintPoints { get; }
        public ICollection<ITopology> ProblemEntities { get; }
    }
    public class ThickenOptions { public bool BothSides { get; set; } public double Tolerance { get; set; } }
    public class KnitOptions
    {
        public double Tolerance { get; set; } = Accuracy.LengthAccuracy;
        public bool AllowEdgeSplit { get; set; }
        public bool AllowNonManifold { get; set; }
        public bool TightenTolerances { get; set; }
    }
    public class MergeBodiesOptions { public bool Merge { get; set; } public double Tolerance { get; set; } }
    public class SheetExtendOptions { }
    public struct ImprintOptionsStruct
    {
        public ImprintOptionsStruct(bool allFaces, bool b, bool c, bool wrapCurves, bool extendCurves, int n) { AllFaces = allFaces; WrapCurves = wrapCurves; ExtendCurves = extendCurves; }
        public bool AllFaces { get; }
        public bool WrapCurves { get; }
        public bool ExtendCurves { get; }
    }
    public class ModelerFileSaveOptions
    {
        public ModelerFileSaveOptions(bool binary) : this(binary, 25, 1, 0) { }
        public ModelerFileSaveOptions(bool binary, int major, int minor, int point) { Binary = binary; Version = new Version(major, minor, point); }
        public bool Binary { get; }
        public Version Version { get; }
    }
    public class ForeignBodyImporterOptions
    {
        public Dictionary<string, IFace> FaceTable { get; set; }
        public Dictionary<string, IEdge> EdgeTable { get; set; }
    }
    public class BodyWithTransformation
    {
        public BodyWithTransformation(ISolidBody body, Matrix transform) { Body = body; Transform = transform; }
        public ISolidBody Body { get; }
        public Matrix Transform { get; }
        public WireRendering WireRendering { get; internal set; }
    }
    public class WireRendering
    {
        public WireRendering(ICollection<ExtendedWireRendering> renderings) { ExtendedWireRenderings = renderings; }
        public ICollection<ExtendedWireRendering> ExtendedWireRenderings { get; }
    }
    public class ExtendedWireRendering
    {
        public ExtendedWireRendering(ITopology topology, WireVisibility visibility, Interval interval, ITrimmedCurve segment, Point3D[] polyline)
        { Topology = topology; Visibility = visibility; Interval = interval; Segment = segment; Polyline = polyline; }
        public ITopology Topology { get; }
        public WireVisibility Visibility { get; }
        public Interval Interval { get; }
        public ITrimmedCurve Segment { get; }
        public Point3D[] Polyline { get; }
    }
    public class FaceEvaluation
    {
        public FaceEvaluation(IFace face, ParamUV uv, Point3D? point, Direction normal, ITopology secondary) { Face = face; PointUV = uv; Point = point; Normal = normal; SecondaryTopology = secondary; }
        public IFace Face { get; }
        public ParamUV PointUV { get; }
        public Point3D? Point { get; }
        public Direction Normal { get; }
        public ITopology SecondaryTopology { get; }
    }
    public class RayPickOptions { public double MaxDistance { get; set; } public Direction? Direction { get; set; } }
    public class RayFireResult
    {
        public RayFireResult(IEnumerable<FaceEvaluation> results) { Results = results.ToList(); }
        public IEnumerable<FaceEvaluation> Results { get; }
    }

    public class LoftSectionLoop
    {
        readonly List<ITrimmedCurve> curves = new List<ITrimmedCurve>();
        public LoftSectionLoop(object owner, ITrimmedCurve curve) { curves.Add(curve); }
        public LoftSectionLoop(object owner, ILoop loop)
        {
            foreach (ModelerFin fin in loop.Fins) curves.Add(fin.IsReversed ? Construction.Reversed(fin.EdgeObject.Geometry) : fin.EdgeObject.Geometry);
        }
        // a curve continues the loop when it meets its current end (it is turned around if needed)
        public bool AddContinuationCurve(ITrimmedCurve curve, object tracker)
        {
            Point3D end = curves.Last().EndPoint;
            if (curves.Count == 1 && !curve.StartPoint.IsInVicinity(end, 1e-6) && !curve.EndPoint.IsInVicinity(end, 1e-6))
            {
                Point3D start = curves[0].StartPoint;
                if (curve.StartPoint.IsInVicinity(start, 1e-6) || curve.EndPoint.IsInVicinity(start, 1e-6)) { curves[0] = Construction.Reversed(curves[0]); end = curves[0].EndPoint; }
            }
            if (curve.StartPoint.IsInVicinity(end, 1e-6)) curves.Add(curve);
            else if (curve.EndPoint.IsInVicinity(end, 1e-6)) curves.Add(Construction.Reversed(curve));
            else return false;
            return true;
        }
        public IList<ITrimmedCurve> Curves { get { return curves; } }
        public List<IFace> NonTangents { get; } = new List<IFace>();
        public double Magnitude { get; set; } = 1;
        public ClampedEdgeType ClampedEdge { get; set; }
    }

    public class NewLoftSection
    {
        public NewLoftSection(ICollection<LoftSectionLoop> loops) { Loops = loops.ToList(); }
        public IList<LoftSectionLoop> Loops { get; }
        public IList<IFace> TangentFaces { get; } = new List<IFace>();
        public bool IsEndSection { get; private set; }
        public void AddTangentFaces(IEnumerable<IFace> faces, bool isEnd) { foreach (var f in faces) TangentFaces.Add(f); IsEndSection = isEnd; }
    }

    public class UILoftOptions
    {
        public bool Periodic { get; set; }
        public bool RuledSegments { get; set; }
        public bool TightSurfaceTolerance { get; set; }
        public bool DoCheck { get; set; } = true;
        public bool LocalGuide { get; set; }
    }

    public class UILoftOp
    {
        readonly IList<NewLoftSection> sections;
        readonly UILoftOptions options;
        public UILoftOp(IList<NewLoftSection> sections, UILoftOptions options) { this.sections = sections; this.options = options; }
        public LoftTracker StartTracker { get; set; }
        public LoftTracker EndTracker { get; set; }
        public IList<CompositeCurve> Guides { get; } = new List<CompositeCurve>();
        public enum OutcomeType { Success, Failure, BadGuide }
        public class Result
        {
            public Result(OutcomeType outcome, IEnumerable<ISolidBody> bodies) { Outcome = outcome; Bodies = bodies; }
            public OutcomeType Outcome { get; }
            public IEnumerable<ISolidBody> Bodies { get; }
        }
        // plain: the guides are kept with the operation; the ruled loft passes through the sections only
        public void AddGuideCurves(IList<CompositeCurve> guides, bool b) { foreach (var g in guides) Guides.Add(g); }
        public Result Execute()
        {
            if (sections.Count < 2 || sections.Any(s => s.Loops.Count == 0 || s.Loops[0].Curves.Count == 0)) return new Result(OutcomeType.Failure, new ISolidBody[0]);
            var body = Construction.Loft(sections.Select(s => s.Loops[0].Curves.ToList()).ToList(), options.Periodic);
            if (StartTracker != null) StartTracker.Touched.Add(body);
            if (EndTracker != null) EndTracker.Touched.Add(body);
            return new Result(OutcomeType.Success, new ISolidBody[] { body });
        }
    }

    public static class SmoothCompositeCurveHelper
    {
        // chains the curves and breaks the chains where the tangent turns by more than the threshold
        public static IEnumerable<CompositeCurve> Create(ICollection<ITrimmedCurve> curves, double distResSquared, double angularThreshold)
        {
            var open = new List<List<KeyValuePair<ITrimmedCurve, bool>>>();
            var chains = Construction.Chain(curves, Math.Sqrt(distResSquared), open).Concat(open);
            foreach (var chain in chains)
            {
                var piece = new List<ITrimmedCurve>();
                foreach (var kv in chain)
                {
                    var c = kv.Value ? Construction.Reversed(kv.Key) : kv.Key;
                    if (piece.Count > 0)
                    {
                        Vector t0 = RuledSurface.At(piece.Last(), 1) - RuledSurface.At(piece.Last(), 0.999), t1 = RuledSurface.At(c, 0.001) - RuledSurface.At(c, 0);
                        double angle = Math.Acos(Math.Max(-1, Math.Min(1, Vector.Dot(t0.Direction.UnitVector, t1.Direction.UnitVector))));
                        if (angle > angularThreshold) { yield return new CompositeCurve(piece); piece = new List<ITrimmedCurve>(); }
                    }
                    piece.Add(c);
                }
                if (piece.Count > 0) yield return new CompositeCurve(piece);
            }
        }
    }

    public static class ModelerSubdivideSketchHelper
    {
        public static ISolidBody CreateModelerLayoutSurface(IPlane plane, Box box, List<ITrimmedCurve> curves, object a, bool b,
            out IMultiValueDictionary<ITrimmedCurve, IEdge> ignoredRelationships, out IDictionary<ITrimmedCurve, IntervalSet> addedRelationships)
        {
            var records = new MultiValueDictionary<ITrimmedCurve, IEdge>();
            var added = new Dictionary<ITrimmedCurve, IntervalSet>();
            var body = Construction.Regions(plane, curves, (c, e) => { records.Add(c, e); added[c] = new IntervalSet(new[] { c.Interval }); });
            ignoredRelationships = records;
            addedRelationships = added;
            return body;
        }
    }

    public static class StrideTranslator
    {
        // lightweight (stride) bodies are converted to full bodies by copying them
        public static ICollection<ISolidBody> ConvertFromFullStride(List<ISolidBody> bodies, out IDictionary<ISolidBody, ISolidBody> bodyMap, out IDictionary<IFace, IFace> faceMap, out IDictionary<IEdge, IEdge> edgeMap)
        {
            bodyMap = new Dictionary<ISolidBody, ISolidBody>();
            faceMap = new Dictionary<IFace, IFace>();
            edgeMap = new Dictionary<IEdge, IEdge>();
            var result = new List<ISolidBody>();
            foreach (ModelerBody b in bodies.OfType<ModelerBody>())
            {
                var copy = b.CopyFaces(b.FaceList, faceMap, edgeMap, true);
                bodyMap[b] = copy;
                result.Add(copy);
            }
            return result;
        }
    }

    public class LightweightModeler
    {
        // plain: converting to a hybrid (lightweight) body marks the body and its design body lightweight; the shape stays the same
        public void CreateHybridBody(ISolidBody body, ITracker tracker)
        {
            ((ModelerBody)body).History.Add("CreateHybridBody");
            var owner = ((ModelerBody)body).Owner as DocumentModel.NominalBodyNode;
            if (owner != null) owner.IsLightweight = true;
            var t = tracker as Tracker;
            if (t != null) t.Touched.Add(body);
        }
        // plain: records the multi-body boolean on every body (see stubs/README.md)
        public void HybridMultiBodyBoolean(Dictionary<ISolidBody, bool> bodies, Point3D seedPoint, ITracker tracker)
        {
            foreach (var kv in bodies) ((ModelerBody)kv.Key).History.Add(string.Format("HybridMultiBodyBoolean keep={0} seed={1}", kv.Value, seedPoint));
        }
    }

    public interface IModel
    {
        ISolidBody CreateCurve(ITrimmedCurve curve);
        ISolidBody CreateSheet(IPlane plane, BoxUV region);
        ISolidBody ImportBody(IForeignBody foreignBody, object b, ForeignBodyImporterOptions options);
        ISolidBody ExtrudeSketch(ICollection<ITrimmedCurve> path, ICollection<ITrimmedCurve> profile, ITracker tracker, bool a, bool b);
        ISolidBody ExtrudeSketch(ICollection<ITrimmedCurve> path, ISolidBody section, ITracker tracker, bool a, double tol, bool b);
        SweepOutcome ExtrudeSketch(ICollection<ITrimmedCurve> path, ICollection<ITrimmedCurve> profile, ITracker tracker, SweepOptions options, ICollection<ITrimmedCurve> guides);
        bool SaveBody(string path, ICollection<ISolidBody> bodies, ModelerFileSaveOptions options);
    }

    public interface IModeler
    {
        IModel CreateModel();
        void SignalAbort();
        bool CreatePlanarBody(ICollection<ParamUV> outerLoop, ICollection<ICollection<ParamUV>> innerLoops, out ISolidBody body, out ICollection<int> badLoops, ITracker tracker);
        ISolidBody CreatePatchSheet(ISurface surface, double u0, double u1, double v0, double v1);
        bool ImprintCurvesOnFace(IFace face, List<ITrimmedCurve> curves, ref IMultiValueDictionary<ITrimmedCurve, IEdge> records, ITracker tracker);
        void CreateWire(RenderingMode mode, RenderingModeQualityFlags flags, Matrix viewProjection, bool a, bool b, bool c, object d, BodyWithTransformation[] bodies, out RenderingModeQualityFlags outFlags);
        bool GetBodyNormal(ISolidBody body, Point3D point, out Direction normal);
        void FindCurveParamsAtLengths(ICurve curve, double startParam, ICollection<double> lengths, out ICollection<Pair<bool, double>> parameters);
        IEnumerable<ITrimmedCurve> ProjectTrimmedCurveToSurface(ITrimmedCurve curve, ISurface surface);
        void FindMiniumRadiusOfCurvature(IFace face, FastIndexList<Pair<double, SurfaceEvaluation>> results, bool searchInAllSurfaceDomain);
        IEnumerable<IEnumerable<FaceEvaluation>> FindFaceSampleGrid(IFace face, int nU, int nV, double snapTol);
        void RepairBodyVerticesInXYPlane(ISolidBody body, Matrix transform, double cutoffTol);
        ICollection<ITrimmedCurve> OffsetLoops(ICollection<IEdge> edges, double distance, OffsetCurveGapType gapType, IFace face);
        IEnumerable<RayFireResult> RayPickFaces(ISolidBody body, ICollection<IFace> faces, ICollection<Point3D> points, RayPickOptions options);
        void KnitBodies(ICollection<ISolidBody> bodies, KnitOptions options, out ICollection<ISolidBody> results, ITracker tracker);
        void KnitBodies(List<Pair<IEdge, IEdge>> edgePairs, KnitOptions options, out ICollection<ISolidBody> results);
        bool ThickenSheetBody(ISolidBody body, double distance, ThickenOptions options, out ThickenErrorInfo errorInfo);
        bool OffsetLaminarEdges(ISolidBody body, ICollection<IEdge> edges, double distance, ITracker tracker);
        BooleanFailureInfo Boolean(ISolidBody target, ICollection<ISolidBody> tools, string operation);
    }

    public static class ModelerEnvironment { public static ModelerImplementation Current { get; set; } = ModelerImplementation.Parasolid; }

    public static class ModelerEvents
    {
        public static event EventHandler ModelerInterrupting;
        public static event EventHandler ModelerInterrupted;
        internal static void RaiseInterrupt(object sender)
        {
            if (ModelerInterrupting != null) ModelerInterrupting(sender, EventArgs.Empty);
            if (ModelerInterrupted != null) ModelerInterrupted(sender, EventArgs.Empty);
        }
    }

    public static class DefaultModeler
    {
        static readonly MixedModeler modeler = new MixedModeler(), mesh = new MixedModeler();
        public static IModeler Modeler { get { return modeler; } }
        public static IModeler MeshModeler { get { return mesh; } }
        public static bool IsAcis { get { return ModelerEnvironment.Current == ModelerImplementation.Acis; } }
    }
}
