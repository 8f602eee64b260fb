/*
 * Turns modeler failure reports into exceptions and readable diagnostics for API callers. Throw
 * maps an internal BooleanFailureInfo to a BooleanException that carries a fault type, a fixed
 * message and copies of the problem topologies and points that are not deleted. The serialization
 * constructor and GetObjectData carry those same four properties across process boundaries.
 * CheckMessage holds one body-check result, and CheckMessageTypeHelper converts its nested type
 * and ID enums to and from the unqualified enums of the same names, matching members by name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using OblaLio.Api.V251.Geometry;
using Point = OblaLio.Api.V251.Geometry.Point;
using OblaLio.Modeler;
using OblaLio.Numeric;

namespace OblaLio.Api.V251.Modeler
{
    /// <summary>
    /// This exception denotes a Boolean operation failure
    /// </summary>
    [Serializable]
    public class BooleanException : Exception
    {
        #region Constructors
        private const string defaultMessage = "Boolean Operation Failed.";

        /// <summary>
        /// Private, so instances come only from Throw or from deserialization. The three
        /// collections start empty as List instances so that Throw can add to them, and so that
        /// GetObjectData writes Lists that the serialization constructor casts back.
        /// </summary>
        private BooleanException(BooleanFailureType failType, string errorMsg) : base(errorMsg)
        {
            FaultType = failType;
            ProblemEntitiesInTarget = new List<Topology>();
            ProblemEntitiesInTool = new List<Topology>();
            ProblemPoints = new List<Point>();
        }
        #endregion
        #region Properties

        /// <summary>
        /// The type of Boolean exception that has occurred.
        /// </summary>
        public BooleanFailureType FaultType
        {
            // FaultType and the three collection properties are get-only and set in constructors.
            // The collections themselves stay mutable, and Throw relies on that to fill them after
            // construction.
            get;
        }
        /// <summary>
        /// The entities belonging to the target that caused the Boolean operation to fail.
        /// </summary>
        public ICollection<Topology> ProblemEntitiesInTarget
        {
            get;
        }
        /// <summary>
        /// The entities belonging to the tool that caused the Boolean operation to fail.
        /// </summary>
        public ICollection<Topology> ProblemEntitiesInTool
        {
            get;
        }
        /// <summary>
        /// A list of points which caused the failure.
        /// </summary>
        public ICollection<Point> ProblemPoints
        {
            get;
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Used for cross-process serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BooleanException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            BooleanFailureType fault;
            // GetObjectData stores the enum value, and GetString reads it back as its name for
            // TryParse. If parsing fails, FaultType keeps its default, NoFailure.
            if (Enum.TryParse(info.GetString("FaultType"), out fault))
                FaultType = fault;
#pragma warning disable 612
            // These casts assume the stored collections are List objects, which holds for
            // instances built by the private constructor. A missing entry makes GetValue throw a
            // SerializationException.
            ProblemEntitiesInTarget = (List<Topology>)info.GetValue("ProblemEntitiesInTarget", typeof(List<Topology>));
            ProblemEntitiesInTool = (List<Topology>)info.GetValue("ProblemEntitiesInTool", typeof(List<Topology>));
#pragma warning restore 612
            ProblemPoints = (List<Point>)info.GetValue("ProblemPoints", typeof(List<Point>));
        }

        /// <summary>
        /// Used for cross-process serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call stores the message and the rest of the Exception state alongside the
            // four custom entries. Those entry names must match the ones the serialization
            // constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue("FaultType", FaultType);
            info.AddValue("ProblemEntitiesInTarget", ProblemEntitiesInTarget);
            info.AddValue("ProblemEntitiesInTool", ProblemEntitiesInTool);
            info.AddValue("ProblemPoints", ProblemPoints);
        }
        #endregion
        /// <summary>
        /// This enum represents the causes of Boolean failures.
        /// </summary>
        public enum BooleanFailureType
        {
            /// <summary>
            /// Members mirror the internal BooleanFailure values one to one, as paired in Throw. A
            /// thrown exception never has NoFailure as its FaultType, because Throw returns early
            /// for it, but NoFailure is the value left after a failed parse during deserialization.
            /// </summary>
            NoFailure,
            Failure,
            OpposedSheets,
            SolidHasVoid,
            PartialCoincidence,
            TSheet,
            NonManifold,
            NonManifoldTarget,
            NonManifoldTool,
            ImprintingFailed,
            IntersectFailed,
            InvalidFace,
            InsideOut,
            SameToolAndTarget,
            MissingGeom,
            DuplicateTools,
            InvalidTarget,
            InvalidTool,
            ResultNotSolid,
            TargetConsumed
        }

        /// <summary>
        /// Throws a new instance of <see cref="BooleanException"/> if info.ErrorType is not equal to <see cref="BooleanFailureType.NoFailure"/>.
        /// </summary>
        /// <param name="info"></param>
        // ReSharper disable once InconsistentNaming
        internal static void Throw(BooleanFailureInfo info)
        {
            // A success report returns without building or throwing anything, so callers can pass
            // every operation result through this method unconditionally.
            if (info.ErrorType == BooleanFailure.NoFailure)
                return;

            BooleanFailureType faultType;
            // Each failure case below replaces this empty string, so a thrown exception always
            // carries one of the fixed messages.
            string message = string.Empty;
            switch (info.ErrorType)
            {
                case BooleanFailure.NoFailure:
                    faultType = BooleanFailureType.NoFailure;
                    break;
                case BooleanFailure.Failure:
                    faultType = BooleanFailureType.Failure;
                    message = "General Failure.";
                    break;
                case BooleanFailure.OpposedSheets:
                    faultType = BooleanFailureType.OpposedSheets;
                    message = "Trying to unite opposite sheets.";
                    break;
                case BooleanFailure.SolidHasVoid:
                    faultType = BooleanFailureType.SolidHasVoid;
                    message = "Solid has illegal void.";
                    break;
                case BooleanFailure.PartialCoincidence:
                    faultType = BooleanFailureType.PartialCoincidence;
                    message = "Partial Coincidence.";
                    break;
                // TSheet and NonManifold share the same message text, so callers must tell them
                // apart by FaultType rather than by Message.
                case BooleanFailure.TSheet:
                    faultType = BooleanFailureType.TSheet;
                    message = "Result may become non-manifold.";
                    break;
                case BooleanFailure.NonManifold:
                    faultType = BooleanFailureType.NonManifold;
                    message = "Result may become non-manifold.";
                    break;
                case BooleanFailure.NonManifoldTarget:
                    faultType = BooleanFailureType.NonManifoldTarget;
                    message = "Input target is non-manifold.";
                    break;
                case BooleanFailure.NonManifoldTool:
                    faultType = BooleanFailureType.NonManifoldTool;
                    message = "Input tool is non-manifold.";
                    break;
                case BooleanFailure.ImprintingFailed:
                    faultType = BooleanFailureType.ImprintingFailed;
                    message = "Imprinting failed.";
                    break;
                case BooleanFailure.IntersectFailed:
                    faultType = BooleanFailureType.IntersectFailed;
                    message = "Intersections failed.";
                    break;
                case BooleanFailure.InvalidFace:
                    faultType = BooleanFailureType.InvalidFace;
                    message = "Invalid faces detected.";
                    break;
                case BooleanFailure.InsideOut:
                    faultType = BooleanFailureType.InsideOut;
                    message = "Result will become inside out.";
                    break;
                case BooleanFailure.SameToolAndTarget:
                    faultType = BooleanFailureType.SameToolAndTarget;
                    message = "Input target and tool are the same.";
                    break;
                case BooleanFailure.MissingGeom:
                    faultType = BooleanFailureType.MissingGeom;
                    message = "Input is missing geometry.";
                    break;
                case BooleanFailure.DuplicateTools:
                    faultType = BooleanFailureType.DuplicateTools;
                    message = "Input tools contain duplicate bodies.";
                    break;
                case BooleanFailure.InvalidTarget:
                    faultType = BooleanFailureType.InvalidTarget;
                    message = "Target body is invalid.";
                    break;
                case BooleanFailure.InvalidTool:
                    faultType = BooleanFailureType.InvalidTool;
                    message = "Tool body is invalid.";
                    break;
                case BooleanFailure.ResultNotSolid:
                    faultType = BooleanFailureType.ResultNotSolid;
                    message = "Result could become not solid.";
                    break;
                case BooleanFailure.TargetConsumed:
                    faultType = BooleanFailureType.TargetConsumed;
                    message = "Target body has been consumed and now is deleted.";
                    break;
                // Any BooleanFailure value not listed above is reported exactly like Failure, with
                // the general message.
                default:
                    faultType = BooleanFailureType.Failure;
                    message = "General Failure.";
                    break;
            }

            // The exception is built only after the switch has fixed both the fault type and the
            // message. It is then filled before throwing, so the catching code sees complete
            // lists.
            BooleanException exception = new BooleanException(faultType, message);
            // Deleted topologies are skipped. The problem lists can therefore hold fewer entries
            // than the failure info, and may even be empty while the info was not.
            foreach (var topology in info.TargetEntities)
            {
                if(topology.IsDeleted)
                    continue;
                exception.ProblemEntitiesInTarget.Add(Topology.Wrap(topology));
            }
            foreach (var topology in info.ToolEntities)
            {
                if(topology.IsDeleted)
                    continue;
                exception.ProblemEntitiesInTool.Add(Topology.Wrap(topology));
            }
            foreach (var point in info.ProblemPoints)
            {
                // Each point is rebuilt from its X, Y and Z into the API Point type, which the
                // alias at the top of the file selects.
                exception.ProblemPoints.Add(Point.Create(point.X, point.Y, point.Z));
            }
            throw exception;
        }

        /// <summary>
        /// A diagnostic <see cref="string"/> generated from the Message, FaultType, ProblemEntitiesInTool, ProblemEntitiesInTarget, and ProblemPoints.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Message and FaultType print their values, while each collection is formatted by its
            // own ToString. For List<T> that gives the type name rather than the elements.
            return string.Format("BooleanException: Message = {0}, FaultType = {1}, ProblemEntitiesInTool = {2}, ProblemEntitiesInTarget = {3}, ProblemPoints = {4}", Message, FaultType, ProblemEntitiesInTool, ProblemEntitiesInTarget, ProblemPoints);
        }
    }

    /// <summary>
    /// A result of a <see cref="CheckMessage"/> performed on a <see cref="OblaLio.Api.V251.Modeler.Body"/>
    /// </summary>
    [Serializable]
    public class CheckMessage
    {
        /// <summary>
        /// The numeric values follow the declaration groups rather than counting up: after 13 come
        /// 23 to 27, then 28 to 33, then 14 to 22, then 34 to 36. The helper conversions match
        /// members by name, so these numbers need not agree with the unqualified CheckMessageID.
        /// </summary>
        public enum CheckMessageID
        {
            Unknown = 0,

            None = 1,
            /// General tracking messages (Topology)
            NoError = 2,

            // ReSharper disable once InconsistentNaming
            ErrorBodyTopology = 3,

            ErrorFaceTopology = 4,
            ErrorFaceLoop = 5,
            ErrorFaceGeometry = 6,
            ErrorFaceEdgeGeometry = 7,
            ErrorEdgeGeometry = 8,
            ErrorEdgeNonmanifold = 9,
            ErrorEdgeTopology = 10,
            ErrorVertex = 11,
            ErrorVertexNonmanifold = 12,

            ErrorMeshSelfIntersects = 13,

            ErrorFaceIntersection = 23,
            ErrorFaceSelfIntersectingTopology = 24,
            ErrorEdgeOffInexact = 25,
            ErrorEdgeSelfIntersectingTopology = 26,
            ErrorMeshInconsistentOrientation = 27,

            /// General Geometric checks
            WarningGeometryNonG1 = 28,
            WarningGeometrySelfIntersects = 29,
            WarningLoopIsNotClosedProperly = 30,
            WarningCurveIsNotClosedProperly = 31,
            WarningSurfaceIsNotClosedProperly = 32,

            WarningMeshHasFoldovers = 33,

            /// Emesh Warnings
            WarningMultipleShells = 14,

            ErrorMeshIsOpen = 15,
            ErrorMeshIsNonManifold = 16,
            UnknowFaceError = 17,
            UnknownEdgeError = 18,

            /// ag_tessellation_info internal error
            InternalError = 19,

            /// emesh reported fault on aon-face display
            ErrorFaceDisplay = 20,

            ErrorMesh = 34,

            /// Sliver warnings
            InfoSliverFace = 21,
            InfoSliverEdge = 22,

            /// Leak Errors
            ErrorNoGeometry = 35,

            /// Vertex Overlap
            VertexOverlap = 36
        }
        /// <summary>
        /// Unknown is zero, so it is the value of an unset field of this type.
        /// </summary>
        public enum CheckMessageType
        {
            Unknown = 0,

            Information = 1,
            Warning = 2,
            Error = 3
        }

        /// <summary>
        /// The constructor stores the caller's collection reference as given, without copying it.
        /// </summary>
        public ICollection<Topology> ModelerEntities { get; }
        public CheckMessageType Type { get; }
        public CheckMessageID MessageId { get; }
        public string ModelerMessage { get; }
        public double ScalarValue { get; }

        /// <summary>
        /// Every argument is stored unchanged. ToString enumerates modelerEntities, so that
        /// argument must not be null.
        /// </summary>
        public CheckMessage(CheckMessageType type, CheckMessageID messageId,
                            ICollection<Topology> modelerEntities, string message,
                            double scalar)
        {
            Type = type;
            MessageId = messageId;
            ModelerEntities = modelerEntities;

            ModelerMessage = message;
            ScalarValue = scalar;
        }

        /// <summary>
        /// Gets a diagnostic string generated from the MessageId, type, modeler entities, message, and scalar values
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The ID and type head the string. Each entity then adds a label, its short name and
            // key, followed by the message and the scalar. With two entities the message and
            // scalar therefore appear twice, and with none the string ends right after the type.
            string str = string.Format("CheckMessage: ID: {0}, Type {1}, ", MessageId, Type);
            var i = 0;
            foreach(var entity in ModelerEntities)
            {
                // Only the first entity is labelled Entity; every later one is labelled
                // SecondaryEntity.
                if (i == 0)
                    str += "Entity: ";
                else
                    str += "SecondaryEntity: ";
                // Keeps the text after the last dot of the entity's ToString, so "A.B.Face" gives
                // "Face". Text without any dots is kept whole.
                var words = entity.ToString().Split('.');
                var name = words[words.Length - 1];
                str += string.Format("{0}, ({1}) ", name, entity.RawSubject.Key.Value);
                str += "\"" + ModelerMessage + "\" ";
                str += string.Format("\"({0})\" ", ScalarValue);
                ++i;
            }
            return str;
        }
    }

    /// <summary>
    /// Extension methods that convert between the nested CheckMessage enums and the unqualified
    /// CheckMessageType and CheckMessageID enums. Each case is matched by member name, not by
    /// numeric value.
    /// </summary>
    public static class CheckMessageTypeHelper
    {
        /// <summary>
        /// Only the four named values convert. Anything else, such as an undefined integer cast to
        /// the enum, throws ArgumentOutOfRangeException.
        /// </summary>
        public static CheckMessage.CheckMessageType GetExternal(this CheckMessageType type)
        {
            switch (type)
            {
                case CheckMessageType.Unknown:
                    return CheckMessage.CheckMessageType.Unknown;
                case CheckMessageType.Information:
                    return CheckMessage.CheckMessageType.Information;
                case CheckMessageType.Warning:
                    return CheckMessage.CheckMessageType.Warning;
                case CheckMessageType.Error:
                    return CheckMessage.CheckMessageType.Error;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        // ReSharper disable once InconsistentNaming
        public static CheckMessageType GetInternal(this CheckMessage.CheckMessageType type)
        {
            // Same four-way pairing in the reverse direction, with the same exception for
            // unmatched values.
            switch (type)
            {
                case CheckMessage.CheckMessageType.Unknown:
                    return CheckMessageType.Unknown;
                case CheckMessage.CheckMessageType.Information:
                    return CheckMessageType.Information;
                case CheckMessage.CheckMessageType.Warning:
                    return CheckMessageType.Warning;
                case CheckMessage.CheckMessageType.Error:
                    return CheckMessageType.Error;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        // ReSharper disable once InconsistentNaming
        public static CheckMessage.CheckMessageID GetExternal(this CheckMessageID type)
        {
            // Unlike the type conversions, an unmatched ID does not throw but becomes Unknown.
            // Matching by name keeps each result right even where the numeric values of the two
            // enums differ.
            switch (type)
            {
                case CheckMessageID.Unknown:
                    return CheckMessage.CheckMessageID.Unknown;
                case CheckMessageID.None:
                    return CheckMessage.CheckMessageID.None;
                case CheckMessageID.NoError:
                    return CheckMessage.CheckMessageID.NoError;
                case CheckMessageID.ErrorBodyTopology:
                    return CheckMessage.CheckMessageID.ErrorBodyTopology;
                case CheckMessageID.ErrorFaceTopology:
                    return CheckMessage.CheckMessageID.ErrorFaceTopology;
                case CheckMessageID.ErrorFaceSelfIntersectingTopology:
                    return CheckMessage.CheckMessageID.ErrorFaceSelfIntersectingTopology;
                case CheckMessageID.ErrorFaceLoop:
                    return CheckMessage.CheckMessageID.ErrorFaceLoop;
                case CheckMessageID.ErrorFaceIntersection:
                    return CheckMessage.CheckMessageID.ErrorFaceIntersection;
                case CheckMessageID.ErrorFaceGeometry:
                    return CheckMessage.CheckMessageID.ErrorFaceGeometry;
                case CheckMessageID.ErrorFaceEdgeGeometry:
                    return CheckMessage.CheckMessageID.ErrorFaceEdgeGeometry;
                case CheckMessageID.ErrorEdgeGeometry:
                    return CheckMessage.CheckMessageID.ErrorEdgeGeometry;
                case CheckMessageID.ErrorEdgeNonmanifold:
                    return CheckMessage.CheckMessageID.ErrorEdgeNonmanifold;
                case CheckMessageID.ErrorEdgeOffInexact:
                    return CheckMessage.CheckMessageID.ErrorEdgeOffInexact;
                case CheckMessageID.ErrorEdgeSelfIntersectingTopology:
                    return CheckMessage.CheckMessageID.ErrorEdgeSelfIntersectingTopology;
                case CheckMessageID.ErrorEdgeTopology:
                    return CheckMessage.CheckMessageID.ErrorEdgeTopology;
                case CheckMessageID.ErrorVertex:
                    return CheckMessage.CheckMessageID.ErrorVertex;
                case CheckMessageID.ErrorVertexNonmanifold:
                    return CheckMessage.CheckMessageID.ErrorVertexNonmanifold;
                case CheckMessageID.ErrorMeshSelfIntersects:
                    return CheckMessage.CheckMessageID.ErrorMeshSelfIntersects;
                case CheckMessageID.ErrorMeshInconsistentOrientation:
                    return CheckMessage.CheckMessageID.ErrorMeshInconsistentOrientation;
                case CheckMessageID.WarningMeshHasFoldovers:
                    return CheckMessage.CheckMessageID.WarningMeshHasFoldovers;
                case CheckMessageID.WarningMultipleShells:
                    return CheckMessage.CheckMessageID.WarningMultipleShells;
                case CheckMessageID.WarningGeometryNonG1:
                    return CheckMessage.CheckMessageID.WarningGeometryNonG1;
                case CheckMessageID.WarningGeometrySelfIntersects:
                    return CheckMessage.CheckMessageID.WarningGeometrySelfIntersects;
                case CheckMessageID.WarningLoopIsNotClosedProperly:
                    return CheckMessage.CheckMessageID.WarningLoopIsNotClosedProperly;
                case CheckMessageID.WarningCurveIsNotClosedProperly:
                    return CheckMessage.CheckMessageID.WarningCurveIsNotClosedProperly;
                case CheckMessageID.WarningSurfaceIsNotClosedProperly:
                    return CheckMessage.CheckMessageID.WarningSurfaceIsNotClosedProperly;
                case CheckMessageID.ErrorMeshIsOpen:
                    return CheckMessage.CheckMessageID.ErrorMeshIsOpen;
                case CheckMessageID.ErrorMeshIsNonManifold:
                    return CheckMessage.CheckMessageID.ErrorMeshIsNonManifold;
                case CheckMessageID.UnknowFaceError:
                    return CheckMessage.CheckMessageID.UnknowFaceError;
                case CheckMessageID.UnknownEdgeError:
                    return CheckMessage.CheckMessageID.UnknownEdgeError;
                case CheckMessageID.InternalError:
                    return CheckMessage.CheckMessageID.InternalError;
                case CheckMessageID.ErrorFaceDisplay:
                    return CheckMessage.CheckMessageID.ErrorFaceDisplay;
                case CheckMessageID.InfoSliverFace:
                    return CheckMessage.CheckMessageID.InfoSliverFace;
                case CheckMessageID.InfoSliverEdge:
                    return CheckMessage.CheckMessageID.InfoSliverEdge;
                case CheckMessageID.ErrorMesh:
                    return CheckMessage.CheckMessageID.ErrorMesh;
                case CheckMessageID.ErrorNoGeometry:
                    return CheckMessage.CheckMessageID.ErrorNoGeometry;
                case CheckMessageID.VertexOverlap:
                    return CheckMessage.CheckMessageID.VertexOverlap;
                default:
                    return CheckMessage.CheckMessageID.Unknown;
            }
        }

        // ReSharper disable once InconsistentNaming
        public static CheckMessageID GetInternal(this CheckMessage.CheckMessageID type)
        {
            // Reverse of the ID conversion above, with the same same-name pairs in a different
            // case order. Every named nested member has a case, so the fallback to Unknown catches
            // only values outside the enum.
            switch (type)
            {
                case CheckMessage.CheckMessageID.Unknown:
                    return CheckMessageID.Unknown;
                case CheckMessage.CheckMessageID.None:
                    return CheckMessageID.None;
                case CheckMessage.CheckMessageID.NoError:
                    return CheckMessageID.NoError;
                case CheckMessage.CheckMessageID.ErrorBodyTopology:
                    return CheckMessageID.ErrorBodyTopology;
                case CheckMessage.CheckMessageID.ErrorFaceTopology:
                    return CheckMessageID.ErrorFaceTopology;
                case CheckMessage.CheckMessageID.ErrorFaceLoop:
                    return CheckMessageID.ErrorFaceLoop;
                case CheckMessage.CheckMessageID.ErrorFaceGeometry:
                    return CheckMessageID.ErrorFaceGeometry;
                case CheckMessage.CheckMessageID.ErrorFaceEdgeGeometry:
                    return CheckMessageID.ErrorFaceEdgeGeometry;
                case CheckMessage.CheckMessageID.ErrorEdgeGeometry:
                    return CheckMessageID.ErrorEdgeGeometry;
                case CheckMessage.CheckMessageID.ErrorEdgeNonmanifold:
                    return CheckMessageID.ErrorEdgeNonmanifold;
                case CheckMessage.CheckMessageID.ErrorEdgeTopology:
                    return CheckMessageID.ErrorEdgeTopology;
                case CheckMessage.CheckMessageID.ErrorVertex:
                    return CheckMessageID.ErrorVertex;
                case CheckMessage.CheckMessageID.ErrorVertexNonmanifold:
                    return CheckMessageID.ErrorVertexNonmanifold;
                case CheckMessage.CheckMessageID.ErrorMeshSelfIntersects:
                    return CheckMessageID.ErrorMeshSelfIntersects;
                case CheckMessage.CheckMessageID.WarningMultipleShells:
                    return CheckMessageID.WarningMultipleShells;
                case CheckMessage.CheckMessageID.ErrorMeshIsOpen:
                    return CheckMessageID.ErrorMeshIsOpen;
                case CheckMessage.CheckMessageID.ErrorMeshIsNonManifold:
                    return CheckMessageID.ErrorMeshIsNonManifold;
                case CheckMessage.CheckMessageID.UnknowFaceError:
                    return CheckMessageID.UnknowFaceError;
                case CheckMessage.CheckMessageID.UnknownEdgeError:
                    return CheckMessageID.UnknownEdgeError;
                case CheckMessage.CheckMessageID.InternalError:
                    return CheckMessageID.InternalError;
                case CheckMessage.CheckMessageID.ErrorFaceDisplay:
                    return CheckMessageID.ErrorFaceDisplay;
                case CheckMessage.CheckMessageID.ErrorFaceIntersection:
                    return CheckMessageID.ErrorFaceIntersection;
                case CheckMessage.CheckMessageID.ErrorEdgeSelfIntersectingTopology:
                    return CheckMessageID.ErrorEdgeSelfIntersectingTopology;
                case CheckMessage.CheckMessageID.ErrorFaceSelfIntersectingTopology:
                    return CheckMessageID.ErrorFaceSelfIntersectingTopology;
                case CheckMessage.CheckMessageID.ErrorEdgeOffInexact:
                    return CheckMessageID.ErrorEdgeOffInexact;
                case CheckMessage.CheckMessageID.ErrorMeshInconsistentOrientation:
                    return CheckMessageID.ErrorMeshInconsistentOrientation;
                case CheckMessage.CheckMessageID.WarningGeometryNonG1:
                    return CheckMessageID.WarningGeometryNonG1;
                case CheckMessage.CheckMessageID.WarningGeometrySelfIntersects:
                    return CheckMessageID.WarningGeometrySelfIntersects;
                case CheckMessage.CheckMessageID.WarningLoopIsNotClosedProperly:
                    return CheckMessageID.WarningLoopIsNotClosedProperly;
                case CheckMessage.CheckMessageID.InfoSliverFace:
                    return CheckMessageID.InfoSliverFace;
                case CheckMessage.CheckMessageID.InfoSliverEdge:
                    return CheckMessageID.InfoSliverEdge;
                case CheckMessage.CheckMessageID.WarningCurveIsNotClosedProperly:
                    return CheckMessageID.WarningCurveIsNotClosedProperly;
                case CheckMessage.CheckMessageID.WarningSurfaceIsNotClosedProperly:
                    return CheckMessageID.WarningSurfaceIsNotClosedProperly;
                case CheckMessage.CheckMessageID.WarningMeshHasFoldovers:
                    return CheckMessageID.WarningMeshHasFoldovers;
                case CheckMessage.CheckMessageID.ErrorMesh:
                    return CheckMessageID.ErrorMesh;
                case CheckMessage.CheckMessageID.ErrorNoGeometry:
                    return CheckMessageID.ErrorNoGeometry;
                case CheckMessage.CheckMessageID.VertexOverlap:
                    return CheckMessageID.VertexOverlap;
                default:
                    return CheckMessageID.Unknown;
            }
        }
    }
}
