// Stand-in for the OblaLio host (kernel): root namespace (document-model interfaces, transactions, helpers, options). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.DocumentModel;
using OblaLio.Geometry;

namespace OblaLio
{
    public delegate void Task();

    public enum UpdateState { UpToDate }
    public enum FillStyle { Default, Opaque, Transparent, Metal }
    public enum FinishStyle { Empty, Matte, LowGloss, MediumGloss, HighGloss }
    public enum RenderingStyle { Empty, Plastic, Metallic, Sketch, Hatch }
    public enum ModificationLockType { None, Locked, On, Off }

    public interface IEvaluation
    {
        UpdateState UpdateState { get; }
        ICollection<T> GetChildren<T>();
    }
    public interface IHasModificationLock { ModificationLockType ModificationLock { get; set; } }
    public interface IHasLayer { }
    public interface IHasVisualOverride { }
    public interface IBoundedGeometric { }
    public interface IColorMaterial { System.Drawing.Color Color { get; } }
    public interface IMaterial { string Name { get; } double Density { get; } }
    public interface IMoniker { IEvaluation Resolve(); }
    public interface IDocument : IEvaluation
    {
        Guid Id { get; }
        uint RuntimeKey { get; }
        string GetObjectId(Guid id);
        void AddReplacement(IMoniker original, IMoniker replacement);
    }
    public interface IDocumentContext { IDocument Document { get; } }
    public interface IPart : IEvaluation { bool SuppressActiveConfiguration { get; set; } }
    public interface IBodyForm
    {
        Modeler.ISolidBody Body { get; }
        IDesignFace GetDesignFace(Modeler.IFace face);
        IDesignEdge GetDesignEdge(Modeler.IEdge edge);
    }
    public interface IBodyDefinition { object RawFormTemplate { get; } }
    public interface INominalBody : IEvaluation, IHasModificationLock
    {
        ICollection<IDesignFace> Faces { get; }
        ICollection<IDesignEdge> Edges { get; }
        IBodyForm Form { get; }
        IMaterial OverrideMaterial { get; set; }
        IMaterial EffectiveMaterial { get; }
        FinishStyle FinishStyle { get; set; }
        RenderingStyle RenderingStyle { get; set; }
        IBodyDefinition Definition { get; }
        bool IsLightweight { get; }
    }
    public interface IDesignFace : IEvaluation { Modeler.IFace ModelerFace { get; } }
    public interface IDesignEdge : IEvaluation, IBoundedGeometric
    {
        Modeler.IEdge ModelerEdge { get; }
        ICollection<IEdgePoint> GetEndPoints();
    }
    public interface ICurvePoint : IEvaluation { Point3D Point { get; } }
    public interface IEdgePoint : ICurvePoint, IBoundedGeometric { IDesignEdge Parent { get; } }
    public interface IDesignCurve : IEvaluation, IHasModificationLock { ITrimmedCurve Shape { get; set; } }
    public interface IDatumPlane : IEvaluation, IHasModificationLock { IPlane Plane { get; } }
    public interface IDatumLine : IEvaluation, IHasModificationLock { ILine Line { get; } }
    public interface IDatumPoint : IEvaluation, IHasModificationLock { Point3D Position { get; } }
    public interface ICoordinateSystem : IEvaluation, IHasModificationLock { Frame Frame { get; } }
    public interface IDesignMesh : IEvaluation { }
    public interface INominalHole : IEvaluation { double Diameter { get; } }
    public interface IStoredSelection : IEvaluation { }
    public interface INamedSelection : IStoredSelection { }
    public interface INamedScriptParameter : IStoredSelection { IEnumerable<Scripting.IScriptGroup> SetPendingValue(double value); }
    public interface IMainForm { void CloseAllScriptWindows(); }
    public interface IApplication
    {
        ICollection<Core.StatusInformationItem> StatusInformation { get; }
        void ClearStatus();
        string OverrideOpenFilterString { get; set; }
        int OverrideOpenFilterIndex { get; set; }
        bool TryUpgradeNamedSelection(INamedSelection selection);
        bool TryGetInvariantString(string text, out string invariant);
        void InsertComponent(object parent, string path, bool b);
        object GetAddIn(string typeName);
    }

    public class SubjectEventArgs<T> : EventArgs
    {
        public SubjectEventArgs(T subject) { Subject = subject; }
        public T Subject { get; }
    }

    public class CommandException : Exception { public CommandException(string message) : base(message) { } }

