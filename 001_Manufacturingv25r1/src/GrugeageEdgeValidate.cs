/*
 * Builds a cut surface around selected edges. A rectangular section is swept along the first
 * selected edge, or along a chain of all selected edges when the spline option is checked. The
 * swept body is imprinted on a copy of the selected surface body, optionally together with a
 * sphere placed at the edge end nearest the pick point. Faces under an area threshold are then
 * removed from the copy, which replaces any earlier "Cut Surface" body while the source body is
 * hidden. OnExecute only forwards to the static method, which reads its sizes in millimetres from
 * three text boxes and works in metres.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251;
using Command = OblaLio.Api.V251.Command;
using Window = OblaLio.Api.V251.Window;
using Line = OblaLio.Api.V251.Geometry.Line;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using Direction = OblaLio.Api.V251.Geometry.Direction;
using Point = OblaLio.Api.V251.Geometry.Point;
using Matrix = OblaLio.Api.V251.Geometry.Matrix;
using Body = OblaLio.Api.V251.Modeler.Body;
using Face = OblaLio.Api.V251.Modeler.Face;
using OblaLio.Api.V251.Extensibility.Implementation;
using Settings = OblaLio.Api.V251.Examples.Properties.Settings;
using System.Linq;
using System.Windows.Forms;
using Range = OblaLio.Api.V251.Collections.Range;
using OblaLio.Api.V251.Collections;


namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Provides implementation of command Manufacturing_v25r1.GrugeageEdgeValidate
    /// </summary>
    internal class GrugeageEdgeValidateCapsule : CommandCapsule
    {
        /// <summary />
        public const string CommandName = "Manufacturing_v25r1.GrugeageEdgeValidate";

        /// <summary />
        public GrugeageEdgeValidateCapsule()
            : base(CommandName, Resources.ValidateText, Resources.Validate, Resources.ValidateHint)
        {
        }
        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;
        }
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            GrugeageEdgeValidateCapsule.GrugeageEdgeValidate();
        }
            private static void GrugeageEdgeValidate()
            {
                //Global variables
                Window window = Window.ActiveWindow;
                Document doc =Window.ActiveWindow.Document;
                Part part = window.Document.MainPart;
                Part selPart = window.ActiveContext.ActivePart.Master;

                Point sphereCenter = Point.Origin;
                // Every field must parse as a double before any value is read; one failure shows
                // the message and stops the command without touching the model.
                if (!new[] { GrugeageEdgeGapTextBox.Command.Text, GrugeageEdgeDiametreSphereTextBox.Command.Text, GrugeageEdgeTolTextBox.Command.Text }.All(t => double.TryParse(t, out double n))) { MessageBox.Show("Veuillez saisir des nombres"); return; }
                // Text box values are millimetres, and multiplying by 0.001 gives metres: a gap of
                // 2 becomes 0.002 for both sides of the section rectangle.
                double offset = double.Parse(GrugeageEdgeGapTextBox.Command.Text)*0.001;
                double width = double.Parse(GrugeageEdgeGapTextBox.Command.Text)*0.001;
                // The sphere field is a diameter, so 10 becomes 0.01 m, which is halved to a
                // radius of 0.005.
                double rad = double.Parse(GrugeageEdgeDiametreSphereTextBox.Command.Text)*0.001/2;
                double approx = double.Parse(GrugeageEdgeTolTextBox.Command.Text)*0.001;

                ICollection<IDocObject> selectedObjects = window.ActiveContext.Selection;
                // Empty selection stops here; the code below assumes the first selected object is
                // an edge with at least one face.
                if (selectedObjects.Count == 0) { MessageBox.Show("Veuillez sélectinner des arêtes"); return; }
                
                IDesignEdge edge1 = selectedObjects.ToArray()[0] as IDesignEdge;
                
                List<ITrimmedCurve> curv = new List<ITrimmedCurve>();
                
                IDesignEdge edge = selectedObjects.ToArray()[0] as IDesignEdge;
                
                ICollection<IDesignFace> identFaces = edge.Faces;
                
                // The body, part and component used later are all found from the first adjacent
                // face of the first selected edge.
                IDesignFace identFace = (identFaces.ToArray())[0];

                IDesignBody selectedBody = identFace.GetAncestor<IDesignBody>();
                Part parentPart = edge.GetAncestor<Part>();
                IComponent parentComponent = selectedBody.GetAncestor<IComponent>();


                // A closed body shows the message, but the command only continues if the parent
                // part is sheet-metal suspended; in that case the target copy is taken from the
                // main part's second body further down.
                if (selectedBody.Master.Shape.IsClosed == true) 
                { MessageBox.Show("Ne fontionne que sur des surfaces. Copier le surfaces intérieures"); if (!parentPart.IsSheetMetalSuspended) return; }
  

                List<double> h = new List<double>();

    // Get each face adjacent to the selected edge
                foreach (IDesignFace face in identFaces)
                    {
        // Find the face area property
                        h.Add(face.Area);
                    }

    // Sort the face area numbers
                h.Sort();

    // Reverse sort to push the largest face to the front of the list
                h.Reverse();


                //Add selected Edge to a list
                foreach (IDesignEdge ed in selectedObjects)
                {
                    // Every selected object is cast to an edge here; the first curve drives both
                    // the section and the sphere end.
                    curv.Add(ed.Shape);
                }
                //Find edge extremities

                Point startPoint = curv[0].StartPoint;
                Point endPoint = curv[0].EndPoint;
                // The section plane sits at the first curve's start point, and its normal is the
                // straight chord from start to end, not the curve tangent.
                Line line = Line.CreateThroughPoints(startPoint, endPoint);
                Direction direction = line.Direction;
                Frame fr = Frame.Create(startPoint, direction);
                List<ITrimmedCurve> points_list = new List<ITrimmedCurve>();
                Plane plane = Plane.Create(fr);
                // The rectangle is centred on the plane origin with sides width and offset; its
                // boundary curves are copied into a plain profile for sweeping.
                RectangleProfile Rec = new RectangleProfile(plane, width, offset, PointUV.Origin);
                foreach (ITrimmedCurve b in Rec.Boundary)
                {
                    points_list.Add(b);
                }
                Profile profile = new Profile(plane, points_list);

                Body body2 = null;


                //Detect Edge extremities

                if (GrugeageEdgeSplineCB.Command.IsChecked == true)
                {
	            //collects the other selected edges to chain them
                 var dedge = new List<ITrimmedCurve>();
                    {
                        foreach (var q in curv)
                        {
                            if (curv[0] == q)
                            {
                                continue;
                            }
                            else
                            dedge.Add(q);
                        }

                    }

                    // ApproximateChain joins the first curve with the other selected curves, using
                    // approx as the fit tolerance and a polyline fit, and the sweep follows that
                    // chain.
                    IList<ITrimmedCurve> chain = curv[0].ApproximateChain(approx, dedge, FitMethod.Polyline);

	            //Sweep along selected edge
                    body2 = Body.SweepProfile(profile, chain);
                }

                if (GrugeageEdgeSplineCB.Command.IsChecked.Equals(false))
                {
                    // The pick point on the first edge chooses the sphere end: the closer end
                    // wins, and an exact tie leaves the centre at the origin.
                    Point? v = Window.ActiveWindow.ActiveContext.GetSelectionPoint(edge1);
                    Point actPoint = v.Value;

                    if ((edge1.Shape.StartPoint-actPoint).Magnitude < (edge1.Shape.EndPoint-actPoint).Magnitude)
                    { sphereCenter = edge1.Shape.StartPoint;}

                    if ((edge1.Shape.StartPoint - actPoint).Magnitude > (edge1.Shape.EndPoint - actPoint).Magnitude) 
                    { sphereCenter = edge1.Shape.EndPoint; }

	            //Sweep along selected edge
                    body2 = Body.SweepProfile(profile, curv);
                }

               // Group the faces in a list
                ICollection<Face> ourFaces = body2.Faces;

                ICollection<Face> deleteFaceList = new List<Face>();

                // Each face is stored with its area so that the two smallest faces of the swept
                // body can be picked.
                Dictionary<Face, double> faceAreas = new Dictionary<Face, double>();
                        foreach (var face in ourFaces)
                        {
                            faceAreas.Add(face, face.Area);
                        }



            var myListAsc = from entry in faceAreas orderby entry.Value ascending select entry;

            // After sorting ascending, Take(2) keeps the two smallest faces; for faces of area 2,
            // 2, 40 and 40, the two of area 2 are kept.
            Dictionary<Face, double> myDictAsc = myListAsc.OrderBy(d => d.Key.Area).Skip(0).Take(2).ToDictionary(k => k.Key, v => v.Value);

            //Sort faces for offsetting
            List<Face> desiredFace = new List<Face>();
            foreach (var ident in myDictAsc)
            { desiredFace.Add(ident.Key); }
            desiredFace.Add(myDictAsc.Keys.ToArray()[0]);
            desiredFace.Add(myDictAsc.Keys.ToArray()[1]);

            //Offset the two smallest faces
              body2.OffsetFaces(desiredFace,0.001);



                // outcutBody stays null unless one of the two branches below assigns it.
                Body outcutBody = null;

                if (parentPart.IsSheetMetalSuspended && selectedBody.Master.Shape.IsClosed == true)
                {
                    // In the sheet-metal case, the second body of the main part is copied as the
                    // target and then deleted from the part, so the result depends on the body
                    // order in part.Bodies.
                    outcutBody = part.Bodies.ToArray()[1].Shape.Copy();
                    part.Bodies.ToArray()[1].Delete();
                }

                if (selectedBody.Master.Shape.IsClosed != true)
                {
                    // For an open surface body, a copy of the master shape is edited, so the
                    // source stays as it is until it is hidden.
                    outcutBody = selectedBody.Master.Shape.Copy();
                }

                if (GrugeageEdgeDiametreSphereCB.Command.IsChecked == true)
                {
        // Create a SPHERE internal surface to avoid adding material
                    Body sphereBody = null;

                    // The sphere is a surface body at the chosen edge end with radius rad;
                    // imprinting it only splits the target's faces where they meet the sphere.
                    Sphere sphere = Sphere.Create(Frame.Create(sphereCenter, Direction.DirZ), rad);
                    Surface su = sphere;
                    sphereBody = Body.CreateSurfaceBody(su);
                    
                    outcutBody.Imprint(sphereBody);
                }   

                // Imprinting the swept body splits the target's faces where the sweep crosses
                // them.
                outcutBody.Imprint(body2);



                ICollection<Face> faces3 = outcutBody.Faces;
                ICollection<Face> deleteFaceList3 = new List<Face>();

                foreach (Face face in faces3)
                {
                    double area = (face).Area;
                    // 0.0002 square metres is 200 mm²; every face of the copy below that area is
                    // removed, and RepairAction.None leaves the resulting gaps unhealed.
                    if (area < 0.0002)
                    {
                        deleteFaceList3.Add(face);
                    }
                }

                outcutBody.DeleteFaces(deleteFaceList3, RepairAction.None);
     
                // Delete previous "Cut Surface"
                if (selectedBody.Master.Name == "Cut Surface") { selectedBody.Master.Delete(); }


                // Placement depends on the active context. At the main part, a body inside a
                // component goes to that component's master and the selected occurrence is hidden;
                // otherwise it goes to the main part and the master is hidden. Inside a sub-part
                // it goes to the active part's master.
                if (window.ActiveContext.ActivePart == window.Document.MainPart)
                {
		//Add cut surface whether it's an assembly or not
                   if (parentComponent != null )
                    {
                        DesignBody db = DesignBody.Create(parentComponent.Content.Master, "Cut Surface", outcutBody); selectedBody.SetVisibility(null, false);
                    }

                    if (parentComponent == null)
                    {
                        DesignBody db = DesignBody.Create(part, "Cut Surface", outcutBody); selectedBody.Master.SetVisibility(null, false);
                    }
                }

                if (window.ActiveContext.ActivePart != window.Document.MainPart)
                {
                    DesignBody db = DesignBody.Create(window.ActiveContext.ActivePart.Master, "Cut Surface", outcutBody); selectedBody.Master.SetVisibility(null, false);
                }
            }
    }
}
