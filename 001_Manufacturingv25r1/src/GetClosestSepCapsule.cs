/*
 * Provides a command that takes one selected face, finds the edge nearest to the point where it
 * was picked and measures gaps to parallel edges of an adjacent face. Update enables it only when
 * Cryptlex reports a genuine license and the selection holds exactly one object, which must be a
 * face; license errors are shown in a message box. Execution projects the picked point onto each
 * edge of the face, keeps the closest edge, takes the smaller-area face among that edge's faces,
 * then visits that face's straight edges parallel to the closest one and shows each separation and
 * edge length.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;

using Point = OblaLio.Api.V251.Geometry.Point;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class GetClosestSepCapsule : CommandCapsule
    {

        public const string CommandName = "Manufacturing_v25r1.GetClosestSep";

        public GetClosestSepCapsule()
        : base(CommandName,
             "GetClosestSep",
             Examples.Properties.Resources.Angle,
             Examples.Properties.Resources.AngleHint)
        { }
        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;

        }
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;

            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");

                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                int status1 = LexActivator.IsLicenseGenuine();

                // Only the license status is checked here, not the trial.
                if (status1 == LexStatusCodes.LA_OK)
                {
                    ICollection<IDocObject> selected = Window.ActiveWindow.ActiveContext.Selection;
                    // Any other selection count returns with the command still disabled from the
                    // first line of this method.
                    if (selected.Count != 1)
                        return;
                    if (selected.First() is IDesignFace)
                    {
                        command.IsEnabled = true;
                    }
                }
                else
                {
                    command.IsEnabled = false;
                }


            }
            catch (Cryptlex.LexActivatorException exc)
            {
                string message = "Error code: " + exc.Code.ToString() + " Error message: " + exc.Message;
                System.Windows.Forms.MessageBox.Show(message);
            }
        }
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Angle();
        }
        private static void Angle()
        {
            Window window = Window.ActiveWindow;

            ICollection<IDocObject> selection = window.ActiveContext.Selection;
            List<IDocObject> list = new List<IDocObject>();

            foreach (var item in selection)
            {
                list.Add(item);
            }
            IDesignFace df1 = list[0] as IDesignFace;
            // The point where the face was picked anchors the search for the nearest edge.
            Point point1 = Window.ActiveWindow.ActiveContext.GetSelectionPoint(df1).Value;

            var eds = df1.Edges;
            IDesignEdge closest = null;
            double min = double.PositiveInfinity;

            foreach (var ed in eds)
            {
                // ProjectPoint gives the nearest point on the edge's curve and the distance is the
                // length of the difference vector; the strict < keeps the first edge on ties, so
                // with edges 2 mm and 5 mm away the 2 mm one wins.
                CurveEvaluation curveEvaluation = ed.Shape.ProjectPoint(point1);
                double distanceTo = (curveEvaluation.Point.Vector - point1.Vector).Magnitude;
                if (distanceTo < min)
                {
                    min = distanceTo;
                    closest = ed;
                }
            }

            IDesignEdge de1 = closest;

            var faces = de1.Faces;

            IDesignFace dff1 = null;

            double min1 = double.PositiveInfinity;

            // de1 is an edge of df1, so df1 is among these faces and the result is either df1 or a
            // face across the edge, whichever has the smaller area.
            foreach (IDesignFace face in faces)
            {


                double area = face.Shape.Area;

                if (area < min1)
                {
                    min1 = area;
                    dff1 = face;
                }

            }
            var edges1 = dff1.Edges;

            // A curved closest edge has no single direction to compare against, so the user is
            // asked to pick near a straight edge instead.
            if (!(de1.Shape.Geometry is OblaLio.Api.V251.Geometry.Line)) { System.Windows.Forms.MessageBox.Show("Sélectionnez une face près d'une arête droite"); return; }
            var d1 = de1.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>().Direction;
            List<double> gap1 = new List<double>();

            IDesignEdge nearestParallelEdge = null;
            double min3 = double.PositiveInfinity;

            foreach (IDesignEdge de2 in edges1)
            {

                // Edges are filtered by the short name of their geometry type, so only Line
                // geometry gets past this point and GetGeometry below has a line to return.
                if (de2.Shape.Geometry.GetType().Name != "Line")
                {
                    continue;
                }

                var d2 = de2.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>().Direction;

                if ((d2.IsParallel(d1)))
                {
                    // The separation is measured between master shapes; the message boxes scale by
                    // 1000, so a gap of 0.0125 shows as 12.5.
                    double gap2 = de1.Master.Shape.GetClosestSeparation(de2.Master.Shape).Distance;
                    System.Windows.Forms.MessageBox.Show((gap2 * 1000).ToString()); System.Windows.Forms.MessageBox.Show((de2.Master.Shape.Length * 1000).ToString());


                    // de1 is itself an edge of dff1 and parallel to itself, so its own zero
                    // separation is dropped here, as is any parallel edge that touches it.
                    if (gap2 > 0)

                    {
                        if (gap2 < min3)
                        {
                            gap1.Add(gap2);
                            min3 = gap2;
                            nearestParallelEdge = de2;
                        }
                    }   
                }
            }
        }
    }
}
