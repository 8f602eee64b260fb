// Stand-in for the OblaLio host (public API): creating groups (named selections) and design meshes in a part. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.DocumentModel;

namespace OblaLio.Api.V251
{
    public partial class Group
    {
        // a group is a named selection, kept in the part's table of stored selections
        public static Group Create(Part parent, string name, ICollection<IDocObject> members)
        {
            Argument.ObjectIsNotNull("members", members);
            var part = (PartNode)Part.Unwrap("parent", parent);
            var table = part.Children.OfType<StoredSelectionTableNode>().FirstOrDefault() ?? part.Add(new StoredSelectionTableNode { Name = "Groups" });
            var node = table.Add(new NamedSelectionNode { Name = name });
            node.Members.AddRange(members.Select(m => (DocNode)DocObjectGeneral.Unwrap("members", m)));
            return (Group)Wrap(node);
        }
        public string Name { get { return ((DocNode)RawSubject).Name; } }
    }

    // a triangle mesh in a part
    public class DesignMesh : DocObject, IDesignMesh
    {
        DesignMesh(OblaLio.IDesignMesh mesh) : base(mesh) { }
        public static DesignMesh Create(Part parent, string name, IList<Point> vertices, IList<int> triangles)
        {
            Argument.ObjectIsNotNull("vertices", vertices);
            Argument.ObjectIsNotNull("triangles", triangles);
            if (triangles.Count % 3 != 0 || triangles.Any(i => i < 0 || i >= vertices.Count)) throw new ArgumentException("Each triangle needs three valid vertex indices.", "triangles");
            var node = new DesignMeshNode(vertices.Select(v => Point.Unwrap("vertices", v)).ToList(), triangles) { Name = name };
            return (DesignMesh)Wrap(((PartNode)Part.Unwrap("parent", parent)).Add(node));
        }
        [Extension(typeof(OblaLio.IDesignMesh))] internal class Creator : WrapperCreator<IEvaluation, IDocObject> { public override IDocObject CreateWrapper(IEvaluation subject) { return new DesignMesh((OblaLio.IDesignMesh)subject); } }
    }
}
