/*
 * Measures the angle between each pair of neighbouring faces along a chain that starts at the
 * selected face, and alternates the sign of each value. Each value becomes a note on the "Angle+"
 * layer at a curve on the "Bend" layer. OnUpdate enables the command only when the license check
 * returns LA_OK and exactly one design face is selected. OnExecute calls AngleTriangulated.
 * AngleTriangulated marks the face it has just reached in blue, and clears that marking once the
 * walk has moved past it. The resulting signed angles are handed in order to bend curves in
 * components named "Multibend part" or "Croquage".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.AddInLibrary;
using Cryptlex;
using System.Windows.Forms;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    class AngleTriangulatedCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.AngleTriangulated";

        public AngleTriangulatedCapsule()
            : base(CommandName, Resources.AngleTriangulatedText, Resources.Angle, Resources.AngleTriangulatedHint)
        { }

        /// <summary>
        /// The command is disabled until OnUpdate enables it.
        /// </summary>
        protected override void OnInitialize(Command command)
    {
        command.IsEnabled = false;
    }

        protected override void OnUpdate(Command command)
        {
            // Disabling first means only the LA_OK case with a single face selection can turn the
            // command on.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                var res = LexActivator.IsLicenseGenuine();
                // Only IsLicenseGenuine is checked here, with no trial check, so a trial alone
                // does not enable this command.
                switch (res)
                {
                    case LexStatusCodes.LA_OK:
                        {
                            string str = "License is activated: " + res;
                            Window window = Window.ActiveWindow;
                            ICollection<IDocObject> Select = window.ActiveContext.Selection;
                            // The command needs exactly one selected object, and that object must
                            // be an IDesignFace.
                            if (Select.Count != 1)
                                return;
                            if (Select.First() is IDesignFace)
                                command.IsEnabled = true;
                            break;
                        }

                    default:
                        {
                            string str = "License is not activated: " + res;
                            command.IsEnabled = false;
                            break;
                        }


                }
            }
            catch (LexActivatorException ex)
            {
                // A licensing exception is reported to the user with its code and message, and the
                // command stays disabled.
                string str = "Error code: " + ex.Code + " Error message: " + ex.Message;
                MessageBox.Show(str);

            }
        }




        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

            // Selection checks are not repeated here, so the command relies on OnUpdate.
            AngleTriangulated();


        }


        private static void AngleTriangulated()
        {
            var window = Window.ActiveWindow;

            var doc = window.Document;
            Part rootUnit = window.ActiveContext.ActivePart.Master;
            // Notes go on an "Angle+" layer, created in mid-grey if missing. This keeps them apart
            // from the notes placed by the other angle commands.
            Layer Layer_Angle = doc.GetLayer("Angle+");
            Color AngleDefaultColor = Color.FromArgb(255, 128, 128, 128);

            if (Layer_Angle == null)
            {
                Layer_Angle = Layer.Create(doc, "Angle+", AngleDefaultColor);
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
            // If the selected object is not a DesignFace, a message is shown and the method exits
            // before anything is changed.
            var ed = Listede[0] as DesignFace;
            if (ed == null)
            {
                MessageBox.Show("Veuillez ouvrir le composant de la face");
                return;
            }
            // The start face is marked blue so the first step moves away from it.
            ed.SetColor(null, Color.Blue);

            ICollection<DesignFace> listAllFaces = ed.GetAncestor<DesignBody>().Faces;
            int j = 0;

            int TotalfaceNb = listAllFaces.Count();
            double angle = 0;
            // Up to face count minus one steps are made. For example, a body with 9 faces allows 8
            // angles if the chain does not end sooner.
            while (j < (TotalfaceNb - 1))
            {
                bool isEdReversed = ed.Shape.IsReversed;
                SurfaceEvaluation evalf1 = ed.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                Direction f0normal = evalf1.Normal.UnitVector.Direction;

                // Both normals are negated for reversed faces, so the angle is measured between
                // the faces' own orientations.
                if (isEdReversed)
                {
                    f0normal = -f0normal;
                }
                List<DesignFace> listf1 = new List<DesignFace>();
                ICollection<DesignFace> faces1 = ed.AdjacentFaces;
                foreach (var face in faces1)

                {
                    // The blue neighbour is the face just left. Clearing its colour keeps it out
                    // of the candidates while leaving only the current face marked.
                    if (face.GetColor(null) == Color.Blue)
                    {
                        face.SetColor(null, null);
                    }
                    else
                    {
                        listf1.Add(face);

                    }
                }

                // No forward neighbour means the walk has hit the chain's end too soon. A message
                // is shown and the method returns without adding any notes.
                if (listf1.Count == 0)
                {
                    MessageBox.Show("Veuillez sélectionner une face d'extrémité");
                    return;
                }
                // When several neighbours are unmarked, the first one in the AdjacentFaces order
                // is taken as the next face.
                DesignFace faceRigth = listf1[0];
                SurfaceEvaluation evalf0 = faceRigth.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                Direction f1normal = evalf0.Normal.UnitVector.Direction;
                bool isReversed = faceRigth.Shape.IsReversed;
                if (isReversed)
                {
                    f1normal = -f1normal;
                }
                angle = AddInHelper.AngleBetween(f0normal, f1normal);
                // Even steps store positive angles and odd steps store negative ones. For example,
                // 0.7854 rad gives 45.0 at j = 0 and -45.0 at j = 1.
                if (j % 2 == 0)
                {
                    ListAngle.Add(System.Math.Round(angle * 180 / System.Math.PI, 1));
                }
                if (j % 2 != 0)
                {
                    ListAngle.Add(-System.Math.Round(angle * 180 / System.Math.PI, 1));
                }
                // The walk moves to the chosen face and marks it blue, so the next iteration
                // treats it as the face being left.
                ed = faceRigth;
                ed.SetColor(null, Color.Blue);
                j++;
            }

            ICollection<Component> components = rootUnit.Components;
            // indexBend is shared across all matching components, so the signed angles are
            // consumed once each, in list order.
            int indexBend = 0;
            foreach (Component component in components)
            {
                if (component.Content.Master.Name.ToString() == "Multibend part" | component.Content.Master.Name.ToString() == "Croquage")
                {
                    {
                        // The notes are hosted on an "Angle" datum plane on XY in each matching
                        // component, even though they use the "Angle+" layer.
                        IAnnotationParentMaster datumPlane = DatumPlane.Create(component.Content.Master, "Angle", Geometry.Plane.PlaneXY);

                        ICollection<DesignCurve> curves = component.Content.Master.Curves;

                        foreach (DesignCurve curve in curves)
                        {
                            // Only curves on the Bend layer get notes, and curves beyond the
                            // number of angles are skipped.
                            if (curve.Layer == Layer_Bend & indexBend < ListAngle.Count)
                            {
                                // The note is placed at the X and Y of the point halfway through
                                // the curve's parameter range.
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
