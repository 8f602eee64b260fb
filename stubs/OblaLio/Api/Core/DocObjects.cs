// Stand-in for the OblaLio host (public API): document objects (DocObject, Document, Part, Window, design faces, edges, curves, datums) wrapping the kernel's. Not the real product.
using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.DocumentModel;
using K = OblaLio.Geometry;

namespace OblaLio.Api.V251
{
    public interface IDocObject
    {
        IDocObject Parent { get; }
        IDocObject Root { get; }
        Document Document { get; }
        Matrix TransformToMaster { get; }
        T GetAncestor<T>() where T : class, IDocObject;
        ICollection<T> GetChildren<T>() where T : class, IDocObject;
        ICollection<T> GetDescendants<T>() where T : class, IDocObject;
    }
    public interface IDeletable { void Delete(); }
    public interface ITransformable { void Transform(Matrix trans); }
    public interface IScalable { void Scale(Frame frame, double scaleX, double scaleY, double scaleZ); }
    public interface IHasColor { Color? GetColor(IAppearanceContext context); void SetColor(IAppearanceContext context, Color? color); }
    public interface IHasLayer { Layer Layer { get; set; } }
    public interface IHasVisibility
    {
        IHasLayer Master { get; }
        bool? GetVisibility(IAppearanceContext context);
        void SetVisibility(IAppearanceContext context, bool? visible);
    }
    public interface IHasDocument { Document Document { get; } }
    public interface IHasMaterial { DocumentMaterial Material { get; set; } }
    public interface IHasName { string Name { get; set; } }
    public interface IHasMassProperties { MassProperties MassProperties { get; } }
    public interface IHasSuppressState { bool IsSuppressed { get; set; } }
    public interface IKeepAliveObject { }
    public interface IHasShape { IShape Shape { get; } }
    public interface IHasTrimmedGeometry { ITrimmedGeometry Shape { get; } }
    public interface IHasTrimmedSpace { ITrimmedSpace Shape { get; } }
    public interface IHasTrimmedCurve { ITrimmedCurve Shape { get; } }
    public interface IHasTrimmedSurface { ITrimmedSurface Shape { get; } }
    public interface IAppearanceContext { }
    public interface IPart : IDocObject
    {
        Part Master { get; }
        ICollection<IDesignBody> Bodies { get; }
        ICollection<ICoordinateSystem> CoordinateSystems { get; }
    }
    public interface IDesignBody : IDocObject, IDeletable, ITransformable, IHasVisibility
    {
        Moniker<IDesignBody> Moniker { get; }
        new DesignBody Master { get; }
        IDesignBody Original { get; }
        new IPart Parent { get; }
        ICollection<IDesignFace> Faces { get; }
        ICollection<IDesignEdge> Edges { get; }
        Modeler.Body Shape { get; }
    }
    public interface IHasArea { double Area { get; } }
    public interface IDesignFace : IDocObject, IHasArea
    {
        Modeler.Face Shape { get; }
        DesignFace Master { get; }
        new IDesignBody Parent { get; }
        ICollection<IDesignEdge> Edges { get; }
        ICollection<IDesignFace> AdjacentFaces { get; }
    }
    public interface IDesignEdge : IDocObject
    {
        Modeler.Edge Shape { get; }
        DesignEdge Master { get; }
        ICollection<IDesignFace> Faces { get; }
    }
    public interface IDesignCurve : IDocObject { ITrimmedCurve Shape { get; set; } }
    public interface ICurvePoint : IDocObject { Point Position { get; } }
    public interface ICoordinateSystem : IDocObject { Frame Frame { get; } }
    public interface IDesignMesh : IDocObject { }
    public interface IGroup : IDocObject { }

