using OblaLio.Api.V251;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="OblaLio.Api.V251.Part"/> type.
    /// These exist as a stop-gap until these capabilities are supported and exposed in the API.
    /// </summary>
    public class PartMethods
    {
        #region Privates

        static UnsupportedPartMethodsStatic factory;

        static UnsupportedPartMethodsStatic Static
        {
            get
            {
                // The instance is created on first use and reused by every later call.
                return factory ?? (factory = SingleCall.Create<UnsupportedPartMethodsStatic>());
            }
        }

        #endregion

        /// <summary>
        /// Sets or clears the SuppressActiveConfiguration flag of the specified part.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="suppress">true to set the flag; false to clear it.</param>
        public static void SuppressActiveConfiguration(Part part, bool suppress)
        {
            // The null check and the write-task dispatch both happen inside the static
            // implementation.
            Static.SuppressActiveConfiguration(part, suppress);
        }

        /// <summary>
        /// Returns whether the specified part has any saved groups or selection sets.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <returns>true if the part has any stored selections; false otherwise.</returns>
        public static bool HasGroups(Part part)
        {
            // This only reads the part. Named fillet selections are not counted as groups.
            return Static.HasGroups(part);
        }
    }
}
