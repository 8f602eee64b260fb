using System;
using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This class defines all of the options that are applicabile when
    /// inspecting a solid body.
    /// </summary>
    [Serializable]
    public class InspectOptions
    {
        /// <summary>
        /// Options for inspect solid to query potential problems. Clients choose what kind of check to perform.
        /// </summary>
        public InspectOptions()
        {
            // Defaults come from a new modeler InspectOptions, so a new wrapper starts with the
            // modeler's own defaults.
            var opts = new OblaLio.InspectOptions();
            CheckSelfIntersections = opts.CheckSelfIntersections;
            FindG1Discontinuities = opts.FindG1Discontinuities;
            CheckGeometry = opts.CheckGeometry;
            SliverEdgeTolerance = opts.SliverEdgeTolerance;
            SliverFaceTolerance = opts.SliverFaceTolerance;
            MaxNumberOfIssues = opts.MaxNumberOfIssues;
        }

        /// <summary>
        /// Get/Set the maximum number of issues to be returned.
        /// </summary>
        public int MaxNumberOfIssues { get; set; }

        /// <summary>
        /// Get/Set flag to indicate that the algorithm should check for self intersections.
        /// </summary>
        public bool CheckSelfIntersections { get; set; }

        /// <summary>
        /// Get/Set flag to indicate that the algorithm should check for curve/surface geometry.
        /// </summary>
        public bool CheckGeometry { get; set; }

        /// <summary>
        /// Get/Set flag to indicate that the algorithm should check for C1 or G1 discontinuities.
        /// </summary>
        public bool FindG1Discontinuities { get; set; }

        /// <summary>
        /// Get/Set the tolerance for face Sliver detection
        /// </summary>
        public double SliverFaceTolerance { get; set; }

        /// <summary>
        /// Get/Set the tolerance for edge Sliver detection
        /// </summary>
        public double SliverEdgeTolerance { get; set; }

        /// <summary>
        /// Returns an InspectOption item configured with the specified level.
        /// This method maps <see cref="InspectOptions"/> to a level number.
        /// Level 50 and above corresponds to HighestQualityGeometricallyInaccurate.
        /// Level 30 to 49 corresponds to HighestQualityGeometricallySmallRisk.
        /// Anything less than 30 corresponds to LowestQualityConsistentGeometry.
        /// </summary>
        /// <param name="level">The level required.</param>
        /// <returns>An InspectOption item at the specified level.</returns>
        public static InspectOptions MakeOptions(int level)
        {
            // The checks run from the highest threshold down, and the order matters. If the 30
            // test came first, level 60 would map to SmallRisk. Level 100 gives Inaccurate, level
            // 35 gives SmallRisk, and levels 29, 0 or negative give LowestQuality.
            if (level >= 50)
                return Wrap(OblaLio.InspectOptions.MakeOptions(OblaLio.Modeler.ModelerCheckLevel.HighestQualityGeometricallyInaccurate));
            else if (level >= 30)
                return Wrap(OblaLio.InspectOptions.MakeOptions(OblaLio.Modeler.ModelerCheckLevel.HighestQualityGeometricallySmallRisk));
            else
                return Wrap(OblaLio.InspectOptions.MakeOptions(OblaLio.Modeler.ModelerCheckLevel.LowestQualityConsistentGeometry));
        }

        /// <summary>
        /// This copies the same six properties as Wrap. A new property must be added to the
        /// constructor, UnWrap, Wrap and ToString. A null opts fails when its first property is
        /// read.
        /// </summary>
        internal static OblaLio.InspectOptions UnWrap(InspectOptions opts)
        {
            return new OblaLio.InspectOptions
            {
                CheckSelfIntersections = opts.CheckSelfIntersections,
                SliverFaceTolerance = opts.SliverFaceTolerance,
                CheckGeometry = opts.CheckGeometry,
                FindG1Discontinuities = opts.FindG1Discontinuities,
                SliverEdgeTolerance = opts.SliverEdgeTolerance,
                MaxNumberOfIssues = opts.MaxNumberOfIssues
            };
        }

        internal static InspectOptions Wrap(OblaLio.InspectOptions opts)
        {
            // The constructor fills in the modeler defaults first. Every one of those fields is
            // then replaced by the value in opts.
            var retvals = new InspectOptions();
            retvals.CheckSelfIntersections = opts.CheckSelfIntersections;
            retvals.SliverFaceTolerance = opts.SliverFaceTolerance;
            retvals.CheckGeometry = opts.CheckGeometry;
            retvals.FindG1Discontinuities = opts.FindG1Discontinuities;
            retvals.SliverEdgeTolerance = opts.SliverEdgeTolerance;
            retvals.MaxNumberOfIssues = opts.MaxNumberOfIssues;

            return retvals;
        }

        /// <summary>
        /// Used for debugging
        /// </summary>
        /// <returns>printout of the values</returns>
        public override string ToString()
        {
            // All six settings appear in the text, in a different order from the property
            // declarations.
            return string.Format("InspectOptions: CheckGeometry {0}, FindG1Discontinuities: {1}, CheckSelfIntersections: {2}, SliverEdgeTolerance: {3} SliverFaceTolerance: {4} MaxNumberOfIssues: {5}", CheckGeometry, FindG1Discontinuities, CheckSelfIntersections, SliverEdgeTolerance, SliverFaceTolerance, MaxNumberOfIssues);
        }
    }
}
