/*
 * Builds the cone solid when the guide button is pressed. It reads the three spin boxes, scales
 * them by 0.001, and lofts a circle of the start diameter at z = 0 to one of the end diameter at z
 * = height. The body is added to the active window's main part in a single write block. Cercle
 * centres each circle on the z axis in a plane parallel to XY.
 */
using System.Drawing;
using System.Collections.Generic;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    internal class ConeValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.ConeValidate";

        public ConeValidateCapsule()
          : base(ConeValidateCapsule.CommandName,
          Resources.ConeValidateText,
          Resources.ConeValidateImage,
          Resources.ConeValidateHint)
        {
        }

        //-----------------------------------------------------------------------------
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            ConeValidate();
        }

        //-----------------------------------------------------------------------------
        static void ConeValidate()
        {
            Document document = Document.Create();

            Window activeWindow = Window.ActiveWindow;
            // The model edits run inside this write block as one task named after the command;
            // with no active window, the delegate returns at once.
            WriteBlock.ExecuteTask(CommandName, delegate
            {
                if (activeWindow == null)
                    return;

                Part part = activeWindow.Document.MainPart;

                // Spin-box integers are scaled by 0.001, e.g. 150 gives 0.15 and 400 gives 0.4.
                double diametreDebut = ConeStartDiameterSpinBox.Value * 0.001;
                double diametreFin = ConeEndDiameterSpinBox.Value * 0.001;
                double hauteur = ConeHauteurSpinBox.Value * 0.001;

                // tronc de cône: loft du cercle de départ (z = 0) au cercle de fin (z = hauteur)
                List<ITrimmedCurve> debut = new List<ITrimmedCurve> { Cercle(diametreDebut, 0) };
                List<ITrimmedCurve> fin = new List<ITrimmedCurve> { Cercle(diametreFin, hauteur) };
                // Two profiles of one curve each, in order start then end; the two false flags are
                // passed as given.
                Body body = Body.LoftProfiles(new List<ITrimmedCurve>[] { debut, fin }, false, false);

                DesignBody.Create(part, Resources.ConeText, body);

                activeWindow.InteractionMode = InteractionMode.Solid;
                // Zooms so the new body is in view.
                activeWindow.ZoomExtents();
            });
        }

        static ITrimmedCurve Cercle(double diametre, double z)
        {
            Frame frame = Frame.Create(Point.Create(0, 0, z), Direction.DirX, Direction.DirY);
            // Radius is half the diameter, e.g. 0.15 gives 0.075.
            return CurveSegment.Create(Circle.Create(frame, diametre / 2));
        }
    }
}
