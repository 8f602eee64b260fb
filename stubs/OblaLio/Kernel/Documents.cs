// Stand-in for the OblaLio host (kernel): more document objects (components, custom properties, notes, sheet-metal aspect, forms and bends) and document loading. Not the real product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.DocumentModel
{
    // a component of a part: its own content part, placed by a matrix (a part is the content of one component at most)
    public class ComponentNode : DocNode, ITransformable
    {
        public ComponentNode(PartNode content, Matrix placement) { Placement = placement; Add(content); }
        public PartNode Content { get { return Children.OfType<PartNode>().First(); } }
        public Matrix Placement { get; set; }
        public void Transform(Matrix trans) { Placement = trans * Placement; }
    }

    public class CustomPropertyNode : DocNode
    {
        public CustomPropertyNode(string name, object value) { Name = name; Value = value; }
        public object Value { get; set; }
    }

    // a text note on an annotation plane: location in the plane's coordinates, anchor, font size (m)
    public class NoteNode : DocNode
    {
        public NoteNode(ParamUV location, int anchor, double fontSize, string text) { Location = location; Anchor = anchor; FontSize = fontSize; Text = text; }
        public ParamUV Location { get; }
        public int Anchor { get; }
        public double FontSize { get; }
        public string Text { get; set; }
    }

    // the sheet-metal aspect of a part: its thickness, forms and bends
    public class SheetMetalNode : DocNode
    {
        public SheetMetalNode(double thickness) { Thickness = thickness; Name = "Sheet Metal"; }
        public double Thickness { get; }
        public bool IsSuspended { get; set; }
    }

    // a form on a sheet-metal face: the profile (plane and boundary) extruded by a height out of the face into a body of the part
    public class SheetMetalFormNode : DocNode
    {
        public SheetMetalFormNode(DesignFaceNode substrate, IPlane plane, IList<ITrimmedCurve> boundary, double height)
        { Substrate = substrate; Plane = plane; Boundary = boundary.ToList(); Height = height; }
        public DesignFaceNode Substrate { get; }
        public IPlane Plane { get; }
        public IList<ITrimmedCurve> Boundary { get; }
        public double Height { get; }
    }

    // a cylindrical bend of a sheet-metal part: its inner face and radius
    public class CylindricalBendNode : DocNode
    {
        public CylindricalBendNode(DesignFaceNode face, double innerRadius) { Face = face; InnerRadius = innerRadius; Name = "Bend"; }
        public DesignFaceNode Face { get; }
        public double InnerRadius { get; }
    }

    public static class DocumentFiles
    {
        // a document read from a file: the one of this session saved there, or else a new document with that path whose
        // main part is named after the file (the stand-in reads no foreign or saved geometry back)
        public static DocumentNode Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("The document does not exist.", path);
            string full = System.IO.Path.GetFullPath(path);
            var open = DocManager.Instance.Documents.OfType<DocumentNode>().FirstOrDefault(d => !d.IsClosed && d.Path != null && System.IO.Path.GetFullPath(d.Path) == full);
            if (open != null) return open;
            var doc = DocManager.Instance.CreateDocument();
            doc.Path = path;
            doc.MainPart.Name = System.IO.Path.GetFileNameWithoutExtension(path);
            return doc;
        }
    }
}
