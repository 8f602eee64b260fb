/*
 * Adds a Diameter row to the Geometry group of the property display for design curves whose
 * geometry is a circle. Reading formats twice the radius in the active window's length units.
 * Writing parses the text in the same units, refuses non-positive lengths and rebuilds the curve
 * with the same frame and bounds but half the entered value as its radius.
 */
using System.Diagnostics;

using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using SC = OblaLio.Api.V251;

using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;

namespace OblaLio.Api.V251.Examples
{
    class DiameterProperty : SimplePropertyDisplay
    {
        public DiameterProperty()
          : base("Geometry", "Diameter")
        { }

        public override string GetValue(IDocObject obj)
        {
            Debug.Assert(obj != null);

            var curve = obj as IDesignCurve;
            if (curve != null)
            {
                // GetGeometry<Circle> yields null for a non-circular curve, so lines and other
                // curves fall through to the null result.
                var circle = curve.Shape.GetGeometry<Circle>();
                if (circle != null)
                {
                    return Window.ActiveWindow.Units.Length.Format(2 * circle.Radius);
                }
            }
            return null;
        }
        public override bool SetValue(IDocObject obj, string value)
        {
            Debug.Assert(obj != null);
            Debug.Assert(!string.IsNullOrEmpty(value));

            double num;
            if (!Window.ActiveWindow.Units.Length.TryParse(value, out num))
                return false;

            if (!Accuracy.LengthIsPositive(num))
                return false;

            IDesignCurve design = (IDesignCurve)obj;
            // The casts assume obj is a design curve with circle geometry, the same case GetValue
            // accepts; any other object throws InvalidCastException.
            Circle circle = (Circle)design.Shape.Geometry;
            double radius = num / 2;
            // Keeping the old Bounds keeps the angular interval, so an arc keeps its span;
            // entering 20 mm gives a radius of 10 mm on the same center and axes.
            design.Shape = CurveSegment.Create(Circle.Create(circle.Frame, radius), design.Shape.Bounds);
            return true;
        }
    }
}
