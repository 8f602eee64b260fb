using System;
using OblaLio.Geometry;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// Arguments the the <see cref="Body.ReplaceFace"/> method
    /// </summary>
    [Serializable]
    public class ReplaceFaceOptions
    {
        /// <summary>
        /// Constructs options with default settings.
        /// </summary>
        /// <returns></returns>
        public static ReplaceFaceOptions Create()
        {
            // Gives the same defaults as the public constructor.
            return new ReplaceFaceOptions();
        }
        /// <summary>
        /// Constructs options with default settings.
        /// </summary>
        public ReplaceFaceOptions()
        {
            // The merge tolerance defaults to the length accuracy. By default the result must stay
            // manifold, the neighbouring topology must not change, and face intersections are
            // checked.
            Tolerance = Accuracy.LengthAccuracy;
            AllowNonManifold = false;
            AllowTopologyChanges = false;
            CheckFaceIntersections = true;
        }

        /// <summary>
        /// Tolerance to which the target and tool faces are merged.  
        /// </summary>
        public double Tolerance { get; set; }
 
        /// <summary>
        /// Allow the result to have more then two faces incident on an edge.  Default is false. 
        /// </summary>
        public bool AllowNonManifold { get;set;}
      
        /// <summary>
        /// Allow the edges in the neighborhood of the target face to the changed.  Default is false.
        /// If this is false and no changes to the those edges can be done, the operation will fail.
        /// Setting this to true is more likely to success, but the topology of the target will be changed
        /// </summary>
        public bool AllowTopologyChanges { get; set; }

        /// <summary>
        /// Check if the new face will intersect any other faces in the target.  Default is true, but it can be
        /// set false to improve performance.
        /// </summary>
        public bool CheckFaceIntersections { get; set; }

    }
}
