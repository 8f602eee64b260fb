/*
 * Creates modeler bodies for the public API: lofts, planar sections, surface patches, spline
 * conversions, wire bodies, imports, extrusions and sweeps. It also computes hidden-line
 * renderings and body normals. Public methods check their arguments, then run the work inside a
 * RemoteObject.Result delegate with write access. There, API objects are unwrapped into modeler
 * objects, the modeler is called, most new bodies are recorded in NewBodies, and the result is
 * wrapped back. Profile extrusions, profile sweeps and curve-based planar bodies go through
 * CreateSection, which picks an imprint path or a layout-surface path by an incubator option, and
 * SweepAlongPath then consumes and disposes that section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Geometry;
using OblaLio.Collections;
namespace OblaLio.Api.V251.Modeler {
    /// <summary>
    /// Static entry points for creating and querying bodies, derived from RemoteStatic. The modeler
    /// bodies made here are collected in the inherited NewBodies collection before they are wrapped
    /// as API Body objects.
    /// </summary>
    internal class BodyStatic : RemoteStatic {
        /// <summary>
        /// Lofts a body through an ordered list of profiles, where each profile is an ordered chain
        /// of trimmed curves that becomes one loft section with a single loop. periodic closes the
        /// loft back to the first profile, and ruled asks for ruled segments between sections. When
        /// tracker is given, modeler start and end trackers are attached to the operation and
        /// copied into it after a successful run. Too few, null, empty or unchainable profiles
        /// throw ArgumentException, and an unsuccessful loft throws Error.OperationFailed.
        /// </summary>
        public Body LoftProfiles(IList<ICollection<ITrimmedCurve>> profiles, bool periodic, bool ruled, LoftTracker tracker) {
            Argument.ObjectIsNotNull("profiles", profiles);
            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        List<OblaLio.Modeler.NewLoftSection> loftSections = new List<OblaLio.Modeler.NewLoftSection>();
                        // A periodic loft needs at least three profiles and an open one at least
                        // two. For example, two profiles with periodic true give 2 < 3 and throw,
                        // while the same two profiles with periodic false pass.
                        if (profiles.Count < (periodic ? 3 : 2)) {
                            throw new ArgumentException("Insufficient number of profiles supplied.", "profiles");
                        }

                        if (profiles != null) {
                            foreach (ICollection<ITrimmedCurve> profile in profiles) {
                                if (profile == null) {
                                    throw new ArgumentException("Null profile.");
                                }
                                if (profile.Count == 0) {
                                    throw new ArgumentException("Empty profile.");
                                }
                                OblaLio.Modeler.LoftSectionLoop currentSectionLoop = null;
                                // Curves are chained in the order the profile enumerates them. The
                                // first curve starts the loop and each later one must continue it
                                // through AddContinuationCurve, so a profile whose curves are not
                                // listed end to end is rejected as invalid.
                                foreach (OblaLio.Geometry.ITrimmedCurve curve in TrimmedCurve.Unwrap("profiles", profile)) {
                                    if (currentSectionLoop == null) {
                                        currentSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, curve);
                                    }
                                    else if (!currentSectionLoop.AddContinuationCurve(curve, null)) {
                                        throw new ArgumentException("Invalid profile.", "profiles");
                                    }
                                    // A curve that is also a modeler edge carries the faces it
                                    // bounds. Those faces are recorded as non-tangent conditions
                                    // on this section's own loop, so each section only gets the
                                    // faces of its own edges.
                                    OblaLio.Modeler.IEdge edge = curve as OblaLio.Modeler.IEdge;
                                    if (edge != null) {
                                        currentSectionLoop.NonTangents.AddRange(edge.Faces);
                                    }
                                }
                                // Each profile yields a section holding exactly one loop, and
                                // sections are kept in the same order as profiles.
                                loftSections.Add(new OblaLio.Modeler.NewLoftSection(CollectionHelper.Collection(currentSectionLoop)));
                            }
                        }

                        OblaLio.Modeler.UILoftOptions options = new OblaLio.Modeler.UILoftOptions
                        {
                            Periodic = periodic,
                            RuledSegments = ruled,
                        };

                        // The operation takes the sections in list order, which is the order of
                        // the profiles.
                        OblaLio.Modeler.UILoftOp op = new OblaLio.Modeler.UILoftOp(loftSections, options);
                        // The modeler trackers must be attached before Execute so that the
                        // operation can fill them. The API tracker is only updated after a
                        // successful run.
                        if (tracker != null) {
                            op.StartTracker = new OblaLio.Modeler.LoftTracker();
                            op.EndTracker = new OblaLio.Modeler.LoftTracker();
                        }

                        OblaLio.Modeler.UILoftOp.Result result = op.Execute();
                        // Any outcome other than Success is reported as Error.OperationFailed, and
                        // no body is recorded.
                        if (result.Outcome != OblaLio.Modeler.UILoftOp.OutcomeType.Success) {
                            throw Error.OperationFailed;
                        }

                        if (tracker != null) {
                            tracker.Update(op.StartTracker, op.EndTracker);
                        }

                        // Only the first body of the result is returned and recorded. First throws
                        // if the result holds no body.
                        OblaLio.Modeler.ISolidBody body = result.Bodies.First<OblaLio.Modeler.ISolidBody>();
                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }

        /// <summary>
        /// Lofts an open, non-ruled body through profiles, with start and end magnitudes applied to
        /// the first and last sections. Both magnitudes must lie in [-2, 2]; for example, 2.5 or -3
        /// throws before any modeler work. tightTolerance asks for a tighter surface tolerance, and
        /// noCheck, which is true by default, turns off the loft's check. At least one profile is
        /// needed, because an empty list leaves loftSections empty and indexing loftSections[0]
        /// then throws ArgumentOutOfRangeException.
        /// </summary>
        public Body LoftProfilesInternal(IList<ICollection<ITrimmedCurve>> profiles, double startMagnitude, double endMagnitude, bool tightTolerance = false, bool noCheck = true)
        {
            Argument.ObjectIsNotNull("profiles", profiles);
            
            if (startMagnitude < -2 || endMagnitude < -2)
                throw new ArgumentException("Invalid magnitude");

            if (startMagnitude > 2 || endMagnitude > 2)
                throw new ArgumentException("Invalid magnitude");

            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        List<OblaLio.Modeler.NewLoftSection> loftSections = new List<OblaLio.Modeler.NewLoftSection>();
                        // Unlike the periodic overload, faces from every profile's edges are
                        // pooled into one list, and that list is later offered to every section.
                        List<OblaLio.Modeler.IFace> faces = new List<OblaLio.Modeler.IFace>();
                            

                        if (profiles != null)
                        {
                            foreach (ICollection<ITrimmedCurve> profile in profiles)
                            {
                                if (profile == null)
                                {
                                    throw new ArgumentException("Null profile.");
                                }
                                if (profile.Count == 0)
                                {
                                    throw new ArgumentException("Empty profile.");
                                }
                                OblaLio.Modeler.LoftSectionLoop currentSectionLoop = null;
                                foreach (OblaLio.Geometry.ITrimmedCurve curve in
                                    TrimmedCurve.Unwrap("profiles", profile))
                                {
                                    if (currentSectionLoop == null)
                                    {
                                        currentSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, curve);
                                    }
                                    else if (!currentSectionLoop.AddContinuationCurve(curve, null))
                                    {
                                        throw new ArgumentException("Invalid profile.", "profiles");
                                    }
                                    OblaLio.Modeler.IEdge edge = curve as OblaLio.Modeler.IEdge;
                                    if (edge != null)
                                    {
                                        faces.AddRange( edge.Faces);
                                    }
                                }
                                loftSections.Add(
                                    new OblaLio.Modeler.NewLoftSection(
                                        CollectionHelper.Collection(currentSectionLoop)));
                            }
                        }

                        // Every section gets the pooled faces, and the second argument is true
                        // only for the end sections. With four sections, i = 0 and i = 3 pass true
                        // while i = 1 and i = 2 pass false. With a single section, that section is
                        // both first and last.
                        for (int i = 0; i< loftSections.Count; i++)
                        {
                            loftSections[i].AddTangentFaces(faces, (i == 0) || (i==loftSections.Count -1));
                        }

                        // Magnitudes are set only on the first loop of the first and last
                        // sections. A negative magnitude also marks that loop's edge as clamped
                        // Forward: startMagnitude -0.5 gives Magnitude -0.5 with ClampedEdge
                        // Forward, while 0.5 leaves ClampedEdge unchanged. With a single profile,
                        // both assignments hit the same loop, so endMagnitude overwrites
                        // startMagnitude, and a Forward clamp set by a negative start stays in
                        // place.
                        loftSections[0].Loops[0].Magnitude = startMagnitude;
                        if (startMagnitude < 0)
                        {
                            loftSections[0].Loops[0].ClampedEdge = OblaLio.Modeler.ClampedEdgeType.Forward;
                        }

                        loftSections[loftSections.Count - 1].Loops[0].Magnitude = endMagnitude;
                        if (endMagnitude < 0)
                        {
                            loftSections[loftSections.Count-1].Loops[0].ClampedEdge = OblaLio.Modeler.ClampedEdgeType.Forward;
                        }

                        // Periodic and ruled lofts are not offered here; the options differ only
                        // in tolerance and checking.
                        OblaLio.Modeler.UILoftOptions options = new OblaLio.Modeler.UILoftOptions
                                                                       {
                            Periodic = false, RuledSegments = false
                        };

                        if (tightTolerance)
                            options.TightSurfaceTolerance = true;

                        // DoCheck is only ever switched off here. When noCheck is false, the
                        // options keep their own default.
                        if (noCheck)
                            options.DoCheck = false;

                        OblaLio.Modeler.UILoftOp op = new OblaLio.Modeler.UILoftOp(loftSections, options);
                        
                        OblaLio.Modeler.UILoftOp.Result result = op.Execute();
                        if (result.Outcome != OblaLio.Modeler.UILoftOp.OutcomeType.Success)
                        {
                            throw Error.OperationFailed;
                        }

                        OblaLio.Modeler.ISolidBody body = result.Bodies.First<OblaLio.Modeler.ISolidBody>();
                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }


        /// <summary>
        /// Public form of the magnitude loft. It uses the same profile chaining, pooled tangent
        /// faces, end-section magnitudes and [-2, 2] range check as LoftProfilesInternal, but
        /// leaves the loft's check at the options' default. Magnitudes outside the range throw
        /// ArgumentException, and an empty profile list fails when loftSections[0] is indexed.
        /// </summary>
        public Body LoftProfiles(IList<ICollection<ITrimmedCurve>> profiles, double startMagnitude, double endMagnitude, bool tightTolerance = false)
        {
            Argument.ObjectIsNotNull("profiles", profiles);
            if (startMagnitude < -2 || endMagnitude < -2)
                throw new ArgumentException("Invalid magnitude");

            if (startMagnitude > 2 || endMagnitude > 2)
                throw new ArgumentException("Invalid magnitude");

            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate
                    {
                        List<OblaLio.Modeler.NewLoftSection> loftSections = new List<OblaLio.Modeler.NewLoftSection>();
                        List<OblaLio.Modeler.IFace> faces = new List<OblaLio.Modeler.IFace>();


                        if (profiles != null)
                        {
                            foreach (ICollection<ITrimmedCurve> profile in profiles)
                            {
                                if (profile == null)
                                {
                                    throw new ArgumentException("Null profile.");
                                }
                                if (profile.Count == 0)
                                {
                                    throw new ArgumentException("Empty profile.");
                                }
                                OblaLio.Modeler.LoftSectionLoop currentSectionLoop = null;
                                foreach (OblaLio.Geometry.ITrimmedCurve curve in
                                    TrimmedCurve.Unwrap("profiles", profile))
                                {
                                    if (currentSectionLoop == null)
                                    {
                                        currentSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, curve);
                                    }
                                    else if (!currentSectionLoop.AddContinuationCurve(curve, null))
                                    {
                                        throw new ArgumentException("Invalid profile.", "profiles");
                                    }
                                    OblaLio.Modeler.IEdge edge = curve as OblaLio.Modeler.IEdge;
                                    if (edge != null)
                                    {
                                        faces.AddRange(edge.Faces);
                                    }
                                }
                                loftSections.Add(
                                    new OblaLio.Modeler.NewLoftSection(
                                        CollectionHelper.Collection(currentSectionLoop)));
                            }
                        }

                        // This follows the same end-section rule as above: true for index 0 and
                        // for the last index, false in between.
                        for (int i = 0; i < loftSections.Count; i++)
                        {
                            loftSections[i].AddTangentFaces(faces, (i == 0) || (i == loftSections.Count - 1));
                        }

                        // A negative magnitude clamps the loop's edge Forward here too. With one
                        // profile, the end values land on the same loop as the start ones.
                        loftSections[0].Loops[0].Magnitude = startMagnitude;
                        if (startMagnitude < 0)
                        {
                            loftSections[0].Loops[0].ClampedEdge = OblaLio.Modeler.ClampedEdgeType.Forward;
                        }

                        loftSections[loftSections.Count - 1].Loops[0].Magnitude = endMagnitude;
                        if (endMagnitude < 0)
                        {
                            loftSections[loftSections.Count - 1].Loops[0].ClampedEdge = OblaLio.Modeler.ClampedEdgeType.Forward;
                        }

                        OblaLio.Modeler.UILoftOptions options = new OblaLio.Modeler.UILoftOptions
                        {
                            Periodic = false,
                            RuledSegments = false
                        };

                        if (tightTolerance)
                            options.TightSurfaceTolerance = true;

                        OblaLio.Modeler.UILoftOp op = new OblaLio.Modeler.UILoftOp(loftSections, options);

                        OblaLio.Modeler.UILoftOp.Result result = op.Execute();
                        if (result.Outcome != OblaLio.Modeler.UILoftOp.OutcomeType.Success)
                        {
                            throw Error.OperationFailed;
                        }

                        OblaLio.Modeler.ISolidBody body = result.Bodies.First<OblaLio.Modeler.ISolidBody>();
                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }

        /// <summary>
        /// Lofts from an optional existing start loop, through optional profiles, to an optional
        /// end loop, steered by optional guide curves. Sections are built in that order, and any
        /// part that is null is simply left out. No minimum section count is checked here, so the
        /// modeler's outcome decides whether the loft works. A BadGuide outcome becomes
        /// ArgumentException on guides, and any other failure becomes Error.OperationFailed.
        /// </summary>
        public Body LoftProfiles(
            Loop startLoop,
            IList<ICollection<ITrimmedCurve>> profiles,
            Loop endLoop,
            ICollection<ITrimmedCurve> guides) {
            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        List<OblaLio.Modeler.NewLoftSection> loftSections = new List<OblaLio.Modeler.NewLoftSection>();
                        if (startLoop != null) {
                            OblaLio.Modeler.ILoop modelerStartLoop = Loop.Unwrap("startLoop", startLoop);
                            OblaLio.Modeler.LoftSectionLoop startLoftSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, modelerStartLoop);
                            // The face the loop belongs to is recorded as a non-tangent condition
                            // on this section.
                            startLoftSectionLoop.NonTangents.Add(modelerStartLoop.Face);
                            loftSections.Add(
                                new OblaLio.Modeler.NewLoftSection(
                                    CollectionHelper.Collection(startLoftSectionLoop)));
                        }

                        // profiles may be null here, in which case only the start and end loops
                        // become sections.
                        if (profiles != null) {
                            foreach (ICollection<ITrimmedCurve> profile in profiles) {
                                if (profile == null) {
                                    throw new ArgumentException("Null profile.");
                                }
                                if (profile.Count == 0) {
                                    throw new ArgumentException("Empty profile.");
                                }
                                OblaLio.Modeler.LoftSectionLoop currentSectionLoop = null;
                                foreach (OblaLio.Geometry.ITrimmedCurve curve in
                                    TrimmedCurve.Unwrap("profiles", profile)) {
                                    if (currentSectionLoop == null) {
                                        currentSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, curve);
                                    }
                                    else if (!currentSectionLoop.AddContinuationCurve(curve, null)) {
                                        throw new ArgumentException("Invalid profile.", "profiles");
                                    }
                                    OblaLio.Modeler.IEdge edge = curve as OblaLio.Modeler.IEdge;
                                    if (edge != null) {
                                        currentSectionLoop.NonTangents.AddRange(edge.Faces);
                                    }
                                }
                                loftSections.Add(
                                    new OblaLio.Modeler.NewLoftSection(
                                        CollectionHelper.Collection(currentSectionLoop)));
                            }
                        }

                        // The end loop is appended last, after all profiles, so it ends the
                        // section sequence.
                        if (endLoop != null) {
                            OblaLio.Modeler.ILoop modelerEndLoop = Loop.Unwrap("endLoop", endLoop);
                            OblaLio.Modeler.LoftSectionLoop endLoftSectionLoop = new OblaLio.Modeler.LoftSectionLoop(null, modelerEndLoop);
                            endLoftSectionLoop.NonTangents.Add(modelerEndLoop.Face);
                            loftSections.Add(
                                new OblaLio.Modeler.NewLoftSection(
                                    CollectionHelper.Collection(endLoftSectionLoop)));
                        }

                        // LocalGuide is turned on and the loft is always open. RuledSegments is
                        // left at the options' default.
                        OblaLio.Modeler.UILoftOptions options = new OblaLio.Modeler.UILoftOptions {
                            LocalGuide = true,
                            Periodic = false,
                        };

                        OblaLio.Modeler.UILoftOp op = new OblaLio.Modeler.UILoftOp(loftSections, options);
                        // Guide curves are grouped into composite curves by
                        // SmoothCompositeCurveHelper. The squared length accuracy serves as the
                        // distance tolerance and the UI angular threshold in radians as the angle
                        // tolerance. The composites, not the raw curves, are added to the
                        // operation.
                        if (guides != null) {
                            ICollection<OblaLio.Geometry.ITrimmedCurve> modelerGuides =
                                TrimmedCurve.Unwrap("guides", guides);
                            double DistResSqr = OblaLio.Geometry.Accuracy.LengthAccuracySquared;
                            double AngThreshInRad = OblaLio.Geometry.UIAccuracy.AngularThreshold;
                            IList<OblaLio.Modeler.CompositeCurve> cCurves =
                                OblaLio.Modeler.SmoothCompositeCurveHelper.Create(modelerGuides, DistResSqr, AngThreshInRad).ToList();
                            op.AddGuideCurves(cCurves, false);
                        }

                        OblaLio.Modeler.UILoftOp.Result result = op.Execute();
                        if (result.Outcome != OblaLio.Modeler.UILoftOp.OutcomeType.Success) {
                            // Only the BadGuide outcome is blamed on the caller's guides; every
                            // other failure is reported generically.
                            if (result.Outcome == OblaLio.Modeler.UILoftOp.OutcomeType.BadGuide) {
                                throw new ArgumentException("Invalid guide curves.", "guides");
                            }
                            throw Error.OperationFailed;
                        }

                        OblaLio.Modeler.ISolidBody body = result.Bodies.First< OblaLio.Modeler.ISolidBody>();
                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }
        
        /// <summary>
        /// Builds a planar sheet body bounded by a profile of trimmed curves on a plane, through
        /// CreateSection. allowNonManifold, mergeTopology and removeInnerRegions are passed on as
        /// CreateSection's non-manifold, delete-mergeable-topology and inner-region flags. When
        /// curvesToEdges is given, it receives, for each profile curve, the API edges of the
        /// finished body that came from that curve.
        /// </summary>
        public Body CreatePlanarBody(
            Plane plane,
            ICollection<ITrimmedCurve> profile,
            bool allowNonManifold,
            bool mergeTopology,
            bool removeInnerRegions,
            IDictionary<ITrimmedCurve, ICollection<Edge>> curvesToEdges) {
            Argument.ObjectIsNotNull("plane", plane);
            Argument.ObjectIsNotNull("profile", profile);
            Argument.CollectionIsNotEmpty("profile", profile);

            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        OblaLio.Geometry.IPlane modelerPlane = Plane.Unwrap("plane", plane);
                        ICollection<OblaLio.Geometry.ITrimmedCurve> modelerProfile = TrimmedCurve.Unwrap("profile", profile);
                        // A modeler-side dictionary is created only when the caller asked for the
                        // mapping, so CreateSection skips mapping work otherwise.
                        IDictionary<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>>
                            curvesToModelerEdges = curvesToEdges != null
                                                       ? new Dictionary<OblaLio.Geometry.ITrimmedCurve,
                                                             ICollection<OblaLio.Modeler.IEdge>>()
                                                       : null;
                        OblaLio.Modeler.ISolidBody body = CreateSection(modelerPlane, modelerProfile, allowNonManifold, mergeTopology, removeInnerRegions, curvesToModelerEdges);

                        if (curvesToEdges != null) {
                            foreach (
                                KeyValuePair<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> pair in
                                    curvesToModelerEdges) {
                                // Each modeler curve and its edge list are wrapped back into API
                                // objects before they are added to the caller's dictionary.
                                curvesToEdges.Add(TrimmedCurve.Wrap(pair.Key), Edge.Wrap(pair.Value));
                            }
                        }

                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }

        /// <summary>
        /// Creates a planar body with holes
        /// </summary>
        /// <param name="plane">The plane that is the parent surface of the planar body</param>
        /// <param name="iOuterLoop">The set of points for the outer loop</param>
        /// <param name="iInnerLoops">The inner loops</param>
        /// <param name="oBadLoops">The indices of the bad loops, or null if there are none</param>
        /// <returns>The body</returns>
        public Body CreatePlanarBody(Plane plane, ICollection<PointUV> iOuterLoop, ICollection<ICollection<PointUV>> iInnerLoops, out ICollection<int> oBadLoops)
        {
            // The outer and inner loops are given as uv points in the plane's own parameter space.
            // The modeler builds the body there, and the body is then moved onto the plane. plane
            // itself is only unwrapped once a body has been produced.
            Argument.ObjectIsNotNull("iOuterLoop", iOuterLoop);
            Argument.ObjectIsNotNull("iInnerLoops", iInnerLoops);
            bool ok = false;
            Body planarBody = null;
            oBadLoops = null;
            // The modeler fills badLoops inside the delegate, and the copy below reads it after
            // RemoteObject.Result returns, so it sees the indices from this call.
            ICollection<int> badLoops = new List<int>();

            planarBody = RemoteObject.Result(RemoteObject.Access.Write, RemoteObject.UseThread.Any, () =>
            {
                OblaLio.Modeler.ISolidBody outputPlanarBody = null;
                ICollection<OblaLio.Geometry.ParamUV> modelerOuterLoop = new List<OblaLio.Geometry.ParamUV>();
                foreach (PointUV p in iOuterLoop)
                {
                    modelerOuterLoop.Add(PointUV.Unwrap("pt", p));
                }
                ICollection<ICollection<OblaLio.Geometry.ParamUV>> modelerInnerLoops = new List<ICollection<OblaLio.Geometry.ParamUV>>();

                foreach (ICollection<PointUV> iInner in iInnerLoops)
                {
                    ICollection<OblaLio.Geometry.ParamUV> modelerInnerLoop = new List<OblaLio.Geometry.ParamUV>();
                    foreach (PointUV pi in iInner)
                    {
                        modelerInnerLoop.Add(PointUV.Unwrap("pt", pi));
                    }
                    modelerInnerLoops.Add(modelerInnerLoop);
                }

                OblaLio.Modeler.ITracker tracker = null;
                // Bad loops are reported through badLoops whether or not a body is returned, and
                // the copy below runs in both cases.
                ok = OblaLio.Modeler.DefaultModeler.Modeler.CreatePlanarBody(modelerOuterLoop, modelerInnerLoops, out outputPlanarBody, out badLoops, tracker);

                if (outputPlanarBody != null)
                {
                    // The body is built in the plane's local frame. The transform into the plane's
                    // frame is applied only when it is not the identity, so a plane at the world
                    // origin with world axes leaves the body as built.
                    OblaLio.Geometry.Matrix txToPlane = OblaLio.Geometry.Matrix.CreateTransformToFrame(Plane.Unwrap("plane", plane).Frame);

                    if (!txToPlane.IsIdentity)
                    {
                        outputPlanarBody.Transform(txToPlane);
                    }

                    NewBodies.Add(outputPlanarBody);
                    return Body.Wrap(outputPlanarBody);
                }
                else
                {
                    // When the modeler returns no body, null is returned and nothing is recorded,
                    // but bad loop indices are still passed out.
                    return null;
                }
            });

            // oBadLoops is created lazily. With badLoops [1, 3] the caller gets a new list [1, 3],
            // and with no bad loops it stays null.
            foreach (int index in badLoops)
            {
                if (oBadLoops == null)
                {
                    oBadLoops = new List<int>();
                }
                oBadLoops.Add(index);
            }

            return planarBody;
        }

        /// <summary>
        /// Makes a sheet body covering a rectangle of a surface's parameter space through
        /// CreatePatchSheet. An empty region means the whole surface, so the u and v bounds of its
        /// parameterization are used, and if any of those four bounds is open the call throws
        /// ArgumentException. Otherwise the region's IntervalU and IntervalV are used; for example,
        /// a region from (0, 0) to (2, 1) yields u0 0, u1 2, v0 0, v1 1.
        /// </summary>
        public Body CreateSurfaceBody(Surface surface, BoxUV region) {
            Argument.ObjectIsNotNull("surface", surface);
            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        OblaLio.Geometry.ISurface modelerSurface = Surface.Unwrap("surface", surface);
                        OblaLio.Geometry.BoxUV modelerRegion = BoxUV.Unwrap("region", region);
                        double u0;
                        double u1;
                        double v0;
                        double v1;
                        if (modelerRegion.IsEmpty) {
                            Bounds<double?> boundsU = modelerSurface.ParameterizationU.Bounds;
                            Bounds<double?> boundsV = modelerSurface.ParameterizationV.Bounds;
                            if (boundsU.Start == null || boundsU.End == null || boundsV.Start == null || boundsV.End == null) {
                                throw new ArgumentException("Surface parameterization is unbounded, so a non-empty extent must be supplied.");
                            }
                            u0 = boundsU.Start.Value;
                            u1 = boundsU.End.Value;
                            v0 = boundsV.Start.Value;
                            v1 = boundsV.End.Value;
                        }
                        else {
                            u0 = modelerRegion.IntervalU.Start;
                            u1 = modelerRegion.IntervalU.End;
                            v0 = modelerRegion.IntervalV.Start;
                            v1 = modelerRegion.IntervalV.End;
                        }

                        OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.DefaultModeler.Modeler.CreatePatchSheet(modelerSurface, u0, u1, v0, v1);
                        NewBodies.Add(body);
                        return Body.Wrap(body);
                    }
                );
        }

        /// <summary>
        /// Converts a whole body to spline geometry through the modeler's internal body interface,
        /// records the body that ConvertToSpline returns, and wraps it. The cast requires the
        /// unwrapped body to implement ISolidBodyInternal; otherwise InvalidCastException is
        /// thrown.
        /// </summary>
        public Body CreateNurbsBody(Body body) {
            Argument.ObjectIsNotNull("body", body);
            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        OblaLio.Modeler.ISolidBody modelerBody = ((OblaLio.Modeler.ISolidBodyInternal)Body.Unwrap("body", body)).ConvertToSpline();
                        NewBodies.Add(modelerBody);
                        return Body.Wrap(modelerBody);
                    }
                );
        }

        /// <summary>
        /// Converts a single face to a spline body. When the modeler's conversion yields null, the
        /// face is instead copied unchanged into a body of its own through the owning body's
        /// CopyFaces, and that fallback body is not added to NewBodies here.
        /// </summary>
        public Body CreateNurbsBody(Face face) {
            Argument.ObjectIsNotNull("face", face);
            return
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        OblaLio.Modeler.ISolidBody modelerBody = Face.Unwrap("face", face).ConvertToSpline();
                        if (modelerBody != null) {
                            NewBodies.Add(modelerBody);
                            return Body.Wrap(modelerBody);
                        }
                        else {
                            return face.Body.CopyFaces(new List<Face>{face});
                        }
                    }
                );
        }

        /// <summary>
        /// Creates a wire body from one trimmed curve through a model from CreateModel. When the
        /// modeler gives no curve body, the method returns null instead of throwing, and nothing is
        /// recorded.
        /// </summary>
        public Body CreateWireBody(ITrimmedCurve segment) {
            Argument.ObjectIsNotNull("segment", segment);
            return
                RemoteObject.Result<Body>(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                delegate {
                    OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.DefaultModeler.Modeler.CreateModel()
                        .CreateCurve(OblaLio.Api.V251.Geometry.TrimmedCurve.Unwrap("segment", segment));
                    if (body == null) {
                        return null;
                    }

                    NewBodies.Add(body);
                    return Body.Wrap(body);
                }
            );
        }

        /// <summary>
        /// Imports a foreign body into a modeler model and returns it together with tables mapping
        /// the foreign body's string identifiers to the resulting faces and edges. The tables are
        /// built inside the delegate and only copied to the out parameters after
        /// RemoteObject.Result returns. If the import yields no body, Error.OperationFailed
        /// propagates to the caller.
        /// </summary>
        public Body Import(
            ForeignBody foreignBody,
            out IDictionary<string, Face> idToFace,
            out IDictionary<string, Edge> idToEdge) {
            Argument.ObjectIsNotNull("foreignBody", foreignBody);

            Dictionary<string, Face> mapIdToFace = null;
            Dictionary<string, Edge> mapIdToEdge = null;
            Body body =
                RemoteObject.Result<Body>(
                    RemoteObject.Access.Write,
                    RemoteObject.UseThread.Any,
                    delegate {
                        var importerOptions = new OblaLio.Modeler.ForeignBodyImporterOptions {
                            FaceTable = new Dictionary<string, OblaLio.Modeler.IFace>(),
                            EdgeTable = new Dictionary<string, OblaLio.Modeler.IEdge>(),
                        };

                        // pass the options into the ImportBody function
                        // to have it build the face and edge tables
                        OblaLio.Modeler.ISolidBody modelerBody =
                            OblaLio.Modeler.DefaultModeler.Modeler.CreateModel()
                                .ImportBody(WrapperMethods.Wrap(foreignBody), null, importerOptions);

                        if (modelerBody == null) {
                            throw Error.OperationFailed;
                        }

                        // Each modeler face and edge in the importer tables is wrapped as an API
                        // object under the same key, and each dictionary is presized from its
                        // table's count.
                        mapIdToFace = new Dictionary<string, Face>(importerOptions.FaceTable.Count);
                        foreach (
                            KeyValuePair<string, OblaLio.Modeler.IFace> pair in importerOptions.FaceTable) {
                            mapIdToFace.Add(pair.Key, Face.Wrap(pair.Value));
                        }

                        mapIdToEdge = new Dictionary<string, Edge>(importerOptions.EdgeTable.Count);
                        foreach (
                            KeyValuePair<string, OblaLio.Modeler.IEdge> pair in
                                importerOptions.EdgeTable) {
                            mapIdToEdge.Add(pair.Key, Edge.Wrap(pair.Value));
                        }

                        NewBodies.Add(modelerBody);
                        return Body.Wrap(modelerBody);
                    }
                );

            idToFace = mapIdToFace;
            idToEdge = mapIdToEdge;
            return body;
        }

        /// <summary>
        /// Extrudes a planar profile straight along its plane's normal by distance. It builds a
        /// sheet section with CreateSection and sweeps it along a single line segment. A distance
        /// that the accuracy settings treat as zero length throws before any modeler work.
        /// </summary>
        public Body ExtrudeProfile(Profile profile, double distance) {
            Argument.ObjectIsNotNull("profile", profile);
            if (Accuracy.LengthIsZero(distance)) {
                throw new ArgumentException("Distance cannot be zero.", "distance");
            }
            return
                RemoteObject.Result<Body>(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                delegate {
                    // Plane and boundary are both unwrapped under the parameter name profile, so
                    // unwrap errors name the profile argument.
                    OblaLio.Geometry.IPlane plane = Plane.Unwrap("profile", profile.Plane);
                    ICollection<OblaLio.Geometry.ITrimmedCurve> boundaryCurves = TrimmedCurve.Unwrap("profile", profile.Boundary);

                    OblaLio.Modeler.ISolidBody body = null;


                    if (body == null) {
                        // make a sheet body and sweep it along a straight path
                        OblaLio.Modeler.ISolidBody section = CreateSection(plane, boundaryCurves);
                        // The path runs from the plane origin to origin + distance * DirZ. With
                        // distance 5 it is a 5-unit segment along DirZ, and with -5 it has the
                        // same length but points the opposite way, so the extrusion goes to the
                        // other side of the plane.
                        ICollection<OblaLio.Geometry.ITrimmedCurve> path =
                            OblaLio.Collections.CollectionHelper.Collection<OblaLio.Geometry.ITrimmedCurve>(
                                new OblaLio.Geometry.LineSegment(
                                    plane.Origin,
                                    plane.Origin + distance * plane.DirZ));
                        body = SweepAlongPath(section, path);
                    }

                    NewBodies.Add(body);
                    return Body.Wrap(body);
                }
            );
        }

        /// <summary>
        /// Sweeps a planar profile's section along a caller-supplied path of trimmed curves.
        /// SweepAlongPath throws ArgumentException when the modeler cannot sweep the section along
        /// that path.
        /// </summary>
        public Body SweepProfile(Profile profile, ICollection<ITrimmedCurve> path) {
            Argument.ObjectIsNotNull("profile", profile);
            Argument.ObjectIsNotNull("path", path);
            Argument.CollectionIsNotEmpty("path", path);
            return
                RemoteObject.Result<Body>(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                delegate {
                    OblaLio.Geometry.IPlane plane = Plane.Unwrap("profile", profile.Plane);
                    ICollection<OblaLio.Geometry.ITrimmedCurve> boundaryCurves = TrimmedCurve.Unwrap("profile", profile.Boundary);
                    OblaLio.Modeler.ISolidBody section = CreateSection(plane, boundaryCurves);
                    ICollection<OblaLio.Geometry.ITrimmedCurve> modelerPath = TrimmedCurve.Unwrap("path", path);
                    OblaLio.Modeler.ISolidBody body = SweepAlongPath(section, modelerPath);
                    NewBodies.Add(body);
                    return Body.Wrap(body);
                }
            );
        }

        /// <summary>
        /// Sweeps a chain of curves, rather than a sheet section, along a path by passing the chain
        /// directly to ExtrudeSketch as its profile. A null result becomes Error.OperationFailed.
        /// </summary>
        public Body SweepChain(ICollection<ITrimmedCurve> chain, ICollection<ITrimmedCurve> path) {
            Argument.ObjectIsNotNull("chain", chain);
            Argument.CollectionIsNotEmpty("chain", chain);
            Argument.ObjectIsNotNull("path", path);
            Argument.CollectionIsNotEmpty("path", path);
            return
                RemoteObject.Result<Body>(
                RemoteObject.Access.Write,
                RemoteObject.UseThread.Any,
                delegate {
                    ICollection<OblaLio.Geometry.ITrimmedCurve> modelerChain = TrimmedCurve.Unwrap("chain", chain);
                    ICollection<OblaLio.Geometry.ITrimmedCurve> modelerPath = TrimmedCurve.Unwrap("path", path);
                    OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.DefaultModeler.Modeler.CreateModel()
                        .ExtrudeSketch(modelerPath, modelerChain, null, true, true);
                    if (body == null) {
                        throw Error.OperationFailed;
                    }
                    NewBodies.Add(body);
                    return Body.Wrap(body);
                }
            );
        }

        /// <summary>
        /// Turns a planar profile into a sheet body. When the incubator option tested here is set,
        /// it uses CreateSectionExperimental; otherwise it uses CreateSectionImprint. Both receive
        /// the same flags and fill curvesToEdges when it is non-null, so ExtrudeProfile,
        /// SweepProfile and CreatePlanarBody get whichever path the option selects.
        /// </summary>
        internal static OblaLio.Modeler.ISolidBody CreateSection(OblaLio.Geometry.IPlane plane, ICollection<OblaLio.Geometry.ITrimmedCurve> profile, bool allowNonManifold = false, bool deleteMergeableTopology = true, bool removeInnerRegions = true, IDictionary<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> curvesToEdges = null) {
            if(IncubatorOptions.ValdanoCreatePlanarBodyFix)
            {
                return CreateSectionExperimental(plane, profile, allowNonManifold, deleteMergeableTopology,
                    removeInnerRegions, curvesToEdges);
            }
            else
            {
                return CreateSectionImprint(plane, profile, allowNonManifold, deleteMergeableTopology,
                    removeInnerRegions, curvesToEdges);
            }
        }


        /// <summary>
        /// Builds the section by imprinting the profile curves onto a square sheet on the plane,
        /// spanning -500 to 500 in u and v, and then deleting unwanted regions. The region
        /// bordering the sheet's original boundary edge is treated as outside the profile. A sheet
        /// that is still a single face, or that has non-manifold vertices when they are not
        /// allowed, is disposed and rejected with ArgumentException.
        /// </summary>
        private static OblaLio.Modeler.ISolidBody CreateSectionImprint(OblaLio.Geometry.IPlane plane, ICollection<OblaLio.Geometry.ITrimmedCurve> profile, bool allowNonManifold = false, bool deleteMergeableTopology = true, bool removeInnerRegions = true, IDictionary<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> curvesToEdges = null) {
            // instead of using CreateRectangularBody, we start with CreateSheet
            // because it doesn't have the limitations of an axis-aligned rectangle
            OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.DefaultModeler.Modeler.CreateModel().CreateSheet(
                plane,
                new OblaLio.Geometry.BoxUV(new OblaLio.Geometry.ParamUV(-500, -500), new OblaLio.Geometry.ParamUV(500, 500)));
            // The fresh sheet has only boundary edges, so its first edge is captured here, before
            // imprinting adds inner edges.
            OblaLio.Modeler.IEdge boundaryEdge = CollectionHelper.GetFirstMember(body.Edges);

            // copy profile before imprinting
            if (profile.Where(c => c.Curve.Geometry is OblaLio.Geometry.IPolygon).Any()) {
                List<OblaLio.Geometry.ITrimmedCurve> newProfile = new List<OblaLio.Geometry.ITrimmedCurve>();
                foreach (OblaLio.Geometry.ITrimmedCurve c in profile) {
                    if (c.Curve.Geometry is OblaLio.Geometry.IPolygon) {
                        newProfile.AddRange(c.SubCurves);
                    }
                    else {
                        newProfile.Add(c);
                    }
                }
                profile =  newProfile;
            }

            // now imprint the trimmed curves
            IMultiValueDictionary<OblaLio.Geometry.ITrimmedCurve, OblaLio.Modeler.IEdge> imprintRecords = null;

            // With the ACIS modeler, the whole profile is imprinted in one call that returns the
            // curve-to-edge records. Other modelers take the segmented path below.
            if (OblaLio.Modeler.DefaultModeler.IsAcis) {
                // use exising imprinting method
                imprintRecords = body.ImprintCurves(profile);
            }
            else {
                if (curvesToEdges != null) {
                    // For other modelers, records are only collected when the caller wants the
                    // curve-to-edge mapping; otherwise imprintRecords stays null and is passed to
                    // ImprintCurvesOnFace as null.
                    imprintRecords = new MultiValueDictionary<OblaLio.Geometry.ITrimmedCurve, OblaLio.Modeler.IEdge>();
                }
                List<List<OblaLio.Geometry.ITrimmedCurve>> curveSegments = new List<List<OblaLio.Geometry.ITrimmedCurve>>();
                // Distances are compared squared against the square of the linear resolution,
                // which avoids square roots. A gap of half the resolution gives a quarter of
                // DistTolSqr and so counts as touching.
                double DistTolSqr = Accuracy.LinearResolution * Accuracy.LinearResolution;

                // break up the profile into multiple segments of connected curves
                var endCurve = CollectionHelper.GetFirstMember(profile);
                List<OblaLio.Geometry.ITrimmedCurve> curSegment = new List<OblaLio.Geometry.ITrimmedCurve>();
                curSegment.Add(endCurve);
                foreach (var curCurve in profile)
                {
                    if (curCurve == endCurve)
                        continue;

                    bool curvesIntersect = false;

                    // check intersection using curve.startpoint - endcurve.endpoint
                    double distSqr = OblaLio.Geometry.Point3D.GetDistanceSquaredOfTwoPoints(curCurve.StartPoint, endCurve.EndPoint);
                    if(distSqr < DistTolSqr)
                    {
                        curvesIntersect = true;
                    }
                    else
                    {
                        // check intersection using curve.startpoint - endcurve.startpoint
                        double startDist = OblaLio.Geometry.Point3D.GetDistanceSquaredOfTwoPoints(curCurve.StartPoint, endCurve.StartPoint);
                        if (startDist < DistTolSqr)
                        {
                            curvesIntersect = true;
                        }
                        else
                        {
                            // check intersection using curve.endpoint - endcurve.endpoint
                            double lastDist = OblaLio.Geometry.Point3D.GetDistanceSquaredOfTwoPoints(curCurve.EndPoint, endCurve.EndPoint);
                            if (lastDist < DistTolSqr)
                            {
                                curvesIntersect = true;
                            }
                        }
                    }
                    

                    // a curve that meets the previous curve continues the current segment
                    if (curvesIntersect)
                    {
                        // add the curve to the segment list
                        
                        curSegment.Add(curCurve);
                    }
                    else
                    {
                        // add the current segment to the Curve segments list for handling imprinting hits
                        curveSegments.Add(curSegment);

                        // begin an entirely new segment
                        curSegment = new List<OblaLio.Geometry.ITrimmedCurve>();

                        // add the curve to the segment list
                        curSegment.Add(curCurve);
                    }

                    // for the next iteration, the current curve is the end curve
                    endCurve = curCurve;
                }

                // for loop is done, if curve count is greater than 0, add as last curve segment
                if (curSegment.Count > 0)
                {
                    // add the  list for handling imprinting hits
                    curveSegments.Add(curSegment);
                }

                // now handle the curves
                {
                    // for every curve segment, imprint them on the faces
                    for(int i=0;i<curveSegments.Count;++i)
                    {
                        List<OblaLio.Geometry.ITrimmedCurve> crvSeg = curveSegments[i];

                        // Each run is tried face by face with ImprintCurvesOnFace, which
                        // accumulates into imprintRecords. The flag records whether any face took
                        // the run.
                        bool imprintOnThisSegment = false;
                        foreach (var face in body.Faces)
                        {
                            // The |= operator keeps the flag true once any face accepts the run.
                            // All faces are still tried, so one run may imprint on several faces.
                            imprintOnThisSegment |= OblaLio.Modeler.DefaultModeler.Modeler.ImprintCurvesOnFace(face, crvSeg, ref imprintRecords, null);
                        }

                        // if the segment does not imprint on any face, imprint it on the whole body
                        if(!imprintOnThisSegment)
                        {
                            // imprint the curve segment curve list on the faces
                            imprintRecords = body.ImprintCurves(crvSeg);
                        }
                    }
                }
            }

            // If imprinting split nothing, the sheet is still one face and no region is bounded by
            // the profile, so the sheet is disposed and the profile is rejected.
            if (body.Faces.Count == 1) {
                body.Dispose();
                throw InvalidProfile;
            }

            // Vertices where more than two edges meet are points where profile curves cross or
            // branch. Unless allowNonManifold is set, any such vertex that touches more than one
            // face makes the profile invalid.
            IEnumerable<OblaLio.Modeler.IVertex> vertices = BodyHelper.GetVertices(body).Where(
                delegate(OblaLio.Modeler.IVertex vertex) {
                    return vertex.Edges.Count > 2;
                });
            if (!allowNonManifold) {
                if (vertices.Any(delegate(OblaLio.Modeler.IVertex v) {
                    return v.Faces.Count > 1;
                })) {
                    body.Dispose();
                    throw InvalidProfile;
                }
            }

            // The region outside the profile is taken as the one face bordering the sheet's
            // original boundary edge.
            OblaLio.Modeler.IFace planarFace = CollectionHelper.GetSingleMember(boundaryEdge.Faces);
            // With removeInnerRegions, GetFacesToDelete selects the outer region plus alternating
            // layers inside it, which leaves an even-odd fill. Otherwise only the outer region is
            // deleted and every inner face stays.
            if (removeInnerRegions) {
                // technically, this is not good enough to remove all the internal faces, but we're keeping the API the same for now
                body.DeleteFaces(GetFacesToDelete(planarFace, allowNonManifold), null, null);
            }
            else {
                // delete only the outer region
                body.DeleteFaces(ListHelper.List(planarFace), null, null);
            }

            // Mergeable topology is removed only after regions are deleted, and the mapping below
            // is filtered afterwards, so it reflects both steps.
            if (deleteMergeableTopology) {
                body.DeleteMergeableTopology(null);
            }

            // Imprint records may point at edges removed by face deletion or merging. Only
            // surviving edges are reported, and a curve whose edges are all gone gets no entry at
            // all.
            if (curvesToEdges != null) {
                foreach (KeyValuePair<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> pair in imprintRecords) {
                    List<OblaLio.Modeler.IEdge> edges = new List<OblaLio.Modeler.IEdge>();
                    foreach (OblaLio.Modeler.IEdge edge in pair.Value) {
                        if (!edge.IsDeleted) {
                            edges.Add(edge);
                        }
                    }
                    if (edges.Any()) {
                        curvesToEdges.Add(pair.Key, edges);
                    }
                }
            }
            return body;
        }

        /// <summary>
        /// Builds the section with ModelerSubdivideSketchHelper.CreateModelerLayoutSurface, sizing
        /// the layout from the combined bounding box of all profile curves. Only the helper's
        /// ignored-relationship records are copied into curvesToEdges, and they are written through
        /// the indexer, so an existing key is overwritten rather than rejected.
        /// </summary>
        private static OblaLio.Modeler.ISolidBody CreateSectionExperimental(OblaLio.Geometry.IPlane plane, IEnumerable<OblaLio.Geometry.ITrimmedCurve> profile, bool allowNonManifold = false, bool deleteMergeableTopology = true, bool removeInnerRegions = true, IDictionary<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> curvesToEdges = null) {
            OblaLio.Geometry.Box overallBox = new OblaLio.Geometry.Box();
            foreach (var curve in profile) {
                overallBox += curve.GetBoundingBox(OblaLio.Geometry.Matrix.Identity);
            }

            IMultiValueDictionary<OblaLio.Geometry.ITrimmedCurve, OblaLio.Modeler.IEdge> outputTrimmedCurveIgnoredRelationships;
            IDictionary<OblaLio.Geometry.ITrimmedCurve, OblaLio.Geometry.IntervalSet> outputTrimmedCurveAddedRelationships;
            OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.ModelerSubdivideSketchHelper.CreateModelerLayoutSurface(
                plane,
                overallBox,
                profile.ToList(),
                 null,
                  false,
                out outputTrimmedCurveIgnoredRelationships,
                out outputTrimmedCurveAddedRelationships);

            if (curvesToEdges != null)
            {
                foreach (KeyValuePair<OblaLio.Geometry.ITrimmedCurve, ICollection<OblaLio.Modeler.IEdge>> curveToEdgePair in outputTrimmedCurveIgnoredRelationships)
                {
                    curvesToEdges[curveToEdgePair.Key] = curveToEdgePair.Value;
                }
            }

            return body;
        }

        /// <summary>
        /// Returns a new ArgumentException on each read, so every throw site gets its own exception
        /// object.
        /// </summary>
        private static Exception InvalidProfile {
            get {
                return new ArgumentException("Invalid profile.");
            }
        }

        /// <summary>
        /// Walks faces breadth-first from outerFace and marks alternating layers for deletion. A
        /// face reached from a deleted face is kept, and a face reached from a kept face is
        /// deleted, so the status flips at each boundary crossed. For a square with a square hole,
        /// the outer region is deleted, the ring between the squares is kept, and the hole is
        /// deleted. A face's layer is fixed by whichever neighbour reaches it first, because
        /// candidates blocks later visits.
        /// </summary>
        private static ICollection<OblaLio.Modeler.IFace> GetFacesToDelete(OblaLio.Modeler.IFace outerFace, bool facesSharingVertexAreAdjacent) {
            Set<OblaLio.Modeler.IFace> candidates = new Set<OblaLio.Modeler.IFace> {outerFace};
            Set<OblaLio.Modeler.IFace> toDelete = new Set<OblaLio.Modeler.IFace> {outerFace};
            Queue<OblaLio.Modeler.IFace> list = new Queue<OblaLio.Modeler.IFace>();
            list.Enqueue(outerFace);
            while (list.Count > 0) {
                OblaLio.Modeler.IFace face = list.Dequeue();
                // Whether this face's newly found neighbours are deleted depends only on this
                // face's own status.
                bool isDeleted = toDelete.Contains(face);

                foreach (OblaLio.Modeler.IEdge edge in face.Edges) {
                    // Null adjacent faces are skipped, and faces already in candidates are not
                    // revisited, which also ends the walk.
                    OblaLio.Modeler.IFace adjacentFace = face.GetAdjacentFace(edge);
                    if (adjacentFace != null && !candidates.Contains(adjacentFace)) {
                        candidates.Add(adjacentFace);
                        if (!isDeleted) {
                            toDelete.Add(adjacentFace);
                        }
                        list.Enqueue(adjacentFace);
                    }
                }

                // When faces sharing a vertex count as adjacent, faces meeting at the vertices of
                // this face's inner loops are also visited, so regions that touch this face only
                // at a point still get a layer.
                if (facesSharingVertexAreAdjacent) {
                    foreach (OblaLio.Modeler.IVertex vertex in GetInnerFaceVertices(face)) {
                        if (vertex != null) {
                            foreach (OblaLio.Modeler.IFace adjacentFace in GetAdjacentFaces(face, vertex)) {
                                if (!candidates.Contains(adjacentFace)) {
                                    candidates.Add(adjacentFace);
                                    if (!isDeleted) {
                                        toDelete.Add(adjacentFace);
                                    }
                                    list.Enqueue(adjacentFace);
                                }
                            }
                        }
                    }
                }
            }

            return toDelete;
        }

        /// <summary>
        /// Yields one vertex per fin of every non-outer loop: the fin's start along its own
        /// direction, which is the edge's End when the fin is reversed. A loop with n fins yields n
        /// vertices, so shared vertices repeat, and null vertices are skipped by the caller.
        /// </summary>
        private static IEnumerable<OblaLio.Modeler.IVertex> GetInnerFaceVertices(OblaLio.Modeler.IFace face) {
            foreach (OblaLio.Modeler.IFin fin in face.Loops.Where(loop => !loop.IsOuter).SelectMany(loop => loop.Fins)) {
                yield return fin.IsReversed ? fin.Edge.End : fin.Edge.Start;
            }
        }

        /// <summary>
        /// Lists every face at the vertex except the given face.
        /// </summary>
        private static IEnumerable<OblaLio.Modeler.IFace> GetAdjacentFaces(OblaLio.Modeler.IFace face, OblaLio.Modeler.IVertex vertex) {
            return vertex.Faces.Where(adjacentFace => adjacentFace != face);
        }

        /// <summary>
        /// Sweeps a sheet section along path with ExtrudeSketch and disposes section afterwards
        /// through the using block, whether the sweep succeeds or throws, so callers must not use
        /// the section after this call. A null result becomes ArgumentException.
        /// </summary>
        internal static OblaLio.Modeler.ISolidBody SweepAlongPath(OblaLio.Modeler.ISolidBody section, ICollection<OblaLio.Geometry.ITrimmedCurve> path) {
            using (section) {
                OblaLio.Modeler.ISolidBody body = OblaLio.Modeler.DefaultModeler.Modeler.CreateModel()
                    .ExtrudeSketch(path, section, null, true, 1E-08, true);
                if (body == null) {
                    throw new ArgumentException("The path is invalid, or it is unsuitable for the profile.");
                }
                return body;
            }
        }

        /// <summary>
        /// Computes a hidden-line drawing of several transformed bodies seen along viewDir in one
        /// modeler CreateWire call. The modeler's renderings are then split back per body into edge
        /// and face renderings. Bodies are matched by position, because bodyArray and modelerBodies
        /// share indices, and the result is keyed by the caller's TransformedBody. An empty input
        /// returns the shared empty dictionary without calling the modeler.
        /// </summary>
        public IDictionary<TransformedBody, BodyRendering> GetHiddenLineImage(ICollection<TransformedBody> transformedBodies, OblaLio.Api.V251.Geometry.Direction viewDir) {
            Argument.ObjectIsNotNull("transformedBodies", transformedBodies);
            Argument.DirectionIsNotZero("viewDir", viewDir);
            int count = transformedBodies.Count;
            if (count == 0) {
                return EmptyDictionary<TransformedBody, BodyRendering>.Default;
            }
            // The input collection is copied to an array once, so that the same order pairs each
            // caller object with its modeler counterpart below.
            TransformedBody[] bodyArray = CollectionHelper.ToArray(transformedBodies);
            OblaLio.Modeler.BodyWithTransformation[] modelerBodies = CollectionHelper.ToArray<TransformedBody, OblaLio.Modeler.BodyWithTransformation>(
                bodyArray,
                transBody =>
                new OblaLio.Modeler.BodyWithTransformation(Body.Unwrap("Body", transBody.Body),
                                                              OblaLio.Api.V251.Geometry.Matrix.Unwrap("Transform",
                                                                                                         transBody.
                                                                                                             Transform)));
            OblaLio.Geometry.Matrix viewProjection = GetProjectionFromViewDir(OblaLio.Api.V251.Geometry.Direction.Unwrap("viewDir", viewDir));
            OblaLio.Modeler.RenderingModeQualityFlags qualityFlags = OblaLio.Modeler.RenderingModeQualityFlags.NONE;
            // qualityFlags goes in as NONE and is overwritten through the out argument. Results
            // are read back from each element's WireRendering after this call.
            OblaLio.Modeler.DefaultModeler.Modeler.CreateWire(OblaLio.Modeler.RenderingMode.HIDDENLINE, qualityFlags, viewProjection, true, false, false, null, modelerBodies, out qualityFlags);
            Dictionary<TransformedBody, BodyRendering> dictionary = new Dictionary<TransformedBody, BodyRendering>(count);
            for (int i = 0; i < count; i++) {
                OblaLio.Modeler.BodyWithTransformation modelerBody = modelerBodies[i];
                var edgeToEdgeRenderings = new Dictionary<OblaLio.Modeler.IEdge, List<EdgeRendering>>(
                    modelerBody.Body.Edges.Count);
                var faceToFaceRenderings = new Dictionary<OblaLio.Modeler.IFace, List<FaceRendering>>();
                // A body with no WireRendering, or with null ExtendedWireRenderings, gets no entry
                // in the returned dictionary, because the entry is only added inside the
                // renderings check.
                ICollection<OblaLio.Modeler.ExtendedWireRendering> renderings = modelerBody.WireRendering != null
                                                                                       ? modelerBody.WireRendering.
                                                                                             ExtendedWireRenderings
                                                                                       : null;
                if (renderings != null) {
                    foreach (OblaLio.Modeler.ExtendedWireRendering rendering in renderings) {
                        OblaLio.Modeler.ITopology topology = rendering.Topology;
                        // A rendering counts as visible when any bit of its Visibility value under
                        // the 0xF80 mask is set; all other bits are ignored.
                        bool visible = ((int)rendering.Visibility & 0xF80) != 0;
                        // Renderings are grouped per edge or per face. Edge renderings carry a
                        // parameter interval, face renderings carry a segment and a polyline, and
                        // renderings on any other topology are skipped.
                        OblaLio.Modeler.IEdge edge = topology as OblaLio.Modeler.IEdge;
                        if (edge != null) {
                            List<EdgeRendering> edgeRenderings;
                            if (!edgeToEdgeRenderings.TryGetValue(edge, out edgeRenderings)) {
                                edgeToEdgeRenderings[edge] = edgeRenderings = new List<EdgeRendering>();
                            }
                            edgeRenderings.Add(new EdgeRendering(visible, Interval.Wrap(rendering.Interval)));
                        }
                        else {
                            OblaLio.Modeler.IFace face = topology as OblaLio.Modeler.IFace;
                            if (face != null) {
                                List<FaceRendering> faceRenderings;
                                if (!faceToFaceRenderings.TryGetValue(face, out faceRenderings)) {
                                    faceToFaceRenderings[face] = faceRenderings = new List<FaceRendering>();
                                }
                                // The face segment is wrapped as a trimmed curve, and the polyline
                                // is converted point by point into API points.
                                faceRenderings.Add(new FaceRendering(visible, TrimmedCurve.Wrap(rendering.Segment), Array.ConvertAll<OblaLio.Geometry.Point3D, OblaLio.Api.V251.Geometry.Point>(
                                                                                                  rendering.Polyline,
                                                                                                  OblaLio.Api.V251.Geometry.Point.Wrap)));
                            }
                        }
                    }
                    // Edges and faces without renderings are absent from their maps. Only the edge
                    // map is presized, using the body's edge count.
                    dictionary[bodyArray[i]] = new BodyRendering(edgeToEdgeRenderings, faceToFaceRenderings);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Builds a view frame with z along viewDir, x as an arbitrary perpendicular and y = z × x,
        /// which makes the frame right-handed. It returns the inverse of the rotation built from x
        /// and y.
        /// </summary>
        private static OblaLio.Geometry.Matrix GetProjectionFromViewDir(
            OblaLio.Geometry.Direction viewDir) {
            OblaLio.Geometry.Direction zDir = viewDir;
            OblaLio.Geometry.Direction xDir = zDir.ArbitraryPerpendicular;
            OblaLio.Geometry.Direction yDir = OblaLio.Geometry.Direction.Cross(zDir, xDir);
            return OblaLio.Geometry.Matrix.CreateRotation(xDir, yDir).Inverse;
        }

        /// <summary>
        /// Asks the modeler for the body's normal at point. On failure, normal is left as
        /// Direction.Zero and false is returned, so the result should be tested before normal is
        /// used.
        /// </summary>
        public bool GetNormal(OblaLio.Modeler.ISolidBody body, OblaLio.Api.V251.Geometry.Point point, out Direction normal)
        {
            normal = Direction.Zero;
            var p = Point.Unwrap("point", point);
            OblaLio.Geometry.Direction d;
            var success = OblaLio.Modeler.DefaultModeler.Modeler.GetBodyNormal(body, p, out d);
            if (success)
                normal = Direction.Wrap(d);

            return success;
        }
    }
}
