using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Collections;
using OblaLio.Core;
using OblaLio.Modeler;
using OblaLio.SessionCore;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="OblaLio.Api.V251.Modeler.Face"/> type.
    /// These exist as a stop-gap until these capabilities are supported and exposed in the API.
    /// </summary>
    public class FaceMethods
    {
        #region Privates

        static UnsupportedFaceMethodsStatic factory;

        static UnsupportedFaceMethodsStatic Static
        {
            get
            {
                // The instance is created on first use and reused by every later call.
                return factory ?? (factory = SingleCall.Create<UnsupportedFaceMethodsStatic>());
            }
        }

        #endregion

        /// <summary>
        /// This overload passes false, so the search does not cover the whole surface domain.
        /// </summary>
        public static IList<Pair<double, PointUV>> FindMinRadius(Face face)
        {
            return Static.FindMinRadius(face, false);
        }

        public static IList<Pair<double, PointUV>> FindMinRadius(Face face, bool searchInAllSurfaceDomain)
        {
            return Static.FindMinRadius(face, searchInAllSurfaceDomain);
        }

        /// <summary>
        /// Each value in the result is a list of face evaluations. The snap tolerance defaults to
        /// 1e-4 and is passed on unchanged.
        /// </summary>
        public static IList<IList<FaceEvaluation>> FindFaceSampleGrid(Face face, int nUDivision, int nVDivisions, double snapTol = 1e-4)
        {
            return Static.FindFaceSampleGrid(face, nUDivision, nVDivisions, snapTol);
        }

        /// <summary>
        /// Set a tag to the face. The tag will be set as an attribute to the face.
        ///  To clean the tag, call CleanTagAttribute.
        /// </summary>
        public static bool SetTagAttribute(Face face, string name)
        {
            // The tag is stored as an attribute on the face and stays until CleanTagAttribute is
            // called.
            return Static.SetTagAttribute(face, name);
        }

        /// <summary>
        /// Get the tag attribute of the face.
        /// </summary>
        public static bool GetTagAttribute(Face face, ref string name)
        {
            // The tag is returned through the ref parameter, and the bool return reports success.
            return Static.GetTagAttribute(face, ref name);
        }

        /// <summary>
        /// Clean the tag attribute of the face.
        /// </summary>
        public static bool CleanTagAttribute(Face face)
        {
            return Static.CleanTagAttribute(face);
        }
    }
}
