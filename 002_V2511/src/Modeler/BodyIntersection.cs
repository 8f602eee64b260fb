/*
 * Exposes one result of intersecting two bodies as API objects. The internal result is fixed at
 * construction. Each property reads it through Result with read access on any thread, and wraps
 * the intersection curve as a trimmed curve and the two contributing topologies as Topology
 * objects each time it is read.
 */
using OblaLio.Api.V251.Geometry;
using Point = OblaLio.Geometry.Point;

namespace OblaLio.Api.V251.Modeler
{
    /// <summary>
    /// Encapsulates the result of an intersection between two <see cref="Body"/>
    /// </summary>
    public class BodyIntersection : RemoteObject
    {
        private readonly OblaLio.Modeler.IBodyIntersectionResult result;
        internal BodyIntersection(OblaLio.Modeler.IBodyIntersectionResult result) : base()
        {
            this.result = result;
        }

        public ITrimmedCurve Segment
        {
            get
            {
                return Result(Access.Read, UseThread.Any, delegate
                { return TrimmedCurve.Wrap(result.Intersection); });
            }
        }

        public Topology ContributorA
        {
            get
            {
                // A is the internal target contributor and B is the tool contributor.
                return Result(Access.Read, UseThread.Any, delegate
                { return Topology.Wrap(result.TargetContributor); });
            }
        }

        public Topology ContributorB
        {
            get
            {
                return Result(Access.Read, UseThread.Any, delegate
                { return Topology.Wrap(result.ToolContributor); });
            }
        }
    }
}
