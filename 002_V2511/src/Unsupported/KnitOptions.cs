using System;
using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This class defines all of the options that are applicable to KnitBodies command.
    /// </summary>
    [Serializable]
    public class KnitOptions
    {
        /// <summary>
        /// The constructor is private, so callers outside this class get instances only from
        /// MakeOptions. Tolerance starts at Accuracy.LinearResolution and all flags start off.
        /// </summary>
        private KnitOptions()
        {
            Tolerance = Accuracy.LinearResolution;
            AllowEdgeSplit = false;
            AllowNonManifold = false;
            TightenTolerances = false;
        }

        /// <summary>
        /// Get/Set the knit tolerance.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Get/Set flag indicating whether to split edges as needed during knit operation.
        /// </summary>
        public bool AllowEdgeSplit { get; set; }

        /// <summary>
        /// Get/Set flag indicating whether to allow non-manifold results from a knit operation.
        /// </summary>
        public bool AllowNonManifold { get; set; }

        /// <summary>
        /// Get/Set a flag which informs the knit algorithm to use the tighest tolerances possible which are based
        /// on the final size of the body.
        /// </summary>
        public bool TightenTolerances { get; set; }

        /// <summary>
        /// Create a new KnitOptions object with default values.
        /// </summary>
        /// <returns>A KnitOptions object.</returns>
        public static KnitOptions MakeOptions()
        {
            // The values come from a new modeler KnitOptions. The private constructor's defaults
            // are overwritten by Wrap.
            return Wrap(new OblaLio.Modeler.KnitOptions());
        }

        /// <summary>
        /// These are the same four properties as Wrap and ToString, and all of them must be updated
        /// together.
        /// </summary>
        internal static OblaLio.Modeler.KnitOptions UnWrap(KnitOptions opts)
        {
            return new OblaLio.Modeler.KnitOptions
            {
                Tolerance = opts.Tolerance,
                AllowEdgeSplit = opts.AllowEdgeSplit,
                AllowNonManifold = opts.AllowNonManifold,
                TightenTolerances = opts.TightenTolerances
            };
        }

        internal static KnitOptions Wrap(OblaLio.Modeler.KnitOptions opts)
        {
            // The object initializer runs the private constructor first, then replaces all four of
            // its values.
            return new KnitOptions
            {
                Tolerance = opts.Tolerance,
                AllowEdgeSplit = opts.AllowEdgeSplit,
                AllowNonManifold = opts.AllowNonManifold,
                TightenTolerances = opts.TightenTolerances
            };
        }

        /// <summary>
        /// Used for debugging
        /// </summary>
        /// <returns>printout of the values</returns>
        public override string ToString()
        {
            return string.Format("KnitOptions: Tolerance {0}, AllowEdgeSplit: {1}, AllowNonManifold: {2}, TightenTolerances: {3}", Tolerance, AllowEdgeSplit, AllowNonManifold, TightenTolerances);
        }

    }
}
