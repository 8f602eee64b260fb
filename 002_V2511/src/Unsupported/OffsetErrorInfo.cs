using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Point = OblaLio.Api.V251.Geometry.Point;
using Surface = OblaLio.Api.V251.Geometry.Surface;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Describes errors and warnings that occurred during an offset operation.
    /// </summary>
    [Serializable]
    public class OffsetErrorInfo
    {
        /// <summary>
        /// The lists start empty rather than null. Wrap can then add to them, and ToString can read
        /// ProblemEntities.Count without a null check. Error starts as NoError.
        /// </summary>
        internal OffsetErrorInfo()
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
            /// No error, i.e. everything went OK.
            /// </summary>
            NoError,
            /// <summary>
            /// The offset could not be made.
            /// </summary>
            CannotOffset,
            /// <summary>
            /// General error, usually due to unknown reason.
            /// </summary>
            GeneralError,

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
        public string Message { get;  internal set; }

        /// <summary>
        /// Points suitable for viewing selection or as locations for popups
        /// </summary>
        public ICollection<Point> HintPoints { get; internal set; }

        /// <summary>
        /// Builds a fresh copy of the modeler result. Each hint point is recreated from its
        /// coordinates and each entity is wrapped, in the modeler's order. scresult, its HintPoints
        /// and its ProblemEntities must be non-null, since foreach on a null collection throws.
        /// </summary>
        internal static OffsetErrorInfo Wrap(OblaLio.Modeler.OffsetErrorInfo scresult)
        {
            var result = new OffsetErrorInfo();

            switch (scresult.Error)
            {
                case OblaLio.Modeler.OffsetErrorInfo.ErrorType.NoError:
                    result.Error = ErrorType.NoError;
                    break;
                case OblaLio.Modeler.OffsetErrorInfo.ErrorType.CannotOffset:
                    result.Error = ErrorType.CannotOffset;
                    break;
                case OblaLio.Modeler.OffsetErrorInfo.ErrorType.GeneralError:
                    result.Error = ErrorType.GeneralError;
                    break;
                // A modeler error value with no counterpart here throws rather than being reported
                // as NoError.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            result.Message = scresult.Message;
            foreach (var point in scresult.HintPoints)
            {
                    result.HintPoints.Add(Point.Create(point.X, point.Y, point.Z));
            }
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
            return string.Format("OffsetErrorInfo : Error {0}, Entities {1}", Error, ProblemEntities.Count);
        }

    }
}
