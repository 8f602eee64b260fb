using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Geometry;
using Path = OblaLio.Api.V251.Geometry.Path;
using Point = OblaLio.Api.V251.Geometry.Point;
using Plane = OblaLio.Api.V251.Geometry.Plane;


namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This is the full output from the SweepBody operation.  In addition to the resulting body, a graded error condition is provided and 
    /// other status information is included.
    /// </summary>
    [Serializable]
    public class SweepOutcome
    {

        /// <summary>
        /// An informational block of text where some relevant diagnostic information can be found..
        /// </summary>
        public override string ToString()
        {
            return string.Format("SweepOutcome Result={0}, Error={1}, Warning={2}", ResultBody, ErrorCode, HasWarnings);
        }

        public static SweepOutcome Wrap(OblaLio.Modeler.SweepOutcome outcome)
        {
            var result = new SweepOutcome();
            // The modeler's error code wins when FailInfo is a SweepFailureInfo. Otherwise the
            // code depends on the body alone: a non-null SweptBody counts as NoFailure and a null
            // one as Failure. A FailInfo of any other type therefore never sets the code.
            switch ((outcome.FailInfo as OblaLio.Modeler.SweepFailureInfo)?.ErrorCode ?? (outcome.SweptBody != null ? OblaLio.Modeler.SweepError.NoFailure : OblaLio.Modeler.SweepError.Failure))
            {
                case OblaLio.Modeler.SweepError.NoFailure:
                    result.ErrorCode = ErrorType.NoFailure;
                    break;
                case OblaLio.Modeler.SweepError.Failure:
                    result.ErrorCode = ErrorType.Failure;
                    break;
                case OblaLio.Modeler.SweepError.SelfIntersect:
                    result.ErrorCode = ErrorType.SelfIntersect;
                    break;
                case OblaLio.Modeler.SweepError.ProfileNotPlanar:
                    result.ErrorCode = ErrorType.ProfileNotPlanar;
                    break;
                default:
                    // Throws for a modeler error value with no counterpart here. Wrap never
                    // produces NotExecuted.
                    throw new ArgumentOutOfRangeException();
            }
            // Copied apart from ErrorCode, so a NoFailure outcome can still report warnings.
            result.HasWarnings = outcome.HasWarnings;
            // ProblemEntities, ProblemPoints and Notes stay null unless FailInfo is present and
            // supplies them, so callers must check for null. An empty modeler list gives an empty
            // list here, not null.
            if (outcome.FailInfo != null)
            {
                if (outcome.FailInfo.Entities != null)
                {
                    result.ProblemEntities = new List<Topology>();
                    foreach (var p in outcome.FailInfo.Entities)
                    {
                        result.ProblemEntities.Add(Topology.Wrap(p));
                    }
                }
                if (outcome.FailInfo.ProblemPoints != null)
                {
                    result.ProblemPoints = new List<Point>();
                    foreach (var p in outcome.FailInfo.ProblemPoints)
                    {
                        result.ProblemPoints.Add(Geometry.Point.Wrap(p));
                    }
                }
                result.Notes = outcome.FailInfo.Notes;
            }

            // ResultBody stays null when the modeler swept no body. The error code above already
            // counts that as Failure unless FailInfo says otherwise.
            if (outcome.SweptBody != null)
            {
                result.ResultBody = OblaLio.Api.V251.Modeler.Body.Wrap(outcome.SweptBody);
            }
            return result;

        }

        /// <summary>
        /// Level of error if any
        /// </summary>
        public ErrorType ErrorCode { get; internal set; }

        /// <summary>
        /// Indicates that the sweep produced warnings that are not treated as a failure.
        /// </summary>
        public bool HasWarnings { get; internal set; }

        /// <summary>
        /// A collection of points at issue.  This is useful in giving the user or system designer information about
        /// how to correct the problem.
        /// </summary>
        public ICollection<Point> ProblemPoints { get; internal set; }

        /// <summary>
        /// A block of text with some restricted diagnostic information.
        /// </summary>
        public string Notes { get; internal set; }

        /// <summary>
        /// A collection of entities at issue.  This is useful in giving the user or system designer information about how to
        /// correct the problem.
        /// </summary>
        public ICollection<Topology> ProblemEntities { get; internal set; }

        /// <summary>
        /// Used to categorize errors and is part of the <see cref="SweepOutcome"/> structure.
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// No error
            /// </summary>
            NoFailure,
            /// <summary>
            /// Generic error, usually because the Modeler threw an exception.
            /// </summary>
            Failure,
            /// <summary>
            /// The sweep result self-intersects.
            /// </summary>
            SelfIntersect,
            /// <summary>
            /// The profile is not planar.
            /// </summary>
            ProfileNotPlanar,
            /// <summary>
            /// No sweep attempted.
            /// </summary>
            NotExecuted,
        }

        /// <summary>
        /// <see cref="Success"/> is <c>true</c> of <c>ErrorCode == 0</c>.
        /// </summary>
        public bool Success { get { return ErrorCode == ErrorType.NoFailure; } }

        /// <summary>
        /// A topological body that is the result of the sweep.
        /// </summary>
        public Modeler.Body ResultBody { get; internal set; }

        /// <summary>
        /// Constructs an instance with <see cref="ErrorCode"/> of type <see cref="ErrorType.NotExecuted"/>.  It is
        /// used as a default value or as a substitute for an unexpected condition.
        /// </summary>
        public static SweepOutcome NotExecuted
        {
            // Builds a new instance on every read, so two reads are never the same object. All
            // other members keep their defaults: null collections, null body and no warnings.
            get { return new SweepOutcome { ErrorCode = ErrorType.NotExecuted }; }
        }

        /// <summary>
        /// A suitable result to return when the <see cref="ErrorCode"/> is <see cref="ErrorType.Failure"/>
        /// </summary>
        public static SweepOutcome GenericError
        {
            get
            {
                // Also a new instance per read. Success is false, and the collections and
                // ResultBody stay null.
                return new SweepOutcome { ErrorCode = ErrorType.Failure };
            }
        }

    }
}
