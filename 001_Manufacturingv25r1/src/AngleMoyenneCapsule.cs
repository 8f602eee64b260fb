/*
 * Adds a command that annotates bend angles. It is enabled only when LexActivator reports a
 * genuine license or trial and exactly one design face is selected. On run, it walks from the
 * selected face through adjacent faces of its body, coloring the faces it steps from and
 * collecting one or more angle values at each large face it reaches. It then writes those values
 * as notes beside curves on the "Bend" layer in child components named "Multibend part" or
 * "Croquage". ListOfDegAngles links the two phases, so angles are used in the order the walk
 * produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using
Plane = OblaLio.Api.V251.Geometry.Plane;
using Circle = OblaLio.Api.V251.Geometry.Circle;
using Ellipse = OblaLio.Api.V251.Geometry.Ellipse;
using Body = OblaLio.Api.V251.Modeler.Body;
using Face = OblaLio.Api.V251.Modeler.Face;
using AddInHelper = OblaLio.AddInLibrary.AddInHelper;
using Window = OblaLio.Api.V251.Window;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = System.IO.Directory;

namespace OblaLio.Api.V251.Examples
{
    //The CommandCapsule is used to add a Command to the AddIn.
    internal class AngleMoyenneCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.AngleMoyenne";

        public AngleMoyenneCapsule()
            : base(CommandName, Properties.Resources.AngleMoyenneText, Properties.Resources.Angle, Properties.Resources.AngleMoyenneHint)
        {
        }

        protected override void OnInitialize(Command command)
        {
            // Starts disabled; OnUpdate decides whether the command becomes available.
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // Disabled first, so a failed check, a wrong selection or a caught
            // LexActivatorException all leave the command off.
            command.IsEnabled = false;
            try
                    {
                        LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                        LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                        int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                        int isTrialGenuine = LexActivator.IsTrialGenuine();
                        // Status 0 from either check is enough, because the two results are
                        // combined with OR.
                        if ((isLicenseGenuine == 0) | (isTrialGenuine == 0)) 
                        {
              					var selection = Window.ActiveWindow.ActiveContext.Selection;
					if (selection.Count () != 1)
						return;
					if (selection.First () is IDesignFace)
						command.IsEnabled = true;
                        };
                    }
                    catch (LexActivatorException ex)
                    {

                    }
        }
            

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            AngleMoyenne();  
        }


        static void AngleMoyenne ()
        {
		//define window
		Window activeWindow = OblaLio.Api.V251.Window.ActiveWindow;
		
		//define document
		Document document = activeWindow.Document;
		// Components of this master are scanned at the end for parts to annotate.
		Part master = Window.ActiveWindow.ActiveContext.ActivePart.Master;
		// The "Angle" layer holds the notes created later; it is created with a grey color when
		// the document lacks it.
		Layer AngleLayer = document.GetLayer ("Angle");
		Color colorPart = Color.FromArgb (0xFF, 0x80, 0x80, 0x80);
		
		
		//try to check whether an AngleLayer exists
		if (AngleLayer == null) {
			AngleLayer = Layer.Create (document, "Angle", colorPart);
		}
		// The "Bend" layer is compared by reference at the end to pick which curves receive notes,
		// so it must be the document's own layer object.
		Layer BendLayer = document.GetLayer ("Bend");
		Color colorBend = Color.FromArgb (0xFF, 0x80, 0x80, 0x80);
		
		//try to check whether a BendLayer exists
		if (BendLayer == null) {
			BendLayer = Layer.Create (document, "Bend", colorBend);
		}
		
		ICollection<IDocObject> currentSelection = activeWindow.ActiveContext.Selection;
		
		//create needed lists, initialized as empty
		List<double> ListOfDegAngles = new List<double>();
		List<IDocObject> listFaces = new List<IDocObject>();
		List<IDocObject> selectionList = new List<IDocObject>();

		foreach (IDocObject selectionOfFaces in currentSelection)
		{
			listFaces.Add(selectionOfFaces);
		}
		
		// OnUpdate allows only one selected object, so index 0 is the clicked face; a face that is
		// not a DesignFace stops the command with a message asking the user to open the face's
		// component.
		DesignFace desFaceClicked = listFaces[0] as DesignFace;
		if (desFaceClicked == null) {
			MessageBox.Show("Veuillez ouvrir le composant de la face");
			return;
		}
		
		//color the desFaceClicked in red    
		desFaceClicked.SetColor(null, Color.Red);
		// Only used to bound the walk: the outer loop runs once per face of the clicked face's
		// body.
		ICollection <DesignFace> DesFaces = desFaceClicked.GetAncestor<DesignBody>().Faces;
		
		int faceIndex = 0;
		int countFaces = DesFaces.Count();
		double desFaceClickedArea = 0;
		Direction normal1Coord = Direction.DirX;
		Direction normal2Coord = Direction.DirY;
		// desFaceRed supplies the reference normal and moves only onto large faces, while
		// desFaceClicked also steps onto small faces.
		DesignFace desFaceRed = listFaces[0] as DesignFace;


		foreach (int i in Enumerable.Range(1, countFaces))
		{
			//To Manage the accuracy of the selecting action
			activeWindow.ActiveContext.Selection = listFaces;
			bool isReversedDesFaceClicked = desFaceRed.Shape.IsReversed;
			// Normal taken at UV (0,0) and negated when the shape is reversed, so it follows the
			// face orientation in the body.
			var evalResult = desFaceRed.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
			normal1Coord = evalResult.Normal.UnitVector.Direction;
			if (isReversedDesFaceClicked)
			{
				normal1Coord = -normal1Coord;
			}
					

			// The neighbour list is read once, so reassigning desFaceClicked inside the loop does
			// not change which faces this pass visits.
			ICollection<DesignFace> listNeighbourg = desFaceClicked.AdjacentFaces;
			foreach (DesignFace DesFace in listNeighbourg)
			{
				//compute number of neigbourgs faces to compute bend angle 
				faceIndex += 1;

				//Determine if already a color has been assigned to the face
				if (!DesFace.GetColor(null).GetValueOrDefault().IsEmpty){
					}

				//check bend radius or cylindre
				else if(DesFace.Area * 1000 >= 8) 
				{   
					desFaceClicked.SetColor(null, Color.Red);
					listFaces.Clear();
					listFaces.Add(DesFace);
					var evalResult2 = DesFace.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
					normal2Coord = evalResult2.Normal.UnitVector.Direction;
					bool isReversedDesFace = DesFace.Shape.IsReversed;
					if (isReversedDesFace)
					{
						normal2Coord = -normal2Coord;
					}
					//compute angle between two normals of faces
					double BendAngleInRadians = AddInHelper.AngleBetween(normal1Coord, normal2Coord);
					
					// Example: normals 90° apart give 90.00 and an angle of 90; parallel normals
					// give 0 and an angle of 180.
					double interBendAngleInDegrees = Math.Round(180*BendAngleInRadians/Math.PI,2);

					double angleInDeg = 180 - interBendAngleInDegrees;

					// Integer division: 9 neighbours counted since the last large face gives 9/4 +
					// 1 = 3, so a 90° angle is stored three times as 30.
					int faceClickedSplittedNumber = faceIndex/4 + 1;

					foreach (int c in Enumerable.Range (1, faceIndex/4 +1))
					{
					ListOfDegAngles.Add(Math.Round(angleInDeg/faceClickedSplittedNumber, 1));
					}
					// The counter restarts and both the walk position and the reference face move
					// to this large face.
					faceIndex = 0;
					desFaceClicked = DesFace;
					desFaceRed = desFaceClicked;
				}
				

				//check the small cylindre faces 
				else if (DesFace.Area * 1000 <= 8)
				{
					// Small faces are painted green and stepped onto, but the reference normal
					// stays with the last large face.
					desFaceClicked.SetColor(null, Color.Green);
					desFaceClicked = DesFace;
				}


				//check bend faces which were not well selected	
				else {
				}
			

		
			}
		}
		
		//Add a note to the multibend part

		ICollection<Component> components2 = master.Components;

		int i2 = 0;

		foreach (Component component in components2){
			// Components already tagged with an "angle" property are skipped, so running the
			// command twice adds no duplicate notes.
			if (component.Content.Master.CustomProperties.ContainsKey("angle")){
			}
		else if (component.Content.Master.Name.ToString() == "Multibend part" || component.Content.Master.Name.ToString() == "Croquage")
		{
			
			CustomPartProperty.Create(component.Content.Master, "angle", "ok");
			// Notes are placed on a new datum plane on XY in the component's master.
			IAnnotationParentMaster iAnnotationParentMasterAngle = DatumPlane.Create(component.Content.Master, "Angle", Plane.PlaneXY);
			ICollection<DesignCurve> DesBodyCurves = component.Content.Master.Curves;
			
			foreach (DesignCurve crv1 in DesBodyCurves)
			{
				// i2 is shared across all matching components, so the angles are used up in curve
				// order across them, and leftover curves get no note.
				if (crv1.Layer == BendLayer && i2 < ListOfDegAngles.Count){
					// Evaluating at the mid-parameter of the curve's bounds places the note at its
					// middle.
					var pos = crv1.Shape.Geometry.Evaluate((crv1.Shape.Bounds.Start + crv1.Shape.Bounds.End) / 2).Point;

					
					
					// Z is dropped; X and Y become UV coordinates on the XY datum plane.
					var pos3 = PointUV.Create(pos.X, pos.Y);
					
					double deg = ListOfDegAngles[i2];
					// Note text height is 0.003 and the text is the angle value.
					Note PartNote = Note.Create(iAnnotationParentMasterAngle, pos3, LocationPoint.MiddleCenter, 0.003, deg.ToString());
					PartNote.Layer = AngleLayer;

					i2 += 1;
				}
			}			
		}
		}

		
    }
        
    } 
}
