/*
 * Lets the user measure a bent tube and add a straight tube of the same length before bending. On
 * update, the command is enabled only when a license or trial check returns zero and exactly one
 * face is selected. On execute, it starts from the selected face and walks through neighbouring
 * cylinder and torus faces, collecting them in order. It reads the end-cap radii from the first
 * planar face and builds centreline curves, straight for cylinders and arcs for tori. The summed
 * length is shown in millimetres and extruded into a solid or hollow straight tube in the main
 * part.
 */
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cryptlex;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Command capsule registered under CommandName, with its label, image and hint taken from
    /// resources.
    /// </summary>
    class CintrageCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Cintrage";

        public CintrageCapsule()
          : base(CommandName, Resources.CintrageText, Resources.Cintrage, Resources.CintrageHint)
        {
        }

        /// <summary>
        /// The command is switched off first, so an exception or nonzero results from both checks
        /// leave it disabled.
        /// </summary>
        protected override void OnUpdate(Command command)
        {
            // Window Part
            Window window = Window.ActiveWindow;

            // Validity

            command.IsEnabled = false;


            // Verification de la licence
            try
            {
                // Product data and id are set before the genuine checks, which read this
                // registration.
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);
                int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                int isTrialGenuine = LexActivator.IsTrialGenuine();
                // A zero result from either check is enough; the face count then decides the
                // state.
                if (isLicenseGenuine == 0 || isTrialGenuine == 0)
                {
                    // Enable the command if there is only one face
                    command.IsEnabled = SelectedFaces.Count == 1;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            // Fenêtre active
            Document doc = Window.ActiveWindow.Document;
            // The main part receives every centreline curve and the final tube body.
            Part ERP = doc.MainPart;

            ICollection<IDesignBody> db = ERP.GetDescendants<IDesignBody>();
            List<DesignCurve> courbe = new List<DesignCurve>();
            List<double> longueur = new List<double>();
            Dictionary<int, double> cylinderz = new Dictionary<int, double>();
            List<double> radz = new List<double>();
            double rad = 0;
            double LTot = 0;
            // radius3 holds the radius of a solid end cap; radius4 and radius5 hold the inner and
            // outer radii of a hollow one.
            double radius3 = 0;
            double radius4 = 0;
            double radius5 = 0;
            // Set when the end cap has two circular edges, which selects the hollow profile at the
            // end.
            bool iconeCoude = false;

            // Vérification qu'il y a bien sélection
            Window wind = Window.ActiveWindow;
            ICollection<IDocObject> selection = wind.ActiveContext.Selection;
            // With nothing selected, a message is shown and no geometry is created.
            if (selection.Count() == 0)
            { MessageBox.Show(Resources.MessageBendSelection); return; }

            // Sélection de la face active
            List<IDocObject> faceActive = new List<IDocObject>();

            // Recherche des faces adjacent
            IDesignFace Face0;
            IDesignBody Dbody;

            // Only faces are kept; other selected objects are ignored.
            foreach (IDocObject ObjSelect in selection)
            {
                if (!(ObjSelect is IDesignFace)) continue;
                faceActive.Add(ObjSelect);
            }
            // The first selected face starts the walk, and its body supplies the full face list.
            Face0 = faceActive[0] as IDesignFace;
            Dbody = Face0.GetAncestor<IDesignBody>();

            var face = Dbody.Faces;

            // Création de liste contenant les faces adjacentes
            List<IDesignFace> faceAdja = new List<IDesignFace>();

            faceAdja.Add(Face0);

            // The colour is set on the master, so the starting face is marked red.
            Face0.Master.SetColor(null, Color.Red);
            // The walk makes face count minus three passes; for example, a body with 9 faces gives
            // 6 passes.
            var iterations = Enumerable.Range(1, face.Count - 3);
            // Repérage des différentes face
            foreach (var iteration in iterations)
            {
                // The neighbours are read once per pass, so reassigning Face0 below does not
                // change the collection being enumerated; the next pass continues from the last
                // face added.
                var adjaFace = Face0.AdjacentFaces;

                foreach (IDesignFace fadja in adjaFace)
                {
                    // Planes are skipped by geometry type name, and faces already collected are
                    // skipped, so the walk only moves forward along the tube.
                    if ((fadja as IHasTrimmedSurface).Shape.Geometry.GetType().Name == "Plane")
                    { continue; }

                    if (faceAdja.Contains(fadja))
                    {
                        continue;
                    }
                    // Every new cylinder or torus neighbour is appended; if there are several,
                    // Face0 ends on the last one.
                    if ((fadja as IHasTrimmedSurface).Shape.Geometry.GetType().Name == "Cylinder")
                    {
                        Face0 = fadja;
                        faceAdja.Add(fadja);
                    }
                    if ((fadja as IHasTrimmedSurface).Shape.Geometry.GetType().Name == "Torus")
                    {
                        Face0 = fadja;
                        faceAdja.Add(fadja);
                    }
                }
            }
            // All faces of the body are scanned for the first planar face, which is read as the
            // tube's end cap.
            foreach (IDesignFace cylindz in face)
            {
                // Repérage des cylindres
                if ((cylindz as IHasTrimmedSurface).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Plane") // Verification si la géométrie correspond au design voulu
                {
                    ICollection<IDesignEdge> NbrEdge = cylindz.Edges;
                    // Two circular edges mean an annular cap. After the ascending sort, radius4 is
                    // the inner radius; for example, radii 0.010 and 0.008 give radius4 0.008 and
                    // radius5 0.010.
                    if (NbrEdge.Count == 2)
                    {
                        iconeCoude = true;
                        List<double> radzCoud = new List<double>();

                        foreach (IDesignEdge Edgz in NbrEdge)
                        {
                            // On pioche les rayons des cercle n parcourant les edges
                            if ((Edgz as IHasTrimmedCurve).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                            {
                                radzCoud.Add((Edgz as IHasTrimmedCurve).Shape.GetGeometry<Circle>().Radius);
                            }
                        }
                        radzCoud.Sort();
                        radius4 = radzCoud[0];
                        radius5 = radzCoud[1];
                    }
                    // A single circular edge means a full disc, whose radius is used for a solid
                    // tube.
                    if (NbrEdge.Count == 1)
                    {
                        foreach (IDesignEdge Edgz in NbrEdge)
                        {
                            // On pioche les rayons des cercle n parcourant les edges
                            if ((Edgz as IHasTrimmedCurve).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                            {
                                radius3 = (Edgz as IHasTrimmedCurve).Shape.GetGeometry<Circle>().Radius;
                            }
                        }

                    }
                    // Only the first planar face is read, whatever its edge count.
                    break;
                }
            }

            // Each collected face, in walk order, contributes one centreline piece and its length.
            foreach (IDesignFace cylindz in faceAdja)
            {
                // Repérage des cylindres
                if ((cylindz as IHasTrimmedSurface).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder") // Verification si la géométrie correspond au design voulu
                {
                    ICollection<IDesignEdge> Edgz = cylindz.Edges;
                    // A cylinder's centreline is the segment between the centres of its first two
                    // edge circles.
                    Circle cir = (Edgz.ToArray()[0] as IHasTrimmedCurve).Shape.GetGeometry<Circle>(); // Création d'un cercle avec les MEON du cylindre
                    Point point = cir.Frame.Origin; // Récupération de l'origine

                    // Calcul de la longueur des cylindres à grand rayons.
                    Circle cir2 = (Edgz.ToArray()[1] as IHasTrimmedCurve).Shape.GetGeometry<Circle>(); // Création d'un cercle avec les MEON du cylindre
                    Point point2 = cir2.Frame.Origin; // Récupération de l'origine
                    ITrimmedCurve oCurve = CurveSegment.Create(point, point2);

                    // Each centreline is added to the main part as a visible design curve.
                    DesignCurve Dcourbe = DesignCurve.Create(ERP, oCurve);
                    courbe.Add(Dcourbe);
                    longueur.Add(oCurve.Length);

                }

                // Repérage des courbures
                if ((cylindz as IHasTrimmedSurface).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Torus") // Verification si la géométrie correspond au design voulu
                {

                    // A torus's centreline arc is centred on the torus axis origin and joins the
                    // centres of its two edge circles.
                    Point oPoint1 = (cylindz as IHasTrimmedSurface).Shape.GetGeometry<Torus>().Axis.Origin;
                    ICollection<IDesignEdge> Edgz = cylindz.Edges;
                    Line Lin = (cylindz as IHasTrimmedSurface).Shape.GetGeometry<Torus>().Axis; // Axe du torus
                    Direction Direction = Lin.Direction;
                    Circle cir = (Edgz.ToArray()[0] as IHasTrimmedCurve).Shape.GetGeometry<Circle>(); // Création d'un cercle avec les MEON du cylindre
                    Point oPoint2 = cir.Axis.Origin;
                    Circle cir2 = (Edgz.ToArray()[1] as IHasTrimmedCurve).Shape.GetGeometry<Circle>(); // Création d'un cercle avec les MEON du cylindre
                    Point oPoint3 = cir2.Frame.Origin; // Récupération de l'origine

                    // Arcs are built in both axis directions because one is the bend and the other
                    // its complement. For example, a 90° bend of radius 0.05 gives 0.0785 and
                    // 0.2356, and 0.0785 is kept.
                    ITrimmedCurve oCurve1 = CurveSegment.CreateArc(oPoint1, oPoint2, oPoint3, Direction);
                    ITrimmedCurve oCurve2 = CurveSegment.CreateArc(oPoint1, oPoint2, oPoint3, -Direction);


                    if (oCurve1.Length > oCurve2.Length)
                    {
                        DesignCurve Dcourbe = DesignCurve.Create(ERP, oCurve2);
                        courbe.Add(Dcourbe);
                        longueur.Add(oCurve2.Length);
                    }

                    // When both arcs have equal length, neither is added.
                    if (oCurve1.Length < oCurve2.Length)
                    {
                        DesignCurve Dcourbe = DesignCurve.Create(ERP, oCurve1);
                        courbe.Add(Dcourbe);
                        longueur.Add(oCurve1.Length);
                    }
                }




            }

            // The total is in model units. The display multiplies by 1000 and rounds to one
            // decimal, so 0.41234 shows as 412.3 mm.
            LTot = longueur.Sum(x => x); // + longueur à partir d'une liste récapitulant les données des cylindres.

            MessageBox.Show(Math.Round((LTot * 1000), 1).ToString() + " mm");

            // Création du cylindre

            if (iconeCoude == false)
            {
                // The solid tube is a disc of radius3 on the XY plane at the origin, extruded by
                // the total length.
                CircleProfile oCircleProfile1 = new CircleProfile(Plane.PlaneXY, radius3, PointUV.Origin, 0);
                Modeler.Body body1 = Modeler.Body.ExtrudeProfile(oCircleProfile1, LTot);
                DesignBody extruBody1 = DesignBody.Create(ERP, "Tube avant cintrage", body1);
            }

            if (iconeCoude == true)
            {
                // Two concentric circles on the world frame form the outer and inner loops of an
                // annular profile.
                Circle oCircle1 = Circle.Create(Frame.World, radius4);
                ITrimmedCurve oCurve1 = CurveSegment.Create(oCircle1);
                Circle oCircle2 = Circle.Create(Frame.World, radius5);
                ITrimmedCurve oCurve2 = CurveSegment.Create(oCircle2);
                List<ITrimmedCurve> oCurve = new List<ITrimmedCurve>();
                oCurve.Add(oCurve2);
                oCurve.Add(oCurve1);
                Profile Profil4 = new Profile(Plane.PlaneXY, oCurve);
                // The annulus is extruded by the same total length and added as "Tube avant
                // cintrage".
                Modeler.Body body = Modeler.Body.ExtrudeProfile(Profil4, LTot);
                DesignBody extruBody = DesignBody.Create(ERP, "Tube avant cintrage", body);

            }
        }

        /// <summary>
        /// Returns an empty array when no window is active, so the count is zero and the command
        /// stays disabled.
        /// </summary>
        static ICollection<IDesignFace> SelectedFaces
        {
            get
            {
                Window window = Window.ActiveWindow;
                if (window != null)
                    return window.ActiveContext.GetSelection<IDesignFace>();
                return new IDesignFace[0];
            }
        }
    }

}
