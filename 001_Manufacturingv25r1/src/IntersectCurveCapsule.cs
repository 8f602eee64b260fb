/*
 * Adds a ribbon command that draws bend lines into components whose master is named Multibend part
 * or Croquage and that have not been processed yet. For each pair of consecutive bodies in such a
 * component, it links two points of the first body whose rounded X coordinates also occur on the
 * next body. The lines go on a grey Bend layer, which is created on first use. Each handled part
 * is tagged with a curves custom property so later runs skip it. OnUpdate requires a passing
 * license or trial check and an open window.
 */
namespace OblaLio.Api.V251.Examples
{
    using System;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Collections;

    using System.Linq;
    using System.Collections.Generic;

    using Cryptlex;

    class IntersectCurveCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.IntersectCurve";

        //Constructor
        public IntersectCurveCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.IntersectCurveText,
            image: Properties.Resources.IntersectCurve,
            hintText: Properties.Resources.IntersectCurveHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                int genuineTrial = LexActivator.IsTrialGenuine();

                if (genuineLicense == 0 | genuineTrial == 0)
                {
                    // Besides the license check, an active window is required because
                    // IntersectCurve uses it at once.
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            IntersectCurve();
        }



        private static void IntersectCurve()
        {
            Window window = Window.ActiveWindow;
            Document doc = window.Document;
            ICollection<IDocObject> selection = window.ActiveContext.Selection;
            Part mastPart = window.Document.MainPart;

            // GetLayer returns null when no layer is named Bend. In that case the layer is created
            // once with opaque mid-grey (128, 128, 128), and later runs reuse it.
            Layer bendLayer = doc.GetLayer("Bend"); // check if the Bend layer already exists, if not create it
            System.Drawing.Color bendLayerColor = System.Drawing.Color.FromArgb(255, 128, 128, 128);
            if (bendLayer == null)
            {
                bendLayer = Layer.Create(doc, "Bend", bendLayerColor);
            }



            List<IDocObject> selectedObjects = new List<IDocObject>();
            List<IDocObject> curves = new List<IDocObject>();
            List<IDesignBody> bendBodies = new List<IDesignBody>();


            foreach (IDocObject curve in selection)
            {
                selectedObjects.Add(curve);
            }


            // Only the direct components of the document's main part are scanned, not the active
            // part. Components nested inside them are not visited.
            ICollection<Component> bendParts = mastPart.Components;
            {

                foreach (Component bendPart in bendParts)
                {

                    // A part that already carries the curves property was processed by an earlier
                    // run and is skipped, so running the command twice does not draw duplicate
                    // lines.
                    if (bendPart.Content.Master.CustomProperties.ContainsKey("curves"))
                    {

                    }
                    else if (bendPart.Content.Master.Name.ToString() == "Multibend part" || bendPart.Content.Master.Name.ToString() == "Croquage")
                    {
                        // The tag is written before any curve is built, so the part counts as done
                        // even if no body pair yields a line.
                        CustomPartProperty intersectCustomProperty = CustomPartProperty.Create(bendPart.Content.Master, "curves", "ok"); // It is very important to check for each loop iteration, curve Part has already the custom note "curves"
                        ICollection<IDesignBody> _bendPartBodies = bendPart.Content.Bodies;
                        // bendBodies is shared across components and is cleared here, so the
                        // indices below refer only to this component's bodies.
                        bendBodies.Clear();
                        foreach (IDesignBody _bendPartBody in _bendPartBodies)
                        {

                            bendBodies.Add(_bendPartBody);
                        }

                        // Iterates over consecutive body pairs (i, i+1). Three bodies give i = 0
                        // and 1, and Math.Max turns zero or one body into an empty range.
                        foreach (int i in Enumerable.Range(0, Math.Max(0, _bendPartBodies.Count<IDesignBody>() - 1)))
                        {
                            ICollection<IDesignEdge> topOuterInner = bendBodies[0 + i].Edges;
                            List<double> topOneLevelCoord = new List<double>();
                            Dictionary<ICurvePoint, double> allCurvePointFaceOne = new Dictionary<ICurvePoint, double>();

                            foreach (IDesignEdge edge in topOuterInner)
                            {
                                ICollection<ICurvePoint> curvePts = edge.GetChildren<ICurvePoint>();
                                foreach (ICurvePoint curvePt in curvePts)
                                {
                                    // Each curve point of body i is a key whose value is its X
                                    // rounded to 5 decimals, so 10.000001 and 9.999999 both become
                                    // 10.
                                    allCurvePointFaceOne.Add(curvePt, Math.Round(curvePt.Position.X, 5));
                                }
                            }
                            HashSet<double> topTwoLevelCoord = new HashSet<double>();
                            Dictionary<ICurvePoint, double> ptsToKeepfaceOne = new Dictionary<ICurvePoint, double>();

                            foreach (KeyValuePair<ICurvePoint, double> curvePt in allCurvePointFaceOne)
                            {
                                // HashSet.Add returns false for an X already seen, so only the
                                // first point found at each rounded X is kept for body i.
                                if (topTwoLevelCoord.Add(curvePt.Value))
                                {
                                    ptsToKeepfaceOne.Add(curvePt.Key, curvePt.Value);
                                }
                            }

                            ICollection<IDesignEdge> downBendInnerOuter = bendBodies[1 + i].Edges;
                            List<double> downOneLevelCoord = new List<double>();
                            Dictionary<ICurvePoint, double> allCurvePointFaceTwo = new Dictionary<ICurvePoint, double>();

                            foreach (IDesignEdge edge in downBendInnerOuter)
                            {
                                ICollection<ICurvePoint> curvePts = edge.GetChildren<ICurvePoint>();
                                foreach (ICurvePoint curvePt in curvePts)
                                {
                                    allCurvePointFaceTwo.Add(curvePt, Math.Round(curvePt.Position.X, 5));
                                }
                            }
                            HashSet<ICurvePoint> downTwoLevelCoord = new HashSet<ICurvePoint>();
                            Dictionary<ICurvePoint, double> ptsToKeepfaceTwo = new Dictionary<ICurvePoint, double>();

                            foreach (KeyValuePair<ICurvePoint, double> curvePt in allCurvePointFaceTwo)
                            {
                                // For body i+1 the set is keyed by the point itself rather than by
                                // its X, so every curve point of that body is kept.
                                if (downTwoLevelCoord.Add(curvePt.Key))
                                {
                                    ptsToKeepfaceTwo.Add(curvePt.Key, curvePt.Value);
                                }
                            }

                            // This list is created anew for each body pair, so matches from one
                            // pair never carry into the next.
                            List<Point> points = new List<Point>();

                            foreach (KeyValuePair<ICurvePoint, double> pt in ptsToKeepfaceOne)
                            {
                                foreach (KeyValuePair<ICurvePoint, double> ptB in ptsToKeepfaceTwo)
                                {
                                    // Points are matched on rounded X only. The position of the
                                    // point from body i is recorded, and break moves on to the
                                    // next point of body i after the first match.
                                    if (pt.Value == ptB.Value)
                                    {
                                        points.Add(pt.Key.Position);
                                        break;
                                    }
                                }
                                // As soon as two matches exist, a straight segment is drawn
                                // between them and the search for this pair ends; fewer than two
                                // matches draws nothing. For example, if body i has points at X 10
                                // and 25 and body i+1 also has points at X 10 and 25, a line joins
                                // body i's two points.
                                if (points.Count == 2)
                                {
                                    CurveSegment aSegment = CurveSegment.Create(points[0], points[1]);
                                    // The curve is added to the component's master part and placed
                                    // on the Bend layer.
                                    DesignCurve bendCurve = DesignCurve.Create(bendPart.Content.Master, aSegment); bendCurve.Layer = bendLayer;
                                    break;
                                }
                            }


                        }

                    }
                }


            }

            


        }


    }
}
