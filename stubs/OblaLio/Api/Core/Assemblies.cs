// Stand-in for the OblaLio host (public API): components, custom part properties, notes, sheet-metal aspects, forms and bends, selection results. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.DocumentModel;
using K = OblaLio.Geometry;

namespace OblaLio.Api.V251
{
    public interface IAnnotationParentMaster : IDocObject { }
    public interface IDesignCurveParentMaster : IDocObject { }
    public interface IComponent : IDocObject, ITransformable
    {
        IPart Content { get; }
        Component Master { get; }
    }
    public interface ISheetMetalForm : IDocObject { }
    public interface ICylindricalBend : IDocObject { double InnerRadius { get; } }

    public enum LocationPoint { Undefined, Center, MiddleCenter }

    public class Component : DocObject, IComponent
    {
        Component(ComponentNode c) : base(c) { }
        ComponentNode Node { get { return (ComponentNode)RawSubject; } }
        // a component of the parent part whose content is the template part, placed at the identity
        public static Component Create(Part parent, Part template)
        {
            var p = (PartNode)Part.Unwrap("parent", parent);
            var t = (PartNode)Part.Unwrap("template", template);
            if (t.Parent != null && !(t.Parent is DocumentNode)) throw new ArgumentException("The part is already the content of a component or the main part.", "template");
            if (t.Parent != null) t.Parent.Children.Remove(t);
            return (Component)Wrap(p.Add(new ComponentNode(t, K.Matrix.Identity) { Name = t.Name }));
        }
        public IPart Content { get { return (IPart)Wrap(Node.Content); } }
        public Component Master { get { return this; } }
        public Matrix Placement { get { return Matrix.Wrap(Node.Placement); } }
        public void Transform(Matrix trans) { Node.Transform(Matrix.Unwrap("trans", trans)); }
        [Extension(typeof(ComponentNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Component((ComponentNode)subject); } }
    }

    public class CustomPartProperty : DocObject
    {
        CustomPartProperty(CustomPropertyNode c) : base(c) { }
        CustomPropertyNode Node { get { return (CustomPropertyNode)RawSubject; } }
        // sets the named property of the part (replacing the one of that name)
        public static CustomPartProperty Create(Part part, string name, object value)
        {
            Argument.ObjectIsNotNull("name", name);
            var p = (PartNode)Part.Unwrap("part", part);
            var old = p.Children.OfType<CustomPropertyNode>().FirstOrDefault(c => c.Name == name);
            if (old != null) old.Delete();
            return (CustomPartProperty)Wrap(p.Add(new CustomPropertyNode(name, value)));
        }
        public string Name { get { return Node.Name; } }
        public object Value { get { return Node.Value; } set { Node.Value = value; } }
        [Extension(typeof(CustomPropertyNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new CustomPartProperty((CustomPropertyNode)subject); } }
    }

    public class Note : DocObject, IHasLayer
    {
        Note(NoteNode n) : base(n) { }
        NoteNode Node { get { return (NoteNode)RawSubject; } }
        // a note on the annotation plane (a datum plane): location in the plane's coordinates, font size in metres
        public static Note Create(IAnnotationParentMaster parent, PointUV location, LocationPoint locationPoint, double fontSize, string text)
        {
            Argument.ObjectIsNotNull("text", text);
            Argument.LengthIsPositive("fontSize", fontSize);
            var node = (DocNode)DocObject.Unwrap("parent", (DocObject)parent);
            return (Note)Wrap(node.Add(new NoteNode(PointUV.Unwrap("location", location), (int)locationPoint, fontSize, text)));
        }
        public string Text { get { return Node.Text; } set { Node.Text = value; } }
        public PointUV Location { get { return PointUV.Wrap(Node.Location); } }
        public LocationPoint LocationPoint { get { return (LocationPoint)Node.Anchor; } }
        public double FontSize { get { return Node.FontSize; } }
        public Layer Layer { get { return LayerHelper.GetLayer(Node); } set { LayerHelper.SetLayer(Node, value); } }
        [Extension(typeof(NoteNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new Note((NoteNode)subject); } }
    }

    public class SheetMetalAspect : DocObject
    {
        SheetMetalAspect(SheetMetalNode s) : base(s) { }
        SheetMetalNode Node { get { return (SheetMetalNode)RawSubject; } }
        public double Thickness { get { return Node.Thickness; } }
        public ICollection<SheetMetalForm> Forms { get { return Node.Children.OfType<SheetMetalFormNode>().Select(f => (SheetMetalForm)Wrap(f)).ToList(); } }
        [Extension(typeof(SheetMetalNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new SheetMetalAspect((SheetMetalNode)subject); } }
    }

