/*
 * Builds a plate solid in the active document's main part from the current values of the Platine
 * parameter commands. On execution, the work runs inside a WriteBlock task. Each spin box integer
 * is scaled by 0.001 and a closed outline centered on the origin is laid out in the XY plane: a
 * rectangle, or an eight-sided shape with cut corners when chanfrein is checked. When percage is
 * checked, four circles are added to the same curve list. The profile is extruded by the thickness
 * into a body named "plate", and short edges are optionally rounded. The view is then zoomed, and
 * the PlatinePartCapsule command is run again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using System.Diagnostics;
using System.IO;
using OblaLio.Api.V251.Modeler;
using EX = OblaLio.Api.V251.Extensibility;
using GD = OblaLio.Api.V251.Geometry.Direction;
using Rectangle = System.Drawing.Rectangle;

using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Bas;
namespace OblaLio.Api.V251.Examples
{
    class PlatinePartValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.PlatinePartValidate";

        public PlatinePartValidateCapsule()
            : base(
                CommandName,
                Properties.Resources.ValidateText,
                Properties.Resources.Validate,
                Properties.Resources.ValidateText
                )
        {
        }


        protected override void OnUpdate(Command command)
        {
            // nothing to be done here.
            
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            // All geometry work is delegated to the static builder below.
            PlatinePartValidate();
        }

        private static void PlatinePartValidate()
        {
            Document doc = Window.ActiveWindow.Document;
            Window window1 = Window.ActiveWindow;
            Part part1 = window1.Document.MainPart;
            // The model changes run inside WriteBlock.ExecuteTask under this command's name.
            WriteBlock.ExecuteTask(CommandName, delegate
            {
                if (window1 == null) return;
                Part part = window1.Document.MainPart;
                Debug.Assert(part != null, "part != null");

                // Spin box integers are scaled by 0.001. With the defaults, longueur 200 gives
                // 0.2, largeur 150 gives 0.15 and hauteur 20 gives 0.02.
                double longueur = PlatinePartLongueurSpinBox.Value * 0.001;
                double largeur = PlatinePartLargeurSpinBox.Value * 0.001;
                double hauteur = PlatinePartHauteurSpinBox.Value * 0.001;
                double rayon = PlatinePartRayonSpinBox.Value * 0.001;
                double diameter = PlatinePartDiameterSpinBox.Value * 0.001;
                double position = PlatinePartPositionSpinBox.Value * 0.001;
                double chanf = PlatinePartChanfreinDimensionSpinBox.Value * 0.001;
                Frame frame = Frame.World;
                Point origine = Point.Create(0, 0, 0);
                // The frame at the origin with X and Y axes makes plane0 the XY plane, so the
                // outline lies at z = 0 and the extrusion follows the plane's normal.
                Frame frame0 = Frame.Create(origine, GD.DirX, GD.DirY);
                Plane plane0 = Plane.Create(frame0);

                List<ITrimmedCurve> curves = new List<ITrimmedCurve>();
                // Each corner is cut by chanf along both adjacent sides, giving eight points in
                // counterclockwise order. With the defaults, poi1 is (0.1, 0.055) and poi2 is
                // (0.08, 0.075), a diagonal of about 0.028.
                if (PlatinePartChanfreinCheckBox.Command.IsChecked)
                {
                    Point poi1 = Point.Create(longueur / 2, largeur / 2 - chanf, 0);
                    Point poi2 = Point.Create(longueur / 2 - chanf, largeur / 2, 0);
                    Point poi3 = Point.Create(-longueur / 2 + chanf, largeur / 2, 0);
                    Point poi4 = Point.Create(-longueur / 2, largeur / 2 - chanf, 0);
                    Point poi5 = Point.Create(-longueur / 2, -largeur / 2 + chanf, 0);
                    Point poi6 = Point.Create(-longueur / 2 + chanf, -largeur / 2, 0);
                    Point poi7 = Point.Create(longueur / 2 - chanf, -largeur / 2, 0);
                    Point poi8 = Point.Create(longueur / 2, -largeur / 2 + chanf, 0);


                    // Consecutive segments share endpoints and the last returns to poi1, which
                    // keeps the loop closed.
                    curves.Add(CurveSegment.Create(poi1, poi2));
                    curves.Add(CurveSegment.Create(poi2, poi3));
                    curves.Add(CurveSegment.Create(poi3, poi4));
                    curves.Add(CurveSegment.Create(poi4, poi5));
                    curves.Add(CurveSegment.Create(poi5, poi6));
                    curves.Add(CurveSegment.Create(poi6, poi7));
                    curves.Add(CurveSegment.Create(poi7, poi8));
                    curves.Add(CurveSegment.Create(poi8, poi1));
                }
                if (!PlatinePartChanfreinCheckBox.Command.IsChecked)
                {
                    // Without chamfers the outline is the plain rectangle with corners at
                    // (±longueur/2, ±largeur/2), for example (±0.1, ±0.075) with the defaults.
                    Point poi5 = Point.Create(longueur / 2, largeur / 2, 0);
                    Point poi6 = Point.Create(-longueur / 2, largeur / 2, 0);
                    Point poi7 = Point.Create(-longueur / 2, -largeur / 2, 0);
                    Point poi8 = Point.Create(longueur / 2, -largeur / 2, 0);
                    curves.Add(CurveSegment.Create(poi5, poi6));
                    curves.Add(CurveSegment.Create(poi6, poi7));
                    curves.Add(CurveSegment.Create(poi7, poi8));
                    curves.Add(CurveSegment.Create(poi8, poi5));
                }


                List<ITrimmedCurve> curves2 = new List<ITrimmedCurve>();
                // Hole centers sit position inward from both sides meeting at each corner. With
                // the defaults, circle1 is centered at (0.08, 0.055) with radius 0.01.
                Frame frame1 = Frame.Create(Point.Create(longueur / 2 - position, largeur / 2 - position, 0), GD.DirX, GD.DirY);
                Circle circle1 = Circle.Create(frame1, diameter / 2);
                Frame frame2 = Frame.Create(Point.Create(-(longueur / 2 - position), largeur / 2 - position, 0), GD.DirX, GD.DirY);
                Circle circle2 = Circle.Create(frame2, diameter / 2);
                Frame frame3 = Frame.Create(Point.Create(longueur / 2 - position, -(largeur / 2 - position), 0), GD.DirX, GD.DirY);
                Circle circle3 = Circle.Create(frame3, diameter / 2);
                Frame frame4 = Frame.Create(Point.Create(-(longueur / 2 - position), -(largeur / 2 - position), 0), GD.DirX, GD.DirY);
                Circle circle4 = Circle.Create(frame4, diameter / 2);

                // The circles join the outline in the same curve list, so they become part of the
                // single profile that is extruded.
                if (PlatinePartPercageCheckBox.Command.IsChecked)
                {
                    curves.Add(CurveSegment.Create(circle1));
                    curves.Add(CurveSegment.Create(circle2));
                    curves.Add(CurveSegment.Create(circle3));
                    curves.Add(CurveSegment.Create(circle4));
                }
                
                Profile profile0 = new Profile(plane0, curves);
                // The profile is extruded by hauteur, so the plate thickness equals the hauteur
                // spin box value scaled by 0.001.
                Body body0 = Body.ExtrudeProfile(profile0, hauteur);
                DesignBody.Create(part, "plate", body0);
                if (PlatinePartCongeRayonCheckBox.Command.IsChecked)
                {
                    List<KeyValuePair<Edge, EdgeRound>> list = new List<KeyValuePair<Edge, EdgeRound>>();
                    FixedRadiusRound round1 = new FixedRadiusRound(rayon);
                    foreach (Edge edge in body0.Edges)
                    {
                        // Only edges shorter than 0.03 are rounded. With the defaults, each 0.02
                        // vertical edge and each chamfer diagonal of about 0.028 qualifies, while
                        // the 0.2 and 0.15 sides and the circles, about 0.063 around, do not.
                        if (edge.Length < 0.03)
                        {
                            list.Add(new KeyValuePair<Edge, EdgeRound>(edge, round1));
                        }

                    }
                    // All selected edges are rounded in one call, sharing the same fixed-radius
                    // round.
                    body0.RoundEdges(list);
                }
                // Zooming to extents brings the new plate into view.
                Window.ActiveWindow.ZoomExtents();
                // Running PlatinePartCapsule again sets its face tool back on the window, so the
                // validate button stays available for the next plate.
                Command.Execute(PlatinePartCapsule.CommandName);
            });
        }

    }
}
