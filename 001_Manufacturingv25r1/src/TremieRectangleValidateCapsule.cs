using System;
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Builds the rectangular tremie solid from the current spin box values into the main part of
    /// the active document.
    /// </summary>
    internal class TremieRectangleValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRectangleValidate";

        public TremieRectangleValidateCapsule()
          : base(TremieRectangleValidateCapsule.CommandName,
          Resources.TremieRectangleValidateText,
          Resources.ValidateImage,
          Resources.TremieRectangleValidateHint)
        {
        }

        //-----------------------------------------------------------------------------
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TremieRectangleValidate();
        }

        //-----------------------------------------------------------------------------
        static void TremieRectangleValidate()
        {
            // le lanceur a déjà créé le document
            Window activeWindow = Window.ActiveWindow;
            // With no window there is no document to write into, so the command does nothing.
            if (activeWindow == null)
                return;

            // Spin box values are multiplied by 0.001, so an entry of 250 becomes 0.25 in the
            // model.
            double longueur0 = TremieRectangleStartLongueurSpinBox.Value * 0.001;
            double largeur0 = TremieRectangleStartLargeurSpinBox.Value * 0.001;
            double longueur1 = TremieRectangleEndLongueurSpinBox.Value * 0.001;
            double largeur1 = TremieRectangleEndLargeurSpinBox.Value * 0.001;
            double hauteur = TremieRectangleHauteurSpinBox.Value * 0.001;
            bool exterieure = TremieValidateCapsule.TypeExterieure;

            double epaisseur;
            // The smallest side of either rectangle is passed to LireEpaisseur. For example,
            // 0.4×0.3 and 0.2×0.5 give 0.2.
            double plusPetite = Math.Min(Math.Min(longueur0, largeur0), Math.Min(longueur1, largeur1));
            // A false result returns before any write task, so the document is left unchanged.
            if (!TremieValidateCapsule.LireEpaisseur(TremieRectangleEpaisseur.Command, plusPetite, exterieure, out epaisseur))
                return;

            // All model changes run inside one write task named after this command.
            WriteBlock.ExecuteTask(CommandName, delegate
            {
                Part part = activeWindow.Document.MainPart;

                // Each lambda builds a rectangle for the offset that Paroi passes in. The bottom
                // rectangle sits at height 0 and the top one at hauteur.
                Body body = TremieValidateCapsule.Paroi(
                    decalage => TremieValidateCapsule.Rectangle(longueur0, largeur0, 0, decalage),
                    decalage => TremieValidateCapsule.Rectangle(longueur1, largeur1, hauteur, decalage),
                    hauteur, epaisseur, exterieure);

                DesignBody.Create(part, Resources.Tremie1Text, body);

                activeWindow.InteractionMode = InteractionMode.Solid;
                activeWindow.ZoomExtents();
            });
        }
    }
}
