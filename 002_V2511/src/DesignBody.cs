/*
 * Exposes a document body as a public API object by wrapping an INominalBody, reached through the
 * private Subject property, and running almost every member's work inside RemoteObject.Result or
 * RemoteObject.Execute with read, write or permitted-write access. Appearance members (color,
 * visibility, layer, fill, finish and rendering styles), material members and geometry edits
 * delegate to helper classes or set properties on the subject. Face and edge tessellation comes
 * either from the body's display in the graphics scene or from the modeler shape. The edge methods
 * then reorder each polyline so it runs in the edge's direction and, for closed edges, starts at
 * the edge's start point and ends where it began. Static Wrap and Unwrap overloads convert between
 * internal bodies and wrappers, and the nested Creator builds a DesignBody for each INominalBody.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Collections;
using Point = OblaLio.Api.V251.Geometry.Point;
using EdgeData = OblaLio.Api.V251.Modeler.Edge;
using Color = System.Drawing.Color;
using Point3D = OblaLio.Geometry.Point3D;
using IFace = OblaLio.Modeler.IFace;
using IFaceInfo = OblaLio.Modeler.IFaceInfo;
using IEdge = OblaLio.Modeler.IEdge;
using ISolidBody = OblaLio.Modeler.ISolidBody;
using IFaceRendering = OblaLio.Modeler.IFaceRendering;
using IBodyDisplay = OblaLio.UserInterface.IBodyDisplay;


namespace OblaLio.Api.V251
{
    /// <summary>
    /// Represents a solid body object in a document.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The actual geometric shape of the body is managed by the modeler kernel, so this object is used to
    /// manipulate objects through the higher level document model.
    /// </para>
    /// <para>
    /// To gain access to the underlying modeler shape, use the <see cref="Shape">Shape</see> 
    /// property.
    /// </para>
    /// </remarks>
    /// <seealso cref="DesignFace"/>
    /// <seealso cref="DesignEdge"/>
    public class DesignBody : DocObject, IHasColor, IDocObject, IKeepAliveObject, IHasDocument, IDeletable, IHasMaterial, IHasLayer, IDesignBody, IHasVisibility, ITransformable, IScalable, IHasTrimmedSpace, IHasTrimmedGeometry, IHasShape, IHasMassProperties, IHasSuppressState, IHasName
    {
        /// <summary>
        /// Cache for the shared DesignBodyStatic helper. It is filled on first use by the Static
        /// property and shared by every DesignBody, since the field is static. Create,
        /// CreateNonManifold and GetDesignBody reach it only through that property.
        /// </summary>
        private static DesignBodyStatic factory;

        /// <summary>
        /// Gets an object that can be used to retrieve volume extraction information about a design body.
        /// </summary>
        public VolumeExtractionAspect VolumeExtraction
        {
            get
            {
                // Read access on any thread. GetAspect is called on every read of the property,
                // and the subject is resolved inside the lambda rather than before the call.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => VolumeExtractionAspect.GetAspect(Subject));
            }
        }

        /// <summary>
        /// Gets an object that can be used to retrieve enclosure information about a design body.
        /// </summary>
        public EnclosureAspect Enclosure
        {
            get
            {
                // Same pattern as VolumeExtraction: a read-only remote call that asks
                // EnclosureAspect for the aspect of the current subject each time.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => EnclosureAspect.GetAspect(Subject));
            }
        }

        /// <summary>
        /// Gets the display color of the body at the given appearance context.
        /// </summary>
        /// <param name="context">The appearance context from which to get the color.</param>
        /// <returns>The color.</returns>
        public Color? GetColor(IAppearanceContext context)
        {
            // The context is passed through unchanged, so the color returned is the one
            // ColorHelper resolves for that appearance context, not necessarily the body's own
            // stored value.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => OblaLio.Api.V251.ColorHelper.GetColor(Subject, context));
        }

        /// <summary>
        /// Sets a display color for the body at the given appearance context.
        /// </summary>
        /// <param name="context">The appearance context at which to set the color.</param>
        /// <param name="color">The color to set.</param>
        public void SetColor(IAppearanceContext context, Color? color)
        {
            // Uses write access because it changes the body's appearance; ColorHelper receives the
            // nullable color as given.
            RemoteObject.Execute(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                () => OblaLio.Api.V251.ColorHelper.SetColor(Subject, context, color));
        }

        /// <summary>
        /// Gets an object that can be used to obtain mid-surface information about a design body.
        /// </summary>
        public MidSurfaceAspect MidSurface
        {
            get
            {
                // Another aspect getter; it reads under read access and rebuilds the
                // MidSurfaceAspect lookup from the subject on each call.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => MidSurfaceAspect.GetAspect(Subject));
            }
        }

        /// <summary>
        /// Gets or sets the specific material override for this body.
        /// </summary>
        public DocumentMaterial Material
        {
            get
            {
                // Reads only OverrideMaterial, the material set directly on this body;
                // EffectiveMaterial below reports the material actually in force for the current
                // appearance context.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DocumentMaterial.Wrap(Subject.OverrideMaterial));
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        var subject = Subject;
                        // Passing "value" as the argument name makes any error from Unwrap or
                        // CheckContext name the setter's parameter. The material is checked
                        // against the subject before assignment, so a material that fails
                        // CheckContext is never stored.
                        var material = DocumentMaterial.Unwrap("value", value);
                        MaterialHelper.CheckContext(subject, material, "value");
                        subject.OverrideMaterial = material;
                    });
            }
        }

        /// <summary>
        /// Gets the color material for the body, accessible from graphics shader programs. 
        /// </summary>
        public SurfaceMaterial SurfaceMaterial
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        IColorMaterial colorMaterial;
                        // When the body has no surface color material the property returns null
                        // instead of throwing; only a found material is converted to the external
                        // SurfaceMaterial type.
                        if (!SurfaceColor.TryGetSurfaceColorMaterial(Subject, out colorMaterial))
                            return null;
                        return GraphicsMaterialHelper.ToExternal(colorMaterial);
                    });
            }
        }

        /// <summary>
        /// Gets the effective material associated with this object for the current appearance context.
        /// </summary>
        /// <returns>The material, which may be <c>null</c> if none.</returns>
        public DocumentMaterial EffectiveMaterial
        {
            get
            {
                // Differs from Material in reading EffectiveMaterial, so it can return a material
                // even when no override is set on the body.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DocumentMaterial.Wrap(Subject.EffectiveMaterial));
            }
        }


        /// <summary>
        /// Gets the tessellation of the body.
        /// </summary>
        /// <param name="faces">
        /// An optional collection of faces to retrieve tessellation for. If not specified or null, the method retrieves the tessellation
        /// data of all faces.
        /// </param>
        /// <returns>A dictionary of tessellation data, with faces as key.</returns>
        public IDictionary<Face, FaceTessellation> GetTessellation(ICollection<Face> faces)
        {
            // Face tessellation comes first from the body's display in the graphics scene. Any
            // exception inside the try block, including the ones raised deliberately below, sends
            // the call to the modeler path, Shape.GetTessellation, with the same face filter and
            // default options.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () =>
                {
                    INominalBody subject = Subject;

                    try
                    {
                        IBodyDisplay bodyDisplay = OblaLio.UserInterface.GraphicsSceneContext.GetBodyDisplay(subject);
                        // With no display for this body the ArgumentException is caught by the
                        // catch below, which turns a missing display into the modeler fallback
                        // rather than an error for the caller.
                        if (bodyDisplay == null)
                            throw new ArgumentException();

                        // Faceting has to exist before PerFaceInfo is read, otherwise there would
                        // be no per-face data to return.
                        bodyDisplay.EnsureBodyFaceting();
        
                        Dictionary< IFace, IFaceInfo > perFaceInfo = bodyDisplay.PerFaceInfo;
                        if( perFaceInfo == null )
                            throw new ArgumentException();

                        Dictionary<Face, FaceTessellation> retObj = new Dictionary<Face, FaceTessellation>();

                        // Filter for certain faces if some were supplied
                        if (faces != null)
                        {
                            // Each requested face must belong to this body's modeler shape.
                            // Because this throw is inside the try, it is caught below, and the
                            // faces are then handed to the modeler fallback.
                            ISolidBody body = ((IBodyForm)subject.Form).Body;    // Get the modeler shape
                            foreach (Face face in faces)
                            {
                                IFace modelerFace = Face.Unwrap(nameof(faces), face);
                                if( modelerFace.Body != body )
                                    throw Modeler.Body.FacesFromWrongBody;

                                IFaceInfo faceFacetInfo;
                                // Faces that have no entry in the display's per-face data are left
                                // out, so the result can hold fewer entries than the faces passed
                                // in.
                                if (perFaceInfo.TryGetValue(modelerFace, out faceFacetInfo))
                                    retObj[face] = new FaceTessellation((FaceInfoInternal)faceFacetInfo);
                            }
                        }
                        else
                        {
                            // With no filter, every face the display has facet data for is wrapped
                            // and returned; the keys come from the display, not from the body's
                            // Faces collection.
                            foreach (KeyValuePair<IFace, IFaceInfo> keyValuePair in perFaceInfo)
                            {
                                var f = Face.Wrap(keyValuePair.Key);
                                retObj[f] = new FaceTessellation((FaceInfoInternal)keyValuePair.Value);
                            }
                        }        
            
                        return retObj;
                    }
                    catch
                    {
                        // If the original logic fails somehow, we are still able to get tessellation through this method.
                        return Shape.GetTessellation(faces, OblaLio.Api.V251.Modeler.TessellationOptions.Default);
                    }
                });
        }

        /// <summary>
        /// Returns the bounding box for the body in its tessellated shape. If the matrix <paramref name="trans"/> 
        /// is not identity, computes a bounding box transformed by that matrix.
        /// </summary>
        /// <param name="trans">A transformation  matrix, or an empty matrix to indicate that no transformation will be applied.</param>
        /// <param name="tight">If set to <pcd>true</pcd>, the resulting bounding box may be smaller than the tessellated shape.</param>
        /// <returns>Faceted box bounded body, in the coordinate frame specified by the transformation matrix.</returns>
        public Box GetTessellationBoundingBox(Matrix trans, bool tight)
        {
            // Returns a default Box when the body has no display. Otherwise faceting is made sure
            // of first, so the bounding box is taken from the display's mesh.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () =>
                {
                    OblaLio.Geometry.Box box;
                    IBodyDisplay display = OblaLio.UserInterface.GraphicsSceneContext.GetBodyDisplay(Subject);
                    if (display == null)
                        return new Box();
                    display.EnsureBodyFaceting();

                    OblaLio.Geometry.Matrix trans2 = Matrix.Unwrap("trans", trans);
                    // For the identity matrix the display's stored bounding box is used and tight
                    // is ignored. Any other matrix goes to GetMeshBox, which receives both the
                    // matrix and the tight flag.
                    if (trans2.IsIdentity)
                        box = display.BoundingBox;
                    else
                        box = display.GetMeshBox(trans2, tight);

                    return Box.Wrap(box);
                });
        }

        /// <summary>
        /// Gets the edge tessellation of the body. Each value of the data is a collection of points which comprise a polyline used
        /// to represent the edge.
        /// </summary>
        /// <param name="edges">
        /// An optional collection of edges to retrieve tessellation for. If not specified or null, the method retrieves the
        /// tessellation data of all edges.
        /// </param>
        /// <returns>A dictionary of tessellation data with edges as key.</returns>
        public IDictionary<EdgeData, ICollection<Point>> GetEdgeTessellation(ICollection<EdgeData> edges)
        {
            // Builds an ordered polyline per edge from the display's edge rendering. Unlike
            // GetTessellation, a missing display gives null rather than a fallback, and an empty
            // result is also returned as null.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () =>
                {
                    IBodyDisplay bodyDisplay = OblaLio.UserInterface.GraphicsSceneContext.GetBodyDisplay(Subject);
                    if (bodyDisplay == null)
                        return null;

                    // Edge renderings are read from the display's faceting, so faceting is made
                    // sure of before TryGetEdgeRendering is called.
                    bodyDisplay.EnsureBodyFaceting();

                    List<EdgeData> unpairedEdges = new List<EdgeData>();

                    // A null collection means all edges of the body, taken from the Edges property
                    // and mapped to their modeler Edge shapes. Duplicate edges in a supplied
                    // collection end up as a single dictionary entry, because the last write wins.
                    if (edges != null)
                        unpairedEdges.AddRange(edges);
                    else 
                        unpairedEdges.AddRange(Edges.Select(e => e.Shape));             

                    // Edge Tessellation
                    var unpairedEdgeTessellationMap = new Dictionary<EdgeData, ICollection<Point>>();

                    foreach (var edge in unpairedEdges)
                    {
                        // Edges without a curve get no entry in the result, and neither do edges
                        // the display has no rendering for.
                        IEdge modelerEdge = EdgeData.Unwrap(nameof(edge), edge);
                        if (modelerEdge.Curve == null)
                            continue;

                        Point3D[] polyLine;
                        if (bodyDisplay.TryGetEdgeRendering(modelerEdge, out polyLine))
                        {
                            // SegmentSorter turns the raw rendered points into an ordered point
                            // list. The steps below fix where that list starts and which way it
                            // runs, based on the edge's own start point and direction.
                            List<Point> pList = new SegmentSorter().Sort(polyLine);
                            // A closed edge is one whose start and end vertex are the same object.
                            // This also holds when both are null, which is why StartVertex is
                            // checked for null before its Precision is read.
                            if (edge.StartVertex == edge.EndVertex)
                            {
                                Point lastPt = pList.GetTail();
                                Point firstPt = pList.GetFirstMember();
                                // A closed polyline must end on its first point. If the last point
                                // is farther than LinearResolution from the first, a copy of the
                                // first point is appended.
                                if (Point3D.GetDistanceOfTwoPoints(new Point3D(firstPt.X, firstPt.Y, firstPt.Z), new Point3D(lastPt.X, lastPt.Y, lastPt.Z)) > Accuracy.LinearResolution)
                                    pList.Add(Point.Create(firstPt.X, firstPt.Y, firstPt.Z));

                                // The tolerance is the start vertex's Precision, or zero when
                                // there is no vertex. The first point only counts as misplaced
                                // when it is farther from the edge's start point than
                                // LinearResolution plus that tolerance.
                                double startPointDistance = (edge.StartPoint - firstPt).Magnitude;
                                double edgeTolerance = 0.0;
                                if (null != edge.StartVertex)
                                    edgeTolerance = edge.StartVertex.Precision;
                                // Rotates the closed loop so the point nearest the edge's start
                                // comes first. The closing duplicate is dropped, the nearest index
                                // is found (the first minimum wins, since the comparison is
                                // strict), the list is rebuilt from that index and wrapped around,
                                // and then it is closed again. Example: [A,B,C,D,A] with C nearest
                                // gives [A,B,C,D], index 2, [C,D,A,B], then [C,D,A,B,C].
                                if (startPointDistance > Accuracy.LinearResolution + edgeTolerance)
                                {
                                    // re-sort with the closest point to pList.StartPoint at the End
                                    pList.RemoveAt(pList.Count - 1);
                                    int index = 0;
                                    double distance = Double.MaxValue;
                                    int i = -1;
                                    foreach (var p in pList)
                                    {
                                        ++i;
                                        double curDist = (edge.StartPoint - p).Magnitude;
                                        if (curDist < distance)
                                        {
                                            distance = curDist;
                                            index = i;
                                        }
                                    }
                                    // When the nearest point is already first, the list stays open
                                    // after the RemoveAt. The closing check after the direction
                                    // step appends the first point again.
                                    if (index != 0)
                                    {
                                        var t1 = new List<Point>();
                                        i = -1;
                                        foreach (var p in pList)
                                        {
                                            ++i;
                                            if (i >= index)
                                                t1.Add(p);
                                        }
                                        i = -1;
                                        foreach (var p in pList)
                                        {
                                            ++i;
                                            if (i < index)
                                                t1.Add(p);
                                        }
                                        pList = t1;
                                        pList.Add(pList[0]);
                                    }
                                }

                                //check the polyline can correctly represent the circle seam.
                                if ( pList.Count > 2 )
                                {
                                    var midEval = edge.Geometry.ProjectPoint( pList[1] );
                                    bool startToMidIncreasing = edge.Geometry.ProjectPoint( pList[2] ).Param > midEval.Param;
                                    if( startToMidIncreasing && edge.IsReversed)
                                        pList.Reverse();
                                    else if( !startToMidIncreasing && !edge.IsReversed)
                                        pList.Reverse();
                                }
                            }
                            else
                            {
                                // Open edge: the list is reversed when its first point is nearer
                                // the edge's end point than its start point. Example: 0.1 from
                                // EndPoint and 5.0 from StartPoint, so it is reversed and the
                                // polyline begins at the start.
                                Point firstPt = pList.GetFirstMember();
                                double startPointDistance = (edge.StartPoint - firstPt).Magnitude;
                                double endPointDistance = (edge.EndPoint - firstPt).Magnitude;
                                if (endPointDistance < startPointDistance)
                                    pList.Reverse();
                            }

                            // Re-closes closed edges after rotation and reversal. This covers the
                            // case where the rotation step removed the closing point but kept
                            // index 0.
                            if (edge.StartVertex == edge.EndVertex)
                            {
                                Point firstPt = pList.GetFirstMember();
                                if ((pList.GetTail() - firstPt).Magnitude > Accuracy.LinearResolution)
                                    pList.Add(firstPt);   
                            }

                            // Keyed by the caller's Edge object (or the one taken from Edges), so
                            // callers look results up with the same instances they passed.
                            unpairedEdgeTessellationMap[edge] = pList;
                        }
                    }

                    if (!unpairedEdgeTessellationMap.Any())
                        return null;

                    return unpairedEdgeTessellationMap;
                });
        }

        /// <summary>
        /// Gets the tessellation of the body.
        /// </summary>
        /// <param name="faces">
        /// An optional collection of faces to retrieve tessellation for. If not specified or null, the method retrieves the tessellation
        /// data of all faces.
        /// </param>
        /// <returns>A dictionary of tessellation data, with faces as key.</returns>
        /// <remarks>The returned results are different from GetTessellation</remarks>
        public IDictionary<Face, FaceTessellation> GetTessellationCore(ICollection<Face> faces)
        {
            // Skips the graphics display entirely and asks the modeler shape for tessellation with
            // default options. This is the same call GetTessellation falls back to.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => Shape.GetTessellation(faces, OblaLio.Api.V251.Modeler.TessellationOptions.Default));
        }

        /// <summary>
        /// Gets the edge tessellation of the body. Each value of the data is a collection of points which comprise a polyline used
        /// to represent the edge.
        /// </summary>
        /// <param name="edges">
        /// An optional collection of edges to retrieve tessellation for. If not specified or null, the method retrieves the
        /// tessellation data of all edges.
        /// </param>
        /// <returns>A dictionary of tessellation data, with edges as key.</returns>
        /// <remarks>The returned results are different from GetEdgeTessellation </remarks>
        public IDictionary<EdgeData, ICollection<Point>> GetEdgeTessellationCore(ICollection<EdgeData> edges)
        {
            // Produces edge polylines without the graphics display. Each edge is tessellated
            // through a BodyTessellation, which facets the edge's first face with default modeler
            // options, and the points are ordered with SegmentSorter2. The start, closing and
            // direction steps that follow match those in GetEdgeTessellation.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () =>
                    {
                        INominalBody subject = Subject;

                        var unpairedEdges = new List<EdgeData>();

                        // As in GetEdgeTessellation, null selects every edge of the body.
                        if (edges != null)
                            unpairedEdges.AddRange(edges);
                        else
                            unpairedEdges.AddRange(Edges.Select(e => e.Shape));


                        // Edge Tessellation
                        var unpairedEdgeTessellationMap = new Dictionary<EdgeData, BodyTessellation>();

                        // One BodyTessellation is built for each requested edge. The same edge
                        // passed twice is stored once, under its last write.
                        foreach (EdgeData edge in unpairedEdges)
                            unpairedEdgeTessellationMap[edge] = new BodyTessellation(edge);

                        var retObj = new Dictionary<EdgeData, ICollection<Point>>();

                        if (unpairedEdges != null)
                        {
                            foreach (EdgeData edge in unpairedEdges)
                            {
                                if (EdgeData.Unwrap(nameof(edge), edge).Curve == null)
                                    continue;

                                Point3D[] polyLine;
                                // TryGetEdgeRendering fails when faceting the edge's first face
                                // produced no data, and such edges are left out of the result.
                                if (unpairedEdgeTessellationMap[edge].TryGetEdgeRendering(out polyLine))
                                {
                                    SegmentSorter2 sorter = new SegmentSorter2();
                                    List<Point> pList = sorter.Sort(polyLine);
                                    // Closed edges again get a closing point, a start rotated to
                                    // the point nearest the edge's start point, and a direction
                                    // taken from the curve parameters of points 1 and 2; open
                                    // edges are only reversed when their first point is nearer the
                                    // end point.
                                    if (edge.StartVertex == edge.EndVertex)
                                    {
                                        Point lastPt = pList.GetTail();
                                        Point firstPt = pList.GetFirstMember();
                                        if (Point3D.GetDistanceOfTwoPoints(new Point3D(firstPt.X, firstPt.Y, firstPt.Z), new Point3D(lastPt.X, lastPt.Y, lastPt.Z)) > Accuracy.LinearResolution)
                                            pList.Add(Point.Create(firstPt.X, firstPt.Y, firstPt.Z));

                                        double startPointDistance = (edge.StartPoint - firstPt).Magnitude;
                                        double edgeTolerance = 0.0;
                                        if (null != edge.StartVertex)
                                            edgeTolerance = edge.StartVertex.Precision;
                                        if (startPointDistance > Accuracy.LinearResolution + edgeTolerance)
                                        {
                                            // re-sort with the closest point to pList.StartPoint at the End
                                            pList.RemoveAt(pList.Count - 1);
                                            int index = 0;
                                            double distance = double.MaxValue;
                                            int i = -1;
                                            foreach (var p in pList)
                                            {
                                                ++i;
                                                double curDist = (edge.StartPoint - p).Magnitude;
                                                if (curDist < distance)
                                                {
                                                    distance = curDist;
                                                    index = i;
                                                }
                                            }
                                            // As in GetEdgeTessellation, when index is 0 the loop
                                            // is left open here and closed by the final check
                                            // below.
                                            if (index != 0)
                                            {
                                                var t1 = new List<Point>();
                                                i = -1;
                                                foreach (var p in pList)
                                                {
                                                    ++i;
                                                    if (i >= index)
                                                        t1.Add(p);
                                                }
                                                i = -1;
                                                foreach (var p in pList)
                                                {
                                                    ++i;
                                                    if (i < index)
                                                        t1.Add(p);
                                                }
                                                pList = t1;
                                                pList.Add(pList[0]);
                                            }
                                        }

                                        //check the polyline can correctly represent the circle seam.
                                        if (pList.Count > 2)
                                        {
                                            var midEval = edge.Geometry.ProjectPoint(pList[1]);
                                            bool startToMidIncreasing = edge.Geometry.ProjectPoint(pList[2]).Param > midEval.Param;
                                            if (startToMidIncreasing && edge.IsReversed)
                                                pList.Reverse();
                                            else if (!startToMidIncreasing && !edge.IsReversed)
                                                pList.Reverse();
                                        }
                                    }
                                    else
                                    {
                                        Point firstPt = pList.GetFirstMember();
                                        double startPointDistance = (edge.StartPoint - firstPt).Magnitude;
                                        double endPointDistance = (edge.EndPoint - firstPt).Magnitude;
                                        if (endPointDistance < startPointDistance)
                                            pList.Reverse();
                                    }

                                    if (edge.StartVertex == edge.EndVertex)
                                    {
                                        Point firstPt = pList.GetFirstMember();
                                        if ((pList.GetTail() - firstPt).Magnitude > Accuracy.LinearResolution)
                                            pList.Add(firstPt);
                                    }

                                    // Only edges with a curve and a successful rendering reach
                                    // this point; if none do, null is returned instead of an empty
                                    // dictionary.
                                    retObj[edge] = pList;
                                }
                            }
                        }

                        if (!retObj.Any())
                            return null;

                        return retObj;
                    });
        }

        IHasLayer IHasVisibility.Master
        {
            // The body is its own master for visibility, so layer-based visibility is looked up on
            // this object.
            get { return this; }
        }

        /// <summary>
        /// Gets the visibility of the body at the given appearance context.
        /// </summary>
        public bool? GetVisibility(IAppearanceContext context)
        {
            // Returns the nullable visibility value VisibilityHelper reports for this context.
            // IsVisible below answers with a plain bool for the same context.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => VisibilityHelper.GetVisible(Subject, context));
        }

        /// <summary>
        /// Sets the visibility of the body at the given appearance context.
        /// </summary>
        public void SetVisibility(IAppearanceContext context, bool? visible)
        {
            // Write access; the nullable value is handed to VisibilityHelper unchanged.
            RemoteObject.Execute(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                () => VisibilityHelper.SetVisible(Subject, context, visible));
        }

        /// <summary>
        /// Gets whether the body is visible at the given appearance context.
        /// </summary>
        public bool IsVisible(IAppearanceContext context)
        {
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => VisibilityHelper.IsVisible(Subject, context));
        }

        /// <summary>
        /// Gets or sets the layer of the body.
        /// </summary>
        public Layer Layer
        {
            get
            {
                // LayerHelper does both the get and the set, with the setter running under write
                // access.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => LayerHelper.GetLayer(Subject));
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () => LayerHelper.SetLayer(Subject, value));
            }
        }

        /// <summary>
        /// Gets the default visibility, which is always <c>null</c>.
        /// </summary>
        public bool? DefaultVisibility
        {
            get { return null; }
        }

        /// <summary>
        /// Identifies standard holes in the body and creates hole objects for them.
        /// </summary>
        public ICollection<Hole> IdentifyHoles(IdentifyHoleOptions options)
        {
            // Runs under write access because it creates hole objects. Holes are first identified
            // with the option values; creating them needs the body's root Part, that part's first
            // window, and a design context built from the window. If there is no part or window,
            // an empty collection is returned even though identification has already run.
            return RemoteObject.Result<ICollection<Hole>>(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                () =>
                {
                    try
                    {
                        var identifiedHoles = OblaLio.UserInterface.StandardHoleIdentifyHelper.IdentifyHoles(
                            new INominalBody[] { Subject },
                            options.MatchStandardSize,
                            options.Series,
                            options.Tolerance,
                            options.Through,
                            options.Blind,
                            options.Counterbore,
                            options.Countersink);

                        Part part = (Part)Root;
                        if (part == null)
                            return EmptyCollection<Hole>.Default;

                        Window window = Window.GetWindows(part).FirstOrDefault();
                        if (window == null)
                            return EmptyCollection<Hole>.Default;

                        OblaLio.UserInterface.IInteractionWindow interactionWindow = Window.Unwrap("window", window);
                        OblaLio.UserInterface.IDesignContext defaultContext = null;
                        // defaultContext starts as null and is passed by reference along with the
                        // window's root context and the subject. The helper chooses the design
                        // context that the created holes are placed in.
                        OblaLio.UserInterface.IDesignContext designContext = OblaLio.UserInterface.DesignContextHelper.GetDesignContext(
                            ((OblaLio.UserInterface.IHasRootContext)interactionWindow).RootContext,
                            (IEnumerable<IEvaluation>)null,
                            Subject,
                            ref defaultContext);

                        // Commit is reached only when CreateHoles returns normally; an exception
                        // leaves the using block without committing. The created holes are wrapped
                        // as the result.
                        using (var transaction = new Transaction())
                        {
                            ICollection<INominalHole> holes = OblaLio.Commands.IdentifyStandardHolesCommand.CreateHoles(identifiedHoles, interactionWindow, designContext);
                            transaction.Commit();
                            return Hole.Wrap(holes);
                        }
                    }
                    catch (CommandException)
                    {
                        // Only CommandException is turned into Error.OperationFailed; any other
                        // exception from the identification or creation steps reaches the caller
                        // unchanged.
                        throw Error.OperationFailed;
                    }
                });
        }

        /// <summary>
        /// Internal, so wrappers are made by the Creator below or by Wrap rather than directly by
        /// API users.
        /// </summary>
        internal DesignBody(INominalBody subject)
            : base(subject)
        {
        }

        private INominalBody Subject
        {
            // Unwraps this wrapper each time it is read, and every remote lambda in the class
            // reaches the internal body through it.
            get { return Unwrap("this", this); }
        }

        internal static DesignBody Wrap(INominalBody subject)
        {
            // The cast holds as long as DocObject.Wrap returns a DesignBody for an INominalBody,
            // which is what Creator.CreateWrapper builds.
            return (DesignBody)DocObject.Wrap(subject);
        }

        internal static ICollection<DesignBody> Wrap(ICollection<INominalBody> subjects)
        {
            // Each internal body goes through the single-item Wrap, and the results are collected
            // into an array by CollectionHelper.ToArray.
            return CollectionHelper.ToArray(subjects, new Converter<INominalBody, DesignBody>(Wrap));
        }

        internal static IList<DesignBody> Wrap(IList<INominalBody> subjects)
        {
            return CollectionHelper.ToArray(subjects, new Converter<INominalBody, DesignBody>(Wrap));
        }

        internal static INominalBody Unwrap(string argName, DesignBody wrapper)
        {
            return (INominalBody)DocObject.Unwrap(argName, wrapper);
        }

        internal static ICollection<INominalBody> Unwrap(string argName, ICollection<DesignBody> wrappers)
        {
            // The argument name is passed through for every element, so an error from any element
            // names the collection argument.
            return CollectionHelper.ToArray(wrappers, new Converter<DesignBody, INominalBody>(wrapper => Unwrap(argName, wrapper)));
        }

        internal static IList<INominalBody> Unwrap(string argName, IList<DesignBody> wrappers)
        {
            return CollectionHelper.ToArray(wrappers, new Converter<DesignBody, INominalBody>(wrapper => Unwrap(argName, wrapper)));
        }

        /// <summary>
        /// Gets a moniker for the body.
        /// </summary>
        public Moniker<DesignBody> Moniker
        {
            // Reads Subject directly, without a RemoteObject call, unlike most members of this
            // class.
            get { return OblaLio.Api.V251.Moniker<DesignBody>.GetMoniker(Subject); }
        }

        Moniker<IDesignBody> IDesignBody.Moniker
        {
            get { return OblaLio.Api.V251.Moniker<IDesignBody>.GetMoniker(Subject); }
        }

        DesignBody IDesignBody.Master
        {
            // A design body is its own master, and its Original is null, so a DesignBody is never
            // treated as an occurrence of another body.
            get { return this; }
        }

        IDesignBody IDesignBody.Original
        {
            get { return null; }
        }

        /// <summary>
        /// Gets an occurrence of the body along the given instance path.
        /// </summary>
        public IDesignBody GetOccurrence(IList<Instance> instancePath)
        {
            // The three GetOccurrence overloads call the base lookup and only cast its result to
            // IDesignBody.
            return (IDesignBody)base.GetOccurrence(instancePath);
        }

        /// <summary>
        /// Gets an occurrence of the body under the given instance.
        /// </summary>
        public IDesignBody GetOccurrence(Instance instance)
        {
            return (IDesignBody)base.GetOccurrence(instance);
        }

        /// <summary>
        /// Gets an occurrence of the body in the context of a companion occurrence.
        /// </summary>
        public IDesignBody GetOccurrence(IDocObject companionOcc)
        {
            return (IDesignBody)base.GetOccurrence(companionOcc);
        }

        private static DesignBodyStatic Static
        {
            // The helper is created with SingleCall.Create on first use and then reused from the
            // static field on later calls.
            get { return factory ?? (factory = SingleCall.Create<DesignBodyStatic>()); }
        }

        protected override IDocObject[] GetChildren(Type childType)
        {
            // Face types are tested before edge types, so a child type that matches both returns
            // faces. Any other type goes to the base class.
            if (TypeHelper.IsType<IDesignFace>(childType))
                return DocObjectHelper.Filter<DesignFace>(Faces, childType);

            if (TypeHelper.IsType<IDesignEdge>(childType))
                return DocObjectHelper.Filter<DesignEdge>(Edges, childType);

            return base.GetChildren(childType);
        }

        /// <summary>
        /// Creates a design body in the given part from a modeler body.
        /// </summary>
        public static DesignBody Create(Part parent, string name, Modeler.Body modelerBody)
        {
            // Create passes false and CreateNonManifold passes true as the last argument; both go
            // through the shared static helper.
            return Static.Create(parent, name, modelerBody, false);
        }

        internal static DesignBody CreateNonManifold(Part parent, string name, Modeler.Body modelerBody)
        {
            return Static.Create(parent, name, modelerBody, true);
        }

        /// <summary>
        /// Gets or sets whether the body is locked against modification.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                // The getter asks NominalHelper. The setter writes Locked for true and None for
                // false, so setting false clears any lock type the body had.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => NominalHelper.IsLocked(Subject));
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () => Subject.ModificationLock = value ? ModificationLockType.Locked : ModificationLockType.None);
            }
        }

        /// <summary>
        /// Saves the body to a modeler file.
        /// </summary>
        public void Save(BodySaveFormat format, string path)
        {
            // The path is checked on the calling thread before any remote work. Inside,
            // SetFaceAndEdgeIdAttributes is called on the raw form template before its body is
            // written; Binary format selects binary output, and a false result from SaveBody
            // becomes Error.OperationFailed.
            Argument.PathIsValid("path", path);
            RemoteObject.Execute(
                RemoteObject.Access.PermittedWrite,
                RemoteObject.UseThread.Any,
                () =>
                {
                    using (new Transaction())
                    {
                        var template = (RawFormTemplate)Subject.Definition.RawFormTemplate;
                        template.SetFaceAndEdgeIdAttributes();
                        var options = new OblaLio.Modeler.ModelerFileSaveOptions(format == BodySaveFormat.Binary);
                        if (!OblaLio.Modeler.DefaultModeler.Modeler.CreateModel().SaveBody(path, CollectionHelper.Create<ISolidBody>(template.Body), options))
                            throw Error.OperationFailed;
                    }
                });
        }

        /// <summary>
        /// Saves the body to a modeler file of the given version.
        /// </summary>
        public void Save(BodySaveFormat format, string path, int majorVersion, int minorVersion, int pointVersion)
        {
            Argument.PathIsValid("path", path);
            RemoteObject.Execute(
                RemoteObject.Access.PermittedWrite,
                RemoteObject.UseThread.Any,
                () =>
                {
                    using (new Transaction())
                    {
                        var template = (RawFormTemplate)Subject.Definition.RawFormTemplate;
                        template.SetFaceAndEdgeIdAttributes();
                        // Same steps as the other Save overload, except that the major, minor and
                        // point version numbers are passed into the save options.
                        var options = new OblaLio.Modeler.ModelerFileSaveOptions(format == BodySaveFormat.Binary, majorVersion, minorVersion, pointVersion);
                        if (!OblaLio.Modeler.DefaultModeler.Modeler.CreateModel().SaveBody(path, CollectionHelper.Create<ISolidBody>(template.Body), options))
                            throw Error.OperationFailed;
                    }
                });
        }

        /// <summary>
        /// Gets the parent part.
        /// </summary>
        public new Part Parent
        {
            // Hides the base Parent and casts it to Part, which the IDesignBody.Parent property
            // below relies on.
            get { return (Part)base.Parent; }
        }

        IPart IDesignBody.Parent
        {
            get { return Parent; }
        }

        /// <summary>
        /// Gets the design faces of the body.
        /// </summary>
        public ICollection<DesignFace> Faces
        {
            get
            {
                // The public property wraps faces with DesignFace.Wrap, while the IDesignBody
                // version wraps the same faces with DesignFaceGeneral.Wrap.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DesignFace.Wrap(Subject.Faces));
            }
        }

        ICollection<IDesignFace> IDesignBody.Faces
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DesignFaceGeneral.Wrap(Subject.Faces));
            }
        }

        /// <summary>
        /// Gets the design edges of the body.
        /// </summary>
        public ICollection<DesignEdge> Edges
        {
            get
            {
                // Edges follow the same split: DesignEdge.Wrap here, and DesignEdgeGeneral.Wrap
                // for the IDesignBody interface.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DesignEdge.Wrap(Subject.Edges));
            }
        }

        ICollection<IDesignEdge> IDesignBody.Edges
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => DesignEdgeGeneral.Wrap(Subject.Edges));
            }
        }

        /// <summary>
        /// Gets the design face that corresponds to the given modeler face.
        /// </summary>
        public DesignFace GetDesignFace(Face modelerFace)
        {
            // A null face returns null before any remote call. Otherwise the body's form maps the
            // modeler face to its design face.
            if (modelerFace == null)
                return null;

            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => DesignFace.Wrap(Subject.Form.GetDesignFace(Face.Unwrap("modelerFace", modelerFace))));
        }

        /// <summary>
        /// Gets the design edge that corresponds to the given modeler edge.
        /// </summary>
        public DesignEdge GetDesignEdge(EdgeData modelerEdge)
        {
            if (modelerEdge == null)
                return null;

            // Same as GetDesignFace, for edges: null in gives null out, and the form does the
            // lookup.
            return RemoteObject.Result(
                RemoteObject.Access.Read,
                RemoteObject.UseThread.Any,
                () => DesignEdge.Wrap(Subject.Form.GetDesignEdge(EdgeData.Unwrap("modelerEdge", modelerEdge))));
        }

        /// <summary>
        /// Gets the design body that owns the given modeler body.
        /// </summary>
        public static DesignBody GetDesignBody(Modeler.Body modelerBody)
        {
            // A null modeler body returns null without touching the static helper.
            if (modelerBody == null)
                return null;

            return Static.GetDesignBody(modelerBody);
        }

        /// <summary>
        /// Gets or sets the display style of the body.
        /// </summary>
        public BodyStyle Style
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        // Metal, Transparent and Default map to matching body styles; every other
                        // fill style reads as Opaque. No visual override is passed, so the body's
                        // own fill style is used.
                        switch (OblaLio.UserInterface.AppearanceHelper.GetFillStyle((OblaLio.IHasLayer)Subject, (IHasVisualOverride)null))
                        {
                            case FillStyle.Metal:
                                return BodyStyle.Metal;
                            case FillStyle.Transparent:
                                return BodyStyle.Transparent;
                            case FillStyle.Default:
                                return BodyStyle.Default;
                            default:
                                return BodyStyle.Opaque;
                        }
                    });
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        FillStyle fillStyle;
                        // The reverse mapping: any value other than Transparent, Metal or Default
                        // writes FillStyle.Opaque.
                        switch (value)
                        {
                            case BodyStyle.Transparent:
                                fillStyle = FillStyle.Transparent;
                                break;
                            case BodyStyle.Metal:
                                fillStyle = FillStyle.Metal;
                                break;
                            case BodyStyle.Default:
                                fillStyle = FillStyle.Default;
                                break;
                            default:
                                fillStyle = FillStyle.Opaque;
                                break;
                        }
                        OblaLio.UserInterface.AppearanceHelper.SetFillStyle((OblaLio.IHasLayer)Subject, fillStyle, (IHasVisualOverride)null);
                    });
            }
        }

        /// <summary>
        /// Gets or sets the finish style of the body.
        /// </summary>
        public BodyFinishStyle FinishStyle
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        // Any finish style not listed reads as BodyFinishStyle.Empty.
                        switch (Subject.FinishStyle)
                        {
                            case OblaLio.FinishStyle.Matte:
                                return BodyFinishStyle.Matte;
                            case OblaLio.FinishStyle.LowGloss:
                                return BodyFinishStyle.LowGloss;
                            case OblaLio.FinishStyle.MediumGloss:
                                return BodyFinishStyle.MediumGloss;
                            case OblaLio.FinishStyle.HighGloss:
                                return BodyFinishStyle.HighGloss;
                            default:
                                return BodyFinishStyle.Empty;
                        }
                    });
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        OblaLio.FinishStyle finishStyle;
                        // Unlisted values are written as FinishStyle.Empty, so setting Empty
                        // clears the finish.
                        switch (value)
                        {
                            case BodyFinishStyle.Matte:
                                finishStyle = OblaLio.FinishStyle.Matte;
                                break;
                            case BodyFinishStyle.LowGloss:
                                finishStyle = OblaLio.FinishStyle.LowGloss;
                                break;
                            case BodyFinishStyle.MediumGloss:
                                finishStyle = OblaLio.FinishStyle.MediumGloss;
                                break;
                            case BodyFinishStyle.HighGloss:
                                finishStyle = OblaLio.FinishStyle.HighGloss;
                                break;
                            default:
                                finishStyle = OblaLio.FinishStyle.Empty;
                                break;
                        }
                        Subject.FinishStyle = finishStyle;
                    });
            }
        }

        /// <summary>
        /// Gets or sets the rendering style of the body.
        /// </summary>
        public BodyRenderingStyle RenderingStyle
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        // Unmatched rendering styles read as BodyRenderingStyle.Empty, and on set
                        // an unmatched value writes RenderingStyle.Empty.
                        switch (Subject.RenderingStyle)
                        {
                            case OblaLio.RenderingStyle.Plastic:
                                return BodyRenderingStyle.Plastic;
                            case OblaLio.RenderingStyle.Metallic:
                                return BodyRenderingStyle.Metallic;
                            case OblaLio.RenderingStyle.Sketch:
                                return BodyRenderingStyle.Sketch;
                            case OblaLio.RenderingStyle.Hatch:
                                return BodyRenderingStyle.Hatch;
                            default:
                                return BodyRenderingStyle.Empty;
                        }
                    });
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        OblaLio.RenderingStyle renderingStyle;
                        switch (value)
                        {
                            case BodyRenderingStyle.Plastic:
                                renderingStyle = OblaLio.RenderingStyle.Plastic;
                                break;
                            case BodyRenderingStyle.Metallic:
                                renderingStyle = OblaLio.RenderingStyle.Metallic;
                                break;
                            case BodyRenderingStyle.Sketch:
                                renderingStyle = OblaLio.RenderingStyle.Sketch;
                                break;
                            case BodyRenderingStyle.Hatch:
                                renderingStyle = OblaLio.RenderingStyle.Hatch;
                                break;
                            default:
                                renderingStyle = OblaLio.RenderingStyle.Empty;
                                break;
                        }
                        Subject.RenderingStyle = renderingStyle;
                    });
            }
        }

        /// <summary>
        /// Transforms the body.
        /// </summary>
        public void Transform(Matrix trans)
        {
            // The matrix is unwrapped inside the write lambda and applied through the subject's
            // internal transformable interface.
            RemoteObject.Execute(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                () => ((OblaLio.Geometry.ITransformable)Subject).Transform(Matrix.Unwrap("trans", trans)));
        }

        /// <summary>
        /// Scales the body non-uniformly about the given frame.
        /// </summary>
        public void Scale(Frame frame, double scaleX, double scaleY, double scaleZ)
        {
            // All three factors are checked before the remote call, so a zero or negative factor
            // fails before the body is touched. The factors form one vector, for example (2, 1,
            // 1), used with the unwrapped frame.
            Argument.LengthIsPositive("scaleX", scaleX);
            Argument.LengthIsPositive("scaleY", scaleY);
            Argument.LengthIsPositive("scaleZ", scaleZ);
            RemoteObject.Execute(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                () => ((OblaLio.Geometry.IScalable)Subject).Scale(
                    new OblaLio.Geometry.NonUniformScale(Frame.Unwrap("frame", frame), new OblaLio.Geometry.Vector(scaleX, scaleY, scaleZ))));
        }

        /// <summary>
        /// Gets or sets the name of the body.
        /// </summary>
        public string Name
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => NameHelper.GetName(Subject));
            }
            set
            {
                // NameHelper handles both reading and writing the name; the setter runs under
                // write access.
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () => NameHelper.SetName(Subject, value));
            }
        }

        /// <summary>
        /// Gets the modeler shape of the body.
        /// </summary>
        public Modeler.Body Shape
        {
            get
            {
                // The form is cast to IBodyForm to reach its modeler body. The same wrapped shape
                // is returned by the three explicit interface Shape properties below.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => Modeler.Body.Wrap(((IBodyForm)Subject.Form).Body));
            }
        }

        ITrimmedSpace IHasTrimmedSpace.Shape
        {
            get { return Shape; }
        }

        ITrimmedGeometry IHasTrimmedGeometry.Shape
        {
            get { return Shape; }
        }

        IShape IHasShape.Shape
        {
            get { return Shape; }
        }

        /// <summary>
        /// Gets the mass properties of the body, or <c>null</c> if they cannot be computed.
        /// </summary>
        public MassProperties MassProperties
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () =>
                    {
                        // TryCreate returning no value gives a null MassProperties. Otherwise only
                        // the VolumeOrAreaProperties part is wrapped and returned.
                        OblaLio.MassProperties? massProperties = NominalMassProperties.TryCreate(Subject, true, null);
                        if (!massProperties.HasValue)
                            return null;
                        return OblaLio.Api.V251.MassProperties.Wrap(massProperties.Value.VolumeOrAreaProperties);
                    });
            }
        }

        /// <summary>
        /// Returns true if the given object can be turned off, false if it can't.
        /// </summary>
        public bool CanSuppress
        {
            get
            {
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => SuppressHelper.CanSuppress(Subject));
            }
        }

        /// <summary>
        /// Gets or sets whether an occurrence is suppressed.
        /// </summary>
        public bool IsSuppressed
        {
            get
            {
                // SuppressHelper does the reading and writing of the suppressed state; CanSuppress
                // above asks the same helper.
                return RemoteObject.Result(
                    RemoteObject.Access.Read,
                    RemoteObject.UseThread.Any,
                    () => SuppressHelper.GetIsSuppressed(Subject));
            }
            set
            {
                RemoteObject.Execute(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    () => SuppressHelper.SetIsSuppressed(Subject, value));
            }
        }


        /// <summary>
        /// Per-edge tessellation used by GetEdgeTessellationCore. The constructor facets only the
        /// first face of the edge through the modeler with default options and keeps that face's
        /// rendering; TryGetEdgeRendering then reads the edge's segments out of it.
        /// </summary>
        private class BodyTessellation
        {
            private readonly EdgeData _edge;
            private IFaceRendering _tessellation;

            public BodyTessellation(EdgeData edge)
            {
                _edge = edge;

                IList<IFace> faces = ListHelper.List(Face.Unwrap("face", edge.Faces.FirstOrDefault()));
                IDictionary<IFace, IFaceRendering> data = ((OblaLio.Modeler.IBodyWithFacesInternal)Modeler.Body.Unwrap("Body", edge.Body))
                    .GetFacetRendering(faces, TessellationOptionsHelper.ToInternal(TessellationOptions.Default)).FaceRendering;
                // No rendering data leaves _tessellation null, which makes TryGetEdgeRendering
                // return false and the edge get no entry in the result.
                if (data.IsEmpty())
                    _tessellation = null;
                else
                    _tessellation = data[faces.First()];
            }

            public bool TryGetEdgeRendering(out Point3D[] polyLine)
            {
                if (_tessellation == null)
                {
                    polyLine = null;
                    return false;
                }

                // The edge's segments are looked up in the face rendering, keyed by the unwrapped
                // modeler edge.
                var rendering = _tessellation.EdgeRendering[EdgeData.Unwrap("edge", _edge)];

                // Each segment adds its start and end positions in order, so the array holds two
                // points per segment and shared vertices appear twice. Example: 3 segments give 6
                // points, and ordering them is left to SegmentSorter2.
                polyLine = new Point3D[rendering.Segments.Count * 2];

                int index = 0;
                foreach (var segment in rendering.Segments)
                {
                    polyLine[index++] = _tessellation.Vertices[segment.Start].Position;
                    polyLine[index++] = _tessellation.Vertices[segment.End].Position;
                }

                return true;
            }
        }

        /// <summary>
        /// Marked as an extension for INominalBody; CreateWrapper casts each subject to
        /// INominalBody and wraps it in a new DesignBody, which is the type DesignBody.Wrap casts
        /// to.
        /// </summary>
        [Extension(typeof(INominalBody))]
        internal class Creator : WrapperCreator<IEvaluation, IDocObject>
        {
            public override IDocObject CreateWrapper(IEvaluation subject)
            {
                return new DesignBody((INominalBody)subject);
            }
        }
    }
}
