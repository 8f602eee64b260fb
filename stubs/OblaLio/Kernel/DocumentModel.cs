// Stand-in for the OblaLio host (kernel): the in-memory document model (documents, parts, design bodies, faces, edges, curves, datums). Not the real product.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.DocumentModel
{
    public sealed class UndoManagerBase
    {
        public static UndoManagerBase Instance { get; } = new UndoManagerBase();
        public bool IsRolling { get; set; }
        public int Depth { get; internal set; }
        public int Steps { get; internal set; }
    }

    // a node of the document tree, carrying the appearance and state every document object has
    public abstract class DocNode : IEvaluation, IHasLayer, IHasVisualOverride, IBoundedGeometric, IHasModificationLock
    {
        public readonly List<DocNode> Children = new List<DocNode>();
        public Guid Id { get; } = Guid.NewGuid();
        public DocNode Parent { get; private set; }
        public string Name { get; set; }
        public object Layer { get; set; }
        public Color? Color { get; set; }
        public bool? Visible { get; set; }
        public bool IsSuppressed { get; set; }
        public bool IsDeleted { get; private set; }
        public FillStyle FillStyle { get; set; }
        public ModificationLockType ModificationLock { get; set; }
        public object MeshingAttribute { get; set; }
        public virtual UpdateState UpdateState { get { return UpdateState.UpToDate; } }
        public DocumentNode Document { get { DocNode n = this; while (n.Parent != null) n = n.Parent; return n as DocumentNode; } }
        public ICollection<T> GetChildren<T>() { return Children.OfType<T>().ToList(); }
        public T Add<T>(T child) where T : DocNode { child.Parent = this; Children.Add(child); return child; }
        public void Delete()
        {
            if (Parent != null) Parent.Children.Remove(this);
            IsDeleted = true;
        }
        public IEnumerable<DocNode> Descendants { get { return Children.SelectMany(c => new[] { c }.Concat(c.Descendants)); } }
    }

    public class DocumentNode : DocNode, IDocument, IDocumentContext
    {
        static uint nextKey;
        readonly Dictionary<IMoniker, IMoniker> replacements = new Dictionary<IMoniker, IMoniker>();
        public DocumentNode() { RuntimeKey = ++nextKey; MainPart = Add(new PartNode { Name = "Design" + RuntimeKey }); }
        public uint RuntimeKey { get; }
        public PartNode MainPart { get; }
        public string Path { get; set; }
        public bool IsClosed { get; set; }
        public List<LayerNode> Layers { get; } = new List<LayerNode>();
        public Drawing.Drawing Drawing { get; set; }
        public IDocument Document { get { return this; } }
        public string GetObjectId(Guid id) { var n = Descendants.FirstOrDefault(d => d.Id == id); return n == null ? null : id.ToString("N"); }
        public void AddReplacement(IMoniker original, IMoniker replacement) { replacements[original] = replacement; }
        public IMoniker GetReplacement(IMoniker original) { IMoniker r; return replacements.TryGetValue(original, out r) ? r : null; }

        // writes the document tree as text: each node with its type, name and, for bodies, their shape summary
        public void Save(string path)
        {
            Path = path;
            using (var w = new StreamWriter(path))
            {
                w.WriteLine("OblaLio document {0}", Id);
                foreach (var n in Descendants)
                {
                    var body = n as NominalBodyNode;
                    w.WriteLine("{0} {1} {2}{3}", n.GetType().Name, n.Id.ToString("N"), n.Name, body == null ? "" : " " + body.Body);
                }
            }
        }
    }

    public class LayerNode : DocNode { public Color LayerColor { get; set; } public bool LayerVisible { get; set; } = true; }

    public class PartNode : DocNode, IPart
    {
        public bool SuppressActiveConfiguration { get; set; }
        public NominalBodyNode AddBody(string name, ModelerBody body) { return Add(new NominalBodyNode(body) { Name = name }); }
    }

    public class NominalBodyNode : DocNode, INominalBody, IBodyForm, IBodyDefinition, ITransformable, IScalable
    {
        readonly Dictionary<ModelerFace, DesignFaceNode> faces = new Dictionary<ModelerFace, DesignFaceNode>();
        readonly Dictionary<ModelerEdge, DesignEdgeNode> edges = new Dictionary<ModelerEdge, DesignEdgeNode>();
        public NominalBodyNode(ModelerBody body) { Body = body; body.Owner = this; }
        public ModelerBody Body { get; private set; }
        ISolidBody IBodyForm.Body { get { return Body; } }
        public IBodyForm Form { get { return this; } }
        public IBodyDefinition Definition { get { return this; } }
        public object RawFormTemplate { get { return new RawFormTemplate(Body); } }
        public IMaterial OverrideMaterial { get; set; }
        public IMaterial EffectiveMaterial { get { return OverrideMaterial; } }
        public FinishStyle FinishStyle { get; set; }
        public RenderingStyle RenderingStyle { get; set; }
        public bool IsLightweight { get; set; }
        public ICollection<IDesignFace> Faces { get { return Body.FaceList.Select(f => (IDesignFace)GetDesignFace(f)).ToList(); } }
        public ICollection<IDesignEdge> Edges { get { return Body.EdgeList.Select(e => (IDesignEdge)GetDesignEdge(e)).ToList(); } }
        public IDesignFace GetDesignFace(IFace face)
        {
            var f = face as ModelerFace;
            if (f == null || f.Owner != Body) return null;
            DesignFaceNode n;
            if (!faces.TryGetValue(f, out n)) faces[f] = n = Add(new DesignFaceNode(f));
            return n;
        }
        public IDesignEdge GetDesignEdge(IEdge edge)
        {
            var e = edge as ModelerEdge;
            if (e == null || e.Owner != Body) return null;
            DesignEdgeNode n;
            if (!edges.TryGetValue(e, out n)) edges[e] = n = Add(new DesignEdgeNode(e));
            return n;
        }
        public void Replace(ModelerBody body) { Body.Owner = null; Body = body; body.Owner = this; }
        public void Transform(Matrix trans) { Body.Transform(trans); }
        public void Scale(NonUniformScale scale) { Body.Transform(scale.Matrix); }
    }

    public class DesignFaceNode : DocNode, IDesignFace
    {
        public DesignFaceNode(ModelerFace face) { Face = face; }
        public ModelerFace Face { get; }
        public IFace ModelerFace { get { return Face; } }
    }

    public class DesignEdgeNode : DocNode, IDesignEdge
    {
        public DesignEdgeNode(ModelerEdge edge) { Edge = edge; GetEndPoints(); } // the end points are the edge's children
        public ModelerEdge Edge { get; }
        public IEdge ModelerEdge { get { return Edge; } }
        public ICollection<IEdgePoint> GetEndPoints()
        {
            if (Children.Count == 0)
            {
                Add(new EdgePointNode(this, true));
                if (Edge.StartVertex != Edge.EndVertex) Add(new EdgePointNode(this, false));
            }
            return GetChildren<IEdgePoint>();
        }
    }

    public class EdgePointNode : DocNode, IEdgePoint
    {
        readonly bool start;
        public EdgePointNode(DesignEdgeNode edge, bool atStart) { Edge = edge; start = atStart; }
        public DesignEdgeNode Edge { get; }
        public IDesignEdge Parent { get { return Edge; } }
        public Point3D Point { get { return start ? Edge.Edge.StartVertexPoint : Edge.Edge.EndVertexPoint; } }
    }

    public class DesignCurveNode : DocNode, IDesignCurve
    {
        ITrimmedCurve shape;
        public DesignCurveNode(ITrimmedCurve shape) { Shape = shape; }
        public ITrimmedCurve Shape
        {
            get { return shape; }
            set
            {
                shape = value;
                Children.RemoveAll(c => c is CurvePointNode);
                Add(new CurvePointNode(() => shape.StartPoint));
                if (!shape.StartPoint.IsInVicinity(shape.EndPoint, 1e-9)) Add(new CurvePointNode(() => shape.EndPoint));
            }
        }
    }

    public class CurvePointNode : DocNode, ICurvePoint
    {
        readonly Func<Point3D> at;
        public CurvePointNode(Func<Point3D> at) { this.at = at; }
        public Point3D Point { get { return at(); } }
    }

    public class DatumPlaneNode : DocNode, IDatumPlane { public DatumPlaneNode(IPlane plane) { Plane = plane; } public IPlane Plane { get; set; } }
    public class DatumLineNode : DocNode, IDatumLine { public DatumLineNode(ILine line) { Line = line; } public ILine Line { get; set; } }
    public class DatumPointNode : DocNode, IDatumPoint { public DatumPointNode(Point3D p) { Position = p; } public Point3D Position { get; set; } }
    public class CoordinateSystemNode : DocNode, ICoordinateSystem { public CoordinateSystemNode(Frame frame) { Frame = frame; } public Frame Frame { get; set; } }
    public class DesignMeshNode : DocNode, IDesignMesh
    {
        public DesignMeshNode(IList<Point3D> points, IList<int> triangles) { Points = points.ToList(); Triangles = triangles.ToList(); }
        public IList<Point3D> Points { get; }
        public IList<int> Triangles { get; }
    }
    public class NominalHoleNode : DocNode, INominalHole { public NominalHoleNode(double diameter) { Diameter = diameter; } public double Diameter { get; } }
    public class StoredSelectionTableNode : DocNode, UIObjects.IStoredSelectionTable { }
    public class NamedSelectionNode : DocNode, INamedSelection { public readonly List<DocNode> Members = new List<DocNode>(); }

    // a named script parameter: setting a value marks the script groups that use it
    public class ScriptParameterNode : DocNode, INamedScriptParameter
    {
        public readonly List<Scripting.IScriptGroup> Groups = new List<Scripting.IScriptGroup>();
        public double? PendingValue { get; private set; }
        public IEnumerable<Scripting.IScriptGroup> SetPendingValue(double value) { PendingValue = value; return Groups; }
    }

    public class DrawingSheetNode : DocNode, Drawing.IDrawingSheet
    {
        public DrawingSheetNode(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    public class MaterialNode : IMaterial
    {
        public MaterialNode(string name, double density) { Name = name; Density = density; }
        public string Name { get; }
        public double Density { get; }
    }

    public class ColorMaterial : IColorMaterial { public ColorMaterial(Color color) { Color = color; } public Color Color { get; } }

    public class MainForm : IMainForm
    {
        public readonly List<string> ScriptWindows = new List<string>();
        public void CloseAllScriptWindows() { ScriptWindows.Clear(); }
    }

    public class ApplicationNode : IApplication
    {
        readonly Dictionary<string, object> addIns = new Dictionary<string, object>();
        public ICollection<Core.StatusInformationItem> StatusInformation { get; } = new List<Core.StatusInformationItem>();
        public void ClearStatus() { StatusInformation.Clear(); }
        public string OverrideOpenFilterString { get; set; }
        public int OverrideOpenFilterIndex { get; set; }
        public void RegisterAddIn(object addIn) { addIns[addIn.GetType().FullName] = addIn; }
        public object GetAddIn(string typeName) { object a; return addIns.TryGetValue(typeName, out a) ? a : null; }
        // a legacy group (named selection) is upgraded when it is not yet a script parameter
        public bool TryUpgradeNamedSelection(INamedSelection selection) { return selection is NamedSelectionNode; }
        public bool TryGetInvariantString(string text, out string invariant) { invariant = text == null ? null : text.Trim(); return !string.IsNullOrEmpty(invariant); }
        // inserts the file as a new component part of the active document's main part
        public void InsertComponent(object parent, string path, bool b)
        {
            var window = UserInterface.InteractionWindow.ActiveWindow;
            var target = parent as PartNode ?? (window != null ? window.Document.MainPart : null);
            if (target == null || !File.Exists(path)) { StatusInformation.Add(new Core.StatusInformationItem("Cannot insert " + path, Core.StatusInformationType.Error)); return; }
            target.Add(new PartNode { Name = System.IO.Path.GetFileNameWithoutExtension(path) });
        }
    }
}
