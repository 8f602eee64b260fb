using System;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Point = OblaLio.Api.V251.Geometry.Point;
using Plane = OblaLio.Api.V251.Geometry.Plane;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Builds the wall of a hopper that runs from a rectangle at its base to a circle at its top,
    /// using the sizes typed in the hopper panel.
    /// </summary>
    internal class TremieValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieValidate";

        public const string EpaisseurInvalide = "Veuillez saisir une épaisseur positive (mm).";
        public const string EpaisseurTropGrande = "L'épaisseur est trop grande pour les dimensions extérieures.";

        public TremieValidateCapsule()
          : base(TremieValidateCapsule.CommandName,
          Resources.TremieValidateText,
          Resources.TremieValidateImage,
          Resources.TremieValidateHint)
        {
        }

        //-----------------------------------------------------------------------------
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TremieValidate();
        }

        //-----------------------------------------------------------------------------
        static void TremieValidate()
        {
            // The spin boxes hold millimetres and the model works in metres, so 250 mm becomes
            // 0.25.
            double longueur = Tremie1LongSpinBox.Value * 0.001;
            double largeur = Tremie1LargSpinBox.Value * 0.001;
            double diametre = Tremie1DiametreSpinBox.Value * 0.001;
            double hauteur = Tremie1HauteurSpinBox.Value * 0.001;
            bool exterieure = TypeExterieure;

            double epaisseur;
            // The smallest of the three sizes limits the thickness. On bad input a message is
            // shown and nothing is built.
            if (!LireEpaisseur(Tremie1Epaisseur.Command, Math.Min(Math.Min(longueur, largeur), diametre), exterieure, out epaisseur))
                return;

            Document document = Document.Create();

            Window activeWindow = Window.ActiveWindow;
            WriteBlock.ExecuteTask(CommandName, delegate
            {
                // With no active window, nothing is created.
                if (activeWindow == null)
                    return;

                Part part = activeWindow.Document.MainPart;

                // chaque côté du rectangle (z = 0) va vers le quart de cercle qui lui fait face (z = hauteur)
                double coin = Math.Atan2(largeur, longueur);
                // coin is the angle of the rectangle's corner seen from the axis. For 0.4 × 0.3 it
                // is atan2(0.3, 0.4) ≈ 0.6435 rad (36.87°), so each arc of the circle spans the
                // same angle as the side it faces.
                Body body = Paroi(
                    decalage => Rectangle(longueur, largeur, 0, decalage),
                    decalage => Rond(diametre, hauteur, coin, decalage),
                    hauteur, epaisseur, exterieure);

                DesignBody.Create(part, Resources.Tremie1Text, body);

                activeWindow.InteractionMode = InteractionMode.Solid;
                activeWindow.ZoomExtents();
            });
        }

        //-----------------------------------------------------------------------------
        // Extérieure: the dimensions given are the outer ones; Intérieure (the default) the inner ones
        internal static bool TypeExterieure
        {
            // Outer sizes apply only when Extérieure is checked and Intérieure is not. Both
            // checked, or neither, means inner sizes.
            get { return TypeTremieExtCheckBox.Command.IsChecked && !TypeTremieIntCheckBox.Command.IsChecked; }
        }

        // the thickness (mm in the text box, in metres out); on the inside it must leave an opening
        internal static bool LireEpaisseur(Command textBox, double plusPetiteDimension, bool exterieure, out double epaisseur)
        {
            // Null text reads as empty, and a comma is read as the decimal point, so "2,5" parses
            // as 2.5 under the invariant culture.
            string text = (textBox.Text ?? "").Trim().Replace(',', '.');
            // The negated test also rejects NaN, as well as zero and negative values.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out epaisseur) || !(epaisseur > 0))
            {
                MessageBox.Show(EpaisseurInvalide);
                return false;
            }
            epaisseur *= 0.001;
            // With outer sizes the wall grows inward from both sides, so twice the thickness must
            // stay below the smallest size. A 0.1 m opening rejects 50 mm.
            if (exterieure && 2 * epaisseur >= plusPetiteDimension)
            {
                MessageBox.Show(EpaisseurTropGrande);
                return false;
            }
            return true;
        }

        // The wall of a hopper: the loft between the base profile (z = 0) and the top profile (z = hauteur),
        // and a second loft between the same profiles offset in their planes by the thickness, outside them
        // for inner dimensions, inside them for outer dimensions; the two lofts are opened at their ends and
        // joined by the flat rings between the profiles, so the wall is one solid of that thickness, open at
        // both ends. The profiles are functions of the offset (positive outwards).
        internal static Body Paroi(Func<double, List<ITrimmedCurve>> bas, Func<double, List<ITrimmedCurve>> haut, double hauteur, double epaisseur, bool exterieure)
        {
            // The given sizes always stay one face of the wall. With outer sizes the offsets are
            // -epaisseur and 0; with inner sizes they are 0 and +epaisseur.
            double dedans = exterieure ? -epaisseur : 0;
            double dehors = exterieure ? 0 : epaisseur;

            Body paroiDehors = LoftOuvert(bas(dehors), haut(dehors));
            Body paroiDedans = LoftOuvert(bas(dedans), haut(dedans));
            // The outer and inner profiles together make one flat ring with a hole, closing the
            // gap between the two lofts.
            Body anneauBas = Body.CreatePlanarBody(Plane.PlaneXY, bas(dehors).Concat(bas(dedans)).ToList());
            Plane planHaut = Plane.Create(Frame.Create(Point.Create(0, 0, hauteur), Direction.DirX, Direction.DirY));
            Body anneauHaut = Body.CreatePlanarBody(planHaut, haut(dehors).Concat(haut(dedans)).ToList());

            // Single throws unless knitting yields exactly one body.
            return ModelerOperations.KnitBodies(new List<Body> { paroiDehors, paroiDedans, anneauBas, anneauHaut }, KnitOptions.MakeOptions()).Single();
        }

        // the loft of the two profiles without its flat ends
        static Body LoftOuvert(List<ITrimmedCurve> bas, List<ITrimmedCurve> haut)
        {
            Body body = Body.LoftProfiles(new List<ITrimmedCurve>[] { bas, haut }, false, false);
            // Only planar faces whose normal is parallel to Z are removed, which are the end caps.
            // The sloping sides stay.
            List<Face> bouts = body.Faces.Where(f => f.Geometry is Plane && ((Plane)f.Geometry).Frame.DirZ.IsParallel(Direction.DirZ)).ToList();
            body.DeleteFaces(bouts, RepairAction.None);
            return body;
        }

        // rectangle centred on the Z axis at height z, longueur along X, largeur along Y, sides starting on +X
        internal static List<ITrimmedCurve> Rectangle(double longueur, double largeur, double z, double decalage)
        {
            // Both half-sides grow by the same offset, so every side of the offset rectangle lies
            // exactly decalage away from the original.
            double x = longueur / 2 + decalage;
            double y = largeur / 2 + decalage;
            Point p1 = Point.Create(x, -y, z);
            Point p2 = Point.Create(x, y, z);
            Point p3 = Point.Create(-x, y, z);
            Point p4 = Point.Create(-x, -y, z);
            // The sides run counter-clockwise seen from +Z and start with the +X side. Rond lists
            // its arcs in the same order, so each side is lofted to the arc that faces it.
            return new List<ITrimmedCurve> { CurveSegment.Create(p1, p2), CurveSegment.Create(p2, p3), CurveSegment.Create(p3, p4), CurveSegment.Create(p4, p1) };
        }

        // circle centred on the Z axis at height z, in four arcs split at the angles ±coin, π ± coin (the rectangle's corners)
        static List<ITrimmedCurve> Rond(double diametre, double z, double coin, double decalage)
        {
            // The offset circle grows the radius by decalage.
            double rayon = diametre / 2 + decalage;
            Point centre = Point.Create(0, 0, z);
            Point[] p = new[] { -coin, coin, Math.PI - coin, Math.PI + coin }
                .Select(a => Point.Create(rayon * Math.Cos(a), rayon * Math.Sin(a), z)).ToArray();
            // Arc i runs counter-clockwise from p[i] to p[i+1], and the last arc wraps back to
            // p[0]. Arc 0 spans ±coin and faces the +X side.
            return Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.CreateArc(centre, p[i], p[(i + 1) % 4], Direction.DirZ)).ToList();
        }
    }
}
