namespace OblaLio.Api.V251.Examples
{
    using System;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;

    using System.Linq;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Cryptlex;

    class UnfoldCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Unfold";
        /// <summary>
        /// Distance used to match points, to treat an unfold angle as zero, and to decide whether a
        /// curve lies on a face.
        /// </summary>
        const double tolerance = 1e-6;

        //Constructor
        public UnfoldCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.UnfoldText,
            image: Properties.Resources.Unfold,
            hintText: Properties.Resources.UnfoldHint)
        { }

        protected override void OnInitialize(Command command)
        {
            // Starts disabled; OnUpdate alone turns it on.
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // The command stays disabled unless a licence check passes and a window is open. A
            // LexActivatorException leaves it disabled.
            command.IsEnabled = false;


            try
            {

                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                int genuineTrial = LexActivator.IsTrialGenuine();

                // A status of 0 from either the licence check or the trial check is enough.
                if (genuineLicense == 0 | genuineTrial == 0)
                {
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            Unfold();
        }



        // Déplie chaque chaîne de faces planes de la tôle (bande pliée, ou triangles de croquage) dans un composant
        // "Multibend part" : un corps par face (les faces voisines dans un même plan : un seul corps), à plat dans le plan
        // XY, les corps dans l'ordre de la chaîne vers les Y négatifs, chacun partageant son arête de pliage avec le
        // suivant (la première sur l'axe X). IntersectCurve et AngleMoyenne lisent ces composants : les points des arêtes
        // de deux corps voisins y sont appariés par leur X, le premier point de chaque X étant gardé ; chaque corps
        // commence donc par son arête de pliage vers le suivant.
        private static void Unfold()
        {
            Window window = Window.ActiveWindow;
            Document doc = window.Document;
            Part mastPart = window.ActiveContext.ActivePart.Master;
            ICollection<IDocObject> selection = window.ActiveContext.Selection;

            // les faces planes des tôles visibles (corps surfaciques) de la pièce active
            List<DesignFace> faces = mastPart.Bodies.Where(b => b.IsVisible(null) && !b.Shape.IsClosed)
                .SelectMany(b => b.Faces).Where(f => f.Shape.Geometry is Plane).ToList();

            // arêtes de pliage : arête droite commune à deux faces (du même corps ou de corps voisins)
            Dictionary<DesignFace, Dictionary<DesignFace, Edge>> bends = faces.ToDictionary(f => f, f => new Dictionary<DesignFace, Edge>());
            foreach (int i in Enumerable.Range(0, faces.Count))
            {
                // Each pair of faces is tested once, and the edge is stored in both directions.
                foreach (int j in Enumerable.Range(i + 1, faces.Count - i - 1))
                {
                    Edge edgeI = SharedEdge(faces[i], faces[j]);
                    if (edgeI != null)
                    {
                        bends[faces[i]][faces[j]] = edgeI;
                        // Each face keeps its own Edge object, so the later leftOut.Contains test
                        // matches that face's edges.
                        bends[faces[j]][faces[i]] = SharedEdge(faces[j], faces[i]);
                    }
                }
            }

            List<DesignFace> left = new List<DesignFace>(faces);
            double bottom = 0;
            int unfolded = 0;
            while (left.Count > 0)
            {
                // la chaîne part d'une extrémité, de préférence la face sélectionnée
                DesignFace start = left.OrderBy(f => bends[f].Keys.Count(left.Contains)).ThenBy(f => selection.Contains(f) ? 0 : 1).First();
                List<DesignFace> chain = new List<DesignFace> { start };
                left.Remove(start);
                DesignFace next;
                // The chain follows the first remaining neighbour only. A branch is left for a
                // later chain.
                while ((next = bends[chain.Last()].Keys.FirstOrDefault(left.Contains)) != null)
                {
                    chain.Add(next);
                    left.Remove(next);
                }
                // A lone face has no bend to unfold. It is already removed from left, so the loop
                // still ends.
                if (chain.Count < 2)
                {
                    continue;
                }

                // le premier corps à plat au-dessus de l'axe X, vu du côté de la normale de la première face, sa ligne de pliage
                // (la première arête entre deux faces qui ne sont pas dans un même plan) sur l'axe X
                int first = 0;
                Edge firstBend = bends[chain[0]][chain[1]];
                // Bends between coplanar faces are passed over: there the two Into vectors point
                // opposite ways and cancel out.
                while (first < chain.Count - 2 && (Into(chain[first], firstBend.StartPoint, firstBend.EndPoint) + Into(chain[first + 1], firstBend.StartPoint, firstBend.EndPoint)).Magnitude <= tolerance)
                {
                    first++;
                    firstBend = bends[chain[first]][chain[first + 1]];
                }
                Point a = firstBend.StartPoint;
                Point b = firstBend.EndPoint;
                Direction normal = ((Plane)chain[0].Shape.Geometry).Frame.DirZ;
                if (chain[0].Shape.IsReversed)
                {
                    normal = -normal;
                }
                // y points into the face and x runs along the bend line. The origin is the end
                // with the smaller x, so the line lies along +X and the face lies at positive Y.
                Vector y = Into(chain[first], a, b);
                Vector x = Vector.Cross(y, normal.UnitVector);
                Point origin = Vector.Dot(b - a, x) < 0 ? b : a;
                List<Matrix> flat = new List<Matrix> { Matrix.CreateMapping(Frame.Create(origin, x.Direction, y.Direction)).Inverse };

                // chaque face suivante tourne autour de l'arête de pliage jusque dans le plan de la précédente, de l'autre côté ;
                // les faces voisines dans un même plan sont à plat un seul corps, une ligne de pliage sépare les autres
                List<List<DesignFace>> flatFaces = new List<List<DesignFace>>();
                flatFaces.Add(new List<DesignFace> { chain[0] });
                List<CurveSegment> bendLines = new List<CurveSegment>();
                foreach (int i in Enumerable.Range(0, chain.Count - 1))
                {
                    Edge bend = bends[chain[i]][chain[i + 1]];
                    Point p = bend.StartPoint;
                    Point q = bend.EndPoint;
                    Vector axis = (q - p).Direction.UnitVector;
                    Vector back = -Into(chain[i], p, q);
                    Vector turned = Into(chain[i + 1], p, q);
                    // This is the signed angle about the edge that turns the next face into the
                    // plane of the previous one, on the far side. Coplanar faces give 0, and a
                    // square fold gives ±π/2.
                    double angle = Math.Atan2(Vector.Dot(Vector.Cross(turned, back), axis), Vector.Dot(turned, back));
                    // Each matrix chains the rotations before it, so flat[k] takes face k straight
                    // into the XY plane.
                    flat.Add(flat[i] * Matrix.CreateRotation(Line.Create(p, axis.Direction), angle));
                    if (Math.Abs(angle) <= tolerance)
                    {
                        flatFaces.Last().Add(chain[i + 1]);
                    }
                    else
                    {
                        // The bend line is kept in flat coordinates, so the same segment bounds
                        // both neighbouring bodies.
                        bendLines.Add(CurveSegment.Create(flat[i] * p, flat[i] * q));
                        flatFaces.Add(new List<DesignFace> { chain[i + 1] });
                    }
                }
                // A chain whose faces are all coplanar has nothing to unfold.
                if (flatFaces.Count < 2)
                {
                    continue;
                }

                Part flatPart = Part.Create(doc, "Multibend part");
                Component component = Component.Create(mastPart, flatPart);
                List<DesignBody> flatBodies = new List<DesignBody>();
                foreach (int g in Enumerable.Range(0, flatFaces.Count))
                {
                    List<DesignFace> group = flatFaces[g];
                    // Coplanar faces share a matrix, since their rotation angle is 0, so the first
                    // face's matrix serves the whole group.
                    Matrix toFlat = flat[chain.IndexOf(group[0])];
                    // le contour commence par la ligne de pliage vers le corps suivant (le dernier : vers le précédent) ; les
                    // lignes de pliage sont les mêmes segments pour les deux corps voisins
                    List<CurveSegment> curves = new List<CurveSegment>();
                    List<Edge> leftOut = new List<Edge>();
                    // The bend line to the next body goes first, so that each body starts with it.
                    if (g < flatFaces.Count - 1)
                    {
                        curves.Add(bendLines[g]);
                        // The original bend edges are left out because the bend lines replace
                        // them.
                        leftOut.Add(bends[group.Last()][flatFaces[g + 1][0]]);
                    }
                    if (g > 0)
                    {
                        curves.Add(bendLines[g - 1]);
                        leftOut.Add(bends[group[0]][flatFaces[g - 1].Last()]);
                    }
                    // une arête commune à deux faces du corps est à l'intérieur
                    foreach (DesignFace face in group)
                    {
                        foreach (DesignFace other in group)
                        {
                            if (bends[face].ContainsKey(other))
                            {
                                // Edges shared inside the group are left out, so the group
                                // flattens to a single outline.
                                leftOut.Add(bends[face][other]);
                            }
                        }
                    }
                    foreach (DesignFace face in group)
                    {
                        foreach (Edge edge in face.Shape.Edges)
                        {
                            if (!leftOut.Contains(edge))
                            {
                                curves.Add(CurveSegment.Create(edge.Geometry, edge.Bounds).CreateTransformedCopy(toFlat));
                            }
                        }
                    }
                    flatBodies.Add(DesignBody.Create(flatPart, Properties.Resources.FlatPatternText, Body.CreatePlanarBody(Plane.PlaneXY, EndToEnd(curves))));
                }

                // les courbes d'esquisse posées sur une face suivent cette face
                foreach (DesignCurve curve in mastPart.Curves)
                {
                    ITrimmedCurve shape = curve.Shape;
                    Point middle = shape.Geometry.Evaluate(shape.Bounds.GetParameter(0.5)).Point;
                    // A curve follows the first face of the chain on which its start, middle and
                    // end all lie within tolerance.
                    int on = chain.FindIndex(f => new[] { shape.StartPoint, middle, shape.EndPoint }.All(p => f.Shape.GetClosestSeparation(CurveSegment.Create(PointCurve.Create(p))).Distance < tolerance));
                    if (on >= 0)
                    {
                        DesignCurve.Create(flatPart, shape).Transform(flat[on]);
                    }
                }

                // les chaînes suivantes se placent en dessous de la précédente
                double top = flatBodies.Max(f => f.Shape.GetBoundingBox(Matrix.Identity).MaxCorner.Y);
                // The first chain stays where it is; every later chain is moved down.
                if (unfolded++ > 0)
                {
                    component.Transform(Matrix.CreateTranslation(Vector.Create(0, bottom - top, 0)));
                }
                else
                {
                    bottom = top;
                }
                // bottom ends 0.05 below the lowest flat body. If the first chain spans Y 0..0.3,
                // bottom becomes -0.05; a second chain spanning 0..0.2 is moved by -0.25, and
                // bottom becomes -0.3.
                bottom += flatBodies.Min(f => f.Shape.GetBoundingBox(Matrix.Identity).MinCorner.Y) - top - 0.05;
            }

            // Shown when no chain had a real bend.
            if (unfolded == 0)
            {
                MessageBox.Show(Properties.Resources.UnfoldNotPlanarError);
            }
        }

        // les courbes bout à bout, chacune partant de la fin de la précédente ; une boucle fermée, la courbe suivante en
        // commence une autre (un trou)
        private static List<ITrimmedCurve> EndToEnd(List<CurveSegment> curves)
        {
            List<ITrimmedCurve> ordered = new List<ITrimmedCurve>();
            // The first curve stays first, keeping the bend line at the start of the outline. The
            // list passed in is emptied.
            ordered.Add(curves[0]);
            curves.RemoveAt(0);
            while (curves.Count > 0)
            {
                Point end = ordered.Last().EndPoint;
                CurveSegment next = curves.FirstOrDefault(c => (c.StartPoint - end).Magnitude < tolerance || (c.EndPoint - end).Magnitude < tolerance);
                if (next == null)
                {
                    // When no curve touches the end, the loop is closed and the next curve starts
                    // another one, a hole.
                    next = curves[0];
                }
                curves.Remove(next);
                if ((next.EndPoint - end).Magnitude < tolerance)
                {
                    // The curve is reversed so it starts where the previous one ended.
                    next = next.CreateReversedCopy();
                }
                ordered.Add(next);
            }
            return ordered;
        }

        // l'arête droite de la face qui est aussi une arête de l'autre face (mêmes extrémités)
        private static Edge SharedEdge(DesignFace face, DesignFace other)
        {
            foreach (Edge edge in face.Shape.Edges.Where(e => e.Geometry is Line))
            {
                foreach (Edge otherEdge in other.Shape.Edges.Where(e => e.Geometry is Line))
                {
                    // The edges match in either direction; the edge returned belongs to face.
                    if ((edge.StartPoint - otherEdge.StartPoint).Magnitude < tolerance && (edge.EndPoint - otherEdge.EndPoint).Magnitude < tolerance
                        || (edge.StartPoint - otherEdge.EndPoint).Magnitude < tolerance && (edge.EndPoint - otherEdge.StartPoint).Magnitude < tolerance)
                    {
                        return edge;
                    }
                }
            }
            return null;
        }

        // la direction, dans le plan de la face, perpendiculaire à l'arête (p, q) et tournée vers la face
        private static Vector Into(DesignFace face, Point p, Point q)
        {
            Vector axis = (q - p).Direction.UnitVector;
            // Of all edge ends and midpoints, the point farthest from the line through p and q is
            // measured across that line, so its direction lies in the face plane and points into
            // the face.
            Vector far = face.Shape.Edges.SelectMany(e => new[] { e.StartPoint, e.EndPoint, e.Geometry.Evaluate(e.Bounds.GetParameter(0.5)).Point })
                .Select(v => (v - p) - Vector.Dot(v - p, axis) * axis).OrderBy(v => v.Magnitude).Last();
            return far.Direction.UnitVector;
        }
    }
}
