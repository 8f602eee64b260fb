/*
 * Cuts a row of rectangular tenons into one selected part and matching mortises into another, with
 * optional round holes at the tenon corners. OnUpdate enables the command only when exactly two
 * design faces are selected, and OnExecute runs all the work inside one WriteBlock task. That task
 * reads sizes from the TenonMultiple controls and the check boxes, then finds the straight edge
 * nearest the click on the first face. It measures the face width and the depth to cut, and builds
 * extrusions on a sketch plane centred on that face. Copies are stepped along the edge; tenons are
 * united with the first body while mortises and holes are subtracted from the second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using VisibilityType = OblaLio.Api.V251.VisibilityType;
using View = OblaLio.Api.V251.View;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
partial class TenonMultipleMatrixValidateCapsule : CommandCapsule
{
    /// <summary>
    /// Used both to register the command and as the name of the write task in
    /// TenonMultipleMatrixValidate.
    /// </summary>
    public const string CommandName = "Manufacturing_v25r1.TenonMultipleMatrixValidate";

    public TenonMultipleMatrixValidateCapsule() : base(CommandName,
        OblaLio.Api.V251.Examples.Properties.Resources.TenonTubeValidateText, OblaLio.Api.V251.Examples.Properties.Resources.Validate,
        OblaLio.Api.V251.Examples.Properties.Resources.TenonTubeValidateHint)
    {
        // command capsule is intialized with the command name, caption, image and hint text.
        // you can change the caption and hint text and the image directly in the resources.
    }

    protected override void OnUpdate(Command command)
    {
        // The command reads the first selected face as the tenon side and the second as the
        // mortise side, so any other face count keeps it disabled.
        command.IsEnabled = Window.ActiveWindow != null && Window.ActiveWindow.GetAllSelectedIDesignFaces().Count == 2;
    }

    
    
    protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
    {
        // context and buttonRect are not used; the static method reads every input from the
        // controls at the moment of the click.
        TenonMultipleMatrixValidate();
    }

    /// <summary>
    /// Validates the selection and inputs, then builds and applies the geometry; problems are
    /// reported by message box instead of a return value.
    /// </summary>
    static void TenonMultipleMatrixValidate()
    {
        // Captured before the task starts; later steps read Window.ActiveWindow again rather than
        // this variable.
        Window activeWindow = Window.ActiveWindow;
        // Every early return below happens before the first body is created, so a rejected input
        // leaves the model unchanged.
        WriteBlock.ExecuteTask(CommandName, () =>
        {
        if (activeWindow == null) return;

        Part part = activeWindow.Document.MainPart;
        Debug.Assert(part != null, "part != null");
        
        double LengthTenon = TenonMultipleLengthSpinBox.Value / 1000;
         // Number of tenons placed along the chosen edge; it drives the spacing formula and the
         // copy loop.
         int Qty = TenonMultipleQtySpinBox.Value;


        // HeightTenon and HoleDiameterCorner start at 0 because they are parsed only when their
        // check box is ticked, and only then used.
        double GapLength, GapWidth, GapHeigth, HeightTenon = 0, HoleDiameterCorner = 0;
        // && binds tighter than ||, so the height and hole texts are parsed only when their check
        // box is ticked; an unticked box holding "abc" passes, while any failed parse ends the
        // task.
        if (!double.TryParse(TenonMultipleGapLengthTextBox.Command.Text, out GapLength) || !double.TryParse(TenonMultipleGapWidthTextBox.Command.Text, out GapWidth)
            || !double.TryParse(TenonMultipleGapHeigthTextBox.Command.Text, out GapHeigth)
            || CheckBoxHeight.Command.IsChecked == true && !double.TryParse(TenonMultipleHeightTextBox.Command.Text, out HeightTenon)
            || HoleDiameterCornerCheckBox.Command.IsChecked == true && !double.TryParse(TenonMultipleHoleDiameterCornerTextBox.Command.Text, out HoleDiameterCorner))
        {
            MessageBox.Show("Veuillez saisir des valeurs numériques");
            return;
        }
        // All five lengths are divided by 1000, so an entry of 0.5 becomes 0.0005 in model units.
        GapLength /= 1000; GapWidth /= 1000; GapHeigth /= 1000; HeightTenon /= 1000; HoleDiameterCorner /= 1000;
         
         Window window = Window.ActiveWindow;
         // The selection is copied into a list so the two faces can be taken by index in
         // enumeration order: index 0 is the tenon face, index 1 the mortise face.
         ICollection<IDocObject> selection= window.ActiveContext.Selection;
         List<IDocObject> myList = new List<IDocObject>();
         foreach (IDocObject obj in selection)
         {
             myList.Add(obj);
         }
        
        
         IDesignFace faceReplaced = myList[0] as IDesignFace;
         IDesignFace dir_face = myList[1] as IDesignFace;


         IComponent component1 = faceReplaced.GetAncestor<IComponent>();
         IComponent component2 = dir_face.GetAncestor<IComponent>();

         // A component above component1 means it is nested; with more than one tenon the command
         // then stops and asks for the subassembly to be opened.
         var FirstSubAssmebly = component1.GetAncestor<IComponent>();
         var SecSubAssmebly = component2.GetAncestor<IComponent>();
         // & evaluates both sides but gives the same result as && here; a single tenon is still
         // allowed in a nested component.
         if(FirstSubAssmebly != null & Qty>1)
         {
             MessageBox.Show("Veuillez ouvrir le sous assemblage");
             return;
             
         }
         // The first coordinate system of each component is used further down to place the new
         // bodies.
         if (component1.Content.CoordinateSystems.Count == 0 || component2.Content.CoordinateSystems.Count == 0)
         {
             MessageBox.Show("Chaque composant doit avoir un système de coordonnées");
             return;
         }
         // The click point decides which edge of the face the tenons follow.
         if (Window.ActiveWindow.ActiveContext.GetSelectionPoint(faceReplaced) == null)
         {
             MessageBox.Show("Veuillez cliquer la face près de l'arête");
             return;
         }
         
         //Find the closest edge
         Point clickPoint = Window.ActiveWindow.ActiveContext.GetSelectionPoint(faceReplaced).Value;
         IDesignEdge dim_edge= null;
         // Each edge gets the click point projected onto it, and the edge with the closest
         // projection wins; on a tie the earlier edge is kept.
         double distanceMin = double.PositiveInfinity;
         
         ICollection<IDesignEdge> edges = faceReplaced.Edges;;
         foreach (IDesignEdge edge in edges)
         {
             
             var projection = edge.Shape.ProjectPoint(clickPoint);
             var distance2 = (projection.Point.Vector - clickPoint.Vector).Magnitude;
             if (distance2 < distanceMin)
             {
                 distanceMin = distance2;
                 dim_edge = edge;

             }

         }
         IDesignEdge edge_updated = dim_edge;
         // Only a straight edge gives a single direction for spacing the tenons and a length to
         // divide into gaps.
         if (edge_updated.Shape.GetGeometry<Line>() == null)
         {
             MessageBox.Show("Veuillez cliquer près d'une arête droite");
             return;
         }
     
         
         //mise à jour de ma surface sélecitonnée
         ICollection<IDesignFace> FacesFinds = edge_updated.Faces;
         // Of the faces sharing the chosen edge, the one with the smallest area becomes faceFinal.
         // On a wall where the edge borders a narrow end face and a wide side face, the narrow
         // face is taken.
         IDesignFace FaceMinArea = null;
         var AreaMin = double.PositiveInfinity;
         
         foreach (IDesignFace face in FacesFinds)
         {
             var areaNew = face.Shape.Area;
             if (areaNew < AreaMin)
             {
                 AreaMin = areaNew;
                 FaceMinArea = face;
             }
             
         }           
         IDesignFace faceFinal = FaceMinArea;
         ICollection<IDesignEdge> edge_Tenon = faceFinal.Edges;
             
         //ici je charhce l'edge unutilLine
          var direction_dim_edge = edge_updated.Shape.GetGeometry<Line>().Direction;
          // A distance is added only when it beats the current minimum, so after sorting its first
          // entry equals distanceMintotal. That value is faceFinal's width across the chosen edge
          // and becomes the tenon width.
          List<double> Distancefinds = new List<double>();
         IDesignEdge DirEdgeDistanceMin = null;
         var distanceMintotal = double.PositiveInfinity;
         // The chosen edge lies on faceFinal too, so it is met in this loop and dropped by the
         // distance > 0 test.
         foreach (IDesignEdge edge_res in edge_Tenon)
         {
             // Circular edges are skipped by type name because they have no Line direction to
             // compare.
             if (edge_res.Shape.Geometry.GetType().Name == "Circle") continue;
             else
             {
                 var direction_tenon_edge = edge_res.Shape.GetGeometry<Line>().Direction;
                 if (direction_tenon_edge.IsParallel(direction_dim_edge) == true)
                 {
                     // Both edges come from master shapes, so the separation is measured in one
                     // consistent coordinate space.
                     var distance = edge_updated.Master.Shape
                         .GetClosestSeparation(edge_res.Master.Shape).Distance;
                     if (distance > 0)
                     {
                         if (distance < distanceMintotal)
                         {
                             Distancefinds.Add(distance);
                             distanceMintotal = distance;
                             DirEdgeDistanceMin = edge_res;
                         }

                     }

                 }

             }

         }
      
         // Index 0 now holds the nearest parallel edge's distance, read further down as
         // EdgeMatrix.
         Distancefinds.Sort();
        var edge_min = DirEdgeDistanceMin;

          //ici je cherche le egde perpend
          IDesignEdge DireQtyEdge = null;
          // Finds a straight edge of faceFinal perpendicular to the chosen edge to serve as the
          // sketch plane's second axis. When several exist, the last one enumerated is kept.
          foreach (IDesignEdge edge_res in edge_Tenon)
          {
               if (edge_res.Shape.Geometry.GetType().Name == "Circle") continue;
              else
              {  
                  var direction_tenon_edge = edge_res.Shape.GetGeometry<Line>().Direction;
                  if (direction_tenon_edge.IsPerpendicular(direction_dim_edge) == true)
                  {
                          DireQtyEdge = edge_res;
                  }
                  else { continue; }
              }
          }

          List<double> DirMatrixFinds = new List<double>();
          // With the height box ticked, the typed depth is the only candidate and is used as is.
          if (CheckBoxHeight.Command.IsChecked == true)
          {
              DirMatrixFinds.Add(HeightTenon);

          }

          if (CheckBoxHeight.Command.IsChecked == false)
          {
              // Without a typed depth, the depth is measured on the mortise body, which needs a
              // planar face to supply a normal.
              if (dir_face.Shape.Geometry.GetType().Name != "Plane")
              {
                  MessageBox.Show("La face n'est pas plane. Veuillez saisir une profondeur");
                  return;
              }
              if (dir_face.Shape.Geometry.GetType().Name == "Plane")
              {
                  // Scans the planar faces of the mortise body for ones parallel to the selected
                  // face, recording a distance each time a new nearest one appears. With opposite
                  // faces at 5 and 20 units, the sorted list starts with 5 whichever order they
                  // are met in.
                  ICollection<IDesignFace> facess_Tenon = dir_face.Parent.Faces;
                  var DistanceMin = double.PositiveInfinity;
                  
                  // The normal of a plane is the same everywhere, so evaluating at UV (0,0) is
                  // enough.
                  SurfaceEvaluation evalMain = dir_face.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                  Direction vectorMain = evalMain.Normal.UnitVector.Direction;
                  var dirPlane = dir_face.Shape.GetGeometry<Plane>();
                  foreach (IDesignFace face in facess_Tenon)
                  {

                      if (face.Shape.Geometry.GetType().Name != "Plane")
                      {
                          continue;
                      }

                      if (face.Shape.Geometry.GetType().Name == "Plane")
                      {
                          
                          SurfaceEvaluation eval = face.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                          Direction vectorFace = eval.Normal.UnitVector.Direction;
                          var PlaneSelecteds = face.Shape.GetGeometry<Plane>();
                          // Faces in the same plane as the selected face, including the face
                          // itself, are skipped so they are not taken as the opposite side.
                          if (dirPlane.IsCoincident(PlaneSelecteds))
                          {
                              
                              continue;
                          }

                          if (vectorFace.IsParallel(vectorMain))
                          {

                              // Only positive separations count, so faces that touch the selected
                              // face are ignored.
                              var distance2 = face.Shape.GetClosestSeparation(dir_face.Shape).Distance;
                              if (distance2 > 0)
                              {
                                  if (distance2 < DistanceMin)
                                  {
                                      DistanceMin = distance2;
                                      DirMatrixFinds.Add(distance2);
                                  }

                              }

                          }
                      }
                  }
              }
          }

          // An empty list means either no opposite edge or no depth was found, so nothing is
          // built.
          if (DirMatrixFinds.Count == 0 || Distancefinds.Count == 0)
          {
              MessageBox.Show("Aucune face ou arête parallèle trouvée");
              return;
          }
          // After sorting, index 0 gives the smallest depth (DirMatrix) and the smallest width
          // (EdgeMatrix) of the tenon section.
          DirMatrixFinds.Sort();
          var DirMatrix = DirMatrixFinds[0];
          var EdgeMatrix = Distancefinds[0];
          var surfaceInitialReversed = faceFinal.Shape.IsReversed;
          double Translation = 0;
          double TranslationMortaise = 0;
          
          // For straight edges, the centres of their bounding boxes are their midpoints. p3,
          // halfway between the two edges, becomes the sketch origin: midpoints (0.25,0,0) and
          // (0.25,0.01,0) give p3 = (0.25,0.005,0).
          Point p1 = edge_updated.Shape.GetBoundingBox(Matrix.Identity).Center;
          Point p2 = edge_min.Shape.GetBoundingBox(Matrix.Identity).Center;
          Point p3 = CurveSegment.Create(p1, p2).GetBoundingBox(Matrix.Identity).Center;
          
          //ici je cherche ref axe X
          var DirectionDimEdge =edge_updated.Shape.GetGeometry<Line>().Direction;
          var DirectionQtyEdge = DireQtyEdge.Shape.GetGeometry<Line>().Direction;

          // The sketch frame's X axis runs along the chosen edge and its Y axis along the
          // perpendicular edge. So profile U measures along the edge and V across the face width.
          Frame frame= Frame.Create(p3, DirectionDimEdge,DirectionQtyEdge );
          Plane plane = Plane.Create(frame);
          SurfaceEvaluation evalTenon = faceFinal.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
          // Normal of faceFinal's surface geometry; whether the face is reversed against that
          // geometry is read separately from IsReversed.
          Direction vectorTenon = evalTenon.Normal;

          // Its Z axis is compared with the sketch frame's Z axis to choose the extrusion sign.
          Frame frameDirRestriction = Frame.Create(p3,vectorTenon );

          // Sign table: equal Z axes and a face that is not reversed give positive extrusions;
          // either an unequal Z or a reversed face flips the sign, and both together give positive
          // again. With depth 0.005 and GapHeigth 0.0005, the tenon extrudes 0.0045 and the
          // mortise 0.005.
          if (frameDirRestriction.DirZ == frame.DirZ)
          {
              if (!(surfaceInitialReversed))
              {
                  Translation=DirMatrix - GapHeigth;
                  TranslationMortaise = DirMatrix;
              }

              if ((surfaceInitialReversed))
              {
                  Translation = -DirMatrix + GapHeigth;
                  TranslationMortaise = -DirMatrix;
              }
          }
          
          // Direction equality is exact, so any Z axis that does not match exactly falls into this
          // branch.
          if (frameDirRestriction.DirZ != frame.DirZ)
          {
              if (!(surfaceInitialReversed))
              {
                  Translation=-DirMatrix + GapHeigth;
                  TranslationMortaise = -DirMatrix;
              }

              if ((surfaceInitialReversed))
              {
                  Translation = DirMatrix - GapHeigth;
                  TranslationMortaise = DirMatrix;
              }
          }
          
          
          
          var dirEdgeQty= edge_updated.Shape.GetGeometry<Line>().Direction;
          Vector unitVector = dirEdgeQty.UnitVector;
          // Gap between tenons, with equal gaps at both ends: edge length minus total tenon
          // length, shared among Qty+1 gaps. For an edge of 0.5, Qty 3 and tenons of 0.05, the gap
          // is (0.5-0.15)/4 = 0.0875.
          var LengthMatrix=(( edge_updated.Shape.Length - (Qty*LengthTenon)) / (Qty+1));
          var x = unitVector.X;
          var y = unitVector.Y;
          var z = unitVector.Z;

          // Unit direction of the chosen edge, the same as the sketch X axis, used to slide the
          // profiles along the edge.
          Vector vector = Vector.Create(x, y, z);

          Body bodyTenon= null;
          Body bodymortaise= null;
          Body holem1 = null;
          Body holem2 = null;
          Body holem3 = null;
          Body holem4 = null;

          // A single tenon is centred on p3, the middle of the edge. Its mortise is larger by
          // GapLength at each end and GapWidth at each side.
          if (Qty == 1)
          {
                Profile profileTenon = new RectangleProfile( plane, LengthTenon, EdgeMatrix, PointUV.Create(0,0));
                var ProfileTenonWithGapMortaisse = new RectangleProfile(plane,  LengthTenon+GapLength*2 , EdgeMatrix+GapWidth*2, PointUV.Create(0,0));
                bodyTenon = Body.ExtrudeProfile(profileTenon, Translation);
                bodymortaise = Body.ExtrudeProfile(ProfileTenonWithGapMortaisse, TranslationMortaise);

                if (HoleDiameterCornerCheckBox.Command.IsChecked== true)
                {
                  // The holes sit on the corners of the tenon rectangle, not of the enlarged
                  // mortise: u = ±LengthTenon/2 and v = ±EdgeMatrix/2.
                  var  h1Pos = PointUV.Create(0- LengthTenon/2, 0-EdgeMatrix/2);
                  var  h1 = new CircleProfile(plane, HoleDiameterCorner/2, h1Pos);
                  var  h2Pos = PointUV.Create(0 +LengthTenon/2, 0+EdgeMatrix/2);
                  var  h2 = new CircleProfile(plane, HoleDiameterCorner/2, h2Pos);
                  var  h3Pos = PointUV.Create(0 +LengthTenon/2, 0- EdgeMatrix/2);
                  var  h3 = new CircleProfile(plane, HoleDiameterCorner/2, h3Pos);
                  var  h4Pos = PointUV.Create(0-LengthTenon/2, 0+EdgeMatrix/2);
                  var  h4 = new CircleProfile(plane, HoleDiameterCorner/2, h4Pos);

                  holem1 =Body.ExtrudeProfile(h1, TranslationMortaise );
                  holem2 = Body.ExtrudeProfile(h2, TranslationMortaise);
                  holem3 = Body.ExtrudeProfile(h3, TranslationMortaise );
                  holem4 = Body.ExtrudeProfile(h4, TranslationMortaise);
              }
          }

          if (Qty >1)
          {

              if (HoleDiameterCornerCheckBox.Command.IsChecked== false)
              {
                  // For several tenons, the profile starts centred at u = half the edge length,
                  // the +X end of the edge. It is then moved back by one gap plus half a tenon,
                  // which puts the centre 0.0875+0.025 = 0.1125 from that end with the numbers
                  // above.
                  Profile profileTenon = new RectangleProfile( plane, LengthTenon, EdgeMatrix, PointUV.Create(edge_updated.Shape.Length / 2,0));
                  Profile ProfileTenonWithGapMortaisse = new RectangleProfile(plane,  LengthTenon+GapLength*2 , EdgeMatrix+GapWidth*2, PointUV.Create(edge_updated.Shape.Length / 2,0));

                  bodyTenon = Body.ExtrudeProfile(profileTenon, Translation);
                  bodyTenon.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon/2)));
                       
                  bodymortaise = Body.ExtrudeProfile(ProfileTenonWithGapMortaisse, TranslationMortaise);
                  bodymortaise.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon/2)));
                
              }

              if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
              {
                  Profile profileTenon = new RectangleProfile( plane, LengthTenon, EdgeMatrix, PointUV.Create(edge_updated.Shape.Length / 2,0));
                  Profile ProfileTenonWithGapMortaisse = new RectangleProfile(plane,  LengthTenon+GapLength*2, EdgeMatrix+GapWidth*2, PointUV.Create(edge_updated.Shape.Length / 2,0));

                  bodyTenon = Body.ExtrudeProfile(profileTenon, Translation);
                  bodyTenon.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon/2)));
                       
                  bodymortaise = Body.ExtrudeProfile(ProfileTenonWithGapMortaisse, TranslationMortaise);
                  bodymortaise.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon/2)));
                  
                  
                  // Hole centres start at u = L/2+LengthTenon and u = L/2, then shift back by
                  // LengthMatrix+LengthTenon. They end at L/2-LengthMatrix and
                  // L/2-LengthMatrix-LengthTenon, the two ends of the first tenon.
                  var  h1Pos = PointUV.Create(edge_updated.Shape.Length / 2+ LengthTenon,-EdgeMatrix/2);
                  var  h1 = new CircleProfile(plane, HoleDiameterCorner/2, h1Pos);
                  var  h2Pos = PointUV.Create(edge_updated.Shape.Length / 2+ LengthTenon, EdgeMatrix/2);
                  var  h2 = new CircleProfile(plane, HoleDiameterCorner/2, h2Pos);
                  var  h3Pos = PointUV.Create(edge_updated.Shape.Length / 2, -EdgeMatrix/2);
                  var  h3 = new CircleProfile(plane, HoleDiameterCorner/2, h3Pos);
                  var  h4Pos = PointUV.Create(edge_updated.Shape.Length / 2 , EdgeMatrix/2);
                  var  h4 = new CircleProfile(plane, HoleDiameterCorner/2, h4Pos);

                  holem1 =Body.ExtrudeProfile(h1, TranslationMortaise );
                  holem2 = Body.ExtrudeProfile(h2, TranslationMortaise);
                  holem3 = Body.ExtrudeProfile(h3, TranslationMortaise );
                  holem4 = Body.ExtrudeProfile(h4, TranslationMortaise);
                  
                  holem1.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon)));
                  holem2.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon)));
                  holem3.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon)));
                  holem4.Transform(Matrix.CreateTranslation(-vector * (LengthMatrix + LengthTenon)));
                  
                  
              }
             
          }

          // Tenons are united with body11 and mortises and holes are subtracted from body22. Both
          // are master shapes, so the components' masters are changed.
          IDesignBody designBody1 = faceReplaced.Parent;
          IDesignBody designBody2 = dir_face.Parent;

          Body body11 = designBody1.Master.Shape;
          Body body22 = designBody2.Master.Shape;
          
          IComponent comp = faceReplaced.GetAncestor<IComponent>();
          // New tenon bodies go into the first component's master, while mortise and hole bodies
          // go into the part that owns the second body's master.
          var parentForTenon =  comp.Content.Master;
          var parentForMortaise = designBody2.Master.Parent;


          IDesignBody myBodyTenon = DesignBody.Create(parentForTenon, "tenon", bodyTenon);
          IDesignBody myBodyMortaise = DesignBody.Create(parentForMortaise, "mortaise", bodymortaise);

          IDesignBody Designholem1 = null;
          IDesignBody Designholem2 = null;
          IDesignBody Designholem3 = null;
          IDesignBody Designholem4 = null;

          if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
          {

              Designholem1 = DesignBody.Create(parentForMortaise, "Hole1", holem1);
              Designholem2 = DesignBody.Create(parentForMortaise, "Hole2", holem2);
             Designholem3 = DesignBody.Create(parentForMortaise, "Hole3", holem3);
              Designholem4 = DesignBody.Create(parentForMortaise, "Hole4", holem4);
          }
          
          
          
          // Both components' frames go into one list, first component first. Index 0 is
          // component1's first system and index coordinateSystemFirst_Ass.Count is component2's
          // first: with 2 and 1 systems, those are indexes 0 and 2.
          ICollection<ICoordinateSystem> coordinateSystemFirst_Ass = component1.Content.CoordinateSystems;
          ICollection<ICoordinateSystem> coordinateSystemSecond_Ass = component2.Content.CoordinateSystems;
                 
          List<Frame> cooSysUsgFrame = new List<Frame>();
          foreach (ICoordinateSystem CoordSysteme in coordinateSystemFirst_Ass)
          {
              cooSysUsgFrame.Add(CoordSysteme.Frame);
              
          }
                 
          foreach (ICoordinateSystem CoordinateSystem in coordinateSystemSecond_Ass)
          {
              cooSysUsgFrame.Add(CoordinateSystem.Frame);
              
          }
          

          Matrix matrix1ComponentFirst_Ass= component1.Master.Placement;
          Matrix matrix2CooSys = Matrix.CreateMapping(cooSysUsgFrame[0]);
             
          Matrix matrix2CooSys2 = Matrix.CreateMapping(cooSysUsgFrame[coordinateSystemFirst_Ass.Count]);
          
          // Each new design body is moved by the inverse of the mapping built from its own
          // component's first coordinate system.
          myBodyTenon.Transform(matrix2CooSys.Inverse);

          myBodyMortaise.Transform(matrix2CooSys2.Inverse);
          
          if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
          {
              Designholem1.Transform(matrix2CooSys2.Inverse);

              Designholem2.Transform(matrix2CooSys2.Inverse);
          
              Designholem3.Transform(matrix2CooSys2.Inverse);
          
              Designholem4.Transform(matrix2CooSys2.Inverse);
          }
          
          
          // A temporary datum line along the edge direction is moved by the inverse of
          // component1's placement. Its resulting direction is the step direction for the copies.
          var dirLine = DatumLine.Create(part, "Axe", Line.Create(Point.Origin,vector.Direction));
          dirLine.Transform(matrix1ComponentFirst_Ass.Inverse);

          var dir = dirLine.Shape.GetGeometry<Line>().Direction;
          var unitVectorAxeX = dir.UnitVector;
            // Enumerable.Range(1, Qty-1) yields 1 to Qty-1, so with Qty 1 the loop runs zero times
            // and only the first bodies are used.
            foreach (
        int i in Enumerable.Range(1, Qty-1))
          {
              Body myBodyTenon2 = null;
              Body mybodymortaise2 = null;
              Body myBodyholem1_2 = null;
              Body myBodyholem2_2 = null;
              Body myBodyholem3_2 = null;
              Body myBodyholem4_2 = null;
              
              if (HoleDiameterCornerCheckBox.Command.IsChecked == false)
              {

                   myBodyTenon2 = bodyTenon.Copy();
                   mybodymortaise2 = bodymortaise.Copy();

                  // Pitch is one gap plus one tenon. With the numbers above, Qty 3 puts tenon
                  // centres 0.1125, 0.25 and 0.3875 from the end, symmetric on a 0.5 edge.
                  myBodyTenon2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  mybodymortaise2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  

                  DesignBody myBodyTenon3 = DesignBody.Create(parentForTenon, "tenon", myBodyTenon2);
                  DesignBody myBodyMortaise3 = DesignBody.Create(parentForMortaise, "mortaise", mybodymortaise2);
              } 
              if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
              {
                  myBodyTenon2 = bodyTenon.Copy();
                  mybodymortaise2 = bodymortaise.Copy();
                  myBodyholem1_2 = holem1.Copy();
                  myBodyholem2_2 =holem2.Copy();
                  myBodyholem3_2 = holem3.Copy();
                  myBodyholem4_2 = holem4.Copy();

                  myBodyTenon2.Transform(Matrix.CreateTranslation(-unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  mybodymortaise2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  myBodyholem1_2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  myBodyholem2_2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  myBodyholem3_2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  myBodyholem4_2.Transform(Matrix.CreateTranslation(- unitVectorAxeX * (i*(LengthMatrix+LengthTenon))));
                  
                  DesignBody myBodyTenon3 = DesignBody.Create(parentForTenon, "tenon", myBodyTenon2);
                  DesignBody myBodyMortaise3 = DesignBody.Create(parentForMortaise, "mortaise", mybodymortaise2);
                  DesignBody DesignBodyH1= DesignBody.Create(parentForMortaise, "H1", myBodyholem1_2);
                  DesignBody DesignBodyH2= DesignBody.Create(parentForMortaise, "H2", myBodyholem2_2);
                  DesignBody DesignBodyH3= DesignBody.Create(parentForMortaise, "H3", myBodyholem3_2);
                  DesignBody DesignBodyH4= DesignBody.Create(parentForMortaise, "H4", myBodyholem4_2);

              }

              
              
              // Each copy is united into the first body, and its mortise and holes are subtracted
              // from the second, just as for the first set below.
              body11.Unite(myBodyTenon2);
             
              if (HoleDiameterCornerCheckBox.Command.IsChecked == false)
              {body22.Subtract(mybodymortaise2);}
              if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
              {
                  body22.Subtract(mybodymortaise2);
                  body22.Subtract(myBodyholem1_2);
                  body22.Subtract(myBodyholem2_2);
                  body22.Subtract(myBodyholem3_2);
                  body22.Subtract(myBodyholem4_2);

              }
          }

          // The first tenon with its mortise and holes is applied last, after all copies.
          body11.Unite(bodyTenon);
          if (HoleDiameterCornerCheckBox.Command.IsChecked == false)
          {
              body22.Subtract(bodymortaise);
          }

          if (HoleDiameterCornerCheckBox.Command.IsChecked == true)
          {
              body22.Subtract(bodymortaise);
              body22.Subtract(holem1);
              body22.Subtract(holem2);
              body22.Subtract(holem3);
              body22.Subtract(holem4);

          }
          // The datum line was only needed for its direction, so it is removed before the task
          // ends.
          dirLine.Delete();
        });

      }

      
    }
    
    
}
