/*
 * Cuts hexagonal pockets around round holes chosen by selecting their edges or faces. The command
 * is enabled only when the license or trial check passes and at least one edge or face is
 * selected. For each selected object, CreateHole finds a circular edge that has a planar
 * neighbouring face and maps the hole radius in millimetres to a hexagon size. It then extrudes a
 * regular hexagon on the circle's plane, signing the depth from the face orientation. The result
 * is added as a "Hexagone" body, and the same hexagon is subtracted from the hole's body. Depth
 * and padding come from the user settings.
 */
using System.Collections.Generic;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Display;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class HexagoneCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Hexagone";
        public HexagoneCapsule()
            : base(CommandName, Resources.HexagoneTaraudageText, Resources.Hexagone, Resources.HexagoneHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            var win = Window.ActiveWindow;
            // Stays disabled if LexActivator throws, because the empty catch leaves this value in
            // place.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("HEXAGONE_PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("HEXAGONE_PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                // is license genuine?
                int rc0;
                int rc1;

                rc0 = LexActivator.IsLicenseGenuine();
                rc1 = LexActivator.IsTrialGenuine();


                if (rc0 == 0 | rc1 == 0)
                {
                    // Both selection counts fall back to 0 when no window is active, through the
                    // empty arrays in the properties below.
                    command.IsEnabled = (SelectedEdge.Count >= 1 | SelectedFace.Count >= 1);
                }
                else
                {
                    command.IsEnabled = false;
                }

            }
            catch (LexActivatorException)
            {
            }

        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            CreateHole();
        }
        private static void CreateHole()
        {
            Document doc = Window.ActiveWindow.Document;
            Part p = doc.MainPart;
            double radius = 0;
            // The setting is in millimetres and is scaled to metres, e.g. "5" gives 0.005.
            double depth = Double.Parse(Properties.Settings.Default.textBoxHexagoneProfondeur) * 0.001; // default value
            // Padding stays in millimetres, and half of it is added to the half-width below.
            double padding = Double.Parse(Properties.Settings.Default.textBoxHexagone);
            Window win = Window.ActiveWindow;
            ICollection<IDocObject> coll = win.ActiveContext.Selection;
            List<IDocObject> collection = new List<IDocObject>();

            // Only warns; with an empty selection the loop below has nothing to process.
            if (coll.Count == 0)
                MessageBox.Show("Veuillez sélectinner des arêtes");
            foreach (IDocObject docObj in coll)
            {
                // Resets the depth for each object, because a selected face with two edges
                // replaces it with a measured distance.
                depth = Double.Parse(Properties.Settings.Default.textBoxHexagoneProfondeur) * 0.001; // default value
                IDesignEdge edge = null;
                IDesignFace firstFace = null;
                IDesignFace face = null;
                //Check if a edge is selected
                if (docObj.GetType().Name == "DesignEdgeGeneral")
                {
                    // Detection relies on the runtime type name. When several neighbouring faces
                    // are planar, the last one found is kept.
                    edge = docObj as IDesignEdge;
                    ICollection<IDesignFace> collFaces = edge.Faces;
                    foreach (IDesignFace obj in collFaces)
                    {
                        //Check if the face of the edge if a planar face
                        if (obj.Shape.Geometry.GetType().Name == "Plane")
                        {
                            //Save the plane face as face
                            face = obj;
                        }

                    }
                }

                //Check if a face is selected
                if (docObj.GetType().Name == "DesignFaceGeneral")
                {
                    firstFace = docObj as IDesignFace;
                    //Get closest edge
                    ICollection<IDesignEdge> edges = firstFace.Edges;
                    // A selected face is resolved to its first edge, which must then be the
                    // circle.
                    edge = edges.ToArray()[0];
                    ICollection<IDesignFace> collFaces = edge.Faces;

                    foreach (IDesignFace obj in collFaces)
                    {
                        //Check if the face of the edge if a planar face
                        if (obj.Shape.Geometry.GetType().Name == "Plane")
                        {
                            //Save the plane face as face
                            face = obj;
                        }
                    }

                    if (edges.Count() == 2)
                    {
                        IDesignEdge edge2 = edges.ToArray()[0];
                        IDesignEdge edge3 = edges.ToArray()[1];

                        // For a face bounded by exactly two edges, such as a hole wall, the depth
                        // becomes the distance between those edges instead of the setting.
                        depth = edge2.Shape.GetClosestSeparation(edge3.Shape).Distance;

                    }



                }

                //Check if the edge is a circle
                if (edge == null || face == null || edge.Shape.Geometry.GetType() != typeof(Circle))
                {
                    // Objects without a circular edge or a planar neighbouring face are skipped
                    // silently.
                    continue;
                }
                {


                    //Radius of the circle
                    radius = edge.Shape.GetGeometry<Circle>().Radius * 1000;

                    double circumradius = 0;
                    double halfWidth = 0;
                    // Each size is matched at its own rounding precision; e.g. radius 1.65 with
                    // padding 0.2 gives halfWidth 3 + 0.1 = 3.1.
                    if (Math.Round(radius, 2) == 1.65) halfWidth = 3 + padding / 2; // M2
                    if (Math.Round(radius, 1) == 2.1) halfWidth = 3.5 + padding / 2; //M2.5
                    if (Math.Round(radius, 1) == 2.5) halfWidth = 4.5 + padding / 2; // M3
                    if (Math.Round(radius, 3) == 3.375) halfWidth = 5.5 + padding / 2; // M4
                    if (Math.Round(radius, 2) == 4.25) halfWidth = 6.5 + padding / 2; // M5
                    if (Math.Round(radius, 1) == 5.5) halfWidth = 8 + padding / 2; // M6
                    // A radius that matches no row leaves halfWidth at 0, so that hole is reported
                    // and skipped.
                    if (halfWidth == 0) { MessageBox.Show("Taille de trou non reconnue"); continue; }

                    // A regular hexagon's width across flats is √3 times its circumradius, so
                    // halfWidth 3.1 (width 6.2) gives a circumradius of about 3.58 mm.
                    circumradius = (halfWidth * 2) / Math.Sqrt(3);


                    //Get body of the edge
                    DesignBody body = edge.Master.GetAncestor<DesignBody>();
                    //Get geometry of the edge
                    Plane plane = edge.Master.Shape.GetGeometry<Circle>().Plane;
                    // Normal of the circle's plane, compared below with the planar face's normal
                    // to choose the extrude direction.
                    Direction direction = plane.Frame.DirZ;
                    //Check if the face of the edge is reversed
                    bool isReversed = face.Shape.IsReversed;


                    //Get normal of the inverted face
                    Direction normalD = face.Master.Shape.GetGeometry<Plane>().Frame.DirZ;

                    // Only for face selections: a face that is not cylindrical is skipped. An axis
                    // not parallel to the circle normal triggers a warning, and processing
                    // continues.
                    if (firstFace != null)
                    {
                        //Get the normal of entry plan face
                        if (firstFace.Shape.GetGeometry<Cylinder>() == null) continue;
                        Direction normalD2 = firstFace.Shape.GetGeometry<Cylinder>().Axis.Direction;
                        if (direction.IsParallel(normalD2).Equals(false))
                        { MessageBox.Show("pas parallèle");  }
                     }

                        // Starts from a positive value so the two checks below decide the sign
                        // alone.
                        depth = Math.Abs(depth);

                        //Check if the face is in the same direction 
                        //First case, if the face is reversed, reverse depth if face are in the same directoin
                        if (isReversed.Equals(true) && !direction.Equals(normalD))
                        {
                            depth = -depth;
                        }

                        //Second case, if the face is not reversed, reverse depth if face are not in the same direction
                        if (isReversed.Equals(false) && direction.Equals(normalD))
                        {
                            depth = -depth;
                        }
                    

                    //Create a hexagon
                    Point center = edge.Shape.GetGeometry<Circle>().Frame.Origin;
                    PointUV center2 = new PointUV();
                    center2 = PointUV.Origin;
                    // Hexagon on the circle's plane, centred at that plane's UV origin with
                    // rotation 0; the circumradius is converted back to metres.
                    Profile hex = new RegularPolygonProfile(plane, 6, circumradius * 0.001, center2, 0);


                    //Create body from the hexagon
                    Body bodyHex = Body.ExtrudeProfile(hex, depth);

                    //Create a part
                    var component = edge.GetAncestor<IComponent>();
                    DesignBody myBody = null;
                    if (component != null)
                    {
                        //Create the hexagon part
                        myBody = DesignBody.Create(component.Content.Master, "Hexagone", bodyHex);
                        try
                        {
                            //Remove hexagon from the selection body
                            body.Shape.Subtract(bodyHex);
                        }
                        catch
                        {
                            // When the subtraction fails, the user is told the component name, and
                            // the component and the object are selected. The new hexagon body is
                            // deleted, and the method returns, leaving the remaining selection
                            // unprocessed.
                            System.Windows.Forms.MessageBox.Show("Vérifier le composant : " + component.Content.Master.Name);
                            collection.Add(component);
                            collection.Add(docObj);
                            myBody.Delete();
                            Window.ActiveWindow.ActiveContext.Selection = collection;
                            return;
                        }
                    }

                    if (component == null)
                    {
                        // Outside any component the subtraction is not wrapped, so a failure here
                        // is not caught by this method.
                        myBody = DesignBody.Create(Window.ActiveWindow.ActiveContext.ActivePart.Master, "Hexagone", bodyHex);
                        //Remove hexagon from the selection body
                        body.Shape.Subtract(bodyHex);
                    }


                }

            }
        }

        /// <summary>
        /// Returns an empty array when no window is active, so callers can always read Count.
        /// </summary>
        private static ICollection<IDesignEdge> SelectedEdge
        {
            get
            {
                var win = Window.ActiveWindow;
                return win != null ? win.ActiveContext.GetSelection<IDesignEdge>() : new IDesignEdge[0];
            }
        }
        /// <summary>
        /// Returns an empty array when no window is active, the same way as SelectedEdge.
        /// </summary>
        private static ICollection<IDesignFace> SelectedFace
        {
            get
            {
                var win = Window.ActiveWindow;
                return win != null ? win.ActiveContext.GetSelection<IDesignFace>() : new IDesignFace[0];
            }
        }
    }
}
