/*
 * Serializable holder for a projection result: an entity, a point, a projected point, a normal and
 * a validity flag, all set internally.
 */
namespace OblaLio.Api.V251.Unsupported
{
    using Geometry;
    using Modeler;
    using System;

    [Serializable]
    public class BodyProjectResults
    {
        internal BodyProjectResults()
        {
            // A new instance starts invalid, with a zero normal.
            this.Normal = Geometry.Direction.Zero;
            this.Valid = false;
        }

        public Topology Entity { get; internal set; }

        public Geometry.Direction Normal { get; internal set; }

        public Geometry.Point Point { get; internal set; }

        public Geometry.Point ProjectedPoint { get; internal set; }

        public bool Valid { get; internal set; }
    }
}
