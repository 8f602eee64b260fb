/*
 * Carries the details of a failed Boolean operation for the API layer: a failure category, the
 * target and tool entities, problem points and modeler notes. Instances come from Create, which
 * gives empty lists, or from Wrap, which builds a fresh instance and fills it through the ref
 * overload. The ref overload converts each modeler entity and point with Topology.Wrap and
 * Point.Wrap. It then maps the modeler failure enum onto BooleanException.BooleanFailureType, one
 * member at a time. Entities is rebuilt as a new list on every read, so changes made to it reach
 * neither TargetEntities nor ToolEntities.
 */
using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// A class providing information about a Boolean failure.  It is part of
    /// <see cref="OblaLio.Api.V251.Modeler.BooleanException"/>.  It has elements telling
    /// the type of failure and lists of entities and points that may be involved.
    /// </summary>
    [Serializable]
    public class BooleanFailureInfo
    {
        /// <summary>
        /// The lists start empty rather than null, so ToString and Entities can count and enumerate
        /// an instance from Create without null checks. ErrorType keeps its enum default and Notes
        /// stays null.
        /// </summary>
        private BooleanFailureInfo()
        {
            TargetEntities = new List<Topology>();
            ToolEntities = new List<Topology>();
            ProblemPoints = new List<Point>();
        }

        /// <summary>
        /// A diagnostic string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The Entities figure is the combined count, so two targets and one tool print
            // "Entities 3". A null Notes prints as empty quotes.
            return string.Format("BooleanFailureInfo : Error {0}  \"{1}\", Entities {2}, Points {3}",
                ErrorType, Notes, Entities.Count, ProblemPoints.Count);
        }
        /// <summary>
        /// Category  of failure 
        /// </summary>
        public BooleanException.BooleanFailureType ErrorType { get; internal set; }
        /// <summary>
        /// List of target entities
        /// </summary>
        public ICollection<Topology> TargetEntities { get; internal set; }
        /// <summary>
        /// List of tool topological entities.
        /// </summary>
        public ICollection<Topology> ToolEntities { get; internal set; }
        /// <summary>
        /// The target entities followed by the tool entities.
        /// </summary>
        public ICollection<Topology> Entities { get 
        {
            // Targets come first, then tools, copied into a new list each time the property is
            // read.
            List<Topology> list = new List<Topology>();
            list.AddRange(TargetEntities);
            list.AddRange(ToolEntities);  
            return list;
        } }
        /// <summary>
        /// A collection of points suitable for display graphics as an aid to problem location and viewing.
        /// </summary>
        public ICollection<Point> ProblemPoints { get; internal set; }
        /// <summary>
        /// A block of text harvest from modeler diagnostics useful for determining the context of the failure.
        /// </summary>
        public string Notes { get; internal set; }

        /// <summary>
        /// Fills an existing instance in place and replaces its three collections rather than
        /// appending to them, so anything retval held before is dropped. Each of the source
        /// collections is iterated without a null guard, and retval must not be null, since it is
        /// dereferenced at once.
        /// </summary>
        public static void Wrap(OblaLio.Modeler.BooleanFailureInfo info, ref BooleanFailureInfo retval)
        {
            // A fresh list is assigned so this instance never shares a collection with another
            // result.
            retval.TargetEntities = new List<Topology>();
            foreach (var entity in info.TargetEntities)
            {
                retval.TargetEntities.Add(Topology.Wrap(entity));
            }
            retval.ToolEntities = new List<Topology>();
            foreach (var entity in info.ToolEntities)
            {
                retval.ToolEntities.Add(Topology.Wrap(entity));
            }
            retval.ProblemPoints = new List<Point>();
            foreach (var p in info.ProblemPoints)
            {
                retval.ProblemPoints.Add(Point.Wrap(p));
            }
            // The notes text is copied as it stands, null included.
            retval.Notes = info.Notes;
            // Maps the values name for name, so modeler TSheet becomes BooleanFailureType.TSheet
            // and NonManifoldTool becomes NonManifoldTool.
            switch (info.ErrorType)
            {
                case OblaLio.Modeler.BooleanFailure.NoFailure:
                    retval.ErrorType = BooleanException.BooleanFailureType.NoFailure;
                    break;
                case OblaLio.Modeler.BooleanFailure.Failure:
                    retval.ErrorType = BooleanException.BooleanFailureType.Failure;
                    break;
                case OblaLio.Modeler.BooleanFailure.OpposedSheets:
                    retval.ErrorType = BooleanException.BooleanFailureType.OpposedSheets;
                    break;
                case OblaLio.Modeler.BooleanFailure.SolidHasVoid:
                    retval.ErrorType = BooleanException.BooleanFailureType.SolidHasVoid;
                    break;
                case OblaLio.Modeler.BooleanFailure.PartialCoincidence:
                    retval.ErrorType = BooleanException.BooleanFailureType.PartialCoincidence;
                    break;
                case OblaLio.Modeler.BooleanFailure.TSheet:
                    retval.ErrorType = BooleanException.BooleanFailureType.TSheet;
                    break;
                case OblaLio.Modeler.BooleanFailure.NonManifold:
                    retval.ErrorType = BooleanException.BooleanFailureType.NonManifold;
                    break;
                case OblaLio.Modeler.BooleanFailure.NonManifoldTarget:
                    retval.ErrorType = BooleanException.BooleanFailureType.NonManifoldTarget;
                    break;
                case OblaLio.Modeler.BooleanFailure.NonManifoldTool:
                    retval.ErrorType = BooleanException.BooleanFailureType.NonManifoldTool;
                    break;
                case OblaLio.Modeler.BooleanFailure.ImprintingFailed:
                    retval.ErrorType = BooleanException.BooleanFailureType.ImprintingFailed;
                    break;
                case OblaLio.Modeler.BooleanFailure.IntersectFailed:
                    retval.ErrorType = BooleanException.BooleanFailureType.IntersectFailed;
                    break;
                case OblaLio.Modeler.BooleanFailure.InvalidFace:
                    retval.ErrorType = BooleanException.BooleanFailureType.InvalidFace;
                    break;
                case OblaLio.Modeler.BooleanFailure.InsideOut:
                    retval.ErrorType = BooleanException.BooleanFailureType.InsideOut;
                    break;
                case OblaLio.Modeler.BooleanFailure.SameToolAndTarget:
                    retval.ErrorType = BooleanException.BooleanFailureType.SameToolAndTarget;
                    break;
                case OblaLio.Modeler.BooleanFailure.MissingGeom:
                    retval.ErrorType = BooleanException.BooleanFailureType.MissingGeom;
                    break;
                case OblaLio.Modeler.BooleanFailure.DuplicateTools:
                    retval.ErrorType = BooleanException.BooleanFailureType.DuplicateTools;
                    break;
                case OblaLio.Modeler.BooleanFailure.InvalidTarget:
                    retval.ErrorType = BooleanException.BooleanFailureType.InvalidTarget;
                    break;
                case OblaLio.Modeler.BooleanFailure.InvalidTool:
                    retval.ErrorType = BooleanException.BooleanFailureType.InvalidTool;
                    break;
                case OblaLio.Modeler.BooleanFailure.ResultNotSolid:
                    retval.ErrorType = BooleanException.BooleanFailureType.ResultNotSolid;
                    break;
                case OblaLio.Modeler.BooleanFailure.TargetConsumed:
                    retval.ErrorType = BooleanException.BooleanFailureType.TargetConsumed;
                    break;
                // Any modeler value without a case above is reported as the generic Failure
                // instead of throwing.
                default:
                    retval.ErrorType = BooleanException.BooleanFailureType.Failure;
                    break;
            }
        }

        /// <summary>
        /// used to created an empty <see cref="BooleanFailureInfo"/>
        /// </summary>
        /// <returns></returns>
        public static BooleanFailureInfo Create()
        {
            // The result has empty target, tool and point lists, a null Notes and the default
            // ErrorType, ready for internal setters to fill.
            return new BooleanFailureInfo();
        }

        /// <summary>
        /// Copies a modeler boolean failure description into a new <see cref="BooleanFailureInfo"/>
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static BooleanFailureInfo Wrap(OblaLio.Modeler.BooleanFailureInfo info)
        {
            // The instance is fresh, so the ref overload's list replacement discards only the
            // empty lists made by the constructor.
            BooleanFailureInfo retval = new BooleanFailureInfo();
            Wrap(info, ref retval);
            return retval;
        }
    }
}
