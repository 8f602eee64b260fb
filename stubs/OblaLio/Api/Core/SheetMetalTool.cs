// Stand-in for the OblaLio host (public API side): the host's Sheet Metal tool as the user runs it on a part (a host path, not public API). Not the real product.
using OblaLio.DocumentModel;

namespace OblaLio.Api.V251
{
    internal static class SheetMetalTool
    {
        // converts the part to sheet metal of the given thickness; its bends are found in its bodies
        internal static SheetMetalAspect Convert(Part part, double thickness)
        {
            Argument.LengthIsPositive("thickness", thickness);
            return (SheetMetalAspect)DocObject.Wrap(SheetMetalConversion.Convert((PartNode)Part.Unwrap("part", part), thickness));
        }
    }
}
