using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;

namespace Manufacturing.Tests.AddIn
{
    // loads the add-in once per run as the host does: Connect, Initialize (each command is created once per process)
    static class AddInHost
    {
        static Manufacturing_v25r1 addIn;

        public static Manufacturing_v25r1 Load()
        {
            // The add-in is built and initialised only once per test run, so command states such
            // as the checked hopper type and the thickness text carry over from one test to the
            // next. Tests that change them put them back.
            if (addIn == null)
            {
                addIn = new Manufacturing_v25r1();
                addIn.Connect();
                addIn.Initialize();
            }
            return addIn;
        }

        // what the ribbon does when the user types a value in a spin box
        public static void SetSpinBox(string command, double value)
        {
            var state = (SpinBoxState)Command.GetCommand(command).ControlState;
            // Only the value changes. The new state keeps the minimum and maximum of the current
            // one.
            Command.GetCommand(command).ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
        }

        // the user clicks the objects one after the other, at these points
        public static void Pick(params Tuple<IDocObject, Point>[] picks)
        {
            InteractionContext context = Window.ActiveWindow.ActiveContext;
            // Null clears any earlier selection, so only these picks are selected; each pick then
            // adds to the selection.
            context.Selection = null;
            foreach (var pick in picks)
                context.Pick(pick.Item1, pick.Item2, true);
        }

        public static Tuple<IDocObject, Point> At(IDocObject o, double x, double y, double z) { return Tuple.Create(o, Point.Create(x, y, z)); }

        // a sheet strip 200 mm wide (along Y) of the given lengths, each bent from the previous by the given angle
        public static Body Strip(double[] lengths, double[] bends)
        {
            var points = new List<Point> { Point.Origin };
            double angle = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                // bends[i - 1] turns segment i from segment i - 1 and the angles add up, so bends
                // needs at least lengths.Length - 1 entries. For example, lengths {0.1, 0.1} and
                // bends {π/2} give the points (0,0,0), (0.1,0,0) and (0.1,0,0.1).
                if (i > 0) angle += bends[i - 1];
                points.Add(points[i] + Vector.Create(Math.Cos(angle), 0, Math.Sin(angle)) * lengths[i]);
            }
            // Each side is the polyline of the segments moved to y. Lofting the side at 0 to the
            // side at 0.2 m gives the 200 mm width.
            Func<double, ICollection<ITrimmedCurve>> side = y => Enumerable.Range(0, lengths.Length)
                .Select(i => (ITrimmedCurve)CurveSegment.Create(points[i] + Vector.Create(0, y, 0), points[i + 1] + Vector.Create(0, y, 0))).ToList();
            return Body.LoftProfiles(new List<ICollection<ITrimmedCurve>> { side(0), side(0.2) }, false, true);
        }
    }
}
