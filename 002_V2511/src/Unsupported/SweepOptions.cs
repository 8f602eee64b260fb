using System;
using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This structure controls how the sweep calculation is made and the quality of the resulting sweept profile.  It is used as an argument to 
    /// the <see cref="Modeler.SweepBody"/> Method.  The members have default values that will get a profile swept in most cases.  If the sweep is
    /// returns an non-successful outcome, then the values below can be used to tweak the success of a sweep.
    /// </summary>
    [Serializable]
    public class SweepOptions
    {
        /// <summary>
        /// Private, so instances come only from Create. SolidResult, TightTolerance and GaussFactor
        /// keep their type defaults: false, false and 0.
        /// </summary>
        private SweepOptions()
        {
            // Merge has an internal setter, so outside callers always see it as true.
            Merge = true;
            PathTolerance = Accuracy.LinearResolution;
            FitTolerance = 1e-5;
            SweepNormalTrajectory = true;
            RepairSelfIntersections = true;
        }

        /// <summary>
        /// Makes a copy of the complete set of sweep options that can then be modifed for a particular circumstance.
        /// </summary>
        /// <returns></returns>
        public static SweepOptions Create()
        {
            return new SweepOptions();
        }

        /// <summary>
        /// Whether the sweep result is merged.  Default is true.
        /// </summary>
        public bool Merge { get; internal set; }

        /// <summary>
        /// This parameter is true (default), when the profile sheet is to sweep along the path, normal to the 
        /// sketch plane.  When false, the expectation is that the profile retain its attitude as the sweep is performed.
        /// </summary>
        public bool SweepNormalTrajectory { get; set; }

        /// <summary>
        /// Fit tolerance passed to the modeler.  Default is 1e-5.
        /// </summary>
        public double FitTolerance { get; set; }
        /// <summary>
        /// Tolerance to which the profile is fitted along the path.
        /// </summary>
        public double PathTolerance { get; set; }

        /// <summary>
        /// This parameter, when true, instructs the modeler to produce a solid result.
        /// </summary>
        public bool SolidResult { get; set; }

        /// <summary>
        /// This option controls whether self intersections in the sweep result are repaired.  Default is true.
        /// </summary>
        public bool RepairSelfIntersections { get; set; }

        private bool tightTolerance;

        /// <summary>
        /// When true, the fit tolerance passed to the modeler is scaled by ten.
        /// </summary>
        public bool TightTolerance
        {
            // TightTolerance has no effect until UnWrap applies it to the fit tolerance.
            get { return tightTolerance; }
            set { tightTolerance = value; }
        }

        private int gaussf;

        /// <summary>
        /// Gauss factor passed to the modeler.
        /// </summary>
        /// <value>A value in the range 0-9.</value>
        public int GaussFactor
        {
            get { return gaussf; }
            set
            {
                // 0 and 9 are both allowed. A value out of range throws and leaves the previous
                // value in place.
                if (value < 0 || value > 9)
                {
                    throw new ArgumentOutOfRangeException("value must be 0-9");
                }

                gaussf = value;
            }
        }

        /// <summary>
        /// A textual description
        /// </summary>
        public override string ToString()
        {
            // TightTolerance and GaussFactor are not part of this text.
            return string.Format("SweepOptions Merge={0} SweepNormal={1} FitTol={2} PathTol={3} SolidResult={4} RepairSelfInt={5} ", Merge,
                SweepNormalTrajectory, FitTolerance, PathTolerance, SolidResult, RepairSelfIntersections);
        }

        /// <summary>
        /// Copies every option into the modeler's own type. When TightTolerance is set, only the
        /// copy's fit tolerance is multiplied, so 1e-5 becomes 1e-4; this object's FitTolerance
        /// stays unchanged.
        /// </summary>
        public static OblaLio.Modeler.SweepOptions UnWrap(SweepOptions options)
        {
            var sopts = new OblaLio.Modeler.SweepOptions();
            sopts.Merge = options.Merge;
            sopts.PathTolerance = options.PathTolerance;
            sopts.FitTolerance = options.FitTolerance;
            if (options.TightTolerance)
            {
                sopts.FitTolerance *= 10;
            }
            // This value already passed the 0–9 check in the setter.
            sopts.GaussFactor = options.GaussFactor;
            sopts.SolidResult = options.SolidResult;
            sopts.RepairSelfIntersections = options.RepairSelfIntersections;
            sopts.SweepNormalTrajectory = options.SweepNormalTrajectory;
            return sopts;
        }
    }
}
