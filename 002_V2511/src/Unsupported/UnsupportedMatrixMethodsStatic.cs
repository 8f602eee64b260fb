using OblaLio.Api.V251.Geometry;
using OblaLio.SessionCore;
using Matrix = OblaLio.Api.V251.Geometry.Matrix;

namespace OblaLio.Api.V251.Unsupported
{
    using Api = OblaLio.Api;
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="Matrix"/> type.
    /// These exist as a stop-gap until these capabilities are supported and exposed in the API.
    /// </summary>
    class UnsupportedMatrixMethodsStatic : RemoteStatic
    {
        /// <summary>
        /// Returns a matrix for mirroring about a plane.
        /// </summary>
        public Matrix GetMirror(Plane mirrorPlane)
        {
            // Builds the core mirror transform about the unwrapped plane. Applying it twice gives
            // the identity.
            return Matrix.Wrap(OblaLio.Geometry.Matrix.CreateMirror(Api.V251.Geometry.Plane.Unwrap("mirrorPlane", mirrorPlane)));
        }
    }
}
