/*
 * Groups the active part's master curves into chains joined end to end, then closes each chain
 * that has exactly two free ends with a straight segment between those ends. OnUpdate keeps the
 * command disabled unless a licence or trial check returns 0 and a window is active. OnExecute
 * then runs CloseAll. CloseAll relies on Ends and Near, and both use the shared 1e-6 tolerance.
 */
namespace OblaLio.Api.V251.Examples
{
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;

    using System.Linq;
    using System.Collections.Generic;

    using Cryptlex;

    class CloseAllCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.CloseAll";
        /// <summary>
        /// Distance below which two points count as one. The same value drops short curves, joins
        /// endpoints and decides whether a closing segment's midpoint touches the chain.
        /// </summary>
        const double tolerance = 1e-6;

        //Constructor
        public CloseAllCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.CloseAllText,
            image: Properties.Resources.CloseWindows,
            hintText: Properties.Resources.CloseAllHint)
        { }

        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // Starts disabled, so a failed check or a swallowed licensing exception leaves the
            // command off.
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                int genuineTrial = LexActivator.IsTrialGenuine();

                // Both statuses are queried first; either one being 0 is enough, so a genuine
                // trial unlocks the command even when the licence check fails.
                if (genuineLicense == 0 | genuineTrial == 0)
                {
                    // Also needs an active window, because CloseAll reads
                    // Window.ActiveWindow.ActiveContext directly.
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            CloseAll();
        }



        // Ferme chaque chaîne ouverte de courbes de la pièce active par le segment entre ses deux bouts libres
        private static void CloseAll()
        {
            Part mastPart = Window.ActiveWindow.ActiveContext.ActivePart.Master;
            // Curves of length tolerance or less are dropped, so a near-zero curve whose two ends
            // coincide can neither join chains nor count as a free end.
            List<DesignCurve> left = mastPart.Curves.Where(c => c.Shape.Length > tolerance).ToList();

            while (left.Count > 0)
            {
                // une chaîne : les courbes reliées par leurs extrémités
                List<DesignCurve> chain = new List<DesignCurve> { left[0] };
                left.RemoveAt(0);
                // The chain grows while it is walked, and each newly added curve gets its own
                // pass. For three lines A-B-C, pass 0 on A adds B, pass 1 on B adds C, and pass 2
                // on C adds nothing, so the loop ends.
                for (int i = 0; i < chain.Count; i++)
                {
                    List<DesignCurve> linked = left.Where(c => Ends(c).Any(p => Ends(chain[i]).Any(q => Near(p, q)))).ToList();
                    chain.AddRange(linked);
                    // Taking the linked curves out of left puts each curve in exactly one chain
                    // and stops later passes from adding it twice.
                    left.RemoveAll(linked.Contains);
                }

                // ses bouts libres : les extrémités qu'aucune autre extrémité ne rejoint
                List<Point> ends = chain.SelectMany(Ends).ToList();
                List<Point> free = new List<Point>();
                // Each endpoint also counts itself in the test below, so a count of 1 means no
                // other endpoint of the chain lies within tolerance. A point where three curves
                // meet gives 3 and is not free.
                foreach (Point p in ends)
                {
                    // la seule extrémité proche de p est p elle-même
                    if (ends.Count(q => Near(p, q)) == 1)
                    {
                        free.Add(p);
                    }
                }
                // Closed loops (0 free ends) and branched chains (more than 2) are skipped; only a
                // simple open path gets closed.
                if (free.Count != 2)
                {
                    continue;
                }

                // un segment qui longerait la chaîne (ligne seule, lignes alignées) ne la ferme pas
                Point middle = free[0] + (free[1] - free[0]) * 0.5;
                // If any chain curve passes within tolerance of the would-be segment's midpoint,
                // the segment would run along the chain, as with a single straight line, so
                // nothing is added.
                if (chain.Any(c => c.Shape.GetClosestSeparation(CurveSegment.Create(PointCurve.Create(middle))).Distance < tolerance))
                {
                    continue;
                }
                // The new segment is not put into left, so it never joins a chain during this run.
                DesignCurve.Create(mastPart, CurveSegment.Create(free[0], free[1]));
            }
        }

        /// <summary>
        /// Start and end of the curve's shape, as an array so the LINQ queries can test either end.
        /// </summary>
        private static Point[] Ends(DesignCurve curve)
        {
            return new[] { curve.Shape.StartPoint, curve.Shape.EndPoint };
        }

        /// <summary>
        /// Strictly below tolerance: points exactly 1e-6 apart are not near.
        /// </summary>
        private static bool Near(Point p, Point q)
        {
            return (p - q).Magnitude < tolerance;
        }
    }
}
