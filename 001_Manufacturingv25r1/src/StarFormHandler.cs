/*
 * Supplies a sheet metal form that stamps a star. The preview builds a fixed StarProfile on the XY
 * plane, and creating the form extrudes the chosen profile from the substrate face.
 */
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using SC = OblaLio.Api.V251;

using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;

namespace OblaLio.Api.V251.Examples
{
    class StarFormHandler : SheetMetalFormHandler
    {
        public override SheetMetalFormPreview CreatePreview()
        {
            var profile = new StarProfile(Plane.PlaneXY, 6, 0.004, 0.006);
            return new SheetMetalFormPreview("Star Form", profile);
        }
        public override SheetMetalForm CreateForm(DesignFace substrate, Profile profile)
        {
            var part = substrate.GetAncestor<Part>();
            var sheetMetal = part.SheetMetal;
            double thickness = sheetMetal.Thickness;
            // Depth is twice the sheet thickness, so a 1.5 mm sheet gives a 3 mm form; the
            // substrate must lie in a part that has sheet metal.
            return ExtrusionForm.Create(substrate, profile, 2 * thickness);
        }
    }
}