    public abstract class DocObject : RemoteObject, IDocObject, IDeletable
    {
        readonly IEvaluation subject;
        internal DocObject(IEvaluation subject) { this.subject = subject; }
        internal IEvaluation RawSubject { get { return subject; } }
        DocNode Node { get { return subject as DocNode; } }
        public IDocObject Parent { get { return Node == null || Node.Parent == null || Node.Parent is DocumentNode ? null : Wrap(Node.Parent); } }
        public IDocObject Root { get { IDocObject o = this; while (o.Parent != null) o = o.Parent; return o; } }
        public Document Document { get { return Node == null || Node.Document == null ? null : Document.Wrap(Node.Document); } }
        public bool IsDeleted { get { return Node != null && Node.IsDeleted; } }
        // objects are their own masters (no separate occurrences): the map to the master is the identity
        public Matrix TransformToMaster { get { return Matrix.Identity; } }
        public void Delete() { APIHelper.Delete(new List<IEvaluation> { subject }); }
        public T GetAncestor<T>() where T : class, IDocObject { for (IDocObject o = Parent; o != null; o = o.Parent) if (o is T) return (T)o; return null; }
        public ICollection<T> GetChildren<T>() where T : class, IDocObject { return GetChildren(typeof(T)).OfType<T>().ToList(); }
        public ICollection<T> GetDescendants<T>() where T : class, IDocObject
        {
            var result = new List<T>();
            foreach (var c in GetChildren(typeof(IDocObject)).OfType<DocObject>()) { if (c is T) result.Add((T)(object)c); result.AddRange(c.GetDescendants<T>()); }
            return result;
        }
        protected virtual IDocObject[] GetChildren(Type childType)
        {
            return Node == null ? new IDocObject[0] : Node.Children.Select(c => (IDocObject)Wrap(c)).Where(c => childType.IsInstanceOfType(c)).ToArray();
        }
        public IDocObject GetOccurrence(IList<Instance> instancePath) { return instancePath == null || instancePath.Count == 0 ? this : null; }
        public IDocObject GetOccurrence(Instance instance) { return instance == null ? this : null; }
        public IDocObject GetOccurrence(IDocObject companionOcc) { return companionOcc == null || companionOcc.Root == Root ? this : null; }
        internal static DocObject Wrap(IEvaluation subject) { return subject == null ? null : WrapperCache.Get(subject, typeof(DocObject), () => (DocObject)WrapperCreators.Create(subject)); }
        internal static ICollection<DocObject> Wrap(ICollection<IEvaluation> subjects) { return subjects.Select(Wrap).ToList(); }
        internal static IEvaluation Unwrap(string argName, DocObject wrapper) { Argument.ObjectIsNotNull(argName, wrapper); return wrapper.subject; }
    }

    internal static class DocObjectGeneral
    {
        public static IEvaluation Unwrap(string argName, IDocObject obj) { return DocObject.Unwrap(argName, (DocObject)obj); }
        public static IList<IEvaluation> Unwrap(string argName, IList<IDocObject> objs) { Argument.ObjectIsNotNull(argName, objs); return objs.Select(o => Unwrap(argName, o)).ToList(); }
        public static IDocObject Wrap(IEvaluation subject) { return DocObject.Wrap(subject); }
    }

    internal static class WrapperExtensions
    {
        public static OblaLio.Modeler.IFace Unwrap(this Modeler.Face face, string argName) { return Modeler.Face.Unwrap(argName, face); }
        public static OblaLio.Modeler.ISolidBody Unwrap(this Modeler.Body body, string argName) { return Modeler.Body.Unwrap(argName, body); }
        public static OblaLio.IPart Unwrap(this IPart part, string argName) { return (OblaLio.IPart)DocObjectGeneral.Unwrap(argName, part); }
        public static K.Point3D Unwrap(this Point point, string argName) { return Point.Unwrap(argName, point); }
        public static K.ILine Unwrap(this Line line, string argName) { return Line.Unwrap(argName, line); }
        public static IList<IEvaluation> Unwrap(this IList<IDocObject> objects, string argName) { return DocObjectGeneral.Unwrap(argName, objects); }
        public static IList<IDocObject> Wrap(this IList<IEvaluation> subjects) { return subjects.Select(DocObjectGeneral.Wrap).ToList(); }
        public static ICollection<OblaLio.Modeler.IFace> Unwrap(this ICollection<Modeler.Face> faces, string argName) { return faces.Select(f => Modeler.Face.Unwrap(argName, f)).ToList(); }
        public static ICollection<OblaLio.Modeler.IEdge> Unwrap(this ICollection<Modeler.Edge> edges, string argName) { return Modeler.Edge.Unwrap(argName, edges); }
        public static ICollection<OblaLio.Modeler.ISolidBody> Unwrap(this ICollection<Modeler.Body> bodies, string argName) { return Modeler.Body.Unwrap(argName, bodies); }
        public static ICollection<K.Point3D> Unwrap(this ICollection<Point> points, string argName) { return Point.Unwrap(argName, points); }
        public static ICollection<K.IPlane> Unwrap(this ICollection<Plane> planes, string argName) { return planes.Select(p => Plane.Unwrap(argName, p)).ToList(); }
        public static ICollection<K.ITrimmedCurve> Unwrap(this ICollection<ITrimmedCurve> curves, string argName) { return TrimmedCurve.Unwrap(argName, curves); }
    }

    internal static class DocObjectHelper
    {
        public static IDocObject[] Filter<T>(ICollection<T> items, Type childType) { return items.OfType<IDocObject>().Where(childType.IsInstanceOfType).ToArray(); }
        public static IEvaluation GetInternalParent(IEvaluation obj) { var n = obj as DocNode; return n == null ? null : n.Parent; }
    }

