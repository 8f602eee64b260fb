/*
 * Adds a command that rebuilds a bent tube as a straight one. It is enabled when the license or
 * trial check passes and exactly one design face is selected. On run, it walks from the selected
 * face across adjacent cylinder and torus faces, then reads the tube radius or radii from the
 * body's first plane face. It creates centerline curves for each visited face, adding up their
 * lengths to get the developed length, which it shows in mm. It then builds a straight solid or
 * hollow body of that length on the world XY plane. Finally it lists the distance along the
 * centerline to the middle of each bend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Cryptlex;
using Microsoft.Win32;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;
using Line = OblaLio.Api.V251.Geometry.Line;
using PointUV = OblaLio.Api.V251.Geometry.PointUV;
using Direction = OblaLio.Api.V251.Geometry.Direction;
using Matrix = OblaLio.Api.V251.Geometry.Matrix;
using Frame = OblaLio.Api.V251.Geometry.Frame;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using Circle = OblaLio.Api.V251.Geometry.Circle;
using Ellipse = OblaLio.Api.V251.Geometry.Ellipse;
using Body = OblaLio.Api.V251.Modeler.Body;
using Face = OblaLio.Api.V251.Modeler.Face;
using Window = OblaLio.Api.V251.Window;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = System.IO.Directory;

namespace OblaLio.Api.V251.Examples
{
    //The CommandCapsule is used to add a Command to the AddIn.
    internal class CintrageWithBendInfoCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.CintrageWithBendInfo";

        public CintrageWithBendInfoCapsule()
            : base(CommandName, Properties.Resources.CintrageWithBendInfoText, Properties.Resources.CintrageRP, Properties.Resources.CintrageWithBendInfosHint)
        {
        }

        protected override void OnUpdate(Command command){
            Window window = Window.ActiveWindow;
			// Disabled first, so any failed check or caught LexActivatorException leaves the
			// command off.
			command.IsEnabled = false;
            try
                    {
                        LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                        LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                        int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                        int isTrialGenuine = LexActivator.IsTrialGenuine();
                        if ((isLicenseGenuine == 0) | (isTrialGenuine == 0)) 
                        {
                        // SelectedFaces yields an empty collection when there is no active window,
                        // so the command stays disabled then.
                        command.IsEnabled = SelectedFaces.Count == 1;
                        };
                    }
                    catch (LexActivatorException ex)
                    {

                    }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Document doc = Window.ActiveWindow.Document;
            Part currentPart = doc.MainPart;
            ICollection<IDesignBody> designBodies = currentPart.GetDescendants<IDesignBody>();

            List<DesignCurve> elbowsCurvesList = new List<DesignCurve>();
            List<double> curvesLengthList = new List<double>();
            // Keyed by the running counter number, with values in scaled units (× 1000); each
            // cylinder stores its full length in the sum, each torus half its arc.
            var MesureDictionnary = new Dictionary<int, double>();
            List<double> output = new List<double>();
            double SumLength = 0;
            double SumLength2 = 0;
            double innerRadius = 0;
            double outerRadius = 0;
            double frameCylRadius = 0;
            bool roundElbow = false;
            int number = 0;
            // pdic maps bend order (1, 2, …) to the distance from the tube start to that bend's
            // middle; these are the lines of the final message.
            Dictionary<int, double> pdic = new Dictionary<int, double>();
            int pdicNumber = 0;

            //copy paste the selection face in a list to excecute some methods
            Window activeWindow = Window.ActiveWindow;
            var currentSelection = activeWindow.ActiveContext.Selection;
            if (currentSelection.Count() == 0) {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.MessageBendSelection);
            }
                
            List<IDocObject> currentSelectionList = new List<IDocObject>();
            foreach (IDocObject selected in currentSelection) {
                currentSelectionList.Add(selected);
            }
            
            //find the first tube of a multibend part
            IDesignFace face = (IDesignFace)currentSelectionList[0];
	        IDesignBody body = face.GetAncestor<IDesignBody>();
	        ICollection<IDesignFace> faces = body.Faces;
            var facesVisitedList = new List<IDesignFace>();
	        facesVisitedList.Add(face);        
	        face.Master.SetColor(null, Color.Red);       
	                // Runs faces.Count() − 3 times; a body with three faces gives an empty loop,
	                // and fewer makes the count negative, which Enumerable.Range rejects by
	                // throwing.
	                foreach (int n in Enumerable.Range (1,faces.Count() - 3))
			        {
				//find the right tube ofor the multibend part
				ICollection<IDesignFace> Faces = face.AdjacentFaces;
				number += 1;
			// Plane faces and already visited faces are skipped; a cylinder (red) or torus (black)
			// becomes the new current face, and the loop keeps checking the old neighbour list.
			foreach (IDesignFace face2 in Faces)
			{
			if (
			face2.Shape.Geometry.GetType().Name == "Plane")
			{
			}
			else
			{
						if (
			facesVisitedList.Contains(face2)
						)
						{
						}
						else
			            {
						if (
						face2.Shape.Geometry.GetType().Name == "Cylinder")
						{
							face = face2;
							facesVisitedList.Add(face2);
							face2.Master.SetColor(null, Color.Red);
						}
			             else
			            {		
						if (
						face2.Shape.Geometry.GetType().Name == "Torus")
						{
							face = face2;
							facesVisitedList.Add(face2);
							face2.Master.SetColor(null, Color.Black);
						}
						}
						}
			    }
			}
			}

            // look for the large diameter of the start face to build the straigth and round parts
            foreach (IDesignFace face3 in faces)
            {
    		    // The geometry is matched by its string form; only the first plane face found is
    		    // used, because of the break below.
    		    if (face3.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Plane")
                {       
                ICollection<IDesignEdge> designEdges = face3.Edges;
                // A plane face with two edges is treated as a ring end: its two circle radii are
                // sorted so the smaller is inner and the larger is outer, and a hollow tube is
                // built.
                if (designEdges.Count == 2)
                {
                    roundElbow = true;
                    List<double> roundElbowRadList = new List<double>();
                    foreach (IDesignEdge designEdge in designEdges)
                    {  
                    if (designEdge.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                        {                              
                        roundElbowRadList.Add(((Circle)designEdge.Shape.Geometry).Radius);
                        }
                    }
                roundElbowRadList.Sort();
                innerRadius = roundElbowRadList[0];
                outerRadius = roundElbowRadList[1];
                }

				// A plane face with one edge is treated as a disc end, and its circle radius
				// becomes the radius of a solid tube.
				if (designEdges.Count ==1){
                    foreach (IDesignEdge designEdge in designEdges)
                    {  
                    if (designEdge.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                        {
                        frameCylRadius = ((Circle)designEdge.Shape.Geometry).Radius;
                        }
                    }
				}
                break; //we stop the loop if we find the right 1st cylindre start face
             }
            }

            double lCyl = 0;
            double lInt = 0;
            //compute all the simple cylinders face
            foreach (IDesignFace face4 in facesVisitedList)
            {
            // number continues from the walk count, so dictionary keys stay distinct from earlier
            // values.
            number = number + 1;
            if (face4.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder")
                {
                    ICollection<IDesignEdge> FaceEdge2 = face4.Edges;
                    // Assumes the cylinder's first two edges are circles; the segment between
                    // their centres is the straight run's centerline.
                    IDesignEdge edge3 = FaceEdge2.ToArray()[0];
                    Circle cir3 = ((Circle)edge3.Shape.Geometry);
                    Point center3 = cir3.Frame.Origin;
                    IDesignEdge edge4 = FaceEdge2.ToArray()[1];
                    Circle cir4 = ((Circle)edge4.Shape.Geometry);
                    Point center4 = cir4.Frame.Origin;
                   
                    ITrimmedCurve segment = CurveSegment.Create(center3, center4);
                    DesignCurve SegmentCreated = DesignCurve.Create(currentPart, segment);//segment of the cylinder (straight part)
                    elbowsCurvesList.Add(SegmentCreated);
                    curvesLengthList.Add(segment.Length);
                    SumLength += segment.Length;
                    // MesureDictionnary stores the running SumLength scaled by 1000.
                    MesureDictionnary.Add(number, SumLength * 1000);
                    lCyl += segment.Length;
                }

            //the torus faces required some specific treatment    
            if (face4.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Torus")
                {
                Point torusCenter = ((OblaLio.Api.V251.Geometry.Torus)face4.Shape.Geometry).Axis.Origin;
                ICollection<IDesignEdge> FaceEdge2 = face4.Edges;
                Line line = ((OblaLio.Api.V251.Geometry.Torus)face4.Shape.Geometry).Axis;
                Direction d = line.Direction;
                IDesignEdge edge3 = FaceEdge2.ToArray()[0];
                Circle cir3 = ((Circle)edge3.Shape.Geometry);
                Point center3 = cir3.Axis.Origin;
                IDesignEdge edge4 = FaceEdge2.ToArray()[1];
                Circle cir4 = ((Circle)edge4.Shape.Geometry);
                Point center4 = cir4.Frame.Origin;

                // Two arcs around the torus axis between the edge-circle centres, in opposite
                // senses; the shorter one is the bend, the longer its complement.
                ITrimmedCurve arc1 = CurveSegment.CreateArc(torusCenter, center3, center4, d);
                ITrimmedCurve arc2 = CurveSegment.CreateArc(torusCenter, center3, center4, -d);

                // If both arcs have equal length, neither branch runs and the torus adds nothing.
                if (arc1.Length > arc2.Length)
                {
                    DesignCurve ProtectSegment = DesignCurve.Create(currentPart, arc2);
                    elbowsCurvesList.Add(ProtectSegment);
                    curvesLengthList.Add(arc2.Length);
                    SumLength += arc2.Length / 2;
                    // lInt is the position of the bend middle. Example: a 0.1 straight run
                    // followed by a 0.05 arc gives 0.1 + 0.025 = 0.125, stored as 125.
                    lInt = lCyl + (arc2.Length / 2);
                    lCyl += arc2.Length;
                    pdicNumber = pdicNumber + 1;
                    MesureDictionnary.Add(number, SumLength * 1000);
                    pdic.Add(pdicNumber, lInt * 1000);
                }
                if (arc1.Length < arc2.Length)
                {
                    DesignCurve ProtectSegment = DesignCurve.Create(currentPart, arc1);
                    elbowsCurvesList.Add(ProtectSegment);
                    curvesLengthList.Add(arc1.Length);
                    SumLength += arc1.Length / 2;
                    lInt = lCyl + (arc1.Length / 2);
                    lCyl += arc1.Length;
                    pdicNumber = pdicNumber + 1;
                    MesureDictionnary.Add(number, SumLength * 1000);
                    pdic.Add(pdicNumber, lInt * 1000);
                }
                }
            } 
            

            //compute overall length
            double length = curvesLengthList.Sum(x => x);
            MessageBox.Show(Math.Round((length * 1000),1) + " mm");

            //build a solid mass from the previous computated curves with radius the initial simple cylinder face radius
            if (roundElbow == false){           
            // Solid case: a circle of the disc-face radius on XY at the origin, extruded by the
            // developed length.
            var circleprofile1 =  new CircleProfile(Plane.PlaneXY, frameCylRadius, PointUV.Origin, 0);
            var bodyprofile1 = Body.ExtrudeProfile(circleprofile1, length);
            DesignBody newDBody = DesignBody.Create(currentPart, Properties.Resources.NameBendTube, bodyprofile1);
            }

            //build a hollow tube body based on the two differentes initial radius face
            if (roundElbow == true){        
            // Hollow case: inner and outer circles on the world frame form a ring profile, so the
            // extrusion is a tube. If no plane face was found, the radii stay 0.
            Circle Circlefirst = Circle.Create(Frame.World, innerRadius);
            ITrimmedCurve TrimCir1bis = CurveSegment.Create(Circlefirst);
            Circle Circlesecond = Circle.Create(Frame.World, outerRadius);
            ITrimmedCurve TrimCir2bis = CurveSegment.Create(Circlesecond);

            var listEdge = new List<ITrimmedCurve>();
            listEdge.Add(TrimCir2bis);
            listEdge.Add(TrimCir1bis);

            var ProfileTorus = new OblaLio.Api.V251.Geometry.Profile(Plane.PlaneXY, listEdge);                    
            var bodyprofile1 = Body.ExtrudeProfile(ProfileTorus, length);
            DesignBody newDBody = DesignBody.Create(currentPart, Properties.Resources.NameBendTube, bodyprofile1);
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<int, double> item in pdic)
                sb.AppendFormat("{0} x {1}\n", item.Key , Math.Round(item.Value, 1));
            MessageBox.Show(Application.MainWindow, sb.ToString(), Properties.Resources.ListeBend);
        }

        private static ICollection<IDesignFace> SelectedFaces
        {
            get
            {
                Window window = OblaLio.Api.V251.Window.ActiveWindow;
                // Returns an empty array when no window is active, so callers always get a
                // collection.
                return ((window != null)
                    ? window.ActiveContext.GetSelection<IDesignFace>()
                    : new IDesignFace[0]);
            }
        }
    }
}
