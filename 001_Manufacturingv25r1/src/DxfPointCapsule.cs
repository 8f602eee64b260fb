/*
 * Exports a DXF of a selected planar face with marks at the centres of its holes that match a
 * selected circular edge's radius. OnUpdate enables the command only when LexActivator reports a
 * genuine license or trial and exactly one edge and one face are selected. OnExecute needs a saved
 * document. It copies the face into a temporary body, points the view along the face normal, and
 * adds a point curve at the centre of each circle on the copy whose radius matches the selected
 * edge. It then fills those circles, hides the original body while exporting, and finally restores
 * the body and deletes the helper objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Geometry;
using System.IO;
using System.Drawing;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Unsupported;
using Cryptlex;
using Point = OblaLio.Api.V251.Geometry.Point;





namespace OblaLio.Api.V251.Examples
{
    class DxfPointCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.DxfPoint";

        public DxfPointCapsule()
            : base(
            CommandName,
                      "DXF",
            Properties.Resources.SaveAsDXF,
              Properties.Resources.DxfPointHint)

        {

        }



        protected override void OnUpdate(Command command)
        {
            //authentification 
            Window window = Window.ActiveWindow;
            // Disabled first, so an exception or a failed license check leaves the button off.
            command.IsEnabled = false;
            try {
                // Product data and id must be set before the genuine checks, which query the
                // license of this product.
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                int licError = LexActivator.IsLicenseGenuine();
                int trialError = LexActivator.IsTrialGenuine();
                // Either a valid license or a valid trial is enough.
                if (licError == LexStatusCodes.LA_OK || trialError == LexStatusCodes.LA_OK) 
                {
                    command.IsEnabled =SelectedEdge.Count == 1 && SelectedFace.Count == 1;


                }

            }catch(LexActivatorException)
            {

            }


                
        }



        /// <summary>
        /// Returns an empty array when no window is open, so Count reads 0 instead of failing.
        /// </summary>
        static ICollection<IDesignEdge> SelectedEdge
        {
            get
            {
                if (Window.ActiveWindow != null)
                    return Window.ActiveWindow.ActiveContext.GetSelection<IDesignEdge>();
                else
                    return new IDesignEdge[] { };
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
        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            //initialisation de la commande
            Document doc = Window.ActiveWindow.Document;
            Part part = doc.MainPart;

            double rayon = 0;

            //sauvegarde automatique 
            string path = Window.ActiveWindow.Document.Path;
            // An unsaved document has an empty Path; the command then only triggers Save and
            // exports nothing, so it must be run again after saving.
            if (path == "")
            {
                MessageBox.Show("Le fichier doit être sauvegardé afin de continuer.");
                // Executer la commande de sauvegarde 
                Command.Execute("Save");
            }
            else
            {
                //recupere les objets
                Window activeWindow = Window.ActiveWindow; //la selection dans l'onglet en temps réel
                ICollection<IDocObject> selection = activeWindow.ActiveContext.Selection; //l'objet actif

                // Checked again here because the selection can change between OnUpdate and
                // execution.
                if (SelectedFace.Count != 1 || SelectedEdge.Count != 1)
                {
                    System.Windows.Forms.MessageBox.Show("Veuillez sélectionner une face et une arête");
                    return;
                }

            
                // Check if each object is a face or an edge 

                IDesignFace selectedFace = SelectedFace.First();
                IDesignEdge selectedEdge = SelectedEdge.First();
            
                // getter le body auquel la face appartient 
                IDesignBody selectedFaceBody = selectedFace.Parent; 

                // creation d'un body comme copie de la face selectionnée 
                Body copiedFaceBody = Body.CreateNurbsBody(selectedFace.Master.Shape);

                // creation d'un design body à partir du body copiée
                DesignBody designBody = DesignBody.Create(part, "dxf", copiedFaceBody);


                // The edge test compares exact types, so only a Circle matches, not a subtype; the
                // face only needs to be a Plane.
                if(selectedEdge.Shape.Geometry.GetType()!= typeof(Circle) || !(selectedFace.Shape.Geometry is Plane))
                {
                    System.Windows.Forms.MessageBox.Show("merci de sélectionner une face plane et une arête circulaire");
                    designBody.Delete();
                }
                else
                {
                    //creation plan normale 
                

                    Plane selectedPlane = (Plane)selectedFace.Shape.Geometry;
                    Direction normal = selectedPlane.Frame.DirZ;




                    Point origin = Point.Create(0, 0, 0);
                    // Frame at the world origin whose Z axis is the face normal, so the view looks
                    // straight onto the face.
                    Frame viewFrame = Frame.Create(origin, normal);

                    // Set the view projection 
                    Window.ActiveWindow.SetProjection(viewFrame, 0.1); // fix the seuil 
                    Window.ActiveWindow.ZoomExtents();




                    // This radius is the filter: only circles of exactly this radius on the copied
                    // face get a centre mark.
                    rayon = selectedEdge.Shape.GetGeometry<Circle>().Radius;
                

                    // filtrer les arêtes 
                    ICollection<DesignEdge> Edges = designBody.Edges;
                    List<DesignCurve> designCurves = new List<DesignCurve>();
                    List<IDocObject> docObjectList = new List<IDocObject>();

                    foreach (DesignEdge edge in Edges)
                    {
                        if (edge.Shape.Geometry.GetType() == typeof(Circle))
                        {
                            // Exact floating-point equality, so a circle whose radius differs even
                            // in the last digit is skipped.
                            if (edge.Shape.GetGeometry<Circle>().Radius == rayon)
                            {
                                Point centralPoint = edge.Shape.GetGeometry<Circle>().Frame.Origin;
                                // A point curve at the circle centre, built from the centre point,
                                // is the mark that appears in the DXF; it is kept so it can be
                                // deleted later.
                                DesignCurve designCurve = (DesignCurve.Create(part, centralPoint.AsITrimmedCurve()));

                                docObjectList.Add(edge);
                                designCurves.Add(designCurve);
                            }

                        }

                    }


                    // Setter la selection sur les 2 arêtes 
                    Window.ActiveWindow.ActiveContext.Selection = docObjectList;

                    ScriptEnvironment env = ScriptEnvironment.GetOrCreate(false);

                    // Fill les arêtes selectionnées du desgn body 
                    bool objectsFilled = env.RunCommand(@"result = Fill.Execute(Selection.Create(Window.ActiveWindow.ActiveContext.Selection), Selection.Empty(), FillOptions(), FillMode.ThreeD)");

                    // Desactiver la visibilité du corps 
                    selectedFaceBody.SetVisibility(null, false);


                    // faire un export de la vue active 
                    activeWindow.Export(WindowExportFormat.Dxf, Path.ChangeExtension(path, ".dxf"));



                    // réafficher le corps initial 
                    selectedFaceBody.SetVisibility(null, true);

                    // supprimer les objets ajoutés 
                    designBody.Delete();

                    // Removes the helper centre curves so the model is left as it was before the
                    // command.
                    foreach (DesignCurve designCurve in designCurves)
                    {
                        designCurve.Delete();
                    }

                }
            }


        }
    }
}
