namespace OblaLio.Api.V251.Examples
{
    using System.Collections.Generic;
    using System.Linq;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using OblaLio.Api.V251.Unsupported;


    using Cryptlex;

    /// <summary>
    /// Knits every open (surface) body of the active part into one body.
    /// </summary>
    class StitchCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Stitch";

        //Constructor
        public StitchCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.StitchText,
            image: Properties.Resources.Stitch,
            hintText: Properties.Resources.StitchHint)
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

                switch (genuineLicense)
                {
                    case LexStatusCodes.LA_OK:
                        {
                            string myMessage = "License is activated: " + genuineLicense;
                            command.IsEnabled = true;
                            break;
                        }
                    default:

                        string myMessage2 = "License is not activated: " + genuineLicense;
                        command.IsEnabled = false;
                        break;
                }
            }
            catch (LexActivatorException ex)
            {
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                System.Windows.Forms.MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Stitch();
        }



        private static void Stitch()
        {
            Window window = Window.ActiveWindow;
            if (window == null)
                return;
            Part part = window.ActiveContext.ActivePart.Master;
            // the surface bodies of the part: facets, lofts
            List<DesignBody> surfaces = part.Bodies.Where(b => !b.Shape.IsClosed).ToList();
            // The deletions and creations of Replace all run inside one write task named after the
            // command.
            WriteBlock.ExecuteTask(CommandName, delegate ()
            {
                // The copies are already in the part's coordinates, because these are the part's
                // own bodies.
                Replace(part, surfaces, surfaces.Select(b => b.Shape.Copy()).ToList());
            });
        }

        // the bodies are knitted into one (their shapes given in the part's coordinates), which takes their place under the
        // first one's name; the selected faces of the replaced bodies pass to the stitched faces that take their place, so
        // that the commands run after the stitch (Multiple) still find what the user picked
        internal static void Replace(Part part, IList<DesignBody> bodies, IList<Body> shapes)
        {
            // With no bodies, nothing is knitted and nothing is deleted.
            if (bodies.Count == 0)
                return;
            // Knitting runs on the copies before any body is deleted.
            ICollection<Body> stitched = ModelerOperations.KnitBodies(shapes, KnitOptions.MakeOptions());
            Window window = Window.ActiveWindow;
            List<IDocObject> selection = window == null ? new List<IDocObject>() : window.ActiveContext.Selection.ToList();
            // each selected face of a replaced body, by its face in the body's copy (a copy keeps the order of the faces)
            Dictionary<int, Face> copies = new Dictionary<int, Face>();
            foreach (int i in Enumerable.Range(0, selection.Count))
            {
                IDesignFace face = selection[i] as IDesignFace;
                // k is -1 when the selected object is not a face or its body is not one of those
                // being replaced.
                int k = face == null ? -1 : bodies.IndexOf(face.Master.Parent);
                if (k >= 0)
                    copies[i] = shapes[k].Faces.ElementAt(bodies[k].Shape.Faces.ToList().IndexOf(face.Master.Shape));
            }
            // The name is read before the deletion removes the body.
            string name = bodies[0].Name;
            foreach (DesignBody body in bodies)
                body.Delete();
            List<DesignFace> faces = new List<DesignFace>();
            foreach (Body body in stitched)
                faces.AddRange(DesignBody.Create(part, name, body).Faces);
            // If no selected face belonged to a replaced body, the selection is left as it was.
            if (copies.Count == 0)
                return;
            foreach (KeyValuePair<int, Face> copy in copies)
                selection[copy.Key] = faces.FirstOrDefault(f => SameFace(f.Shape, copy.Value));
            window.ActiveContext.Selection = selection.Where(o => o != null).ToList();
        }

        // the stitched face made from the copied face: the same area, and the copy's edges lying on it
        static bool SameFace(Face face, Face copy)
        {
            // The tolerance is relative for the area, as a share of the copy's area, and absolute
            // for the distances.
            const double tolerance = 1e-6;
            // For a copy with an area of 2.0, areas that differ by more than 2e-6 fail.
            if (System.Math.Abs(face.Area - copy.Area) > tolerance * copy.Area)
            {
                return false;
            }
            foreach (Edge edge in copy.Edges)
            {
                // The test uses the midpoint of each edge in parameter. One edge lying the
                // tolerance or more away from the face rejects the match.
                Point middle = edge.Geometry.Evaluate(edge.Bounds.GetParameter(0.5)).Point;
                if (face.GetClosestSeparation(CurveSegment.Create(PointCurve.Create(middle))).Distance >= tolerance)
                {
                    return false;
                }
            }
            return true;
        }


    }
}