    public class Moniker<T> where T : class, IDocObject
    {
        readonly IMoniker moniker;
        Moniker(IMoniker moniker) { this.moniker = moniker; }
        internal static Moniker<T> GetMoniker(IEvaluation subject) { return new Moniker<T>(new BasicMoniker((DocNode)subject)); }
        internal static IMoniker Unwrap(string argName, Moniker<T> moniker) { Argument.ObjectIsNotNull(argName, moniker); return moniker.moniker; }
        public T Resolve(Document document)
        {
            var doc = (DocumentNode)Document.Unwrap("document", document);
            IMoniker m = doc.GetReplacement(moniker) ?? moniker;
            return DocObject.Wrap(m.Resolve()) as T;
        }
    }

    public class Document : DocObject
    {
        Document(IDocument doc) : base(doc) { }
        DocumentNode Node { get { return (DocumentNode)RawSubject; } }
        // a new document with its main part, shown in a new window that becomes the active one
        public static Document Create()
        {
            var doc = DocManager.Instance.CreateDocument();
            OblaLio.UserInterface.InteractionWindow.Open(doc);
            return Wrap(doc);
        }
        public static Document Load(string path) { Argument.PathIsValid("path", path); return Wrap(DocumentFiles.Load(path)); }
        public Part MainPart { get { return (Part)DocObject.Wrap(Node.MainPart); } }
        public string Path { get { return Node.Path ?? ""; } }
        public void Save() { if (Node.Path == null) throw new InvalidOperationException("The document has no path; use SaveAs."); Node.Save(Node.Path); }
        public void SaveAs(string path) { Argument.PathIsValid("path", path); Node.Save(path); }
        public Layer GetLayer(string name) { var l = Node.Layers.FirstOrDefault(x => x.Name == name); return l == null ? null : Layer.Wrap(l); }
        internal static Document Wrap(IDocument doc) { return (Document)DocObject.Wrap(doc); }
        internal static IDocument Unwrap(string argName, Document doc) { return (IDocument)DocObject.Unwrap(argName, doc); }
        [Extension(typeof(IDocument))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Document((IDocument)subject); } }
    }

    public class Layer
    {
        Layer(LayerNode node) { Node = node; }
        internal LayerNode Node { get; }
        public static Layer Create(Document doc, string name, Color color)
        {
            var d = (DocumentNode)Document.Unwrap("doc", doc);
            var node = new LayerNode { Name = name, LayerColor = color };
            d.Layers.Add(node);
            return Wrap(node);
        }
        public string Name { get { return Node.Name; } }
        public Color Color { get { return Node.LayerColor; } }
        internal static Layer Wrap(LayerNode node) { return node == null ? null : WrapperCache.Get(node, typeof(Layer), () => new Layer(node)); }
    }

    public class Part : DocObject, IPart, IDesignCurveParentMaster
    {
        Part(OblaLio.IPart part) : base(part) { }
        PartNode Node { get { return (PartNode)RawSubject; } }
        public Part Master { get { return this; } }
        public string Name { get { return Node.Name; } }
        public ICollection<DesignBody> Bodies { get { return Node.Children.OfType<NominalBodyNode>().Select(b => DesignBody.Wrap(b)).ToList(); } }
        ICollection<IDesignBody> IPart.Bodies { get { return Bodies.Cast<IDesignBody>().ToList(); } }
        ICollection<ICoordinateSystem> IPart.CoordinateSystems { get { return Node.Children.OfType<CoordinateSystemNode>().Select(c => (ICoordinateSystem)Wrap(c)).ToList(); } }
        public ICollection<DesignCurve> Curves { get { return Node.Children.OfType<DesignCurveNode>().Select(c => (DesignCurve)Wrap(c)).ToList(); } }
        public ICollection<Component> Components { get { return Node.Children.OfType<ComponentNode>().Select(c => (Component)Wrap(c)).ToList(); } }
        public IDictionary<string, CustomPartProperty> CustomProperties
        {
            get { return Node.Children.OfType<CustomPropertyNode>().ToDictionary(c => c.Name, c => (CustomPartProperty)Wrap(c)); }
        }
        public SheetMetalAspect SheetMetal { get { return (SheetMetalAspect)Wrap(Node.Children.OfType<SheetMetalNode>().FirstOrDefault()); } }
        public bool IsSheetMetalSuspended { get { var sm = Node.Children.OfType<SheetMetalNode>().FirstOrDefault(); return sm != null && sm.IsSuspended; } }
        // a new part of the document, outside the main part (it becomes a component's content with Component.Create)
        public static Part Create(Document document, string name) { return (Part)Wrap(((DocumentNode)Document.Unwrap("document", document)).Add(new PartNode { Name = name })); }
        internal static OblaLio.IPart Unwrap(string argName, Part part) { return (OblaLio.IPart)DocObject.Unwrap(argName, part); }
        [Extension(typeof(OblaLio.IPart))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Part((OblaLio.IPart)subject); } }
    }

    internal static class PartGeneral { public static IPart Wrap(OblaLio.IPart part) { return (IPart)DocObject.Wrap(part); } }

    public class Instance : DocObject { Instance(IEvaluation s) : base(s) { } }

    public partial class Window
    {
        Window(OblaLio.UserInterface.InteractionWindow w) { Subject = w; }
        internal OblaLio.UserInterface.InteractionWindow Subject { get; }
        public static Window ActiveWindow { get { return Wrap(OblaLio.UserInterface.InteractionWindow.ActiveWindow); } }
        public Document Document { get { return Document.Wrap(Subject.Document); } }
        public static ICollection<Window> GetWindows(Part part)
        {
            var doc = ((DocNode)Part.Unwrap("part", part)).Document;
            return OblaLio.UserInterface.InteractionWindow.Windows.Where(w => w.Document == doc).Select(Wrap).ToList();
        }
        internal static Window Wrap(OblaLio.UserInterface.InteractionWindow w) { return w == null ? null : WrapperCache.Get(w, typeof(Window), () => new Window(w)); }
        internal static OblaLio.UserInterface.IInteractionWindow Unwrap(string argName, Window window) { Argument.ObjectIsNotNull(argName, window); return window.Subject; }
    }

    public class DesignFace : DocObject, IDesignFace, IHasColor, IHasTrimmedSurface
    {
        internal DesignFace(OblaLio.IDesignFace f) : base(f) { }
        DesignFaceNode Node { get { return (DesignFaceNode)RawSubject; } }
        public Modeler.Face Shape { get { return Modeler.Face.Wrap(Node.Face); } }
        ITrimmedSurface IHasTrimmedSurface.Shape { get { return Shape; } }
        public DesignFace Master { get { return this; } }
        public new DesignBody Parent { get { return (DesignBody)base.Parent; } }
        IDesignBody IDesignFace.Parent { get { return Parent; } }
        public double Area { get { return Node.Face.Area; } }
        public ICollection<DesignEdge> Edges { get { var body = (NominalBodyNode)Node.Parent; return Node.Face.EdgeObjects.Select(e => DesignEdge.Wrap(body.GetDesignEdge(e))).ToList(); } }
        ICollection<IDesignEdge> IDesignFace.Edges { get { return Edges.Cast<IDesignEdge>().ToList(); } }
        // the faces sharing an edge with this one
        public ICollection<DesignFace> AdjacentFaces
        {
            get
            {
                var body = (NominalBodyNode)Node.Parent;
                return Node.Face.EdgeObjects.SelectMany(e => e.FaceList).Where(f => f != Node.Face).Distinct().Select(f => DesignFace.Wrap(body.GetDesignFace(f))).ToList();
            }
        }
        ICollection<IDesignFace> IDesignFace.AdjacentFaces { get { return AdjacentFaces.Cast<IDesignFace>().ToList(); } }
        public Color? GetColor(IAppearanceContext context) { return ColorHelper.GetColor(Node, context); }
        public void SetColor(IAppearanceContext context, Color? color) { ColorHelper.SetColor(Node, context, color); }
        internal static DesignFace Wrap(OblaLio.IDesignFace subject) { return (DesignFace)DocObject.Wrap(subject); }
        internal static ICollection<DesignFace> Wrap(ICollection<OblaLio.IDesignFace> subjects) { return subjects.Select(Wrap).ToList(); }
        [Extension(typeof(OblaLio.IDesignFace))]
        internal class Creator : WrapperCreator<IEvaluation, IDocObject>
        {
            public override IDocObject CreateWrapper(IEvaluation subject)
            {
                var f = (OblaLio.IDesignFace)subject;
                return InComponent(subject) ? new DesignFaceGeneral(f) : new DesignFace(f);
            }
        }
        internal static bool InComponent(IEvaluation subject) { for (var n = subject as DocNode; n != null; n = n.Parent) if (n is ComponentNode) return true; return false; }
    }

    public class DesignEdge : DocObject, IDesignEdge, IHasTrimmedCurve
    {
        internal DesignEdge(OblaLio.IDesignEdge e) : base(e) { }
        DesignEdgeNode Node { get { return (DesignEdgeNode)RawSubject; } }
        public Modeler.Edge Shape { get { return Modeler.Edge.Wrap(Node.Edge); } }
        ITrimmedCurve IHasTrimmedCurve.Shape { get { return Shape; } }
        public DesignEdge Master { get { return this; } }
        public ICollection<DesignFace> Faces { get { var body = (NominalBodyNode)Node.Parent; return Node.Edge.FaceList.Select(f => DesignFace.Wrap(body.GetDesignFace(f))).ToList(); } }
        ICollection<IDesignFace> IDesignEdge.Faces { get { return Faces.Cast<IDesignFace>().ToList(); } }
        internal static DesignEdge Wrap(OblaLio.IDesignEdge subject) { return (DesignEdge)DocObject.Wrap(subject); }
        internal static ICollection<DesignEdge> Wrap(ICollection<OblaLio.IDesignEdge> subjects) { return subjects.Select(Wrap).ToList(); }
        internal static OblaLio.IDesignEdge Unwrap(string argName, DesignEdge wrapper) { return (OblaLio.IDesignEdge)DocObject.Unwrap(argName, wrapper); }
        [Extension(typeof(OblaLio.IDesignEdge))]
        internal class Creator : WrapperCreator<IEvaluation, IDocObject>
        {
            public override IDocObject CreateWrapper(IEvaluation subject)
            {
                var e = (OblaLio.IDesignEdge)subject;
                return DesignFace.InComponent(subject) ? new DesignEdgeGeneral(e) : new DesignEdge(e);
            }
        }
    }

    // a face or an edge reached through a component, as the host gives it (the stand-in's objects are their own masters)
    public class DesignFaceGeneral : DesignFace
    {
        internal DesignFaceGeneral(OblaLio.IDesignFace f) : base(f) { }
        internal static ICollection<IDesignFace> Wrap(ICollection<OblaLio.IDesignFace> subjects) { return subjects.Select(s => (IDesignFace)DesignFace.Wrap(s)).ToList(); }
    }
    public class DesignEdgeGeneral : DesignEdge
    {
        internal DesignEdgeGeneral(OblaLio.IDesignEdge e) : base(e) { }
        internal static ICollection<IDesignEdge> Wrap(ICollection<OblaLio.IDesignEdge> subjects) { return subjects.Select(s => (IDesignEdge)DesignEdge.Wrap(s)).ToList(); }
    }
    internal static class DesignBodyGeneral
    {
        public static INominalBody Unwrap(string argName, IDesignBody body) { return (INominalBody)DocObjectGeneral.Unwrap(argName, body); }
        public static IDesignBody Wrap(INominalBody body) { return DesignBody.Wrap(body); }
    }
    internal static class DesignMeshGeneral { public static OblaLio.IDesignMesh Unwrap(string argName, IDesignMesh mesh) { return (OblaLio.IDesignMesh)DocObjectGeneral.Unwrap(argName, mesh); } }

    internal class DesignBodyStatic : RemoteStatic
    {
        public DesignBody Create(Part parent, string name, Modeler.Body modelerBody, bool nonManifold)
        {
            Argument.ObjectIsNotNull("parent", parent);
            Argument.ObjectIsNotNull("modelerBody", modelerBody);
            var body = (OblaLio.Modeler.ModelerBody)Modeler.Body.Unwrap("modelerBody", modelerBody);
            if (body.Owner != null) throw new ArgumentException("The body already belongs to a design body.", "modelerBody");
            return DesignBody.Wrap(((PartNode)Part.Unwrap("parent", parent)).AddBody(name, body));
        }
        public DesignBody GetDesignBody(Modeler.Body modelerBody)
        {
            var owner = NominalBody.GetNominalBody(Modeler.Body.Unwrap("modelerBody", modelerBody));
            return owner == null ? null : DesignBody.Wrap(owner);
        }
    }

    public class DesignCurve : DocObject, IDesignCurve, IHasLayer, IHasVisibility, ITransformable
    {
        DesignCurve(OblaLio.IDesignCurve c) : base(c) { }
        DesignCurveNode Node { get { return (DesignCurveNode)RawSubject; } }
        public static DesignCurve Create(IDesignCurveParentMaster parent, ITrimmedCurve shape)
        {
            Argument.ObjectIsNotNull("shape", shape);
            var node = (DocNode)DocObject.Unwrap("parent", (DocObject)parent);
            return (DesignCurve)Wrap(node.Add(new DesignCurveNode(K.TrimmedCurves.Copy(TrimmedCurve.Unwrap("shape", shape)))));
        }
        public ITrimmedCurve Shape { get { return TrimmedCurve.Wrap(Node.Shape); } set { Argument.ObjectIsNotNull("value", value); Node.Shape = K.TrimmedCurves.Copy(TrimmedCurve.Unwrap("value", value)); } }
        public Layer Layer { get { return LayerHelper.GetLayer(Node); } set { LayerHelper.SetLayer(Node, value); } }
        IHasLayer IHasVisibility.Master { get { return this; } }
        public bool? GetVisibility(IAppearanceContext context) { return VisibilityHelper.GetVisible(Node, context); }
        public void SetVisibility(IAppearanceContext context, bool? visible) { VisibilityHelper.SetVisible(Node, context, visible); }
        public void Transform(Matrix trans) { Node.Shape = K.TrimmedCurves.Transformed(Node.Shape, Matrix.Unwrap("trans", trans)); }
        internal static OblaLio.IDesignCurve Unwrap(string argName, DesignCurve w) { return (OblaLio.IDesignCurve)DocObject.Unwrap(argName, w); }
        [Extension(typeof(OblaLio.IDesignCurve))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DesignCurve((OblaLio.IDesignCurve)subject); } }
    }

    public class CurvePoint : DocObject, ICurvePoint
    {
        CurvePoint(OblaLio.ICurvePoint p) : base(p) { }
        public Point Position { get { return Point.Wrap(((OblaLio.ICurvePoint)RawSubject).Point); } }
        internal static OblaLio.ICurvePoint Unwrap(string argName, CurvePoint wrapper) { return (OblaLio.ICurvePoint)DocObject.Unwrap(argName, wrapper); }
        [Extension(typeof(OblaLio.ICurvePoint))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new CurvePoint((OblaLio.ICurvePoint)subject); } }
    }

    public class DatumPlane : DocObject, IAnnotationParentMaster, IHasVisibility, IHasLayer, ITransformable
    {
        DatumPlane(IDatumPlane d) : base(d) { }
        DatumPlaneNode Node { get { return (DatumPlaneNode)RawSubject; } }
        public static DatumPlane Create(Part parent, string name, Plane plane) { return (DatumPlane)Wrap(((PartNode)Part.Unwrap("parent", parent)).Add(new DatumPlaneNode(Plane.Unwrap("plane", plane)) { Name = name })); }
        public Plane Plane { get { return (Plane)Surface.Wrap(((IDatumPlane)RawSubject).Plane); } }
        public ISurfaceShape<Plane> Shape { get { return new SurfaceShape<Plane>(Plane); } }
        public string Name { get { return Node.Name; } set { Node.Name = value; } }
        public Layer Layer { get { return LayerHelper.GetLayer(Node); } set { LayerHelper.SetLayer(Node, value); } }
        IHasLayer IHasVisibility.Master { get { return this; } }
        public bool? GetVisibility(IAppearanceContext context) { return VisibilityHelper.GetVisible(Node, context); }
        public void SetVisibility(IAppearanceContext context, bool? visible) { VisibilityHelper.SetVisible(Node, context, visible); }
        // the plane moves, and the notes on it with it
        public void Transform(Matrix trans) { Node.Plane = (OblaLio.Geometry.IPlane)Node.Plane.CreateTransformedCopy(Matrix.Unwrap("trans", trans)); }
        internal static IDatumPlane Unwrap(string argName, DatumPlane w) { return (IDatumPlane)DocObject.Unwrap(argName, w); }
        [Extension(typeof(IDatumPlane))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DatumPlane((IDatumPlane)subject); } }
    }

    public class DatumLine : DocObject, ITransformable
    {
        DatumLine(IDatumLine d) : base(d) { }
        DatumLineNode Node { get { return (DatumLineNode)RawSubject; } }
        public static DatumLine Create(Part parent, string name, Line line) { return (DatumLine)Wrap(((PartNode)Part.Unwrap("parent", parent)).Add(new DatumLineNode(Line.Unwrap("line", line)) { Name = name })); }
        public ICurveShape<Line> Shape { get { return new CurveShape<Line>((Line)Curve.Wrap(Node.Line)); } }
        public string Name { get { return Node.Name; } set { Node.Name = value; } }
        public void Transform(Matrix trans) { Node.Line = (OblaLio.Geometry.ILine)Node.Line.CreateTransformedCopy(Matrix.Unwrap("trans", trans)); }
        internal static IDatumLine Unwrap(string argName, DatumLine w) { return (IDatumLine)DocObject.Unwrap(argName, w); }
        [Extension(typeof(IDatumLine))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DatumLine((IDatumLine)subject); } }
    }

    public class DatumPoint : DocObject
    {
        DatumPoint(IDatumPoint d) : base(d) { }
        public static DatumPoint Create(Part parent, string name, Point position) { return (DatumPoint)Wrap(((PartNode)Part.Unwrap("parent", parent)).Add(new DatumPointNode(Point.Unwrap("position", position)) { Name = name })); }
        public Point Position { get { return Point.Wrap(((IDatumPoint)RawSubject).Position); } }
        public string Name { get { return ((DocNode)RawSubject).Name; } set { ((DocNode)RawSubject).Name = value; } }
        internal static IDatumPoint Unwrap(string argName, DatumPoint w) { return (IDatumPoint)DocObject.Unwrap(argName, w); }
        [Extension(typeof(IDatumPoint))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DatumPoint((IDatumPoint)subject); } }
    }

    public class CoordinateSystem : DocObject, ICoordinateSystem, IHasCurveShape<PointCurve>
    {
        CoordinateSystem(OblaLio.ICoordinateSystem c) : base(c) { }
        public static CoordinateSystem Create(Part parent, string name, Frame frame) { return (CoordinateSystem)Wrap(((PartNode)Part.Unwrap("parent", parent)).Add(new CoordinateSystemNode(Frame.Unwrap("frame", frame)) { Name = name })); }
        public Frame Frame { get { return Frame.Wrap(((OblaLio.ICoordinateSystem)RawSubject).Frame); } }
        // its origin, as a point curve
        public ICurveShape<PointCurve> Shape { get { return new CurveShape<PointCurve>(PointCurve.Create(Frame.Origin)); } }
        public string Name { get { return ((DocNode)RawSubject).Name; } set { ((DocNode)RawSubject).Name = value; } }
        internal static OblaLio.ICoordinateSystem Unwrap(string argName, CoordinateSystem w) { return (OblaLio.ICoordinateSystem)DocObject.Unwrap(argName, w); }
        [Extension(typeof(OblaLio.ICoordinateSystem))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new CoordinateSystem((OblaLio.ICoordinateSystem)subject); } }
    }

    public partial class Group : DocObject, IGroup
    {
        Group(IStoredSelection s) : base(s) { }
        internal static IEvaluation Unwrap(string argName, Group group) { return DocObject.Unwrap(argName, group); }
        [Extension(typeof(IStoredSelection))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Group((IStoredSelection)subject); } }
    }

    public class Hole : DocObject
    {
        Hole(INominalHole h) : base(h) { }
        public double Diameter { get { return ((INominalHole)RawSubject).Diameter; } }
        internal static ICollection<Hole> Wrap(ICollection<INominalHole> holes) { return holes.Select(h => (Hole)DocObject.Wrap(h)).ToList(); }
        [Extension(typeof(INominalHole))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Hole((INominalHole)subject); } }
    }

    // generic wrapper for kernel objects without a specific API class (sheets, meshes, tables...)
    internal class DocObjectOther : DocObject
    {
        DocObjectOther(IEvaluation s) : base(s) { }
        [Extension(typeof(IEvaluation))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DocObjectOther(subject); } }
    }

    public class DrawingSheet : DocObject
    {
        DrawingSheet(OblaLio.Drawing.IDrawingSheet s) : base(s) { }
        public static DrawingSheet Create(Document doc, double width, double height) { return DrawingSheetStatic.Instance.Create(doc, width, height); }
        public double Width { get { return ((OblaLio.Drawing.IDrawingSheet)RawSubject).Width; } }
        public double Height { get { return ((OblaLio.Drawing.IDrawingSheet)RawSubject).Height; } }
        internal static DrawingSheet Wrap(OblaLio.Drawing.IDrawingSheet sheet) { return (DrawingSheet)DocObject.Wrap(sheet); }
        [Extension(typeof(OblaLio.Drawing.IDrawingSheet))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DrawingSheet((OblaLio.Drawing.IDrawingSheet)subject); } }
    }

    public partial class Units
    {
        Units(OblaLio.Numeric.DocumentUnits u) { Subject = u; }
        internal OblaLio.Numeric.DocumentUnits Subject { get; }
        public static Units Metric { get { return new Units(new OblaLio.Numeric.DocumentUnits(OblaLio.Numeric.LengthType.Millimeter, OblaLio.Numeric.MassType.Kilogram, OblaLio.Numeric.AngularUnits.Degrees)); } }
        internal static OblaLio.Numeric.DocumentUnits Unwrap(string argName, Units units) { Argument.ObjectIsNotNull(argName, units); return units.Subject; }
    }

    public enum BodyStyle { Default, Opaque, Transparent, Metal }
    public enum BodyFinishStyle { Empty, Matte, LowGloss, MediumGloss, HighGloss }
    public enum BodyRenderingStyle { Empty, Plastic, Metallic, Sketch, Hatch }
    public enum BodySaveFormat { Text, Binary }

    public class IdentifyHoleOptions
    {
        public bool MatchStandardSize { get; set; }
        public string Series { get; set; }
        public double Tolerance { get; set; } = 1e-5;
        public bool Through { get; set; } = true;
        public bool Blind { get; set; } = true;
        public bool Counterbore { get; set; }
        public bool Countersink { get; set; }
    }

    public class DocumentMaterial
    {
        DocumentMaterial(IMaterial m) { Subject = m; }
        internal IMaterial Subject { get; }
        public static DocumentMaterial Create(string name, double density) { return new DocumentMaterial(new MaterialNode(name, density)); }
        public string Name { get { return Subject.Name; } }
        public double Density { get { return Subject.Density; } }
        internal static DocumentMaterial Wrap(IMaterial material) { return material == null ? null : WrapperCache.Get(material, typeof(DocumentMaterial), () => new DocumentMaterial(material)); }
        internal static IMaterial Unwrap(string argName, DocumentMaterial material) { return material == null ? null : material.Subject; }
    }

    public class SurfaceMaterial { internal SurfaceMaterial(Color color) { Color = color; } public Color Color { get; } }

    internal static class GraphicsMaterialHelper { public static SurfaceMaterial ToExternal(IColorMaterial material) { return new SurfaceMaterial(material.Color); } }
    internal static class MaterialHelper
    {
        public static void CheckContext(IEvaluation subject, IMaterial material, string argName) { if (subject is DocNode && ((DocNode)subject).IsDeleted) throw new ArgumentException("The object is deleted.", argName); }
    }
    internal static class ColorHelper
    {
        public static Color? GetColor(IEvaluation subject, IAppearanceContext context) { return ((DocNode)subject).Color; }
        public static void SetColor(IEvaluation subject, IAppearanceContext context, Color? color) { ((DocNode)subject).Color = color; }
    }
    internal static class VisibilityHelper
    {
        public static bool? GetVisible(IEvaluation subject, IAppearanceContext context) { return ((DocNode)subject).Visible; }
        public static void SetVisible(IEvaluation subject, IAppearanceContext context, bool? visible) { ((DocNode)subject).Visible = visible; }
        public static bool IsVisible(IEvaluation subject, IAppearanceContext context)
        {
            var n = (DocNode)subject;
            var layer = n.Layer as LayerNode;
            return n.Visible ?? (layer == null || layer.LayerVisible);
        }
    }
    internal static class LayerHelper
    {
        public static Layer GetLayer(IEvaluation subject) { return Layer.Wrap(((DocNode)subject).Layer as LayerNode); }
        public static void SetLayer(IEvaluation subject, Layer layer) { ((DocNode)subject).Layer = layer == null ? null : layer.Node; }
    }
    internal static class NameHelper
    {
        public static string GetName(IEvaluation subject) { return ((DocNode)subject).Name; }
        public static void SetName(IEvaluation subject, string name) { ((DocNode)subject).Name = name; }
    }
    internal static class SuppressHelper
    {
        public static bool CanSuppress(IEvaluation subject) { return subject is NominalBodyNode; }
        public static bool GetIsSuppressed(IEvaluation subject) { return ((DocNode)subject).IsSuppressed; }
        public static void SetIsSuppressed(IEvaluation subject, bool value) { if (CanSuppress(subject)) ((DocNode)subject).IsSuppressed = value; }
    }

    public class MassProperties
    {
        MassProperties(PhysicalProperties p) { Volume = p.Volume; Area = p.Area; Mass = p.Mass; Center = Point.Wrap(p.Center); }
        public double Volume { get; }
        public double Area { get; }
        public double Mass { get; }
        public Point Center { get; }
        internal static MassProperties Wrap(PhysicalProperties props) { return new MassProperties(props); }
    }

    // aspects report what a body offers; the stand-in's bodies have no volume extraction, enclosure or mid-surface features
    public class VolumeExtractionAspect { public bool IsVolumeExtraction { get; private set; } internal static VolumeExtractionAspect GetAspect(INominalBody subject) { return null; } }
    public class EnclosureAspect { public bool IsEnclosure { get; private set; } internal static EnclosureAspect GetAspect(INominalBody subject) { return null; } }
    public class MidSurfaceAspect { public bool IsMidSurface { get; private set; } internal static MidSurfaceAspect GetAspect(INominalBody subject) { return null; } }

    internal class TransformedData<T>
    {
        public TransformedData(T data, K.Matrix transform) { Data = data; Transform = transform; }
        public T Data { get; }
        public K.Matrix Transform { get; }
    }
}
