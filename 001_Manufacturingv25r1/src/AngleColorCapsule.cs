/*
 * Finds the bend angles of a face chain by walking from the selected face through its neighbours,
 * and writes each angle as a note beside a curve on the "Bend" layer. OnUpdate enables the command
 * only when a license or trial check passes and exactly one design face is selected. OnExecute
 * then calls AngleColor. AngleColor uses face colours as markers: faces it has passed become
 * green, and opaque red faces are the ones measured. It builds a list of angles, then hands them
 * out in order to bend curves across the matching components.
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
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    class AngleColorCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.AngleColor";

        public AngleColorCapsule()
            : base(CommandName, Resources.AngleColorText, Resources.Angle, Resources.AngleColorHint)
        { }

        /// <summary>
        /// The command starts disabled, and only OnUpdate can turn it on.
        /// </summary>
        protected override void OnInitialize(Command command)
    {
        command.IsEnabled = false;
    }

        protected override void OnUpdate(Command command)
        {
            // Resetting to disabled on every update means any early return or caught licensing
            // exception leaves the command off.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                var res = LexActivator.IsLicenseGenuine();
                var test = LexActivator.IsTrialGenuine();
    
                // The single `|` evaluates both results, and the command can be enabled if either
                // the license check or the trial check returns zero.
                if (res == 0 | test == 0)
                {
                    Window window = Window.ActiveWindow;
                    ICollection<IDocObject> Select = window.ActiveContext.Selection;
                    // AngleColor reads only the first selected object, so the command is enabled
                    // only for a selection of exactly one face.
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

            // No check is repeated here, so the command relies on OnUpdate having allowed it only
            // for a single selected design face.
            AngleColor();


        }


        private static void AngleColor()
        {
            var window = Window.ActiveWindow;

            var doc = window.Document;
            Part rootUnit = window.ActiveContext.ActivePart.Master;
            // Both layers are looked up by name and created in mid-grey if absent, so later runs
            // reuse the same layers.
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
            // The selection is copied so it can be indexed, and the list is later cleared and
            // reused as the new selection when a red face is found.
            List<IDocObject> Listede = new List<IDocObject>();
            foreach (IDocObject face in Select)
            {
                Listede.Add(face);
            }

            // If the selected object is not a DesignFace, a message is shown and the method
            // returns before any colour or annotation changes.
            var ed = Listede[0] as DesignFace;
            if (ed == null)
            {
                System.Windows.Forms.MessageBox.Show("Veuillez ouvrir le composant de la face");
                return;
            }
            // The face count of the owning body sets how many passes the outer walk makes.
            ICollection<DesignFace> listAllFaces = ed.GetAncestor<DesignBody>().Faces;


            int j = 0;
            int NbFaces = listAllFaces.Count();
            double angle = 0;

            // These starting directions are overwritten before any angle is measured.
            Direction f0normal = Direction.DirX;
            Direction f1normal = Direction.DirY;


            DesignFace f1 = Listede[0] as DesignFace;
            foreach (int i in Enumerable.Range(1, NbFaces))
            {
                bool isF1Reversed = f1.Shape.IsReversed;
                // The normal is sampled at UV (0,0) and negated when the face is reversed, so it
                // follows the face's orientation rather than the raw surface's.
                SurfaceEvaluation evalf1 = f1.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                f0normal = evalf1.Normal.UnitVector.Direction;
                if (isF1Reversed)
                {
                    f0normal = -f0normal;
                }
                // foreach reads this collection once, so reassigning ed inside the loop changes
                // the walk only from the next outer pass.
                ICollection<DesignFace> faces1 = ed.AdjacentFaces;

                foreach (var face in faces1)

                {
                    // j counts the neighbours visited since the last red face, and it sets how
                    // many lines the next angle is split into.
                    j++;
                    // A face counts as a measured face only when its colour is opaque pure red,
                    // checked component by component.
                    if (face.GetColor(null).HasValue && face.GetColor(null).Value.A.ToString() == "255"
                    & face.GetColor(null).Value.R.ToString() == "255"
                    & face.GetColor(null).Value.G.ToString() == "0"
                    & face.GetColor(null).Value.B.ToString() == "0")
                    {
                        Listede.Clear();
                        Listede.Add(face);
                        SurfaceEvaluation evalf0 = face.Shape.Geometry.Evaluate(PointUV.Create(0, 0));
                        f1normal = evalf0.Normal.UnitVector.Direction;
                        bool isReversed = face.Shape.IsReversed;
                        if (isReversed)
                        {
                            f1normal = -f1normal;
                        }
                        // For example, normals 0.5236 rad apart give 30.00°, so finalValue is 150.
                        // With j = 8, NumberofLines = 8/4+1 = 3, and 50.0 is added three times.
                        angle = AddInHelper.AngleBetween(f0normal, f1normal);
                        double anglevalue = System.Math.Round(angle * 180 / System.Math.PI, 2);
                        double finalValue = 180 - anglevalue;
                        int NumberofLines = j / 4 + 1;
                        foreach (var p in Enumerable.Range(1, NumberofLines))
                        {
                            ListAngle.Add(System.Math.Round(finalValue / NumberofLines, 1));
                        }
                        j = 0;

                        // The red face becomes the selection and the new reference face. The face
                        // just left turns green so it is not treated as unvisited again.
                        window.ActiveContext.Selection = Listede;
                        ed.SetColor(null, Color.Green);
                        ed = face;
                        f1 = ed;


                    }
                    else if (face.GetColor(null) != Color.Red & face.GetColor(null) != Color.Green)
                    {
                        ed.SetColor(null, Color.Green);

                        ed = face;

                    }
                }
            }

            ICollection<Component> components = rootUnit.Components;
            // indexBend is shared across components, so angles are taken in list order across all
            // matching components. Bend curves beyond the list's length get no note.
            int indexBend = 0;
            foreach (Component component in components)
            {
                if (component.Content.Master.Name.ToString() == "Multibend part" | component.Content.Master.Name.ToString() == "Croquage")
                {
                    {
                        // Each matching component gets an "Angle" datum plane on XY to hold the
                        // notes.
                        IAnnotationParentMaster datumPlane = DatumPlane.Create(component.Content.Master, "Angle", Geometry.Plane.PlaneXY);

                        ICollection<DesignCurve> curves = component.Content.Master.Curves;

                        foreach (DesignCurve curve in curves)
                        {
                            if (curve.Layer == Layer_Bend & indexBend < ListAngle.Count)
                            {
                                // The curve is evaluated at the middle of its parameter range, and
                                // that point's X and Y become the note position on the plane.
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
