// Stand-in for the OblaLio host (kernel): the conversion of a part to sheet metal (the host's Sheet Metal tool). Not the real product.
using System;
using System.Linq;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.DocumentModel
{
    public static class SheetMetalConversion
    {
        // the part becomes sheet metal of that thickness; a cylindrical face of its bodies with a coaxial cylindrical face one
        // thickness further out (the outside of the same bend) is the inside of a bend of its radius
        public static SheetMetalNode Convert(PartNode part, double thickness)
        {
            if (part.Children.OfType<SheetMetalNode>().Any()) throw new InvalidOperationException("The part is already sheet metal.");
            var sheetMetal = part.Add(new SheetMetalNode(thickness));
            foreach (var body in part.Children.OfType<NominalBodyNode>())
            {
                var cylinders = body.Body.FaceList.Select(f => f.Surface).OfType<CylinderSurface>().ToList();
                foreach (var face in body.Body.FaceList.Where(f => f.Surface is CylinderSurface))
                {
                    var inner = (CylinderSurface)face.Surface;
                    if (cylinders.Any(outer => Math.Abs(outer.Radius - inner.Radius - thickness) < Accuracy.LengthAccuracy && IsOnAxis(outer.Frame, inner.Frame)))
                        sheetMetal.Add(new CylindricalBendNode((DesignFaceNode)body.GetDesignFace(face), inner.Radius));
                }
            }
            return sheetMetal;
        }

        static bool IsOnAxis(Frame other, Frame axis)
        {
            return other.DirZ.IsParallel(axis.DirZ) && Vector.Cross(other.Origin - axis.Origin, axis.DirZ.UnitVector).Magnitude < Accuracy.LengthAccuracy;
        }
    }
}
