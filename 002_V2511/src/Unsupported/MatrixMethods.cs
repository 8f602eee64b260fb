using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="OblaLio.Api.V251.Geometry.Matrix"/> type.
    /// These exist as a stop-gap until these capabilities are supported and exposed in the API.
    /// </summary>
    public class MatrixMethods
    {
        #region Privates

        static UnsupportedMatrixMethodsStatic factory;

        static UnsupportedMatrixMethodsStatic Static
        {
            get
            {
                // The instance is created on first use and reused by every later call.
                return factory ?? (factory = SingleCall.Create<UnsupportedMatrixMethodsStatic>());
            }
        }

        #endregion

        /// <summary>
        /// Returns a matrix for mirroring about a plane.
        /// </summary>
        public static Matrix GetMirror(OblaLio.Api.V251.Geometry.Plane mirrorPlane)
        {
            // The plane is passed on unchanged, and the mirroring matrix is built by the static
            // implementation.
            return Static.GetMirror(mirrorPlane);
        }
    }
}
