// Stand-in for the OblaLio host (public API): body editing (split, pieces, imprint, deleted, offset and rounded faces) and edge rounds. Not the real product.
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using K = OblaLio.Modeler;
using KG = OblaLio.Geometry;

namespace OblaLio.Api.V251.Modeler
{
    public enum RepairAction { None }

    public abstract class EdgeRound { internal EdgeRound() { } }
    public class FixedRadiusRound : EdgeRound
    {
        public FixedRadiusRound(double radius) { Argument.LengthIsPositive("radius", radius); Radius = radius; }
        public double Radius { get; }
    }

    // what an operation did to the bodies it worked on
    public class Tracker { }

    // names the add-in imports with 'using static' without using them
    public static class SheetMetal { }

    public partial class Body
    {
        // the connected pieces of the body, each as a new body
        public ICollection<Body> SeparatePieces() { return K.BodyEditing.Pieces(Kernel).Select(b => Wrap(b)).ToList(); }
        public void Split(Plane plane) { Split(plane, null); }
        // plain: the split is recorded in the body's history
        public void Split(Plane plane, Tracker tracker)
        {
            KG.IPlane p = Plane.Unwrap("plane", plane);
            K.BodyEditing.Record(Kernel, string.Format("Split by the plane at {0} normal {1}", p.Origin, p.DirZ));
        }
        public void Imprint(Body other) { K.BodyEditing.Imprint(Kernel, ((Body)other).Kernel); K.BodyEditing.Imprint(other.Kernel, Kernel); }
        public void DeleteFaces(ICollection<Face> faces, RepairAction repair)
        {
            Argument.ObjectIsNotNull("faces", faces);
            var kfaces = faces.Select(f => (K.ModelerFace)Face.Unwrap("faces", f)).ToList();
            if (kfaces.Any(f => f.Owner != Kernel)) throw FacesFromWrongBody;
            Kernel.DeleteFaces(kfaces.Cast<K.IFace>().ToList(), null, null);
        }
        // plain: recorded in the body's history
        public void OffsetFaces(ICollection<Face> faces, double distance)
        {
            Argument.ObjectIsNotNull("faces", faces);
            K.BodyEditing.Record(Kernel, string.Format("OffsetFaces of {0} face(s) by {1}", faces.Count, distance));
        }
        // plain: recorded in the body's history
        public void RoundEdges(ICollection<KeyValuePair<Edge, EdgeRound>> rounds)
        {
            Argument.ObjectIsNotNull("rounds", rounds);
            K.BodyEditing.Record(Kernel, string.Format("RoundEdges of {0} edge(s), radii {1}", rounds.Count, string.Join(", ", rounds.Select(r => r.Value is FixedRadiusRound ? ((FixedRadiusRound)r.Value).Radius.ToString() : "?"))));
        }
        public Separation GetClosestSeparation(ITrimmedGeometry other) { return Separation.Between(KG.Bounded.Of(Kernel), other); }
    }
}
