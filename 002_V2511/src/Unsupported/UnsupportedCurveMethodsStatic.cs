using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Collections;
using OblaLio.Core;
using OblaLio.Modeler;
using OblaLio.SessionCore;
using OblaLio.UserInterface;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Curve operations for the API: each method unwraps the API wrappers into core geometry, calls
    /// the modeler or a helper, and wraps any result back.
    /// </summary>
    class UnsupportedCurveMethodsStatic : RemoteStatic
    {
        /// <summary>
        /// Results are appended to oParams, and entries already in it are kept. If the modeler
        /// throws, the caller gets no exception, only a script error message, and oParams gains
        /// nothing.
        /// </summary>
        internal void FindCurveParamsAtLengths(Curve iCurve, double iStartParam, ICollection<double> iLength, ICollection<Pair<bool, double>> oParams)
        {
            var unwrapped = Curve.Unwrap("curve", iCurve);

            // Pre-initialised to an empty list so the copy loop below has something to iterate
            // even when the modeler call throws before assigning the out value.
            ICollection<Pair<bool, double>> localOParams = new List<Pair<bool, double>>();
            try
            {
                DefaultModeler.Modeler.FindCurveParamsAtLengths(unwrapped, iStartParam, iLength, out localOParams);
            }
            catch
            {
                // The error is reported on the main thread through the active script environment.
                // Without a scripting context the message is dropped silently.
                ScriptHelper.ExecuteAllOnMainThread(new Task(() =>
                {
                    var session = OblaLio.UserInterface.Session.Current;
                    var scriptingContext = session.ScriptingContext as IScriptingContextImplementation;
                    if (scriptingContext == null)
                        return;
                    ((IScriptEnvironmentBase)scriptingContext.ActiveEnvironment).ErrorMessage("Exception in modeler.");
                }));
            }

            foreach (Pair<bool, double> oParam in localOParams)
            {
                oParams.Add(oParam);
            }
        }

        /// <summary>
        /// Returns the length over the parameter range [iStartParam, iEndParam]. When evaluation
        /// throws, 0.0 is returned and the exception text is shown as a script error.
        /// </summary>
        internal double FindCurveLength(Curve iCurve, double iStartParam, double iEndParam)
        {
            Curve.Unwrap("curve", iCurve);

            double result = 0.0;
            try
            {
                result = iCurve.GetLength(Interval.Create(iStartParam, iEndParam));
            }
            catch (Exception e)
            {
                ScriptHelper.ExecuteAllOnMainThread(new Task(() =>
                {
                    var scriptingContext = (IScriptingContextImplementation)OblaLio.UserInterface.Session.Current.ScriptingContext;
                    if (scriptingContext == null)
                        return;
                    ((IScriptEnvironmentBase)scriptingContext.ActiveEnvironment).ErrorMessage(e.Message);
                }));
            }
            return result;
        }

        /// <summary>
        /// Project the given curve to the given plane, using DefaultModeler.ProjectTrimmedCurveToSurface.
        /// </summary>
        /// <returns>List of projected curves</returns>
        public List<ITrimmedCurve> ProjectToPlane(ITrimmedCurve trimmedCurve, Plane plane)
        {
            // Each projected piece is wrapped separately, so an empty list means the projection
            // produced no curves.
            var result = new List<ITrimmedCurve>();

            var unwrappedTrimmedCurve = TrimmedCurve.Unwrap("curve", trimmedCurve);
            var unwrappedPlane = Plane.Unwrap("plane", plane);
            var projectedCurves = DefaultModeler.Modeler.ProjectTrimmedCurveToSurface(unwrappedTrimmedCurve, unwrappedPlane);

            foreach (var item in projectedCurves)
            {
                result.Add(TrimmedCurve.Wrap(item));
            }

            return result;
        }

        /// <summary>
        /// Extend the given curve from the given end point. Uses ExtendCurveHelper.ExtendCurvePoint
        /// </summary>
        /// <param name="curve">Curve to be extended</param>
        /// <param name="fromStart">If true, extension is done from the start point of the curve. Otherwise, it will be done from the end point.</param>
        /// <param name="distance">Distance value by which the curve will be extended. If a negative value is given, shortening is done accordingly.</param>
        public ITrimmedCurve Extend(ITrimmedCurve curve, bool fromStart, double distance)
        {
            return this.Extend(curve, fromStart, distance, false);
        }

        /// <summary>
        /// Extend the given curve from the given end point. Uses ExtendCurveHelper.ExtendCurvePoint
        /// </summary>
        /// <param name="curve">Curve to be extended</param>
        /// <param name="fromStart">If true, extension is done from the start point of the curve. Otherwise, it will be done from the end point.</param>
        /// <param name="distance">Distance value by which the curve will be extended. If a negative value is given, shortening is done accordingly.</param>
        /// <param name="linearExtension">If set to true and curve is of a planar type, extensions will be done linearly, nonlinear extension (conic etc) will not be supported.</param>
        /// <returns>Extended curve. Returns null if extension is not successful.</returns>
        public ITrimmedCurve Extend(ITrimmedCurve curve, bool fromStart, double distance, bool linearExtension)
        {
            ITrimmedCurve result = null;
            // Zero and negative distances are rejected before any geometry work.
            if (distance <= 0)
            {
                throw new InvalidOperationException("input distance must be positive");
            }

            // ExtendCurvePoint gets a negative distance for start-side extension and a positive
            // one for end-side extension.
            if (fromStart == true)
            {
                distance = -distance;
            }

            var coreTrimmedCurve = TrimmedCurve.Unwrap("curve", curve);

            // The extension starts at whichever end of the trimmed interval is being extended.
            double paramValue = 0.0;
            if (fromStart == true)
            {
                paramValue = coreTrimmedCurve.Interval.Start;
            }
            else
            {
                paramValue = coreTrimmedCurve.Interval.End;
            }

            double span = coreTrimmedCurve.Interval.Span;
            double length = coreTrimmedCurve.Length;
            double ratio = 1.0;

            /* In extension, ExtendCurvePoint() expects the length of extension interval to be approximately
             * equal to the curve parametric interval, unless the curve is of a linear type (circle,
             * ellipse, line, helix). In those cases, curve parametric corresponds to the curve angle,
             * so there is no problem.
             */
            bool isGeometricCurveLinearType = (coreTrimmedCurve.IsGeometry<OblaLio.Geometry.ICircle>() || coreTrimmedCurve.IsGeometry<OblaLio.Geometry.IEllipse>() || coreTrimmedCurve.IsGeometry<OblaLio.Geometry.ILine>() || coreTrimmedCurve.IsGeometry<OblaLio.Geometry.IHelix>());

            // for all other curve types except linear ones, there is incompatibility between distance and span, we need to do a ratio calculation
            if (isGeometricCurveLinearType == false)
            {
                ratio = span / length;
            }
            else if (linearExtension == false)
            {
                ratio = span / length;
            }

            double distanceToExtend = distance * ratio;

            bool isSplineExtended = false;
            // A null from the helper is passed on as a null result rather than an exception.
            OblaLio.Geometry.ITrimmedCurve extendedCurve = ExtendCurveHelper.ExtendCurvePoint(coreTrimmedCurve, paramValue, fromStart, distanceToExtend, linearExtension, out isSplineExtended, false);
            if (extendedCurve != null)
            {
                result = TrimmedCurve.Wrap(extendedCurve);
            }

            return result;
        }

        /// <summary>
        /// Extend the given curve from the given end point upto the given face. Uses TrimCurveUpToHelper.ExtendCurvePointUpTo
        /// </summary>
        /// <param name="curve">Curve to be extended</param>
        /// <param name="fromStart">If true, extension is done from the start point of the curve. Otherwise, it will be done from the end point.</param>
        /// <param name="face">The face upto the curve will be extended</param>
        /// <returns>Extended curve. Returns null if extension is not successful.</returns>
        public ITrimmedCurve ExtendUpTo(ITrimmedCurve curve, bool fromStart, ITrimmedSurface face)
        {
            ITrimmedCurve result = null;

            var coreTrimmedCurve = TrimmedCurve.Unwrap("curve", curve);
            // Only Face instances are handled. Any other ITrimmedSurface returns null without an
            // error.
            if (face is Face)
            {
                var coreFace = Face.Unwrap("face", (face as Face));
                var extendedCurve = OblaLio.Geometry.TrimCurveUpToHelper.ExtendCurvePointUpTo(coreTrimmedCurve, fromStart, coreFace);
                if (extendedCurve != null)
                {
                    result = TrimmedCurve.Wrap(extendedCurve);
                }
            }
            return result;
        }

        /// <summary>
        /// Extend the given curve from the given end point upto the given plane. Uses TrimCurveUpToHelper.ExtendCurvePointUpTo
        /// </summary>
        /// <param name="curve">Curve to be extended</param>
        /// <param name="fromStart">If true, extension is done from the start point of the curve. Otherwise, it will be done from the end point.</param>
        /// <param name="plane">The plane upto the curve will be extended</param>
        /// <returns>Extended curve. Returns null if extension is not successful.</returns>
        public ITrimmedCurve ExtendUpTo(ITrimmedCurve curve, bool fromStart, Plane plane)
        {
            ITrimmedCurve result = null;

            var coreTrimmedCurve = TrimmedCurve.Unwrap("curve", curve);
            var corePlane = Plane.Unwrap("plane", plane);
            var extendedCurve = OblaLio.Geometry.TrimCurveUpToHelper.ExtendCurvePointUpTo(coreTrimmedCurve, fromStart, corePlane);
            if (extendedCurve != null)
            {
                result = TrimmedCurve.Wrap(extendedCurve);
            }
            return result;
        }

        /// <summary>
        /// Translate the given curve by the given vector.
        /// </summary>
        public ITrimmedCurve Translate(ITrimmedCurve curve, Vector vector)
        {
            ITrimmedCurve result = null;

            var coreTrimmedCurve = TrimmedCurve.Unwrap("curve", curve);
            var translation = OblaLio.Geometry.Matrix.CreateTranslation(Vector.Unwrap("vector", vector));
            // The copy is re-trimmed with the original interval. This relies on a translated curve
            // keeping the same parametrisation as the source.
            var translatedCurve = coreTrimmedCurve.CurveCreateTransformedCopy(translation);

            if (translatedCurve != null)
            {
                result = TrimmedCurve.Wrap(OblaLio.Geometry.TrimmedCurve.Create(translatedCurve, coreTrimmedCurve.Interval));
            }

            return result;
        }
    }
}
