using System;
using OblaLio.Geometry;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Arguments to the Modeler's <see cref="Modeler.Modeler.MergeBodies"/> Method.
    /// </summary>
    [Serializable]
    public class MergeBodiesOptions 
    {
        /// <summary>
        /// Provides a default set of option arguments
        /// </summary>
        /// <returns></returns>
        public static MergeBodiesOptions Create()
        {
            return new MergeBodiesOptions();
        }

        /// <summary>
        /// Private so instances come only from Create. Both fields start at their defaults, so
        /// Merge is false and Tolerance is 0 until set.
        /// </summary>
        private MergeBodiesOptions() {}

        private bool merge;
        private double tolerance;

        /// <summary>
        /// Returns a diagnostic string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("MergeBodiesOptions : Merge {0}, AllowDisjoint {1}", Merge, Tolerance);
        }

        /// <summary>
        /// If merging is done, result is to be a single body or body with a void.
        /// If false, the result may have many solid bodies.
        /// </summary>
        public bool Merge
        {
            get { return merge; }
            set { merge = value; }
        }

        /// <summary>
        /// When sheet bodies are merged, this is the largest length gap alloweed to be closed.
        /// </summary>
        public double Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }

        /// <summary>
        /// Copies both values into a new modeler options object. Later changes to opts do not reach
        /// it, since bool and double are copied by value. opts must not be null, because its
        /// properties are read directly.
        /// </summary>
        public static OblaLio.Modeler.MergeBodiesOptions UnWrap(MergeBodiesOptions opts)
        {
            return new OblaLio.Modeler.MergeBodiesOptions { Merge = opts.Merge, Tolerance = opts.Tolerance };
        }
    }
}
