/*
 * Builds tenon and mortise bodies from two selected faces: a cylindrical face, picked near one of
 * its edges, and a planar face on a second body. Inside one write task it finds the cylinder edge
 * nearest the pick, takes the smallest-area face on that edge, and builds two closed profiles from
 * arcs of its circular edges. One profile uses the tenon length and the other is widened by half
 * the gap length. The first is extruded to the nearest parallel face plus the gap height and
 * united into the cylinder's body; the second is extruded to that distance and subtracted from the
 * second body. Each is repeated at equal rotations about the edge circle's axis, and temporary
 * datums are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Window = OblaLio.Api.V251.Window;

namespace OblaLio.Api.V251.Examples
{
    internal class TenonTubeMultipleValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TenonTubeMultipleValidate";

        public TenonTubeMultipleValidateCapsule()
            : base(CommandName, Resources.TenonTubeValidateText, Resources.Validate, Resources.TenonTubeValidateHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            // Enabled only when a window is active and exactly two design faces are selected.
            // Execution indexes the first two selected objects, so it relies on this count.
            command.IsEnabled = Window.ActiveWindow != null && Window.ActiveWindow.GetAllSelectedIDesignFaces().Count == 2;
        }
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TenonTubeMultipleValidate();
        }

        private static void TenonTubeMultipleValidate()
        {
                Window window = Window.ActiveWindow;
                // All model edits below run inside this WriteBlock task named after the command.
                WriteBlock.ExecuteTask(CommandName, delegate
                {
                    if (window == null)
                        return;
                Part part = window.Document.MainPart;
                System.Diagnostics.Debug.Assert(part != null ,"part != null");
                // Spin-box values are divided by 1000 before use: a length of 30 becomes 0.03, a
                // gap height of 5 becomes 0.005 and a gap length of 2 becomes 0.002. The quantity
                // is used as is.
                double tenonTubeMultipleLength = TenonTubeMultipleLengthSpinBox.Value / 1000;
                int tenonTubeMultipleQty = TenonTubeMultipleQtySpinBox.Value;
                double tenonTubeMultipleHeigth = TenonTubeMultipleGapHeigthSpinBox.Value / 1000;
                double tenonTubeMultipleGapLength = TenonTubeMultipleGapLengthSpinBox.Value / 1000;

                Window window1 = Window.ActiveWindow;
                // Selection order sets the roles. The first object is treated as the cylindrical
                // tenon face, and the second as the planar face on the mortise side.
                ICollection< IDocObject> SelectedFaces = window1.ActiveContext.Selection;
                List<IDocObject> docobjs = new List<IDocObject>();

                foreach (IDocObject docobj in SelectedFaces)
                { docobjs.Add(docobj); }

                    //récupération des faces  
                    IDesignFace des1 = docobjs[0] as IDesignFace;
                    IDesignFace des2 = docobjs[1] as IDesignFace;
                    IDesignBody des1Body = des1.Parent;
                    IDesignBody des2Body = des2.Parent;
                    OblaLio.Api.V251.Modeler.Body des1Shape = des1Body.Master.Shape;
                    OblaLio.Api.V251.Modeler.Body des2Shape = des2Body.Master.Shape;
                    Part des1masterPart = des1Body.Master.Parent;
                    Part des2masterPart = des2Body.Master.Parent;

                //Vérification surface
                if (((IHasTrimmedSurface)des1).Shape.Geometry.GetType().Name != "Cylinder")
                {
                    // The checks compare the geometry's runtime type name, so face 1 must be a
                    // Cylinder and face 2 a Plane. The third check needs a pick point recorded on
                    // face 1. A failed check shows a message and ends the task with no geometry
                    // created.
                    MessageBox.Show("La sélection 1 doit être une face cylindrique");
                }
                else if (!(((IHasTrimmedSurface)des2).Shape.Geometry.GetType().Name == "Plane"))
                {
                    MessageBox.Show("La sélection 2 doit être une face plane");
                }
                else if (Window.ActiveWindow.ActiveContext.GetSelectionPoint(des1) == null)
                {
                    MessageBox.Show("La sélection 1 doit être cliquée près de l'arête");
                }

                //Récupération des arètes
                else
                {
                    // The pick point decides which edge of the cylinder face the profiles are
                    // built from.
                    OblaLio.Api.V251.Geometry.Point pickSel = Window.ActiveWindow.ActiveContext.GetSelectionPoint(des1).Value;
                    IDesignEdge designEdge = null;
                    double minProxistance = double.PositiveInfinity;
                    ICollection<IDesignEdge> edges = des1.Edges;

                    double minimumDist = Double.PositiveInfinity;

                    foreach (IDesignEdge edge in edges)
                    {
                        // Each edge is projected against the pick point, and the edge with the
                        // smallest distance wins. The comparison is strict, so on a tie the first
                        // edge met is kept.
                        CurveEvaluation curveEvaluationProjection = edge.Shape.ProjectPoint(pickSel);
                        double dist = (curveEvaluationProjection.Point.Vector - pickSel.Vector).Magnitude;

                        if (dist < minProxistance)
                        {
                            minProxistance = dist;
                            designEdge = edge;
                        }
                    }

                    IDesignEdge desEdge = designEdge;
                    ICollection<IDesignFace> faces = desEdge.Faces;

                    List<double> distanceList = new List<double>();

                    IDesignFace designFaceMinArea = null;
                    double areaMin = double.PositiveInfinity; ;

                    // Of the faces sharing the chosen edge, the one with the smallest area is
                    // kept, and ties keep the first one met. Later steps treat this face as a
                    // plane whose first two edges are circles.
                    foreach (IDesignFace designFace in faces)
                    {
                        double surfaceArea = designFace.Shape.Area;

                        if (surfaceArea < areaMin)
                        {
                            areaMin = surfaceArea;
                            designFaceMinArea = designFace;
                        }
                    }



                    ICollection<IDesignEdge> desEdges2 = designFaceMinArea.Edges;
                    IDesignEdge[] arrayOfedge = desEdges2.ToArray();

                    CurveSegment circleSegment1 = null;
                    CurveSegment circleSegment2 = null;
                    CurveSegment connectingEdge1 = null;
                    CurveSegment connectingEdge2 = null;


                    CurveSegment circleSegment3 = null;
                    CurveSegment circleSegment4 = null;
                    CurveSegment connectingEdge3 = null;
                    CurveSegment connectingEdge4 = null;

                    double edgeLength = arrayOfedge[0].Shape.Length;

                    double tenonRadius = ((IHasTrimmedSurface)des1).Shape.GetGeometry<Cylinder>().Radius;
                    // Arc angles are arc length divided by radius. With a radius of 0.05, a length
                    // of 0.03 gives 0.6, so the interval runs from -0.3 to 0.3. With a gap of
                    // 0.002 the widened value is (0.03 + 0.001) / 0.05 = 0.62, giving -0.31 to
                    // 0.31.
                    double AngleLarge = (tenonTubeMultipleLength / tenonRadius);

                    double AngleLargeWithGap = ((tenonTubeMultipleLength + tenonTubeMultipleGapLength / 2) / tenonRadius);
                    double AngleWithGapDecal = -0.5 * AngleLargeWithGap;
                    double AngleWithGapDecalpos = 0.5 * AngleLargeWithGap;

                    double AngleDecal = -0.5 * AngleLarge;
                    double AngleDecalpos = 0.5 * AngleLarge;

                    //Extrusion profil cobra

                    if (arrayOfedge[0].Shape.Geometry.GetType().Name == "Circle")
                    {
                        Curve curve = arrayOfedge[0].Master.Shape.Geometry;
                        // Both circular edges are trimmed to the same parameter interval. A
                        // segment stays null if its edge is not a Circle.
                        circleSegment1 = CurveSegment.Create(curve, Interval.Create(AngleDecal, AngleDecalpos));

                    }

                    if (arrayOfedge[1].Shape.Geometry.GetType().Name == "Circle")
                    {
                        Curve curve2 = arrayOfedge[1].Master.Shape.Geometry;
                        circleSegment2 = CurveSegment.Create(curve2, Interval.Create(AngleDecal, AngleDecalpos));

                    }

                    // The closing lines must join nearest ends. If segment 1's start lies closer
                    // to segment 2's end, the lines are built from a reversed copy of segment 1,
                    // joining its end to segment 2's start. If the two distances are exactly
                    // equal, neither branch runs and the connectors stay null.
                    if ((circleSegment1.StartPoint - circleSegment2.StartPoint).Magnitude > (circleSegment1.StartPoint - circleSegment2.EndPoint).Magnitude)
                    {
                        CurveSegment reversedSegment1 = circleSegment1.CreateReversedCopy();
                        connectingEdge1 = CurveSegment.Create(reversedSegment1.StartPoint, circleSegment2.StartPoint);
                        connectingEdge2 = CurveSegment.Create(reversedSegment1.EndPoint, circleSegment2.EndPoint);
                    }

                    if ((circleSegment1.StartPoint - circleSegment2.StartPoint).Magnitude < (circleSegment1.StartPoint - circleSegment2.EndPoint).Magnitude)
                    {

                        connectingEdge1 = CurveSegment.Create(circleSegment1.StartPoint, circleSegment2.StartPoint);
                        connectingEdge2 = CurveSegment.Create(circleSegment1.EndPoint, circleSegment2.EndPoint);

                    }


                    //Dessin gap
                    if (arrayOfedge[0].Shape.Geometry.GetType().Name == "Circle")
                    {
                        Curve curve = arrayOfedge[0].Master.Shape.Geometry;
                        // These arcs are built the same way as above but with the wider gap
                        // interval and an extra true argument; they form the mortise profile.
                        circleSegment3 = CurveSegment.Create(curve, Interval.Create(AngleWithGapDecal, AngleWithGapDecalpos), true);

                    }

                    if (arrayOfedge[1].Shape.Geometry.GetType().Name == "Circle")
                    {
                        Curve curve2 = arrayOfedge[1].Master.Shape.Geometry;
                        circleSegment4 = CurveSegment.Create(curve2, Interval.Create(AngleWithGapDecal, AngleWithGapDecalpos), true);

                    }

                    if ((circleSegment3.StartPoint - circleSegment4.StartPoint).Magnitude > (circleSegment3.StartPoint - circleSegment4.EndPoint).Magnitude)
                    {
                        CurveSegment reversedSegment3 = circleSegment3.CreateReversedCopy();
                        connectingEdge3 = CurveSegment.Create(reversedSegment3.StartPoint, circleSegment4.StartPoint);
                        connectingEdge4 = CurveSegment.Create(reversedSegment3.EndPoint, circleSegment4.EndPoint);
                    }

                    if ((circleSegment3.StartPoint - circleSegment4.StartPoint).Magnitude < (circleSegment3.StartPoint - circleSegment4.EndPoint).Magnitude)
                    {
                        connectingEdge3 = CurveSegment.Create(circleSegment3.StartPoint, circleSegment4.StartPoint);
                        connectingEdge4 = CurveSegment.Create(circleSegment3.EndPoint, circleSegment4.EndPoint);
                    }

                    //Getting direction from the selected face
                    ICollection<IDesignFace> designFacesOnTenonFace = des2.Parent.Faces;
                    double Lineardistance = double.PositiveInfinity;
                    List<double> distanceCurveList = new List<double>();

                    SurfaceEvaluation eval = ((IHasTrimmedSurface)des2).Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                    // The normal is evaluated at UV (0,0), which gives the face direction because
                    // a plane's normal is the same everywhere.
                    Direction surfaceDirection = eval.Normal.UnitVector.Direction;

                    // Only planar faces of the second body that are parallel to that normal and
                    // separated from it by a positive distance are kept. A distance is recorded
                    // only when it beats the running minimum.
                    foreach (IDesignFace desFace in designFacesOnTenonFace)
                    {
                        if (((IHasTrimmedSurface)desFace).Shape.Geometry.GetType().Name != "Plane")
                        { continue; }

                        SurfaceEvaluation eval2 = ((IHasTrimmedSurface)desFace).Shape.Geometry.Evaluate(PointUV.Create(0, 0));

                        if (!(eval2.Normal.UnitVector.Direction.IsParallel(surfaceDirection)))
                        {
                            continue;
                        }

                        double distance = ((IHasTrimmedSurface)desFace).Shape.GetClosestSeparation(((IHasTrimmedSurface)des2).Shape).Distance;

                        if (distance <= 0)
                        {
                            // A zero separation is skipped, which excludes the selected face
                            // itself and any face touching it.
                            continue;
                        }

                        if (distance < Lineardistance)
                        {
                            Lineardistance = distance;
                            distanceCurveList.Add(distance);
                        }
                    }

                    if (distanceCurveList.Count == 0)
                    {
                        MessageBox.Show("Aucune face parallèle trouvée");
                        return;
                    }
                    distanceCurveList.Sort();
                    // After sorting, entry 0 is the nearest parallel face. For example, distances
                    // of 0.012 and then 0.008 give 0.008.
                    double distancefinal = distanceCurveList[0];

                    //Extrusion

                    ITrimmedSurface trimmedsurface1 = ((IHasTrimmedSurface)designFaceMinArea).Shape;
                    ITrimmedSurface trimmedsurface2 = ((IHasTrimmedSurface)des2).Shape;

                    bool bIsReversed1 = trimmedsurface1.IsReversed;
                    bool bIsReversed2 = trimmedsurface2.IsReversed;

                    double Distance1 = 0;
                    double DistanceToExtrude = 0;

                    // The extrusion sign follows the end face's IsReversed flag, so a distance of
                    // 0.008 becomes -0.008 when the face is reversed.
                    if (bIsReversed1 == false)
                    {
                        Distance1 = distancefinal;
                    DistanceToExtrude = distancefinal;
                    }

                    if (bIsReversed1 == true)
                    {
                        Distance1 = -distancefinal;
                    DistanceToExtrude = -distancefinal;
                    }


                    List<ITrimmedCurve> list = new List<ITrimmedCurve>();
                    List<ITrimmedCurve> list2 = new List<ITrimmedCurve>();

                    list.Add(circleSegment1);
                    list.Add(circleSegment2);
                    list.Add(connectingEdge1);
                    list.Add(connectingEdge2);

                    list2.Add(circleSegment3);
                    list2.Add(circleSegment4);
                    list2.Add(connectingEdge3);
                    list2.Add(connectingEdge4);


                    IComponent designObject = docobjs[0].GetAncestor<Component>();
                    IComponent designObject2 = docobjs[1].GetAncestor<Component>();

                    ICollection<ICoordinateSystem> tenonCoordColl = designObject.Content.CoordinateSystems;
                    ICollection<ICoordinateSystem> mortaiseCoordColl = designObject2.Content.CoordinateSystems;
                    // Both components containing the selections need at least one coordinate
                    // system; otherwise a message is shown and nothing is built.
                    if (tenonCoordColl.Count == 0 || mortaiseCoordColl.Count == 0)
                    {
                        MessageBox.Show("Chaque composant doit avoir un système de coordonnées");
                        return;
                    }

                    List<Frame> FramesColl = new List<Frame>();

                    CoordinateSystem Coord = null;

                    foreach (ICoordinateSystem coordinateSystem in tenonCoordColl)
                    {
                        FramesColl.Add(coordinateSystem.Frame);
                    }

                    // Frames are appended tenon first, then mortise. Index 0 is therefore the
                    // tenon component's first frame, and index tenonCoordColl.Count is the mortise
                    // component's first frame.
                    foreach (ICoordinateSystem coordinateSystem in mortaiseCoordColl)
                    {
                        FramesColl.Add(coordinateSystem.Frame);
                    }
                    OblaLio.Api.V251.Geometry.Matrix matrixTenon;
                    OblaLio.Api.V251.Geometry.Matrix matrixMortaise;
                    matrixTenon = OblaLio.Api.V251.Geometry.Matrix.CreateMapping(FramesColl[0]);
                    matrixMortaise = OblaLio.Api.V251.Geometry.Matrix.CreateMapping(FramesColl[tenonCoordColl.Count]);

                    Matrix matrixTenonMaster = designObject.TransformToMaster;
                    Matrix placementTenon = designObject.Master.Placement;
                    Matrix placementMortaise = designObject2.Master.Placement;

                    Plane GottenPlane = ((IHasTrimmedSurface)designFaceMinArea).Shape.GetGeometry<Plane>();
                    // A temporary datum plane is created on the tenon's master part from the end
                    // face's plane, then moved by the inverse of the tenon placement. Both
                    // profiles are laid on its geometry.
                    DatumPlane Plan1 = DatumPlane.Create(des1masterPart, "monplan", GottenPlane);
                    Plan1.Transform(placementTenon.Inverse);

                    Profile profile2 = new Profile(Plan1.Shape.Geometry, list);
                    Profile profile3 = new Profile(Plan1.Shape.Geometry, list2);

                    // The tenon depth adds the gap height in the same direction as Distance1:
                    // 0.008 + 1 × 0.005 = 0.013, or -0.013 when reversed. Distance1 is never zero
                    // here, because zero separations were skipped.
                    OblaLio.Api.V251.Modeler.Body pipe2 = OblaLio.Api.V251.Modeler.Body.ExtrudeProfile(profile2, Distance1 + Math.Sign(Distance1) * tenonTubeMultipleHeigth);
                    OblaLio.Api.V251.Modeler.Body pipe3 = OblaLio.Api.V251.Modeler.Body.ExtrudeProfile(profile3, DistanceToExtrude);

                    // The mortise body is mapped through the tenon's first frame and then by the
                    // inverse of the mortise placement, before copies are placed in the mortise
                    // part.
                    pipe3.Transform(matrixTenon);
                    pipe3.Transform(placementMortaise.Inverse);

                    // The axis of the chosen edge's circle becomes the rotation axis of the
                    // pattern. A datum line is created for each side and transformed the same way
                    // as that side's body.
                    Line AxisTenon = ((IHasTrimmedCurve)designEdge).Shape.GetGeometry<Circle>().Axis;

                    DatumLine AxisLineTenon = DatumLine.Create(part, "AxeTenon", AxisTenon);
                    AxisLineTenon.Transform(matrixTenon.Inverse);

                    DatumLine AxisLineMortaise = DatumLine.Create(des2masterPart, "AxeMortaise", AxisTenon);
                    AxisLineMortaise.Transform(placementMortaise.Inverse);

                    // 6.28319 is close to 2π, so the step is one full turn divided by the
                    // quantity; for example, 4 gives about 1.5708 radians.
                    double rotation = 6.28319 / tenonTubeMultipleQty;

                    OblaLio.Api.V251.Modeler.Body copyTenon = null;
                    OblaLio.Api.V251.Modeler.Body copyMortaise = null;

                    foreach (int i in Enumerable.Range(1, tenonTubeMultipleQty))
                    {
                        OblaLio.Api.V251.Geometry.Matrix matrix1bis = OblaLio.Api.V251.Geometry.Matrix.CreateRotation(AxisLineTenon.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>(), rotation);
                        OblaLio.Api.V251.Geometry.Matrix matrix2bis = OblaLio.Api.V251.Geometry.Matrix.CreateRotation(AxisLineMortaise.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Line>(), rotation);

                        // On each pass the current body is copied into a new design body and
                        // combined with the target shape, and only then is the source rotated one
                        // step. The next copy therefore lands at the next angle, and the final
                        // rotation goes unused.
                        copyTenon = pipe2.Copy();
                        DesignBody pipe2DesignBody = DesignBody.Create(des1masterPart, "tenon", copyTenon);
                        pipe2.Transform(matrix1bis);

                        copyMortaise = pipe3.Copy();
                        DesignBody pipe3DesignBody = DesignBody.Create(des2masterPart, "mortaise", copyMortaise);
                        pipe3.Transform(matrix2bis);

                        // The tenon copy is united into the cylinder body's master shape, and the
                        // mortise copy is cut from the second body's master shape.
                        des1Shape.Unite(copyTenon);
                        des2Shape.Subtract(copyMortaise);

                    }

                    // The datum lines and plane were needed only for the axes and the profile
                    // plane, so they are removed once the pattern is built.
                    AxisLineTenon.Delete();
                    AxisLineMortaise.Delete();
                    Plan1.Delete();
                }
            });
      
        }
    }
}
