/*
 * Implements the face operations behind FaceMethods: a minimum-radius search, sampling a grid of
 * face evaluations, and reading, writing or clearing a tag stored in the face's DisplayAlias
 * attribute. The two queries hand the modeler call to RemoteObject.Execute as a task that fills a
 * result list, which the method returns after that call. Setting or clearing a tag acts only on
 * faces whose body is a solid with no nominal body.
 */
using System;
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
    /// Methods on <see cref="Face"/> which we do not currently support.
    /// </summary>
    class UnsupportedFaceMethodsStatic : RemoteStatic
    {
        public IList<Pair<double, PointUV>> FindMinRadius(Face face, bool searchInAllSurfaceDomain)
        {
            var retvals = new List<Pair<double, PointUV>>();

            var iface = Face.Unwrap("face", face);
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, new Task(() =>
                    {
                        var results = new FastIndexList<Pair<double, OblaLio.Geometry.SurfaceEvaluation>>();
                        DefaultModeler.Modeler.FindMiniumRadiusOfCurvature(iface, results, searchInAllSurfaceDomain);

                        foreach (var item in results)
                        {
                            // Each result pairs a radius value with the UV parameter of the
                            // surface evaluation where it was found, copied into an API PointUV.
                            retvals.Add(new Pair<double, PointUV>(item.First, new PointUV(item.Second.Param.U, item.Second.Param.V)));
                        }
                    }));
            return retvals;
        }

        /// <summary>
        /// Builds a new ArgumentException on every read, so each throw gets its own instance.
        /// </summary>
        static Exception ModelerFaceBelongsToDesignBody
        {
            get
            {
                return new ArgumentException("The modeler face belongs to a design body.");
            }
        }

        public IList<IList<FaceEvaluation>> FindFaceSampleGrid(Face face, int nUDivision, int nVDivisions, double snapTol = 1e-4)
        {
            var iface = Face.Unwrap("face", face);
            IList<IList<FaceEvaluation>> retval = new List<IList<FaceEvaluation>>();
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, new Task(() =>
                {
                    // Each inner collection from the modeler becomes one row of wrapped
                    // FaceEvaluation objects, kept in the modeler's order.
                    foreach (var collection in DefaultModeler.Modeler.FindFaceSampleGrid(iface, nUDivision, nVDivisions, snapTol))
                    {
                        var row = new List<FaceEvaluation>();
                        foreach (var evaluation in collection)
                        {
                            row.Add(FaceEvaluation.Wrap(evaluation));
                        }
                        retval.Add(row);
                    }
                }));

            return retval;
        }

        public bool SetTagAttribute(Face face, string tag)
        {
            var iface = Face.Unwrap("face", face);
            var isolidbody = iface.Body as ISolidBody;
            // If the body is not a solid, the method returns false. If the solid has a nominal
            // body, the method throws instead of setting the tag.
            if (isolidbody != null)
            {
                var nominalBody = NominalBodyHelper.GetNominalBody(isolidbody);
                if (nominalBody != null)
                    throw UnsupportedFaceMethodsStatic.ModelerFaceBelongsToDesignBody;

                iface.SetAttribute(AttributeType.DisplayAlias, tag);
                return true;
            }
            return false;
        }

        public bool GetTagAttribute(Face face, ref string tag)
        {
            var iface = Face.Unwrap("face", face);

            string attributeValue = iface.GetAttribute(AttributeType.DisplayAlias);
            // A null or empty attribute counts as no tag: the tag argument keeps its incoming
            // value and the method returns false.
            if (string.IsNullOrEmpty(attributeValue))
                return false;

            tag = attributeValue;
            return true;
        }

        public bool CleanTagAttribute(Face face)
        {
            var iface = Face.Unwrap("face", face);
            var isolidBody = iface.Body as ISolidBody;
            var nominalBody = isolidBody != null ? NominalBodyHelper.GetNominalBody(isolidBody) : null;
            // Unlike SetTagAttribute, a face whose solid has a nominal body makes this return
            // false rather than throw. Clearing writes null to DisplayAlias.
            if (isolidBody != null && nominalBody == null)
            {
                iface.SetAttribute(AttributeType.DisplayAlias, null);
                return true;
            }
            return false;
        }
    }
}