    public sealed class ApplicationHelper
    {
        public static ApplicationHelper Instance { get; } = new ApplicationHelper();
        public IMainForm IMainForm { get; } = new MainForm();
    }

    public static class ApplicationManager
    {
        public static IApplication Application { get; } = new ApplicationNode();
    }

    public class BasicMoniker : IMoniker
    {
        public BasicMoniker(DocNode subject) { Subject = subject; }
        public DocNode Subject { get; }
        public Guid Id { get { return Subject.Id; } }
        public IEvaluation Resolve() { return Subject.IsDeleted ? null : Subject; }
        public override bool Equals(object obj) { var m = obj as BasicMoniker; return m != null && m.Subject == Subject; } // monikers of one object are equal
        public override int GetHashCode() { return Subject.GetHashCode(); }
    }

    public static class BodyHelper
    {
        public static IEnumerable<Modeler.IVertex> GetVertices(Modeler.ISolidBody body) { return ((Modeler.ModelerBody)body).Vertices; }
    }

    public class CheckMessage
    {
        public CheckMessage(ICollection<Modeler.ITopology> entities, Modeler.CheckMessageType type, Modeler.CheckMessageID id, string message)
        { ModelerEntities = entities; MessageType = type; MessageID = id; ModelerMessage = message; }
        public Modeler.CheckMessageType MessageType { get; }
        public Modeler.CheckMessageID MessageID { get; }
        public ICollection<Modeler.ITopology> ModelerEntities { get; }
        public string ModelerMessage { get; }
        public double ScalarValue { get; set; }
    }

    public class InspectOptions
    {
        public bool CheckSelfIntersections { get; set; } = true;
        public double SliverFaceTolerance { get; set; } = 1e-6;
        public bool CheckGeometry { get; set; } = true;
        public bool FindG1Discontinuities { get; set; }
        public double SliverEdgeTolerance { get; set; } = 1e-6;
        public int MaxNumberOfIssues { get; set; } = 100;
        public static InspectOptions MakeOptions(Modeler.ModelerCheckLevel level)
        {
            switch (level)
            {
                case Modeler.ModelerCheckLevel.HighestQualityGeometricallyInaccurate: return new InspectOptions { FindG1Discontinuities = true, SliverEdgeTolerance = 1e-5, SliverFaceTolerance = 1e-5, MaxNumberOfIssues = 1000 };
                case Modeler.ModelerCheckLevel.HighestQualityGeometricallySmallRisk: return new InspectOptions { FindG1Discontinuities = true };
                default: return new InspectOptions { CheckSelfIntersections = false };
            }
        }
    }

    public class InspectResult
    {
        readonly List<CheckMessage> issues = new List<CheckMessage>();
        public void AddIssue(CheckMessage message) { issues.Add(message); }
        public ICollection<CheckMessage> Issues { get { return issues; } }
    }

    // kernel feature flags, set by name
    public class IncubatorOptions
    {
        static readonly string[] known = { "ValdanoCreatePlanarBodyFix" };
        readonly Dictionary<string, bool> options = new Dictionary<string, bool>();
        public static IncubatorOptions Default { get; } = new IncubatorOptions();
        public void SetOption(string name, bool value) { options[name] = value; }
        public static bool Checked(string name) { bool v; return Default.options.TryGetValue(name, out v) && v; }
        public static bool HasOption(string name) { return known.Contains(name) || Default.options.ContainsKey(name); }
        public static bool ValdanoCreatePlanarBodyFix { get { return Checked("ValdanoCreatePlanarBodyFix"); } }
    }

    public class PhysicalProperties
    {
        public PhysicalProperties(double volume, double area, double mass, Point3D center) { Volume = volume; Area = area; Mass = mass; Center = center; }
        public double Volume { get; }
        public double Area { get; }
        public double Mass { get; }
        public Point3D Center { get; }
    }

    public struct MassProperties
    {
        public MassProperties(PhysicalProperties p) { VolumeOrAreaProperties = p; }
        public PhysicalProperties VolumeOrAreaProperties { get; }
    }

    public static class NominalMassProperties
    {
        public static MassProperties? TryCreate(IEvaluation subject, bool b, object context)
        {
            var node = subject as NominalBodyNode;
            if (node == null || node.Body.FaceList.Count == 0) return null;
            var body = node.Body;
            double volume = body.Volume, density = node.EffectiveMaterial != null ? node.EffectiveMaterial.Density : 0;
            return new MassProperties(new PhysicalProperties(volume, body.Area, volume * density, Centroid(body)));
        }

