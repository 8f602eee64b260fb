/*
 * Cuts a hexagonal prism at each selected circular edge whose radius matches one of six known
 * sizes. Each size has its own base value, and half of the screw value stored in settings is added
 * to it. The prism is extruded 100 mm from the circle's plane, moved back along the circle axis
 * and subtracted from the edge's body. OnUpdate enables the command only when a LexActivator
 * license or trial check returns 0 and at least one edge is selected.
 */
using System;
using System.Drawing;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility.Implementation;
using OblaLio.Api.V251;
using System.Collections.Generic;
using System.Windows.Forms;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Settings = OblaLio.Api.V251.Examples.Properties.Settings;
using OblaLio.Api.V251.Collections;
using Cryptlex;
using static System.Net.Mime.MediaTypeNames;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Provides implementation of command Manufacturing_v25r1.Hexagone_old
    /// </summary>
    internal class Hexagone_oldCapsule : CommandCapsule
    {
        /// <summary />
        public const string CommandName = "Manufacturing_v25r1.Hexagone_old";

        /// <summary />
        public Hexagone_oldCapsule()
            : base(CommandName, Resources.HexagoneText, Resources.Hexagone, Resources.HexagoneHint)
        {
        }
        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;
            // The command starts disabled and only the branch below can enable it; any
            // LexActivatorException leaves it disabled.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);
                int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                int isTrialGenuine = LexActivator.IsTrialGenuine();
                // The non-short-circuit | evaluates both checks; either one returning 0 is enough,
                // after which one or more selected edges is still required.
                if(isLicenseGenuine == 0 | isTrialGenuine == 0)
                {
                    command.IsEnabled = SelectedEdge.Count >= 1;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Document doc = Window.ActiveWindow.Document;
            Part part = doc.MainPart;
        
        //Global variables

            double radius = 0;
            // Lengths are in metres, so thk is 100 mm.
            double thk = 100 * 0.001;

            // The screw value comes from saved settings; non-numeric text throws here before any
            // edge is processed.
            double valueScrew = double.Parse(Settings.Default.textBoxHexagone);

            Window window = Window.ActiveWindow;
                ICollection<IDocObject> selected = window.ActiveContext.Selection;
                // An empty selection only shows the message, and the loop below then has nothing
                // to process.
                if (selected.Count == 0) { MessageBox.Show("Veuillez sélectinner des arêtes"); }

                //Calcul des modifications

                foreach (IDocObject docobj in selected)
                {
                    IDesignEdge edge = docobj as IDesignEdge;
                    // Selected objects that are not edges, and edges whose geometry is not a
                    // circle, are skipped without a message.
                    if (edge == null || edge.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>() == null) continue;
                    // The radius is converted to millimetres so that it can be compared with the
                    // size table below.
                    radius = edge.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>().Radius*1000;
                    double d = 0;
                    double tet = 0;

                // Each size is matched after rounding to its own precision. It sets tet from a
                // base value plus half the screw value, and d = 2·tet/√3, the ratio of a regular
                // hexagon's corner measure to its flat measure. Example: a radius of 1.65 with a
                // screw value of 0.4 gives tet = 3.2 and d ≈ 3.695.
                if (Math.Round(radius, 2) == 1.65)
                { tet = 3 + valueScrew/2; d = 2 * tet / Math.Sqrt(3); }

                if (Math.Round(radius, 1) == 2.1)
                { tet = 3.5 + valueScrew / 2; d = 2 * tet / Math.Sqrt(3); }
            
                if (Math.Round(radius,1) == 2.5)
                { tet = 4.5 + valueScrew / 2; d = 2 * tet / Math.Sqrt(3); }

                if (Math.Round(radius,3) == 3.375)
                { tet = 5.5 + valueScrew / 2; d = 2 * tet / Math.Sqrt(3); }
            
                if (Math.Round(radius,2) == 4.25)
                { tet = 6.5 + valueScrew / 2; d = 2 * tet / Math.Sqrt(3); }

                if (Math.Round(radius,1) == 5.5)
                { tet = 8 + valueScrew / 2; d = 2 * tet / Math.Sqrt(3); }
                // When no size matches, d stays 0, so the edge is reported and skipped.
                if (d == 0) { MessageBox.Show("Taille de trou non reconnue"); continue; }



            //Design creation
                DesignBody b = edge.Master.GetAncestor<DesignBody>();                
                Plane plane = edge.Master.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>().Plane;
                OblaLio.Api.V251.Geometry.Point pd = edge.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>().Frame.Origin;
                PointUV ppo = PointUV.Origin;
                // The hexagon lies in the circle's plane, centred on its origin, with d converted
                // back to metres.
                RegularPolygonProfile recHexa = new RegularPolygonProfile(plane, 6, d*0.001, PointUV.Origin); 
                Body hexagoneBody = Body.ExtrudeProfile(recHexa, thk);

            //Direction of hexagone
                Direction dir = edge.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>().Frame.DirZ;;
                // The axis components scale the translation so that the move follows the circle's
                // normal in any orientation.
                double unitDir = dir.UnitVector.X;
                double unitDir2 = dir.UnitVector.Y;
                double unitDir3 = dir.UnitVector.Z;

                //Extrusion size
                double thk2 = 20 * 0.001;

                // Generate vector to move the body 10mm so that it goes through the part completely
                Vector translateVector = Vector.Create(-thk2/2 * unitDir, -thk2 / 2 * unitDir2, -thk2 / 2 * unitDir3);
                    // A shift of half of thk2 against the axis makes the prism start 10 mm behind
                    // the circle's plane.
                    hexagoneBody.Transform(Matrix.CreateTranslation(translateVector));

            // Determine if the select surface in part or assembly

                IComponent parent = docobj.GetAncestor<IComponent>();
                DesignBody DBod = null;

                // Both branches subtract the prism from the edge's body. They differ only in where
                // the "Hexagone" body is stored: the owning component's master, or the active
                // part's master when the edge is not in a component.
                if (parent != null)
                    {
                        DBod = DesignBody.Create(parent.Content.Master, "Hexagone", hexagoneBody);
                        b.Shape.Subtract(hexagoneBody);
                    }

                    if (parent == null)
                    {
                        DBod = DesignBody.Create(window.ActiveContext.ActivePart.Master, "Hexagone", hexagoneBody);
                        b.Shape.Subtract(hexagoneBody);
                    }
                }
            }
        private static ICollection<IDesignEdge> SelectedEdge
        {
            get
            {
                Window window = Window.ActiveWindow;
                // With no active window, an empty array is returned, so OnUpdate sees a count of 0
                // and keeps the command disabled.
                return window != null
                    ? window.ActiveContext.GetSelection<IDesignEdge>()
                    : new IDesignEdge[0];
            }
        }
    }
}
