/*
 * Builds a lofted transition solid in a new document from the TremieRondCarreIncline spin-box
 * values. The bottom is a rounded rectangle on the XY plane; the top is a rounded square close to
 * a circle, placed at the given height and tilted about the X axis. OnExecute calls the static
 * builder, which does all modelling inside one WriteBlock task. The builder reads each input once,
 * builds two eight-segment profiles in matching order and lofts them into a body. It then deletes
 * the construction curves and zooms to fit.
 */
using System.Drawing;
using System.Collections.Generic;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Line = OblaLio.Api.V251.Geometry.Line;
using Point = OblaLio.Api.V251.Geometry.Point;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Display;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using System;
using System.Diagnostics;
using OblaLio.Api.V251.Examples;

namespace OblaLio.Api.V251.Examples
{
    internal class TremieRondCarreInclineValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRondCarreInclineValidate";

        public TremieRondCarreInclineValidateCapsule()
          : base(TremieRondCarreInclineValidateCapsule.CommandName,
          Resources.TremieRectangleValidateText,
          Resources.ValidateImage,
          Resources.TremieRectangleValidateHint)
        {
        }

        //-----------------------------------------------------------------------------
        protected override void OnUpdate(Command command)
        {
            Window w = Window.ActiveWindow;
        }

        //-----------------------------------------------------------------------------
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TremieRondCarreInclineValidate();
        }

        //-----------------------------------------------------------------------------




        static void TremieRondCarreInclineValidate()
        {

            // A new document is created first; the window read next supplies the main part that
            // receives the geometry, and with no active window the task does nothing.
            Document document = Document.Create();

            Window activeWindow = Window.ActiveWindow;
            WriteBlock.ExecuteTask(CommandName, delegate
            {
                
                if (activeWindow == null)
                    return;

                Part part;
                part = activeWindow.Document.MainPart;
                Debug.Assert(part != null, "part != null");

                List<ITrimmedCurve> profils_straights = new List<ITrimmedCurve>();
                List<ITrimmedCurve> profils_tilted = new List<ITrimmedCurve>();

                // Spin-box integers are scaled by 0.001, so a start length of 400 becomes 0.4.
                double Longueur0 = TremieRondCarreInclineStartLongueurSpinBox.Value * 0.001;
                double Largeur0 = TremieRondCarreInclineStartLargeurSpinBox.Value * 0.001;
                
                double diameter = TremieRondCarreInclineDiametreSpinBox.Value * 0.001;

                double height = TremieRondCarreInclineHauteurSpinBox.Value * 0.001;
                // Degrees to radians: 20 gives about 0.349.
                double angle = TremieRondCarreInclineAngleSpinBox.Value * Math.PI / 180;
                
                // The top corner radius is half the diameter less 0.001, leaving a straight flat
                // of 0.002 between arcs. For a diameter of 0.2 the radius is 0.099, and T2 to T3
                // runs from x = 0.001 to x = -0.001, so the top profile is nearly a circle.
                double top_radius_corners = diameter/2 - 0.001;
                double radius_corners = TremieRondCarreInclineRayonSpinBox.Value * 0.001;

                // Two named datum planes are added; they are not curves, so the deletion loop at
                // the end keeps them.
                DatumPlane.Create(part, "PlanYZ", Plane.PlaneYZ);
                DatumPlane.Create(part, "PlanXZ", Plane.PlaneZX);
                //#########################################################################

                Point origin = Point.Create(0.0, 0.0, 0.0);
                Frame frame = Frame.Create(origin, Direction.DirX, Direction.DirY);
                Plane bottom = Plane.Create(frame);

                Point top_origin = Point.Create(0.0, 0.0, height);
                Frame top_frame = Frame.Create(top_origin, Direction.DirX, Direction.DirY);
                Plane top_plane = Plane.Create(top_frame);


                // S1 to S8 go anticlockwise round the bottom rounded rectangle from the +X side,
                // two points per corner where the arc meets the sides. With length 0.4, width 0.4
                // and radius 0.05, S1 is (0.2, 0.15, 0) and S2 is (0.15, 0.2, 0). If the radius
                // exceeds half a side, these points cross over.
                Point S1 = Point.Create(Longueur0 / 2, Largeur0 / 2 - radius_corners, 0);
                Point S2 = Point.Create(Longueur0 / 2 - radius_corners, Largeur0 / 2, 0);
                Point S3 = Point.Create(-Longueur0 / 2 + radius_corners, Largeur0 / 2, 0);
                Point S4 = Point.Create(-Longueur0 / 2, Largeur0 / 2 - radius_corners, 0);
                Point S5 = Point.Create(-Longueur0 / 2, - Largeur0 / 2 + radius_corners, 0);
                Point S6 = Point.Create(-Longueur0 / 2 + radius_corners, - Largeur0 / 2, 0);
                Point S7 = Point.Create(Longueur0 / 2 - radius_corners, - Largeur0 / 2, 0);
                Point S8 = Point.Create(Longueur0 / 2, - Largeur0 / 2 + radius_corners, 0);

                // O1 to O4 are the bottom arc centres, each inset by the radius from a corner; in
                // the example above O1 is (0.15, 0.15, 0).
                Point O1 = Point.Create(Longueur0 / 2 - radius_corners, Largeur0 / 2 - radius_corners, 0);
                Point O2 = Point.Create(-Longueur0 / 2 + radius_corners, Largeur0 / 2 - radius_corners, 0);
                Point O3 = Point.Create(-Longueur0 / 2 + radius_corners, - Largeur0 / 2 + radius_corners, 0);
                Point O4 = Point.Create(Longueur0 / 2 - radius_corners, - Largeur0 / 2 + radius_corners, 0);

                // T1 to T8 repeat the S layout on a square of side equal to the diameter at z =
                // height, so both profiles start on the +X side and run the same way.
                Point T1 = Point.Create(diameter / 2, diameter / 2 - top_radius_corners, height);
                Point T2 = Point.Create(diameter / 2 - top_radius_corners, diameter / 2, height);
                Point T3 = Point.Create(-diameter / 2 + top_radius_corners, diameter / 2, height);
                Point T4 = Point.Create(-diameter / 2, diameter / 2 - top_radius_corners, height);
                Point T5 = Point.Create(-diameter / 2, -diameter / 2 + top_radius_corners, height);
                Point T6 = Point.Create(-diameter / 2 + top_radius_corners, -diameter / 2, height);
                Point T7 = Point.Create(diameter / 2 - top_radius_corners, -diameter / 2, height);
                Point T8 = Point.Create(diameter / 2, -diameter / 2 + top_radius_corners, height);

                // P1 to P4 are the top arc centres, inset by the top corner radius, which for a
                // diameter of 0.2 puts them 0.001 from each axis.
                Point P1 = Point.Create(diameter / 2 - top_radius_corners, diameter / 2 - top_radius_corners, height);
                Point P2 = Point.Create(-diameter / 2 + top_radius_corners, diameter / 2 - top_radius_corners, height);
                Point P3 = Point.Create(-diameter / 2 + top_radius_corners, -diameter / 2 + top_radius_corners, height);
                Point P4 = Point.Create(diameter / 2 - top_radius_corners, -diameter / 2 + top_radius_corners, height);

                // Straight
                Point[] S = new Point[8] { S1, S2, S3, S4, S5, S6, S7, S8 };
                // Tilted
                Point[] T = new Point[8] { T1, T2, T3, T4, T5, T6, T7, T8 };
                

                // Segments alternate arc then line, the arc from S1 to S2 about O1 and then the
                // line from S2 to S3, until the last line closes S8 back to S1. The top follows
                // the same order so the loft pairs segment i with segment i.
                profils_straights.Add(CurveSegment.CreateArc(O1, S1, S2, Direction.DirZ));
                profils_straights.Add(CurveSegment.Create(S[1], S[2]));

                profils_straights.Add(CurveSegment.CreateArc(O2, S3, S4, Direction.DirZ));
                profils_straights.Add(CurveSegment.Create(S[3], S[4]));

                profils_straights.Add(CurveSegment.CreateArc(O3, S5, S6, Direction.DirZ));
                profils_straights.Add(CurveSegment.Create(S[5], S[6]));

                profils_straights.Add(CurveSegment.CreateArc(O4, S7, S8, Direction.DirZ));
                profils_straights.Add(CurveSegment.Create(S[7], S[0]));

                // Rotates by the angle about the line through (0, 0, height) along X, so the top
                // pivots about its own centre; at 20 degrees a top point at y = 0.1 moves to y ≈
                // 0.094 and shifts about 0.034 in z.
                Matrix transform_rotation = Matrix.CreateRotation(Line.Create(top_origin, Direction.DirX), angle);

                // The bottom segments also become design curves here; the loop at the end deletes
                // them again.
                DesignCurve cure_n1 = DesignCurve.Create(part, profils_straights[0]);
                DesignCurve cure_n2 = DesignCurve.Create(part, profils_straights[1]);
                DesignCurve cure_n3 = DesignCurve.Create(part, profils_straights[2]);
                DesignCurve cure_n4 = DesignCurve.Create(part, profils_straights[3]);
                DesignCurve cure_n5 = DesignCurve.Create(part, profils_straights[4]);
                DesignCurve cure_n6 = DesignCurve.Create(part, profils_straights[5]);
                DesignCurve cure_n7 = DesignCurve.Create(part, profils_straights[6]);
                DesignCurve cure_n8 = DesignCurve.Create(part, profils_straights[7]);

                // The top segments are made design curves first because the rotation is applied
                // through DesignCurve.Transform.
                DesignCurve cure_n1_trans = DesignCurve.Create(part, CurveSegment.CreateArc(P1, T1, T2, Direction.DirZ));
                DesignCurve cure_n2_trans = DesignCurve.Create(part, CurveSegment.Create(T[1], T[2]));
                DesignCurve cure_n3_trans = DesignCurve.Create(part, CurveSegment.CreateArc(P2, T3, T4, Direction.DirZ));
                DesignCurve cure_n4_trans = DesignCurve.Create(part, CurveSegment.Create(T[3], T[4]));
                DesignCurve cure_n5_trans = DesignCurve.Create(part, CurveSegment.CreateArc(P3, T5, T6, Direction.DirZ));
                DesignCurve cure_n6_trans = DesignCurve.Create(part, CurveSegment.Create(T[5], T[6]));
                DesignCurve cure_n7_trans = DesignCurve.Create(part, CurveSegment.CreateArc(P4, T7, T8, Direction.DirZ));
                DesignCurve cure_n8_trans = DesignCurve.Create(part, CurveSegment.Create(T[7], T[0]));

                cure_n1_trans.Transform(transform_rotation);
                cure_n2_trans.Transform(transform_rotation);
                cure_n3_trans.Transform(transform_rotation);
                cure_n4_trans.Transform(transform_rotation);
                cure_n5_trans.Transform(transform_rotation);
                cure_n6_trans.Transform(transform_rotation);
                cure_n7_trans.Transform(transform_rotation);
                cure_n8_trans.Transform(transform_rotation);

                // The rotated Shape of each curve is collected in the same arc-line order as the
                // bottom list.
                profils_tilted.Add(cure_n1_trans.Shape);
                profils_tilted.Add(cure_n2_trans.Shape);
                profils_tilted.Add(cure_n3_trans.Shape);
                profils_tilted.Add(cure_n4_trans.Shape);
                profils_tilted.Add(cure_n5_trans.Shape);
                profils_tilted.Add(cure_n6_trans.Shape);
                profils_tilted.Add(cure_n7_trans.Shape);
                profils_tilted.Add(cure_n8_trans.Shape);


                //#########################################################################
                Body body = Body.LoftProfiles(new List<ITrimmedCurve>[] { profils_straights, profils_tilted }, false, false);

                // The body is lofted above from the bottom list first and the tilted list second,
                // and is added to the main part under the name in Resources.Tremie1Text.
                DesignBody tremie1 = DesignBody.Create(part, Resources.Tremie1Text, body);

                Window.ActiveWindow.InteractionMode = InteractionMode.Solid;

                // Deletes every design curve in the main part, including the sixteen built above,
                // leaving the solid and the datum planes.
                foreach (DesignCurve curve in part.Curves)
                {
                    curve.Delete();
                }

                //#########################################################################
                Window.ActiveWindow.ZoomExtents();
            });
        }

    }
}