        // centre of the volume of a closed body (tetrahedra from the origin to each facet), or of the area of a sheet
        static Point3D Centroid(Modeler.ModelerBody body)
        {
            Vector sum = Vector.Zero;
            double weight = 0;
            foreach (var t in body.FaceList.Select(f => f.Tessellate(1e-5, 0.1)))
                for (int i = 0; i < t.Triangles.Count; i += 3)
                {
                    Point3D a = t.Points[t.Triangles[i]], b = t.Points[t.Triangles[i + 1]], c = t.Points[t.Triangles[i + 2]];
                    Vector n = Vector.Cross(b - a, c - a);
                    if (Vector.Dot(n, t.Normals[t.Triangles[i]].UnitVector) < 0) { var x = b; b = c; c = x; n = -n; }
                    double w = body.IsClosed ? Vector.Dot(a.Vector, Vector.Cross(b.Vector, c.Vector)) / 6 : n.Magnitude / 2;
                    sum = sum + (body.IsClosed ? (a.Vector + b.Vector + c.Vector) / 4 : (a.Vector + b.Vector + c.Vector) / 3) * w;
                    weight += w;
                }
            return Math.Abs(weight) < 1e-300 ? body.BoundingBox.Center : Point3D.Origin + sum / weight;
        }
    }

    public class FaceInfoInternal : Modeler.IFaceInfo
    {
        public FaceInfoInternal(Modeler.ModelerFace face, Modeler.Tessellation tessellation) { Face = face; Tessellation = tessellation; }
        public Modeler.ModelerFace Face { get; }
        public Modeler.Tessellation Tessellation { get; }
    }

    public class RawFormTemplate
    {
        public RawFormTemplate(Modeler.ISolidBody body) { Body = body; }
        public Modeler.ISolidBody Body { get; }
        public void SetFaceAndEdgeIdAttributes()
        {
            var b = (Modeler.ModelerBody)Body;
            foreach (var f in b.FaceList) f.SetAttribute(Modeler.AttributeType.EName, "F" + f.Key.Value);
            foreach (var e in b.EdgeList) e.SetAttribute(Modeler.AttributeType.EName, "E" + e.Key.Value);
        }
    }

    public static class NominalBody
    {
        public static INominalBody GetNominalBody(Modeler.ISolidBody body) { var b = body as Modeler.ModelerBody; return b == null ? null : b.Owner as INominalBody; }
    }

    public static class NominalBodyHelper
    {
        public static INominalBody GetNominalBody(Modeler.ISolidBody body) { return NominalBody.GetNominalBody(body); }
    }

    public static class NominalHelper
    {
        public static bool IsLocked(INominalBody body) { return body.ModificationLock == ModificationLockType.Locked || body.ModificationLock == ModificationLockType.On; }
    }

    public static class SurfaceColor
    {
        public static bool TryGetSurfaceColorMaterial(IEvaluation subject, out IColorMaterial material)
        {
            var node = subject as DocNode;
            material = node != null && node.Color.HasValue ? new ColorMaterial(node.Color.Value) : null;
            return material != null;
        }
    }

    // groups changes to the document; committed transactions become undo steps
    public class Transaction : IDisposable
    {
        public Transaction() { DocumentModel.UndoManagerBase.Instance.Depth++; }
        public bool IsCommitted { get; private set; }
        public void Commit() { if (!IsCommitted) { IsCommitted = true; DocumentModel.UndoManagerBase.Instance.Steps++; } }
        public void Dispose() { DocumentModel.UndoManagerBase.Instance.Depth--; }
    }

    public class Design
    {
        static readonly Dictionary<IDocument, Design> designs = new Dictionary<IDocument, Design>();
        Design(DocumentNode document) { Document = document; }
        public DocumentNode Document { get; }
        public static Design GetDesign(IDocumentContext context)
        {
            Design d;
            if (!designs.TryGetValue(context.Document, out d)) designs[context.Document] = d = new Design((DocumentNode)context.Document);
            return d;
        }
    }

    public sealed class DocManager
    {
        readonly List<DocumentNode> documents = new List<DocumentNode>();
        public static DocManager Instance { get; } = new DocManager();
        public IDocumentContext GetContext(IDocument document) { return (DocumentNode)document; }
        public IEnumerable<IDocument> Documents { get { return documents; } }
        public DocumentNode CreateDocument() { var d = new DocumentNode(); documents.Add(d); return d; }
        public void Close(DocumentNode d) { d.IsClosed = true; }
        public void RetireUnusedDocuments(bool a, bool b) { documents.RemoveAll(d => d.IsClosed); }
    }
}
