/*
 * Builds a tenon-and-mortise joint between two tubes, selected as two cylindrical faces. OnUpdate
 * enables the command when LexActivator reports a genuine license or trial, with no condition on
 * the selection. OnExecute finds the edge of the first face closest to the click and the smallest
 * face bordering that edge, and uses that face's plane. On that plane it draws two closed profiles
 * from short arcs and connecting segments: a narrow one for the tenon and a slightly wider one for
 * the mortise. Both profiles are extruded and placed through the components' coordinate systems.
 * The command then copies them nbTenons times around the edge axis, unites the tenons with the
 * first body and cuts the mortises from the second.
 */
using OblaLio.Api.V251.Extensibility;
using System;
using System.ComponentModel;
using System.Linq;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251;
using Point = OblaLio.Api.V251.Geometry.Point;
using Body = OblaLio.Api.V251.Modeler.Body;
using Frame = OblaLio.Api.V251.Geometry.Frame;
using Flip = OblaLio.Api.V251.Geometry.Flip;
using Matrix = OblaLio.Api.V251.Geometry.Matrix;
using Path = System.IO.Path;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using Direction = OblaLio.Api.V251.Geometry.Direction;
using System.Collections.Generic;

using System.Windows.Forms;


using System.IO;
using System.Drawing;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Unsupported;
using Cryptlex;



namespace OblaLio.Api.V251.Examples
{
    class JunctionPiquageCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.JunctionPiquage";

        public JunctionPiquageCapsule()
            : base(
            CommandName,
                     "Piquage",
            Properties.Resources.TenonTubePiquage,
              Properties.Resources.JunctionPiquageDoneHint)
        {
        }


        protected override void OnInitialize(Command command)

