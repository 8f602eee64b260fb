/*
 * Builds, in a new document, a surface model that joins a rounded rectangle at z = 0 to a circle
 * of diameter diametre at height deplH, and that circle can be tilted and shifted. OnExecute calls
 * the static builder. The builder reads the spin box values and then, inside one write task,
 * builds four strips of planar triangles around the rounded corners and four lofted faces over the
 * straight sides. Each corner loop saves its first and last connecting edge into the
 * curvesA/curvesB lists, so the lofts can only run after all four loops. At the end every design
 * curve is deleted, the view is zoomed and the Stitch command is run.
 */
using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using System.Linq;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.AddInLibrary;

namespace OblaLio.Api.V251.Examples
{
    partial class TremieDecentreAllValidateCapsule : CommandCapsule
    {
        /// <summary>
        /// Command identifier given to the base capsule; also used as the name of the write task so
        /// the whole build runs as a single undoable step.
        /// </summary>
        public const string CommandName = "Manufacturing_v25r1.TremieDecentreAllValidate";
        /// <summary>
        /// Text, image and hint come from the project resources; this command reuses the
        /// rectangle-validate text and hint.
        /// </summary>
        public TremieDecentreAllValidateCapsule()
            : base(CommandName, Resources.TremieRectangleValidateText, Resources.ValidateImage, Resources.TremieRectangleValidateHint) { }
        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;

        }
        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            // Context and button rectangle are not used; every execution builds the whole model
            // from the current spin box values.
            TremieDecentreAllValidate();
        }
        static void TremieDecentreAllValidate()
        {
            // The document is created before the active window is read, so the geometry goes into
            // whichever window is active after creation.
            Document.Create();
            Window window = Window.ActiveWindow;
            // All model changes happen inside this delegate; if no window is active it returns
            // before creating anything.
            WriteBlock.ExecuteTask(CommandName, (Task)delegate ()
            {
                if (window == null)
                    return;
                Part part = window.Document.MainPart;
                // Only checked in debug builds; a release build continues with part as it is.
                System.Diagnostics.Debug.Assert(part != null, "part != null");

                List<ITrimmedCurve> curves = new List<ITrimmedCurve>();
                List<ITrimmedCurve> bases = new List<ITrimmedCurve>();

                // Lengths are multiplied by 0.001, so a spin box value of 500 becomes 0.5; the two
                // angles are converted from degrees to radians, so 90 becomes π/2.
                double longA = TremieDecentreAllStartLongueurSpinBox.Value * 0.001;
                double largeB = TremieDecentreAllStartLargeurSpinBox.Value * 0.001;
                double deplX1 = TremieDecentreAllCenterXSpinBox.Value * 0.001;
                double deplY1 = TremieDecentreAllCenterYSpinBox.Value * 0.001;
                double diametre = TremieDecentreAllDiametreSpinBox.Value * 0.001;
                double deplH = TremieDecentreAllHauteurSpinBox.Value * 0.001;
                double deplAngle0 = TremieDecentreAllAngleSpinBox.Value * Math.PI / 180;
                double deplAngle1 = TremieDecentreAllAngle1SpinBox.Value * Math.PI / 180;
                double faceEp = (diametre / 2) - 0.001;
                double arcR = TremieDecentreAllRayonSpinBox.Value * 0.001;
                // Number of chords used to approximate each quarter corner; it sets both the
                // angular step and the loop count below.
                int croquage = TremieDecentreAllCroquageSpinBox.Value;

                // Two hidden datum planes are added to the part as reference geometry.
                DatumPlane datumPlaneYZ = DatumPlane.Create(part, "PlanYZ", Plane.PlaneYZ);
                datumPlaneYZ.SetVisibility(null, false);
                DatumPlane datumPlaneXZ = DatumPlane.Create(part, "PlanXZ", Plane.PlaneZX);
                datumPlaneXZ.SetVisibility(null, false);

                //design plane 0
                Point origin0 = Point.Create(0, 0, 0);
                Frame frame0 = Frame.Create(origin0, Direction.DirX, Direction.DirY);
                Plane plane0 = Plane.Create(frame0);

                //design plane h
                Point originH = Point.Create(0, 0, deplH);
                Frame frameH = Frame.Create(originH, Direction.DirX, Direction.DirY);
                Plane planH = Plane.Create(frameH);

                // p0–p7 are the tangent points where the straight sides meet the corner arcs of a
                // longA by largeB rectangle with corner radius arcR. Example with longA 0.4,
                // largeB 0.2, arcR 0.05: p0 = (0.2, 0.05, 0) and p1 = (0.15, 0.1, 0).
                Point p0 = Point.Create(longA / 2.0, largeB / 2.0 - arcR, 0);
                Point p1 = Point.Create(longA / 2.0 - arcR, largeB / 2.0, 0);
                Point p2 = Point.Create(-longA / 2.0 + arcR, largeB / 2.0, 0);
                Point p3 = Point.Create(-longA / 2.0, largeB / 2.0 - arcR, 0);
                Point p4 = Point.Create(-longA / 2.0, -largeB / 2.0 + arcR, 0);
                Point p5 = Point.Create(-longA / 2.0 + arcR, -largeB / 2.0, 0);
                Point p6 = Point.Create(longA / 2.0 - arcR, -largeB / 2.0, 0);
                Point p7 = Point.Create(longA / 2.0, -largeB / 2.0 + arcR, 0);
                // p8–p11 are the corner arc centres, each inset by arcR from both sides; in the
                // same example p8 = (0.15, 0.05, 0), so p1 = p8 + (0, arcR) and p0 = p8 + (arcR,
                // 0).
                Point p8 = Point.Create(longA / 2.0 - arcR, largeB / 2.0 - arcR, 0);
                Point p9 = Point.Create(-longA / 2.0 + arcR, largeB / 2.0 - arcR, 0);
                Point p10 = Point.Create(-longA / 2.0 + arcR, -largeB / 2.0 + arcR, 0);
                Point p11 = Point.Create(longA / 2.0 - arcR, -largeB / 2.0 + arcR, 0);

                Point r0 = Point.Create(diametre / 2.0, diametre / 2.0 - faceEp, deplH);
                Point r1 = Point.Create(diametre / 2.0 - faceEp, diametre / 2.0, deplH);
                Point r2 = Point.Create(-diametre / 2.0 + faceEp, diametre / 2.0, deplH);
                Point r3 = Point.Create(-diametre / 2.0, diametre / 2.0 - faceEp, deplH);
                Point r4 = Point.Create(-diametre / 2.0, -diametre / 2.0 + faceEp, deplH);
                Point r5 = Point.Create(-diametre / 2.0 + faceEp, -diametre / 2.0, deplH);
                Point r6 = Point.Create(diametre / 2.0 - faceEp, -diametre / 2.0, deplH);
                Point r7 = Point.Create(diametre / 2.0, -diametre / 2.0 + faceEp, deplH);
                Point r8 = Point.Create(diametre / 2.0 - faceEp, diametre / 2.0 - faceEp, deplH);
                Point r9 = Point.Create(-diametre / 2.0 + faceEp, diametre / 2.0 - faceEp, deplH);
                Point r10 = Point.Create(-diametre / 2.0 + faceEp, -diametre / 2.0 + faceEp, deplH);
                Point r11 = Point.Create(diametre / 2.0 - faceEp, -diametre / 2.0 + faceEp, deplH);

                // The eight tangent points in counter-clockwise order seen from +Z, starting on
                // the right side at p0.
                Point[] planx_1 = { p0, p1, p2, p3, p4, p5, p6, p7 };
                Point[] planx_2 = { r0, r1, r2, r3, r4, r5, r6, r7 };


                // The four straight sides are p1–p2 (+Y), p3–p4 (−X), p5–p6 (−Y) and p7–p0 (+X);
                // the corner gaps between them are filled by the loops. bases is cleared and
                // reused as a scratch list in the first loop, but the design curves created from
                // these entries stay in the part until the final deletion.
                bases.Add(CurveSegment.Create(planx_1[1], planx_1[2]));
                bases.Add(CurveSegment.Create(planx_1[3], planx_1[4]));
                bases.Add(CurveSegment.Create(planx_1[5], planx_1[6]));
                bases.Add(CurveSegment.Create(planx_1[7], planx_1[0]));
                //transformation
                Matrix matrixRotationX = Matrix.CreateRotation(Line.Create(originH, Direction.DirX), deplAngle0);
                Matrix matrixTranslation1 = Matrix.CreateTranslation(Vector.Create(deplX1, 0, 0));
                Matrix matrixTranslation2 = Matrix.CreateTranslation(Vector.Create(0, deplY1, 0));

                Matrix matrixRotationY = Matrix.CreateRotation(Line.Create(originH, Direction.DirY), deplAngle1);

                DesignCurve design1 = DesignCurve.Create(part, bases[0]);
                DesignCurve design2 = DesignCurve.Create(part, bases[1]);
                DesignCurve design3 = DesignCurve.Create(part, bases[2]);
                DesignCurve design4 = DesignCurve.Create(part, bases[3]);

                //decentre 0

                List<IDocObject> design11 = new List<IDocObject>();

                List<ITrimmedCurve> curvesA1 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesB1 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesA2 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesB2 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesA3 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesB3 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesA4 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> curvesB4 = new List<ITrimmedCurve>();

                //pas angulaire
                double pasAngulaire = 90.0 / croquage;

                List<ITrimmedCurve> trimmedCurves1 = new List<ITrimmedCurve>();
                List<ITrimmedCurve> trimmedCurves2 = new List<ITrimmedCurve>();
                // ptDepart/ptA walk along the bottom corner arc and ptC/ptD walk along the top
                // circle. ptC is overwritten before first use, so only ptD's start value matters:
                // it is the circle point at 90°.
                Point ptDepart = p1;
                Point ptA = p1;
                Point ptC = Point.Create(0, diametre / 2.0, deplH);
                Point ptD = Point.Create(0, diametre / 2.0, deplH);

                //------------------1-1--------------------
                foreach (int i in Enumerable.Range(1, croquage))
                {
                    //on recupere point p8 de largeur
                    double x0 = p8.X;
                    double y0 = p8.Y;
                    double z0 = 0;
                    double z01 = 0;
                    //recuperation des angle
                    double angleX = Math.PI / 2.0 - pasAngulaire * i * Math.PI / 180;
                    // angleY matches angleX, so each top point stays level with its bottom point
                    // in angle and the strip advances evenly.
                    double angleY = Math.PI / 2.0 - pasAngulaire * i * Math.PI / 180;
                    //rayon en largeur
                    double rX = arcR;
                    //rayon en hauteur
                    double rY = diametre / 2.0;
                    //coordonnees
                    double xs = x0 + rX * Math.Cos(angleX);
                    double ys = y0 + rX * Math.Sin(angleX);
                    double zs = z0 + rY * Math.Cos(angleY);
                    double zs1 = z01 + rY * Math.Sin(angleY);
                    //on prend le dernier point comme le point de depart
                    ptDepart = ptA;
                    //on cree les points a et d
                    ptA = Point.Create(xs, ys, 0);
                    // ptC/ptD keep positions before transformation. Every chord is built from them
                    // and then moved by the same matrices, so neighbouring top chords still meet
                    // after transformation.
                    ptC = ptD;
                    ptD = Point.Create(zs, zs1, deplH);
                    //on creer une courbe a partir des points ptC et ptD
                    DesignCurve curve11 = DesignCurve.Create(part, CurveSegment.Create(ptC, ptD));
                    curve11.Transform(matrixRotationX);
                    curve11.Transform(matrixTranslation1);
                    curve11.Transform(matrixTranslation2);
                    curve11.Transform(matrixRotationY);
                    //on cree les courbes de liaison
                    DesignCurve design111 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.StartPoint, ptDepart));
                    DesignCurve design112 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.EndPoint, ptDepart));
                    DesignCurve design113 = DesignCurve.Create(part, CurveSegment.Create(ptDepart, ptA));
                    DesignCurve design114 = DesignCurve.Create(part, CurveSegment.Create(ptA, curve11.Shape.EndPoint));

                    // curvesA1 keeps only the first step's edge, from the transformed 90° top
                    // point down to p1. curvesB1 keeps only the last step's edge, from p0 up to
                    // the transformed 0° top point. These single edges become loft profiles.
                    if (curvesA1.Count == 0)
                    {
                        curvesA1.Add(design111.Shape);
                    }
                    if (i == croquage)
                    {
                        curvesB1.Add(design114.Shape);
                    }
                    // Both lists are cleared first so that each one holds only this step's
                    // triangle boundary: curves for the first triangle and bases for the second.
                    curves.Clear();
                    bases.Clear();
                    curves.Add(curve11.Shape);
                    curves.Add(design111.Shape);
                    curves.Add(design112.Shape);
                    bases.Add(design112.Shape);
                    bases.Add(design113.Shape);
                    bases.Add(design114.Shape);

                    // The three corners of each triangle, passed to the helper to fit a plane.
                    List<Point> points11 = new List<Point>();
                    points11.Add(curve11.Shape.StartPoint);
                    points11.Add(curve11.Shape.EndPoint);
                    points11.Add(ptDepart);

                    List<Point> points12 = new List<Point>();
                    points12.Add(curve11.Shape.EndPoint);
                    points12.Add(ptDepart);
                    points12.Add(ptA);

                    Plane plane11 = null;
                    // A face is created only when the helper returns a plane; if it returns false,
                    // that triangle is skipped and no face appears for it.
                    if (AddInHelper.TryCreatePlaneFromPoints(points11, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, curves);
                        DesignBody newDesignBody = DesignBody.Create(part, "croquage", newBody);
                    }
                    if (AddInHelper.TryCreatePlaneFromPoints(points12, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, bases);
                        // The second triangle's body is split, and each separate piece becomes its
                        // own design body; the first triangle's body is kept whole.
                        foreach (Body piece in newBody.SeparatePieces())
                        {
                            DesignBody newDesignBody = DesignBody.Create(part, "croquage", piece);
                        }
                    }
                    // The interaction mode is set to Solid again on every iteration.
                    Window.ActiveWindow.InteractionMode = InteractionMode.Solid;
                }

                //----------1-2--------------------
                ptDepart = p2;
                ptA = p2;
                ptC = Point.Create(0, diametre / 2.0, deplH);
                ptD = Point.Create(0, diametre / 2.0, deplH);

                foreach (int i in Enumerable.Range(1, croquage))
                {
                    //on recupere point p9 de largeur
                    double x0 = p9.X;
                    double y0 = p9.Y;
                    double z0 = 0;
                    double z01 = 0;
                    //recuperation des angle
                    double angleX = Math.PI / 2.0 + pasAngulaire * i * Math.PI / 180;
                    double angleY = Math.PI / 2.0 + pasAngulaire * i * Math.PI / 180;
                    //rayon en largeur
                    double rX = arcR;
                    //rayon en hauteur
                    double rY = diametre / 2.0;
                    //coordonnees
                    double xs = x0 + rX * Math.Cos(angleX);
                    double ys = y0 + rX * Math.Sin(angleX);
                    double zs = z0 + rY * Math.Cos(angleY);
                    double zs1 = z01 + rY * Math.Sin(angleY);
                    //on prend le dernier point comme le point de depart
                    ptDepart = ptA;
                    //on cree les points a et d
                    ptA = Point.Create(xs, ys, 0);
                    ptC = ptD;
                    ptD = Point.Create(zs, zs1, deplH);
                    //on creer une courbe a partir des points ptC et ptD
                    DesignCurve curve11 = DesignCurve.Create(part, CurveSegment.Create(ptC, ptD));
                    curve11.Transform(matrixRotationX);
                    curve11.Transform(matrixTranslation1);
                    curve11.Transform(matrixTranslation2);
                    curve11.Transform(matrixRotationY);
                    //on cree les courbes de liaison
                    DesignCurve design111 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.StartPoint, ptDepart));
                    DesignCurve design112 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.EndPoint, ptDepart));
                    DesignCurve design113 = DesignCurve.Create(part, CurveSegment.Create(ptDepart, ptA));
                    DesignCurve design114 = DesignCurve.Create(part, CurveSegment.Create(ptA, curve11.Shape.EndPoint));

                    // curvesA2 gets the edge from the transformed top point (0, d/2) to p2;
                    // curvesB2 gets the edge from p3 to the transformed top point (−d/2, 0).
                    if (curvesA2.Count == 0)
                    {
                        curvesA2.Add(design111.Shape);
                    }
                    if (i == croquage)
                    {
                        curvesB2.Add(design114.Shape);
                    }
                    curves.Clear();
                    bases.Clear();
                    curves.Add(curve11.Shape);
                    curves.Add(design111.Shape);
                    curves.Add(design112.Shape);
                    bases.Add(design112.Shape);
                    bases.Add(design113.Shape);
                    bases.Add(design114.Shape);

                    List<Point> points11 = new List<Point>();
                    points11.Add(curve11.Shape.StartPoint);
                    points11.Add(curve11.Shape.EndPoint);
                    points11.Add(ptDepart);

                    List<Point> points12 = new List<Point>();
                    points12.Add(curve11.Shape.EndPoint);
                    points12.Add(ptDepart);
                    points12.Add(ptA);

                    Plane plane11 = null;
                    if (AddInHelper.TryCreatePlaneFromPoints(points11, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, curves);
                        DesignBody newDesignBody = DesignBody.Create(part, "croquage", newBody);
                    }

                    if (AddInHelper.TryCreatePlaneFromPoints(points12, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, bases);
                        foreach (Body piece in newBody.SeparatePieces())
                        {
                            DesignBody newDesignBody = DesignBody.Create(part, "croquage", piece);
                        }
                    }
                    Window.ActiveWindow.InteractionMode = InteractionMode.Solid;
                }

                //----------1-3--------------------
                ptDepart = p5;
                ptA = p5;
                ptC = Point.Create(0, -diametre / 2.0, deplH);
                ptD = Point.Create(0, -diametre / 2.0, deplH);

                foreach (int i in Enumerable.Range(1, croquage))
                {
                    //on recupere point p10 de largeur
                    double x0 = p10.X;
                    double y0 = p10.Y;
                    double z0 = 0;
                    double z01 = 0;
                    //recuperation des angle
                    double angleX = -Math.PI / 2.0 - pasAngulaire * i * Math.PI / 180;
                    double angleY = -Math.PI / 2.0 - pasAngulaire * i * Math.PI / 180;
                    //rayon en largeur
                    double rX = arcR;
                    //rayon en hauteur
                    double rY = diametre / 2.0;
                    //coordonnees
                    double xs = x0 + rX * Math.Cos(angleX);
                    double ys = y0 + rX * Math.Sin(angleX);
                    double zs = z0 + rY * Math.Cos(angleY);
                    double zs1 = z01 + rY * Math.Sin(angleY);
                    //on prend le dernier point comme le point de depart
                    ptDepart = ptA;
                    //on cree les points a et d
                    ptA = Point.Create(xs, ys, 0);
                    ptC = ptD;
                    ptD = Point.Create(zs, zs1, deplH);
                    //on creer une courbe a partir des points ptC et ptD
                    DesignCurve curve11 = DesignCurve.Create(part, CurveSegment.Create(ptC, ptD));
                    curve11.Transform(matrixRotationX);
                    curve11.Transform(matrixTranslation1);
                    curve11.Transform(matrixTranslation2);
                    curve11.Transform(matrixRotationY);
                    //on cree les courbes de liaison
                    DesignCurve design111 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.StartPoint, ptDepart));
                    DesignCurve design112 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.EndPoint, ptDepart));
                    DesignCurve design113 = DesignCurve.Create(part, CurveSegment.Create(ptDepart, ptA));
                    DesignCurve design114 = DesignCurve.Create(part, CurveSegment.Create(ptA, curve11.Shape.EndPoint));

                    // curvesA3 gets the edge from the transformed top point (0, −d/2) to p5;
                    // curvesB3 gets the edge from p4 to the transformed top point (−d/2, 0).
                    if (curvesA3.Count == 0)
                    {
                        curvesA3.Add(design111.Shape);
                    }
                    if (i == croquage)
                    {
                        curvesB3.Add(design114.Shape);
                    }
                    curves.Clear();
                    bases.Clear();
                    curves.Add(curve11.Shape);
                    curves.Add(design111.Shape);
                    curves.Add(design112.Shape);
                    bases.Add(design112.Shape);
                    bases.Add(design113.Shape);
                    bases.Add(design114.Shape);

                    List<Point> points11 = new List<Point>();
                    points11.Add(curve11.Shape.StartPoint);
                    points11.Add(curve11.Shape.EndPoint);
                    points11.Add(ptDepart);

                    List<Point> points12 = new List<Point>();
                    points12.Add(curve11.Shape.EndPoint);
                    points12.Add(ptDepart);
                    points12.Add(ptA);

                    Plane plane11 = null;
                    if (AddInHelper.TryCreatePlaneFromPoints(points11, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, curves);
                        DesignBody newDesignBody = DesignBody.Create(part, "croquage", newBody);
                    }

                    if (AddInHelper.TryCreatePlaneFromPoints(points12, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, bases);
                        foreach (Body piece in newBody.SeparatePieces())
                        {
                            DesignBody newDesignBody = DesignBody.Create(part, "croquage", piece);
                        }
                    }
                    Window.ActiveWindow.InteractionMode = InteractionMode.Solid;
                }

                //----------1-4--------------------
                ptDepart = p6;
                ptA = p6;
                ptC = Point.Create(0, -diametre / 2.0, deplH);
                ptD = Point.Create(0, -diametre / 2.0, deplH);

                foreach (int i in Enumerable.Range(1, croquage))
                {
                    //on recupere point p11 de largeur
                    double x0 = p11.X;
                    double y0 = p11.Y;
                    double z0 = 0;
                    double z01 = 0;
                    //recuperation des angle
                    double angleX = -Math.PI / 2.0 + pasAngulaire * i * Math.PI / 180;
                    double angleY = -Math.PI / 2.0 + pasAngulaire * i * Math.PI / 180;
                    //rayon en largeur
                    double rX = arcR;
                    //rayon en hauteur
                    double rY = diametre / 2.0;
                    //coordonnees
                    double xs = x0 + rX * Math.Cos(angleX);
                    double ys = y0 + rX * Math.Sin(angleX);
                    double zs = z0 + rY * Math.Cos(angleY);
                    double zs1 = z01 + rY * Math.Sin(angleY);
                    //on prend le dernier point comme le point de depart
                    ptDepart = ptA;
                    //on cree les points a et d
                    ptA = Point.Create(xs, ys, 0);
                    ptC = ptD;
                    ptD = Point.Create(zs, zs1, deplH);
                    //on creer une courbe a partir des points ptC et ptD
                    DesignCurve curve11 = DesignCurve.Create(part, CurveSegment.Create(ptC, ptD));
                    curve11.Transform(matrixRotationX);
                    curve11.Transform(matrixTranslation1);
                    curve11.Transform(matrixTranslation2);
                    curve11.Transform(matrixRotationY);
                    //on cree les courbes de liaison
                    DesignCurve design111 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.StartPoint, ptDepart));
                    DesignCurve design112 = DesignCurve.Create(part, CurveSegment.Create(curve11.Shape.EndPoint, ptDepart));
                    DesignCurve design113 = DesignCurve.Create(part, CurveSegment.Create(ptDepart, ptA));
                    DesignCurve design114 = DesignCurve.Create(part, CurveSegment.Create(ptA, curve11.Shape.EndPoint));

                    // curvesA4 gets the edge from the transformed top point (0, −d/2) to p6;
                    // curvesB4 gets the edge from p7 to the transformed top point (d/2, 0).
                    if (curvesA4.Count == 0)
                    {
                        curvesA4.Add(design111.Shape);
                    }
                    if (i == croquage)
                    {
                        curvesB4.Add(design114.Shape);
                    }
                    curves.Clear();
                    bases.Clear();
                    curves.Add(curve11.Shape);
                    curves.Add(design111.Shape);
                    curves.Add(design112.Shape);
                    bases.Add(design112.Shape);
                    bases.Add(design113.Shape);
                    bases.Add(design114.Shape);

                    List<Point> points11 = new List<Point>();
                    points11.Add(curve11.Shape.StartPoint);
                    points11.Add(curve11.Shape.EndPoint);
                    points11.Add(ptDepart);

                    List<Point> points12 = new List<Point>();
                    points12.Add(curve11.Shape.EndPoint);
                    points12.Add(ptDepart);
                    points12.Add(ptA);

                    Plane plane11 = null;
                    if (AddInHelper.TryCreatePlaneFromPoints(points11, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, curves);
                        DesignBody newDesignBody = DesignBody.Create(part, "croquage", newBody);
                    }

                    if (AddInHelper.TryCreatePlaneFromPoints(points12, out plane11))
                    {
                        Body newBody = Body.CreatePlanarBody(plane11, bases);
                        foreach (Body piece in newBody.SeparatePieces())
                        {
                            DesignBody newDesignBody = DesignBody.Create(part, "croquage", piece);
                        }
                    }
                    Window.ActiveWindow.InteractionMode = InteractionMode.Solid;
                }

                // Each loft joins two single-edge profiles whose top ends are the same transformed
                // circle point, and spans the side over one straight edge. Here A1 and A2 meet at
                // (0, d/2) over p1–p2.
                Body body1 = Body.LoftProfiles(new[] { curvesA1, curvesA2 }, false, false);
                DesignBody objectDesign1 = DesignBody.Create(part, Resources.Tremie1Text, body1);

                // B2 and B3 meet at the transformed (−d/2, 0) over the side p3–p4.
                Body body2 = Body.LoftProfiles(new[] { curvesB2, curvesB3 }, false, false);
                DesignBody objectDesign2 = DesignBody.Create(part, Resources.Tremie1Text, body2);

                // A3 and A4 meet at the transformed (0, −d/2) over the side p5–p6.
                Body body3 = Body.LoftProfiles(new[] { curvesA3, curvesA4 }, false, false);
                DesignBody objectDesign3 = DesignBody.Create(part, Resources.Tremie1Text, body3);

                // B1 and B4 meet at the transformed (d/2, 0) over the side p7–p0; this body is
                // named "face", while the other three use the resource name.
                Body body4 = Body.LoftProfiles(new[] { curvesB1, curvesB4 }, false, false);
                DesignBody objectDesign4 = DesignBody.Create(part, "face", body4);

                Window.ActiveWindow.InteractionMode = InteractionMode.Solid;

                // Removes every design curve in the part, including the four side curves and all
                // construction edges from the loops, so only the bodies remain.
                foreach (DesignCurve m in part.Curves)
                {
                    m.Delete();
                }
            });
            // Runs after the write task returns, so the zoom fits the finished geometry.
            Window.ActiveWindow.ZoomExtents();
            // Runs the command registered under this name on the result, after the bodies are
            // built.
            Command.Execute("Manufacturing_v25r1.Stitch");
        }
    }
}
