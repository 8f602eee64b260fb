/*
 * Measures the angles between faces two steps apart along a chain that starts at the selected
 * face, and adds each angle as a note on the "Angle" layer at a curve on the "Bend" layer.
 * OnUpdate enables the command only when a license or trial check passes and exactly one design
 * face is selected. OnExecute calls Angle. Angle colours each face it has passed blue, so its
 * neighbour searches skip faces already walked. The angles list it builds is then consumed in
 * order by the annotation loop over components named "Multibend part" or "Croquage".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.AddInLibrary;
using System.Windows.Forms;
using Cryptlex;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    class AngleSimplifiedCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.AngleSimplified";

        public AngleSimplifiedCapsule()
            : base(CommandName, Resources.AngleSimplifiedText, Resources.Angle, Resources.AngleSimplifiedHint)
        { }

        /// <summary>
        /// The command is disabled until OnUpdate decides otherwise.
        /// </summary>
        protected override void OnInitialize(Command command)
    {
        command.IsEnabled = false;
    }

        protected override void OnUpdate(Command command)
    {
        // Disabling first means a failed check, a wrong selection or a caught
        // LexActivatorException all leave the command off.
        command.IsEnabled = false;
        try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                var res = LexActivator.IsLicenseGenuine();
                var test = LexActivator.IsTrialGenuine();
    
                // Both checks always run because `|` does not short-circuit, and a zero from
                // either one lets the selection test proceed.
                if (res == 0 | test == 0)
                {
                    Window window = Window.ActiveWindow;
                    ICollection<IDocObject> Select = window.ActiveContext.Selection;
                    // Only a single selected object that is an IDesignFace enables the command.
                    if (Select.Count != 1)
                    return;
                    if (Select.First() is IDesignFace)
                    command.IsEnabled = true;
                }
                
                }
                catch (LexActivatorException) 
                {
                }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            // No checks are repeated here, so the command relies on OnUpdate's single-face rule.
            Angle();


        }


        private static void Angle()
        {
            var window = Window.ActiveWindow;

            var doc = window.Document;
            Part rootUnit = window.ActiveContext.ActivePart.Master;
            // Layers are found by name or created in mid-grey, so repeated runs annotate onto the
            // same layers.
            Layer Layer_Angle = doc.GetLayer("Angle");
            Color AngleDefaultColor = Color.FromArgb(255, 128, 128, 128);

            if (Layer_Angle == null)
            {
                Layer_Angle = Layer.Create(doc, "Angle", AngleDefaultColor);
            }

            Layer Layer_Bend = doc.GetLayer("Bend");
            Color BendDefaultColor = Color.FromArgb(255, 128, 128, 128);
            if (Layer_Bend == null)
            {
                Layer_Bend = Layer.Create(doc, "Bend", BendDefaultColor);
            }


            var Select = window.ActiveContext.Selection;
            List<double> ListAngle = new List<double>();
            List<IDocObject> Listede = new List<IDocObject>();
            foreach (IDocObject face in Select)
            {
                Listede.Add(face);
            }
            // A non-face selection shows a message and exits before anything is coloured.
            var ed = Listede[0] as DesignFace;
            if (ed == null)
            {
                MessageBox.Show("Veuillez ouvrir le composant de la face");
                return;
            }
            // The start face is marked blue so the first neighbour search does not step back onto
            // it.
            ed.SetColor(null, Color.Blue);
            ICollection<DesignFace> listAllFaces = ed.GetAncestor<DesignBody>().Faces;
            int j = 0;

            int TotalfaceNb = listAllFaces.Count();
            double angle = 0;
            // The walk is bounded by the face count of the owning body. For example, 9 faces gives
            // (9+1)/2-1 = 4 iterations, with integer division.
            while (j < ((TotalfaceNb + 1) / 2 - 1))
            {
                SurfaceEvaluation eval = ed.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                // Unlike the other angle commands, normals here are used as evaluated at UV (0,0),
                // with no IsReversed flip.
                Direction f0normal = eval.Normal.UnitVector.Direction;
                List<DesignFace> listf1 = new List<DesignFace>();
                ICollection<DesignFace> faces1 = ed.AdjacentFaces;
                foreach (var face in faces1)
                {
                    // Blue faces have already been walked, so only non-blue neighbours become
                    // candidates.
                    if (face.GetColor(null) == Color.Blue)
                    {
                    }
                    else
                    {
                        listf1.Add(face);
                        // Only the first collected neighbour is coloured blue, and re-colouring it
                        // on later additions has no further effect.
                        listf1[0].SetColor(null, Color.Blue);

                    }

                }
                // If there is no unwalked neighbour, the chain has ended at a face that is not an
                // end face. A message is shown and the method returns without adding any notes.
                if (listf1.Count == 0)
                {
                    MessageBox.Show("Veuillez sélectionner une face d'extrémité");
                    return;
                }
                List<DesignFace> listf2 = new List<DesignFace>();
                // The second step goes from the intermediate face to its own unwalked neighbours.
                // Because the intermediate face is now blue, the search moves forward.
                ICollection<DesignFace> faces2 = listf1[0].AdjacentFaces;
                foreach (var face in faces2)
                {
                    if (face.GetColor(null) == Color.Blue)
                    {
                    }
                    else listf2.Add(face);
                }

                if (listf2.Count == 0)
                {
                    MessageBox.Show("Veuillez sélectionner une face d'extrémité");
                    return;
                }
                List<IDocObject> Listede2 = new List<IDocObject>();
                Listede2.Add(listf2[0]);
                // The angle is measured between the current face and the face two steps on, so the
                // face in between is skipped.
                SurfaceEvaluation eval2 = listf2[0].Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                Direction f1normal = eval2.Normal.UnitVector.Direction;
                angle = AddInHelper.AngleBetween(f0normal, f1normal);
                // Radians become degrees rounded to one decimal, so 0.7854 rad is stored as 45.0.
                ListAngle.Add(System.Math.Round(angle * 180 / System.Math.PI, 1));
                // The far face becomes the next start and is marked blue, so each iteration moves
                // two faces along the chain.
                ed = listf2[0];
                ed.SetColor(null, Color.Blue);
                j++;
            }

            ICollection<Component> components = rootUnit.Components;
            // indexBend carries across components, so each angle is used once, in list order.
            int indexBend = 0;
            foreach (Component component in components)
            {
                if (component.Content.Master.Name.ToString() == "Multibend part" | component.Content.Master.Name.ToString() == "Croquage")
                {
                    {
                        IAnnotationParentMaster datumPlane = DatumPlane.Create(component.Content.Master, "Angle", Geometry.Plane.PlaneXY);

                        ICollection<DesignCurve> curves = component.Content.Master.Curves;
                        // For each matching component, the number of curves and the number of
                        // angles are shown before the notes are placed.
                        MessageBox.Show("nb courbe : " + curves.Count.ToString());
                        MessageBox.Show("nb angle : " + ListAngle.Count.ToString());
                        foreach (DesignCurve curve in curves)
                        {
                            if (curve.Layer == Layer_Bend & indexBend < ListAngle.Count)
                            {
                                // Each bend curve is evaluated at the midpoint of its parameter
                                // interval, and the resulting X and Y place the note.
                                CurveEvaluation eval = curve.Shape.Geometry.Evaluate((curve.Shape.Bounds.Start + curve.Shape.Bounds.End) / 2);
                                Point point = eval.Point;
                                PointUV UV = PointUV.Create(point.X, point.Y);
                                angle = ListAngle[indexBend];
                                Note note = Note.Create(datumPlane, UV, LocationPoint.Center, 0.003, angle.ToString());
                                note.Layer = Layer_Angle;
                                indexBend++;
                            }
                        }
                    }
                }
            }

        }
    }
}
