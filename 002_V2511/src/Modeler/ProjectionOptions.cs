using OblaLio.Modeler;

namespace OblaLio.Api.V251.Modeler
{
	/// <summary>
	/// Options controlling the projection of curves onto surfaces.
	/// </summary>
#pragma warning disable 0659
	[System.Serializable]
	public class ProjectionOptions
	{
		/// <summary>
		/// The surfaces which may be projected onto.
		/// </summary>
		public ProjectionExtent Extent { get; private set; }
		/// <summary>
		/// Indicates whether curves which do not intersect the target bodies should be wrapped onto them.
		/// </summary>
		public bool WrapCurves { get; private set; }
		/// <summary>
		/// Indicates whether curves which do not intersect the target bodies, and cannot be wrapped, should be extended onto them.
		/// </summary>
		public bool ExtendCurves { get; private set; }

        /// <summary>
        /// Extent keeps the enum's default value and both flags stay false. Default is built from
        /// this constructor.
        /// </summary>
        public ProjectionOptions() {}
        
		/// <summary>
		/// Creates a new ProjectionOptions instance.
		/// </summary>
		/// <param name="extent">The surfaces which may be projected onto.</param>
		/// <param name="extendCurves">Indicates whether curves which do not intersect the target bodies, and cannot be wrapped, should be extended onto them.</param>
		public ProjectionOptions(ProjectionExtent extent, bool extendCurves)
		{
			Extent = extent;
			ExtendCurves = extendCurves;
		}

		/// <summary>
		/// Extent is left at its default value and ExtendCurves is false, so ToInternal decides the
		/// face extent from the enum default.
		/// </summary>
		public ProjectionOptions(bool wrapCurves)
		{
			WrapCurves = wrapCurves;
		}

		public ProjectionOptions(ProjectionExtent extent, bool extendCurves, bool wrapCurves)
		{
			Extent = extent;
			ExtendCurves = extendCurves;
			WrapCurves = wrapCurves;
		}

		/// <summary>
		/// Default projection options.
		/// </summary>
		public static readonly ProjectionOptions Default = new ProjectionOptions();
	}

	internal static class ProjectionOptionsHelper
	{
		/// <summary>
		/// Only ClosestFaces limits the projection to the nearest faces. AllFaces and any value
		/// outside the enum, including the default Extent of an options object built without one,
		/// map to all faces.
		/// </summary>
		public static ImprintOptionsStruct ToInternal(this ProjectionOptions options)
		{
			bool allFaces;

			switch (options.Extent)
			{
				case ProjectionExtent.ClosestFaces:
					allFaces = false;
					break;

				case ProjectionExtent.AllFaces:
				default:
					allFaces = true;
					break;
			}

			// Only the extent and the two curve flags come from the options. The other arguments
			// are always false, false and 0.
			return new ImprintOptionsStruct(allFaces, false, false, options.WrapCurves, options.ExtendCurves, 0);
		}
	}
}
#pragma warning restore 0659
