using System;
using OblaLio.Geometry;
using OblaLio.Numeric;

namespace OblaLio.Api.V251.Modeler
{
	/// <summary>
	/// Options controlling the tessellation of solids.
	/// </summary>
	[System.Serializable]
	public class TessellationOptions
	{
		/// <summary>
		/// The maximum distance allowed between the true surface and the generated mesh.
		/// </summary>
		public double SurfaceDeviation { get; private set; }
		/// <summary>
		/// The maximum angle allowed between the normals of adjacent mesh triangles.
		/// </summary>
		public double AngleDeviation { get; private set; }
		/// <summary>
		/// The maximum aspect ratio of generated mesh triangles.
		/// </summary>
		public double MaximumAspectRatio { get; private set; }
		/// <summary>
		/// The maximum generated mesh edge length.
		/// </summary>
		public double MaximumEdgeLength { get; private set; }
		/// <summary>
		/// Allow the triangulation routine to add topology to the model in the event that the input topology should not constitute a watertight model.
		/// </summary>
		public bool Watertight { get; set; }

		/// <summary>
		/// Constructs a new TessellationOptions instance with default values.
		/// </summary>
		public TessellationOptions()
		{
			// The default deviation is 0.75 / 1000 = 0.00075 length units.
			SurfaceDeviation = 0.75 / 1000.0;
			// Stored in radians; ToInternal converts it to degrees before it goes into
			// TessellationInfo.
			AngleDeviation = 0.3490658503988659; // 20 degrees
			// Zero is the unset value for both limits; the four-argument constructor lets zero
			// bypass its range checks.
			MaximumEdgeLength = 0;
			MaximumAspectRatio = 0;
			Watertight = true;
		}

		/// <summary>
		/// Constructs a new TessellationOptions instance from the supplied rhs.
		/// </summary>
		/// <param name="rhs">The TessellationOptions instance with which to construct the new instance</param>
		public TessellationOptions(TessellationOptions rhs)
		{
			// A null rhs throws NullReferenceException on the first property read.
			SurfaceDeviation = rhs.SurfaceDeviation;
			AngleDeviation = rhs.AngleDeviation;
			MaximumEdgeLength = rhs.MaximumEdgeLength;
			MaximumAspectRatio = rhs.MaximumAspectRatio;
			Watertight = rhs.Watertight;
		}

		/// <summary>
		/// Constructs a new TessellationOptions instance.
		/// </summary>
		/// <param name="surfaceDeviation">The maximum distance allowed between the true surface and the generated mesh.</param>
		/// <param name="angleDeviation">The maximum angle allowed between the normals of adjacent mesh triangles.</param>
		public TessellationOptions(double surfaceDeviation, double angleDeviation)
		{
			// Checks run before any assignment, and the four-argument constructor chains here, so
			// both share these rules.
			Argument.LengthIsPositive("surfaceDeviation", surfaceDeviation);
			Argument.AngleIsPositive("angleDeviation", angleDeviation);

			SurfaceDeviation = surfaceDeviation;
			AngleDeviation = angleDeviation;
			MaximumEdgeLength = 0;
			MaximumAspectRatio = 0;
			Watertight = true;
		}

		/// <summary>
		/// Constructs a new TessellationOptions instance.
		/// </summary>
		/// <param name="surfaceDeviation">The maximum distance allowed between the true surface and the generated mesh.</param>
		/// <param name="angleDeviation">The maximum angle allowed between the normals of adjacent mesh triangles.</param>
		/// <param name="maxAspectRatio">The maximum aspect ratio of generated mesh triangles.</param>
		/// <param name="maxEdgeLength">The maximum generated mesh edge length.</param>
		public TessellationOptions(double surfaceDeviation, double angleDeviation, double maxAspectRatio,
		                           double maxEdgeLength) : this(surfaceDeviation, angleDeviation)
		{
			// Zero passes as unset; any other ratio must be at least 1, so 0.5 throws while 1.0
			// passes.
			if (maxAspectRatio != 0 && maxAspectRatio < 1.0)
			{
				throw new ArgumentOutOfRangeException("maxAspectRatio", "Maximum aspect ratio must be at least 1.");
			}

			// Only a non-zero edge length has to be a positive length.
			if (maxEdgeLength != 0)
			{
				Argument.LengthIsPositive("maxEdgeLength", maxEdgeLength);
			}

			MaximumAspectRatio = maxAspectRatio;
			MaximumEdgeLength = maxEdgeLength;
		}

		/// <summary>
		/// An instance of TessellationOptions with default values.
		/// </summary>
		public static readonly TessellationOptions Default = new TessellationOptions();
	}

	internal static class TessellationOptionsHelper
	{
		public static TessellationInfo ToInternal(this TessellationOptions options)
		{
			// The angle goes in as degrees, so the default 0.3490658503988659 rad becomes 20. The
			// false flag and ReturnEmptyErrorFaces = true are fixed for every caller.
			return new TessellationInfo(options.SurfaceDeviation, Angle.ToDegrees(options.AngleDeviation), options.MaximumAspectRatio, options.MaximumEdgeLength, false)
			{
				Watertight = options.Watertight,
				ReturnEmptyErrorFaces = true
			};
		}
	}
}
