using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Geometry.Unsupported;
using OblaLio.Collections;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Extensions to <see cref="Geometry.Curve"/> object 
    /// </summary>
    public class CurveMethods 
    {
        /// <summary>
        /// Created on first use and then shared by every static method in this class, which all
        /// forward to it.
        /// </summary>
        private static UnsupportedCurveMethodsStatic factory;
        private static UnsupportedCurveMethodsStatic Static
        {
            get { return factory ?? (factory = SingleCall.Create<UnsupportedCurveMethodsStatic>());}
        }
       
      
        /// <summary>
        /// Returns an parameters that put the point on the curve at the indicated lengths, a "ruler along the curve".
        /// </summary>
        /// <param name="iCurve">The curve to test</param>
        /// <param name="iLengths">A collection of lengths from  0 to length, in consecutive order</param>
        /// <param name="iStartParam">Starting point of the curve</param>
        /// <returns>Collection of parameters that will direct to the point in the curve at the indicated lengths</returns>
        /// <remarks>iSteps must be an ordered, ascending set of values. A Pair with a Boolean of false and 0 as the
        /// double value indicates that the steps are not in range</remarks>
        public static ICollection<Pair<bool, double>> FindCurveParamsAtLengths(Curve iCurve, double iStartParam,
                                                                      ICollection<double> iLengths)
        {
            // A new list is filled by the forwarded call, so callers always get a non-null
            // collection even when nothing is added. A pair of false and 0 marks a length that is
            // out of range.
            ICollection<Pair<bool, double>> params_list = new List<Pair<bool, double>>();
            Static.FindCurveParamsAtLengths(iCurve, iStartParam, iLengths, params_list);
            return params_list;
        }

        public static ICollection<ITrimmedCurve> ProjectToPlane(ITrimmedCurve trimmedCurve, Plane plane)
        {
            // The result is a collection rather than a single curve, and it is returned exactly as
            // the forwarded call built it.
            return Static.ProjectToPlane(trimmedCurve, plane);
        }

        /// <summary>
        /// Computes the length or the length of a sub curve on a curve
        /// </summary>
        /// <param name="iCurve">The curve</param>
        /// <param name="iStartParam">Start of sub curve length to calculate.  The starting parameter of the curve if a negative values given</param>
        /// <param name="iEndParam">End of sub curve length to calculate.  The end parameter of the curve if a negative values given</param>
        /// <returns>The length of the curve or sub curve</returns>
        public static double FindCurveLength(Curve iCurve, double iStartParam, double iEndParam)
        {
              // A negative start or end parameter stands for the curve's own start or end, so a
              // call with both negative measures the whole curve.
              return Static.FindCurveLength(iCurve,iStartParam,iEndParam);
        }

        /// <summary>
        /// Extends a curve a given distance outside the current end points. 
        /// </summary>
        /// <param name="curve">The curve to extend.</param>
        /// <param name="fromStart">Extend from the start (p0) if <c>true</c>, or from the end (p1) if <c>false</c>.</param>
        /// <param name="distance">The distance to extend by.</param>
        /// <returns>A curve of the same type as before, with the end specified extended.</returns>
        /// <remarks>By default NURBS extensions are linear.</remarks>
        public static ITrimmedCurve Extend(ITrimmedCurve curve, bool fromStart, double distance)
        {
            // Without a linearExtension flag, the kind of extension is left to the forwarded
            // default. Per the remarks, NURBS curves are then extended linearly.
            return Static.Extend(curve, fromStart, distance);
        }

        /// <summary>
        /// Extends a curve a given distance outside the current end points.
        /// </summary>
        /// <param name="curve">The curve to extend.</param>
        /// <param name="fromStart">Extend from the start (p0) if <c>true</c>, or from the end (p1) if <c>false</c>.</param>
        /// <param name="distance">The distance to extend by.</param>
        /// <param name="linearExtension">The extension (either linear or the original definition).</param>
        /// <returns>A curve of the same type as before, with the end specified extended.</returns>
        public static ITrimmedCurve Extend(ITrimmedCurve curve, bool fromStart, double distance, bool linearExtension)
        {
            // The flag picks between a linear extension and continuing the curve's own definition
            // past the chosen end.
            return Static.Extend(curve, fromStart, distance, linearExtension);
        }

        /// <summary>
        /// Extends a curve up to (but not past) an intersection with a surface.
        /// </summary>
        /// <param name="curve">The curve to extend.</param>
        /// <param name="fromStart">Extend from the start (p0) if <c>true</c>, or from the end (p1) if <c>false</c>.</param>
        /// <param name="surf">The surface (maybe space) to extend the curve up to.</param>
        /// <returns>A curve of the same type as before, with the end specified extended.</returns>
        public static ITrimmedCurve ExtendUpTo(ITrimmedCurve curve, bool fromStart, ITrimmedSurface surf)
        {
            // The extension stops at the intersection with the surface and never goes past it.
            return Static.ExtendUpTo(curve, fromStart, surf);
        }

        /// <summary>
        /// Extends a curve up to (but not past) an intersection with a plane.
        /// </summary>
        /// <param name="curve">The curve to extend.</param>
        /// <param name="fromStart">Extend from the start (p0) if <c>true</c>, or from the end (p1) if <c>false</c>.</param>
        /// <param name="plane">The surface (maybe space) to extend the curve up to.</param>
        /// <returns>A curve of the same type as before, with the end specified extended.</returns>
        public static ITrimmedCurve ExtendUpTo(ITrimmedCurve curve, bool fromStart, Plane plane)
        {
            // Planes have their own forwarded overload rather than being passed as a trimmed
            // surface.
            return Static.ExtendUpTo(curve, fromStart, plane);
        }

        /// <summary>
        /// Translate a curve.
        /// </summary>
        /// <param name="curve">The curve to extend.</param>
        /// <param name="vector">The translation to apply.</param>
        /// <returns>A curve of the same type as this one, translated by the specified vector.</returns>
        public static ITrimmedCurve Translate(ITrimmedCurve curve, Vector vector)
        {
            return Static.Translate(curve, vector);
        }
    }

    
}
