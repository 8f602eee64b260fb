using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;
using Surface = OblaLio.Api.V251.Geometry.Surface;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Describes errors and warnings that occurred when thickening.
    /// </summary>
    [Serializable]
    public class ThickenErrorInfo
    {
        /// <summary>
        /// The lists start empty rather than null. Wrap can then add to them, and ToString can read
        /// ProblemEntities.Count without a null check. Error starts as NoError.
        /// </summary>
        internal ThickenErrorInfo()
        {
            _entities = new List<Topology>();
            HintPoints = new List<OblaLio.Api.V251.Geometry.Point>();
            Error = ErrorType.NoError;
        }

        /// <summary>
        /// Exposed through ProblemEntities, which has no setter, so callers get this same list and
        /// not a copy.
        /// </summary>
        private ICollection<Topology> _entities;

        /// <summary>
        /// Simple description of the error or warning
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// No error
            /// </summary>
            NoError,
            /// <summary>
            /// Thickening failed
            /// </summary>
            ThickenFailed,
            /// <summary>
            /// Thickness is incorrect
            /// </summary>
            BadThickness,
            /// <summary>
            /// Not a sheet.
            /// </summary>
            NoSheet,
            /// <summary>
            /// Tolerance less than tolerance of selected edges.
            /// </summary>
            SmallTolerance,
            /// <summary>
            /// No thickness specified
            /// </summary>
            NoThickness,
            /// <summary>
            /// Bad offset sense
            /// </summary>
            BadSense,
            /// <summary>
            /// Unable to offset shell
            /// </summary>
            CannotOffset
        };


        /// <summary>
        /// Provides the entities that caused the error condition
        /// </summary>
        public ICollection<Topology> ProblemEntities
        {
            get { return _entities; }
        }

        /// <summary>
        /// Error or warning code discussing how the problem arises
        /// </summary>
        public ErrorType Error { get; internal set; }

        /// <summary>
        /// A brief description about the error or warning condition.
        /// </summary>
        public string Message { get; internal set; }

        /// <summary>
        /// Points suitable for viewing selection or as locations for popups
        /// </summary>
        public ICollection<Point> HintPoints { get; internal set; }

        /// <summary>
        /// scresult, its HintPoints and its ProblemEntities must be non-null, since foreach on a
        /// null collection throws.
        /// </summary>
        internal static ThickenErrorInfo Wrap(OblaLio.Modeler.ThickenErrorInfo scresult)
        {
            var result = new ThickenErrorInfo();

            // Each modeler value maps to the same-named value here. The result already holds
            // NoError from the constructor, so that stays its value unless a case below assigns
            // another.
            switch (scresult.Error)
            {
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.NoError:
                    result.Error = ErrorType.NoError;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.ThickenFailed:
                    result.Error = ErrorType.ThickenFailed;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.BadThickness:
                    result.Error = ErrorType.BadThickness;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.NoSheet:
                    result.Error = ErrorType.NoSheet;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.SmallTolerance:
                    result.Error = ErrorType.SmallTolerance;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.NoThickness:
                    result.Error = ErrorType.NoThickness;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.BadSense:
                    result.Error = ErrorType.BadSense;
                    break;
                case OblaLio.Modeler.ThickenErrorInfo.ErrorType.CannotOffset:
                    result.Error = ErrorType.CannotOffset;
                    break;
            }

            result.Message = scresult.Message;
            // Points are rebuilt from their X, Y and Z values rather than wrapped, one per modeler
            // point, in order.
            foreach (var point in scresult.HintPoints)
            {
                result.HintPoints.Add( Point.Create(point.X, point.Y, point.Z));
            }
            // Entities are appended in the modeler's order. Duplicates are kept as given.
            foreach (var e in scresult.ProblemEntities)
            {
                result._entities.Add(Topology.Wrap(e));
            }
            return result;
        }
        /// <summary>
        /// Returns a diagnostic string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // ProblemEntities is non-null here because the constructor sets it and no code
            // replaces it.
            return string.Format("ThickenErrorInfo : Error {0}, Entities {1}", Error, ProblemEntities.Count);
        }

    }
}