    public abstract class SheetMetalForm : DocObject, ISheetMetalForm
    {
        internal SheetMetalForm(SheetMetalFormNode f) : base(f) { }
        internal SheetMetalFormNode Node { get { return (SheetMetalFormNode)RawSubject; } }
        public Profile Profile { get { return new Profile((Plane)Surface.Wrap(Node.Plane), Node.Boundary.Select(c => (ITrimmedCurve)TrimmedCurve.Wrap(c)).ToList()); } }
        public DesignFace Substrate { get { return (DesignFace)Wrap(Node.Substrate); } }
        // the same form on another face, its profile carried from its plane's frame onto the given frame
        public SheetMetalForm Copy(DesignFace substrate, Frame frame)
        {
            Argument.ObjectIsNotNull("frame", frame);
            K.Matrix m = K.Matrix.CreateMapping(frame.Subject) * K.Matrix.CreateMapping(Node.Plane.Frame).Inverse;
            var plane = (Plane)Surface.Wrap(Node.Plane.CreateTransformedCopy(m));
            var boundary = Node.Boundary.Select(c => (ITrimmedCurve)TrimmedCurve.Wrap(K.TrimmedCurves.Transformed(c, m))).ToList();
            return ExtrusionForm.Create(substrate, new Profile(plane, boundary), Node.Height);
        }
        [Extension(typeof(SheetMetalFormNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new ExtrusionForm((SheetMetalFormNode)subject); } }
    }

    // a form made by extruding a profile out of a sheet-metal face: the extrusion is united with the face's body (a plain union)
    public class ExtrusionForm : SheetMetalForm
    {
        internal ExtrusionForm(SheetMetalFormNode f) : base(f) { }
        public double Height { get { return Node.Height; } }
        public static ExtrusionForm Create(DesignFace substrate, Profile profile, double height)
        {
            Argument.ObjectIsNotNull("substrate", substrate);
            Argument.ObjectIsNotNull("profile", profile);
            var face = (DesignFaceNode)Unwrap("substrate", substrate);
            var part = face.Parent == null ? null : face.Parent.Parent as PartNode;
            var sheetMetal = part == null ? null : part.Children.OfType<SheetMetalNode>().FirstOrDefault();
            if (sheetMetal == null) throw new ArgumentException("The face is not on a sheet-metal part.", "substrate");
            Modeler.Body tool = Modeler.Body.ExtrudeProfile(profile, height);
            substrate.Parent.Shape.Unite(tool);
            var node = new SheetMetalFormNode(face, Plane.Unwrap("profile", profile.Plane), TrimmedCurve.Unwrap("profile", profile.Boundary).ToList(), height) { Name = "Extrusion Form" };
            return (ExtrusionForm)Wrap(sheetMetal.Add(node));
        }
    }

    public class CylindricalBend : DocObject, ICylindricalBend
    {
        CylindricalBend(CylindricalBendNode b) : base(b) { }
        public double InnerRadius { get { return ((CylindricalBendNode)RawSubject).InnerRadius; } }
        public DesignFace Face { get { return (DesignFace)Wrap(((CylindricalBendNode)RawSubject).Face); } }
        [Extension(typeof(CylindricalBendNode))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new CylindricalBend((CylindricalBendNode)subject); } }
    }

    // an extra entry the host offers when an object is selected (e.g. "select all similar")
    public class SelectionResult
    {
        SelectionResult(string title, ICollection<IDocObject> objects) { Title = title; Objects = objects.ToList(); }
        public static SelectionResult Create(string title, ICollection<IDocObject> objects)
        {
            Argument.ObjectIsNotNull("title", title);
            Argument.ObjectIsNotNull("objects", objects);
            return new SelectionResult(title, objects);
        }
        public string Title { get; }
        public ICollection<IDocObject> Objects { get; }
    }

    // names the add-in imports with 'using' aliases without using them
    public enum VisibilityType { Visible, Hidden }
    public enum View { Front, Back, Top, Bottom, Left, Right, Isometric }
    public abstract class ToolStripItem { internal ToolStripItem() { } }
    public sealed class ToolStripButton : ToolStripItem { internal ToolStripButton() { } }
    public sealed class ToolStripSeparator : ToolStripItem { internal ToolStripSeparator() { } }
    public abstract class Menu { internal Menu() { } }
    public sealed class MenuItem : Menu { internal MenuItem() { } }
    public sealed class MenuCheckBox : Menu { internal MenuCheckBox() { } }
    public sealed class MenuSeparator : Menu { internal MenuSeparator() { } }
    public static class Log { }
}
