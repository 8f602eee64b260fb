/*
 * Adds a licensed command that starts from one selected face, walks across the faces of its body,
 * and measures the angle between each pair of neighbouring faces. OnUpdate enables the command
 * only when the LexActivator license is genuine and exactly one design face is selected. OnExecute
 * runs Angle. Angle marks each visited face blue so the walk does not step back onto it, and
 * collects the angles in degrees. It then hands those angles out in order to curves on the "Bend"
 * layer of matching subcomponents, writing each one as a note on the "Angle+" layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.AddInLibrary;
using Cryptlex;
using LA = Cryptlex.LexActivator;

namespace OblaLio.Api.V251.Examples
{
    class AngleCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Angle";

        public AngleCapsule()
            : base(CommandName, Properties.Resources.AngleText, Properties.Resources.Angle, Properties.Resources.AngleHint)
        { }

        protected override void OnInitialize(OblaLio.Api.V251.Command command)
        {
            command.IsEnabled = false; // Add the command but do not make it available to the user. We only enable it when a single face is selected
        }
        
        /// <summary>
        /// API requires virtual OnUpdate function to be provided.
        /// </summary>
        /// <param name="command"></param>
        protected override void OnUpdate(OblaLio.Api.V251.Command command)
        {
            // Starting disabled means any early return or caught exception leaves the command
            // unavailable.
            command.IsEnabled = false;

            try
            {
            // Product data and product id are set before IsLicenseGenuine is queried, because the
            // license check relies on them.
            LA.SetProductData("YOUR_LEXACTIVATOR_PRODUCT_DATA");
            //Registrer l'id du produit.
            LA.SetProductId("YOUR_LEXACTIVATOR_PRODUCT_ID", LA.PermissionFlags.LA_USER);
            int result = LA.IsLicenseGenuine();
            // Any result other than LA_OK keeps the command disabled.
            if (result == (int)LA.Result.LA_OK) {
                var message = $"License is activated: {result}";
                ICollection<IDocObject> selectedItems = Window.ActiveWindow.ActiveContext.Selection;
                // With zero items or several items selected, the command stays disabled.
                if (selectedItems.Count != 1)
                    return;
                // A single selected item that is not a design face also leaves the command
                // disabled.
                if (selectedItems.First() is IDesignFace) command.IsEnabled = true;
                }
            else {
                var message = $"License is not activated: {result}";
                command.IsEnabled = false;
                }

            }
            catch (LexActivatorException ex)
            {
                // Activation errors are shown to the user, and the command stays disabled because
                // IsEnabled was cleared at the start.
                var message = $"Error code: {ex.Code} Error message: {ex.Message}";
                System.Windows.Forms.MessageBox.Show(message);
            }
        }


        /// <summary>
        /// API requires virtual OnExecute function to be provided.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="context"></param>
        /// <param name="buttonRect"></param>
        protected override void OnExecute(OblaLio.Api.V251.Command command, OblaLio.Api.V251.ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Angle();
            
        }

        static void Angle()

        {
            // The caution message is chosen by the installed UI language, and any other language
            // gets no message at all.
            System.Globalization.CultureInfo ui = System.Globalization.CultureInfo.InstalledUICulture;

            if (ui.ThreeLetterWindowsLanguageName == "FRA")
            {
                System.Windows.Forms.MessageBox.Show("ATTENTION : A utiliser seulement pour les plis qui vont dans le meme sens. Les angles de plis négatifs sont affichés en positif.");
            }

            if (ui.ThreeLetterWindowsLanguageName == "ENU")
            {
                System.Windows.Forms.MessageBox.Show("CAUTION : Only use with bends in the same direction. Negative crease angles are displayed as positive.");
            }

            if (ui.ThreeLetterWindowsLanguageName == "ITA")
            {
                System.Windows.Forms.MessageBox.Show("ATTENZIONE : Utilizzare solo con curve nella stessa direzione. Gli angoli di piega negativi vengono visualizzati come positivi.");
            }

            Window window = Window.ActiveWindow;
            Document docmain = window.Document;
            // Maitre is the master of the active part, and its components are searched later for
            // the bend curves that receive the notes.
            Part Maitre = Window.ActiveWindow.ActiveContext.ActivePart.Master;



            // Notes are placed on the Angle+ layer, which is created in grey if it is missing.
            Layer layer = docmain.GetLayer("Angle+");
            Color layercolor = Color.FromArgb(255, 128, 128, 128);
            if (layer == null)
            {
                layer = Layer.Create(docmain, "Angle+", layercolor);
            }
            // Bend is only used to match existing curves, so a Bend layer created here is new and
            // no existing curve lies on it.
            Layer layercurve = docmain.GetLayer("Bend");
            Color layercolorcurve = Color.FromArgb(255, 128, 128, 128);
            if (layercurve == null)
            {
                layercurve = Layer.Create(docmain, "Bend", layercolorcurve);
            }       

            ICollection<IDocObject> selectedItems = window.ActiveContext.Selection;
            List<double> Angles = new List<double>();

            // The selection is copied into a list so that its first item can be reached by index.
            List<IDocObject> sels = new List<IDocObject>();
            foreach (IDocObject ido in selectedItems)
            {
                sels.Add(ido);
            }


            // The first selected item is the starting face, and if it is not a DesignFace the user
            // is asked to open its component and nothing further happens.
            DesignFace face = sels[0] as DesignFace;
            if (face == null)
            {
                System.Windows.Forms.MessageBox.Show("Veuillez ouvrir le composant de la face");
                return;
            }

            // Blue marks visited faces, and the starting face is marked before the walk begins.
            face.SetColor(null, Color.Blue);
            ICollection<DesignFace> Faces = face.GetAncestor<DesignBody>().Faces;
            // The walk takes Faces.Count - 1 steps and adds one angle per step, so a body with 5
            // faces yields at most 4 angles; the walk stops early with a message when a face has
            // no unvisited neighbour.
            for (int j = 0; j < Faces.Count() - 1; j++)
            {
                // Angle between face.Shape and its adjacent face
                bool Reversed = face.Shape.IsReversed;
                // The normal is evaluated at surface parameter (0,0) and flipped when the face is
                // reversed, so it follows the face's orientation rather than the raw surface's.
                SurfaceEvaluation props = face.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                Direction dir = props.Normal.UnitVector.Direction;
                if (Reversed)
                    dir = -dir;

                List<DesignFace> adjacents = new List<DesignFace>();
                ICollection<DesignFace> Candidates = face.AdjacentFaces;
                // Blue neighbours were already visited, so their colour is cleared and they are
                // skipped; every other neighbour can be the next step.
                foreach (DesignFace candidate in Candidates)
                {
                    Color? facecandidatecolor = candidate.GetColor(null);
                    Color color = Color.Blue;
                    if (facecandidatecolor.HasValue ? facecandidatecolor.HasValue ? facecandidatecolor.GetValueOrDefault() == color : false : false)
                    {
                        candidate.SetColor(null, null);
                    }
                    else adjacents.Add(candidate);
                }


                // A dead end discards the collected angles and asks for an end face, so no notes
                // are created.
                if (adjacents.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Veuillez sélectionner une face d'extrémité");
                    return;
                }
                // When several neighbours qualify, the walk follows the first one in AdjacentFaces
                // order.
                DesignFace nextface = adjacents[0];


                SurfaceEvaluation props2 = nextface.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                Direction dir2 = props2.Normal.UnitVector.Direction;
                bool newReversed = nextface.Shape.IsReversed;
                if (newReversed)
                    dir2 = -dir2;
                // The code treats AngleBetween as returning radians and converts the result to
                // degrees rounded to one decimal, so 1.5708 becomes 90.
                double Angle = AddInHelper.AngleBetween(dir, dir2);
                Angles.Add(Math.Round(180 * Angle / Math.PI, 1));
                // The next face becomes current and is marked blue, so the following step cannot
                // return to it.
                face = nextface;
                face.SetColor(null, Color.Blue);
            }
            ICollection<Component> Components = Maitre.Components;
            // k runs across all matching components, so each angle is used once, in the order the
            // components and then their curves are enumerated.
            int k = 0;
            foreach (Component Component in Components)
            {

                if (Component.Content.Master.Name.ToString() == "Multibend part" | Component.Content.Master.Name.ToString() == "Croquage") //Partie qu'on cherche à identifier dans l'assemblage.
                {
                    // Every matching component gets a new datum plane on XY to carry the notes,
                    // even if none of its curves match.
                    IAnnotationParentMaster master = DatumPlane.Create(Component.Content.Master, "Angle", Plane.PlaneXY);
                    ICollection<DesignCurve> curves = Component.Content.Master.Curves; //Liste des courbes de design de la pièce.
                    foreach (DesignCurve curve in curves)
                    {
                        // Only curves on the Bend layer get a note, and only while angles remain,
                        // so any extra bend curves are left without one.
                        if (curve.Layer == layercurve & k < Angles.Count)
                        {

                            // The note sits at the midpoint of the curve's parameter range, and
                            // its X and Y are used directly as UV on the XY datum plane.
                            CurveEvaluation eval = curve.Shape.Geometry.Evaluate((curve.Shape.Bounds.Start + curve.Shape.Bounds.End) / 2); // On récupère le milieu du pli donc le milieu de la courbe.
                            OblaLio.Api.V251.Geometry.Point point = eval.Point;
                            PointUV puv = PointUV.Create(point.X, point.Y);



                            //Fonction pour nommer les plis sur lesquelles il y a quelque chose sélectionné.  
                            double ang = Angles[k];
                            // The text comes from double.ToString with the current culture, so
                            // 12.5 reads "12,5" under French settings.
                            Note note = Note.Create(master, puv, LocationPoint.Undefined, 0.003, ang.ToString());
                            note.Layer = layer;
                            k++;
                        }


                    }
                }
            }
        }
    }
}