        {
            // Starts disabled until the first OnUpdate has checked the license.
            command.IsEnabled = false;
        }
        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;
            // Unlike the DXF command, a LexActivator error is reported to the user in a message
            // box, and the command stays disabled.
            try {
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                int licError = LexActivator.IsLicenseGenuine();
                int trialError = LexActivator.IsTrialGenuine();

                if (licError == LexStatusCodes.LA_OK || trialError == LexStatusCodes.LA_OK)
                {
                    string activationString = "License is activated: " + licError;
                    command.IsEnabled = true;
                    
                }
                else
                {
                    string desactivationString = "License is not activated: " + licError;

                    command.IsEnabled = false;
                    
                }

            }
            catch(LexActivatorException ex)
            {
                string licErrorString = "Error code: " + ex.Code + " Error message: " + ex.Message;
                MessageBox.Show(licErrorString);
            }



        }

        static ICollection<IDesignFace> SelectedFace
        {
            get
            {
                if (Window.ActiveWindow != null)
                    return Window.ActiveWindow.ActiveContext.GetSelection<IDesignFace>();
                else
                    return new IDesignFace[] { };
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            //Initialisation
            Window window = Window.ActiveWindow;
            Part part = window.Document.MainPart;

            // Epaisseur du tube a piquer 
            // Peut être déterminée avec une API 
            double epaisseur = 0.015;

            //Nombre de tenons avec lequels on souhaite réaliser le piquage 
            int nbTenons = 2;

            // Jeu entre le tube et l'ame 
            double jeu = 0.001;

            //epaisseur de passage du tube à l'autre 
            double margeTenon = 0.001;




            // Getter la selection 
            ICollection<IDocObject> selection = window.ActiveContext.Selection;
            List<IDocObject> selectionList = new List<IDocObject>();

            foreach (IDocObject docObject in selection)
            {
                selectionList.Add(docObject);
            }

            // The first two selected objects must both be faces. The first is the tube that gets
            // the tenons and must be clicked near an edge; the second is the tube that gets the
            // mortises.
            if (selectionList.Count < 2 || !(selectionList[0] is IDesignFace) || !(selectionList[1] is IDesignFace))
            {
                MessageBox.Show("Sélectionnez deux faces cylindriques");
                return;
            }

            IDesignFace selectedFace = selectionList[0] as IDesignFace;
            IDesignFace selectedFace2 = selectionList[1] as IDesignFace;


            //Designbody 1, 2 
            IDesignBody designBodyObject = selectedFace.Parent;
            IDesignBody designBody2 = selectedFace2.Parent;

            // Bodies 1,2 
            Body bodyObject = designBodyObject.Master.Shape;
            Body body2 = designBody2.Master.Shape;




            // Parts 1, 2 

            Part partObject = designBodyObject.Master.Parent;
            Part part2 = designBody2.Master.Parent;




            // Checker si les deux faces selectionnées sont bien des faces cylindriques

            if (selectedFace.Shape.Geometry.GetType().Name != "Cylinder")
            {
                MessageBox.Show("La sélection 1 doit être une face cylindrique");
            }
            else if (selectedFace2.Shape.Geometry.GetType().Name != "Cylinder")
            {
                MessageBox.Show("La sélection 2 doit être une face cylindrique");
            }
            else if (Window.ActiveWindow.ActiveContext.GetSelectionPoint(selectedFace) == null)
            {
                MessageBox.Show("La sélection 1 doit être cliquée près de l'arête");
            }
            else
            {


                // Detecter quelle arête est sélectionnée en fonction du point où le click est réalisé 
                Point selectionClick = Window.ActiveWindow.ActiveContext.GetSelectionPoint(selectedFace).Value;
                IDesignEdge selectedEdge = null;
                double minDistanceEdgesClick = double.PositiveInfinity;
                ICollection<IDesignEdge> edges = selectedFace.Edges;

                double distanceClickArete = 0;
                // Each edge is measured by projecting the click onto its curve, and the closest
                // edge wins. For example, a click 1 mm from one end circle and 80 mm from the
                // other selects the first.
                foreach (IDesignEdge edge in edges)
                {
                    CurveEvaluation ce = edge.Shape.ProjectPoint(selectionClick);
                    double distance = (ce.Point.Vector - selectionClick.Vector).Magnitude;

                    if (distance < minDistanceEdgesClick)
                    {
                        minDistanceEdgesClick = distance;
                        selectedEdge = edge;
                    }
                }

                IDesignEdge selectedArete = selectedEdge;



                //Detecter quelle face sélectionnée est au premier plan quand on cloique sur l'arête 

                ICollection<IDesignFace> selectedFaces = selectedArete.Faces;

                List<double> faceAireList = new List<double>();
                IDesignFace selectedFaceAuPremierPlan = null;
                double minArea = double.PositiveInfinity;
                // Among the faces bordering that edge, the smallest area is taken. This face is
                // read later as a Plane, so it must be the flat end face of the tube.
                foreach (IDesignFace surface in selectedFaces)
                {
                    double area = surface.Shape.Area;
                    if (area < minArea)
                    {
                        minArea = area;
                        selectedFaceAuPremierPlan = surface;
                    }
                }

                IDesignFace faceAuPremierPlan = selectedFaceAuPremierPlan;


                // Arêtes de la face au premier plan 
                ICollection<IDesignEdge> aretesFaceAuPremierPlan = faceAuPremierPlan.Edges;
                IDesignEdge[] aretesArray = aretesFaceAuPremierPlan.ToArray();

                CurveSegment centralAngleArc1 = null;
                CurveSegment centralAngleArc2 = null;
                CurveSegment centralArc1 = null;
                CurveSegment centralArc2 = null;
                CurveSegment centralAngleArc1External = null;
                CurveSegment centralAngleArc2External = null;
                CurveSegment centralArc1External = null;
                CurveSegment centralArc2External = null;


                // taille du tenons 
                double sizeTenon = aretesArray[0].Shape.Length;

                // rayon de la face cylindrique sélectionnée 
                double rayon = selectedFace.Shape.GetGeometry<Cylinder>().Radius;

                // Arc angle in radians is arc length over radius. With epaisseur 0.015 and a 0.05
                // radius this gives 0.3 rad, so the tenon interval is [-0.15, 0.15].
                double angleCentralTenons = epaisseur / rayon;





                // CENTRAL ANGLE for the tenon 




                // 0.5 * grande valeur * angle central de la mortaise car c'est le rayon en plus de l'epaisseur 
                double angleCentralTubeOutside = (epaisseur + margeTenon / 2) / rayon;

                // Angle central x2 
                double centralTubeExtern1 = -0.5 * angleCentralTubeOutside;
                double centralTubeExtern2 = 0.5 * angleCentralTubeOutside;

                double centralTenon1 = -0.5 * angleCentralTenons;
                double centralTenon2 = 0.5 * angleCentralTenons;





                // Arcs du tenon sur les arêtes de la face au premier plan 
                if (aretesArray[0].Shape.Geometry.GetType().Name == "Circle")
                {
                    Curve curve = aretesArray[0].Master.Shape.Geometry;
                    centralAngleArc1 = CurveSegment.Create(curve, Interval.Create(centralTenon1, centralTenon2));
                }

                if (aretesArray[1].Shape.Geometry.GetType().Name == "Circle")
                {
                    Curve curve2 = aretesArray[1].Master.Shape.Geometry;
                    centralAngleArc2 = CurveSegment.Create(curve2, Interval.Create(centralTenon1, centralTenon2));
                }


                // If arc 1's start is nearer arc 2's end, the arcs run in opposite senses. The
                // reversed copy is then used so the segments join end to start and start to end,
                // closing the profile instead of crossing.
                if ((centralAngleArc1.StartPoint - centralAngleArc2.StartPoint).Magnitude > (centralAngleArc1.StartPoint - centralAngleArc2.EndPoint).Magnitude)
                {
                    CurveSegment reversedCenterArcFaceSelectionnee = centralAngleArc1.CreateReversedCopy();
                    centralArc1 = CurveSegment.Create(reversedCenterArcFaceSelectionnee.StartPoint, centralAngleArc2.StartPoint);
                    centralArc2 = CurveSegment.Create(reversedCenterArcFaceSelectionnee.EndPoint, centralAngleArc2.EndPoint);
                }

                if ((centralAngleArc1.StartPoint - centralAngleArc2.StartPoint).Magnitude < (centralAngleArc1.StartPoint - centralAngleArc2.EndPoint).Magnitude)
                {
                    centralArc1 = CurveSegment.Create(centralAngleArc1.StartPoint, centralAngleArc2.StartPoint);
                    centralArc2 = CurveSegment.Create(centralAngleArc1.EndPoint, centralAngleArc2.EndPoint);
                }


                // Arcs de la mortaise sur les mêmes arêtes 
                if (aretesArray[0].Shape.Geometry.GetType().Name == "Circle")
                {
                    Curve curveExternal1 = aretesArray[0].Master.Shape.Geometry;
                    // Same arcs with the wider mortise interval, built with the extra true
                    // argument.
                    centralAngleArc1External = CurveSegment.Create(curveExternal1, Interval.Create(centralTubeExtern1, centralTubeExtern2), true);
                }

                if (aretesArray[1].Shape.Geometry.GetType().Name == "Circle")
                {
                    Curve curveExternal2 = aretesArray[1].Master.Shape.Geometry;
                    centralAngleArc2External = CurveSegment.Create(curveExternal2, Interval.Create(centralTubeExtern1, centralTubeExtern2), true);
                }

                if ((centralAngleArc1External.StartPoint - centralAngleArc2External.StartPoint).Magnitude > (centralAngleArc1External.StartPoint - centralAngleArc2External.EndPoint).Magnitude)
                {
                    CurveSegment reversedCenterArcExternal = centralAngleArc1External.CreateReversedCopy();
                    centralArc1External = CurveSegment.Create(reversedCenterArcExternal.StartPoint, centralAngleArc2External.StartPoint);
                    centralArc2External = CurveSegment.Create(reversedCenterArcExternal.EndPoint, centralAngleArc2External.EndPoint);
                }

                if ((centralAngleArc1External.StartPoint - centralAngleArc2External.StartPoint).Magnitude < (centralAngleArc1External.StartPoint - centralAngleArc2External.EndPoint).Magnitude)
                {
                    centralArc1External = CurveSegment.Create(centralAngleArc1External.StartPoint, centralAngleArc2External.StartPoint);
                    centralArc2External = CurveSegment.Create(centralAngleArc1External.EndPoint, centralAngleArc2External.EndPoint);
                }


                double valeurAu1 = 0.01;
                ITrimmedSurface surfaceInitial = faceAuPremierPlan.Shape;
                ITrimmedSurface surfaceEnFace = selectedFace2.Shape;

                //Tester le sens de l'orientation des surfaces selectionnees


                var orientationFaceAuPremierPlan = surfaceInitial.IsReversed;
                var orientationSelectedFace = surfaceEnFace.IsReversed;


                double sizeTenonDistance1 = 0;
                double sizeTenonDistance2 = 0;

                // The extrusion sign follows the end face's IsReversed flag: not reversed gives
                // -0.01 and reversed gives +0.01.
                if (orientationFaceAuPremierPlan == false)
                {
                    sizeTenonDistance1 = -valeurAu1;
                sizeTenonDistance2 = -valeurAu1;
                }
                if (orientationFaceAuPremierPlan == true)
                {
                    sizeTenonDistance1 = valeurAu1;
                sizeTenonDistance2 = valeurAu1;
                }





                List<ITrimmedCurve> pointsListTenon = new List<ITrimmedCurve>();
                List<ITrimmedCurve> pointsListMortaise = new List<ITrimmedCurve>();




                pointsListTenon.Add(centralAngleArc1);
                pointsListTenon.Add(centralAngleArc2);
                pointsListTenon.Add(centralArc1);
                pointsListTenon.Add(centralArc2);

                pointsListMortaise.Add(centralAngleArc1External);
                pointsListMortaise.Add(centralAngleArc2External);
                pointsListMortaise.Add(centralArc1External);
                pointsListMortaise.Add(centralArc2External);

                // Each face's enclosing component supplies the coordinate systems and placements
                // used to position the profiles.
                IComponent object1component = selectionList[0].GetAncestor<Component>();
                IComponent object2Component = selectionList[1].GetAncestor<Component>();

                // list des coordinate system dans object2


                ICollection<ICoordinateSystem> coordinateSystem1Collection = object1component.Content.CoordinateSystems;
                ICollection<ICoordinateSystem> coordinateSystem2Collection = object2Component.Content.CoordinateSystems;
                List<OblaLio.Api.V251.Geometry.Frame> coordinateSystemFrames = new List<OblaLio.Api.V251.Geometry.Frame>();
                // Stops when either component has no coordinate system, since the frames list
                // below is indexed by them.
                if (coordinateSystem1Collection.Count == 0 || coordinateSystem2Collection.Count == 0)
                {
                    MessageBox.Show("Chaque composant doit avoir un système de coordonnées");
                    return;
                }

                CoordinateSystem coordinateSystemObject2 = null;

                // Frames are stored component 1 first, then component 2. Each system is also
                // copied as "coord1" or "coord2" in its component's master.
                foreach (ICoordinateSystem coordSys in coordinateSystem1Collection)
                {

                    coordinateSystemFrames.Add(coordSys.Frame);

                    CoordinateSystem createdCoordinateSystem1 = CoordinateSystem.Create(object1component.Content.Master, "coord1", coordSys.Frame);

                }
                foreach (ICoordinateSystem coordSys in coordinateSystem2Collection)
                {

                    coordinateSystemFrames.Add(coordSys.Frame);

                    coordinateSystemObject2 = CoordinateSystem.Create(object2Component.Content.Master, "coord2", coordSys.Frame);

                }

                Matrix initialProfileToOriginMatrix = Matrix.CreateMapping(coordinateSystemFrames[0]);
                // Index Count is the first frame of component 2. For example, with one system in
                // component 1 and two in component 2, the list holds three frames and index 1 is
                // component 2's first.
                Matrix mortaiseProfileToOriginMatrix = Matrix.CreateMapping(coordinateSystemFrames[coordinateSystem1Collection.Count]);

                Matrix object1Transformation = object1component.TransformToMaster;
                Matrix placementObject1 = object1component.Master.Placement;
                Matrix placementObject2 = object2Component.Master.Placement;


                Plane plane = faceAuPremierPlan.Shape.GetGeometry<Plane>();
                DatumPlane datumPlane = DatumPlane.Create(partObject, "monplan", plane);
                // The datum plane is moved by the inverse of component 1's placement, and both
                // profiles are drawn on its resulting plane.
                datumPlane.Transform(placementObject1.Inverse);
                Profile profile1 = new Profile(datumPlane.Shape.Geometry, pointsListTenon); 
                Profile profile2 = new Profile(datumPlane.Shape.Geometry, pointsListMortaise);

                // The tenon is extruded past the mortise depth by jeu in the same direction, e.g.
                // 0.01 + 0.001 = 0.011, or -0.011 when the sign is negative.
                Body tenon1 = Body.ExtrudeProfile(profile1, sizeTenonDistance1 + Math.Sign(sizeTenonDistance1) * jeu);


                Body tenonProfileMortaise2 = Body.ExtrudeProfile(profile2, sizeTenonDistance2);

                // The mortise solid is mapped through component 1's first frame and then by the
                // inverse of component 2's placement.
                tenonProfileMortaise2.Transform(initialProfileToOriginMatrix);
                tenonProfileMortaise2.Transform(placementObject2.Inverse);


                // The axis of the clicked circular edge is the axis every copy is rotated around.
                Line axeTenon = selectedArete.Shape.GetGeometry<Circle>().Axis;

                DatumLine axeTenon1 = DatumLine.Create(part, "AxeTenon", axeTenon);

                axeTenon1.Transform(initialProfileToOriginMatrix.Inverse);

                DatumLine axeTenon2 = DatumLine.Create(designBody2.Master.Parent, "AxeMortaise", axeTenon);

                axeTenon2.Transform(placementObject2.Inverse);
                // Approximately 2π divided by the count; with 2 tenons each step is about 3.1416
                // rad, putting them opposite each other.
                var angleCentral = 6.28319 / nbTenons;


                // definition des tenons 



                Body tenon2 = null;
                Body tenon3 = null;
                // A surface body of the second face's cylinder is added to the first tube's part
                // as "CylinderSurface" and subtracted from the first body.
                Body cyl3 = Body.CreateSurfaceBody(selectedFace2.Master.Shape.Geometry, selectedFace2.Master.Shape.BoxUV);
                DesignBody cylinder = DesignBody.Create(designBodyObject.Master.Parent, "CylinderSurface", cyl3);
                designBodyObject.Master.Shape.Subtract(new[] { cyl3 });

                ICollection<Body> bodyCollection2 = new List<Body>();

                // Each pass copies the current tenon and mortise as new design bodies and then
                // rotates the source solids by the same step, so the next pass places them one
                // position further around. Each mortise copy is cut from the second body right
                // away.
                foreach (int i in Enumerable.Range(1, nbTenons))
                {
                    var rotationCentralAngle1 = Matrix.CreateRotation(axeTenon1.Shape.GetGeometry<Line>(), angleCentral);
                    var rotationCentralAngle2 = Matrix.CreateRotation(axeTenon2.Shape.GetGeometry<Line>(), angleCentral);
                    tenon2 = tenon1.Copy();
                    DesignBody testTube = DesignBody.Create(partObject, "tenon", tenon2);
                    tenon1.Transform(rotationCentralAngle1); // angle between 2 profiles




                    tenon3 = tenonProfileMortaise2.Copy();
                    DesignBody tenonMortaise = DesignBody.Create(part2, "mortaise", tenon3);

                    tenonProfileMortaise2.Transform(rotationCentralAngle2);

                    body2.Subtract(new[] { tenon3 });


                    bodyCollection2.Add(tenon2);






                }

                // All tenon copies are united with the first body at once after the loop.
                designBodyObject.Master.Shape.Unite(bodyCollection2);






                // supprimer objets intermediaires 
                axeTenon1.Delete();
                axeTenon2.Delete();
                datumPlane.Delete();

            }









        }

    }
}
