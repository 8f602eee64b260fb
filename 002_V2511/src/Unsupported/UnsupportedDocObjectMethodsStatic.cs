/*
 * Carries out the document-object operations behind DocObjectMethods. It converts objects to and
 * from id paths through NominalPathHelper, and sets or clears the modification lock on a group of
 * entities. FromPath resolves the path against the DocManager context of the unwrapped document.
 * LockEntities works in two passes: it first maps every API entity to its lockable core object,
 * then writes all the locks inside one transaction.
 */
using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Geometry;
using OblaLio.UserInterface;
using OblaLio.Api.V251.Modeler;
using OblaLio.Geometry;
using OblaLio.SessionCore;
using OblaLio.Modeler;
using OblaLio.UIObjects;
using OblaLio.Core;
using OblaLio.Core.Graphics;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="DocObject"/> type.
    /// These exist as a stop-gap until these capabilities are supported and exposed in the API.
    /// </summary>
    class UnsupportedDocObjectMethodsStatic : RemoteStatic
    {
        public string ToPath(IDocObject docObject)
        {
            return NominalPathHelper.ToIdPath(DocObjectGeneral.Unwrap("docObject", docObject));
        }

        public IDocObject FromPath(Document doc, string path)
        {
            var oblalioDocument = Document.Unwrap("doc", doc);

            return DocObjectGeneral.Wrap(NominalPathHelper.FromIdPath(DocManager.Instance.GetContext(oblalioDocument), path, true));
        }

        /// <summary>
        /// Lock entities from modification.
        /// </summary>
        public void LockEntities(ICollection<DocObject> entities, bool locked)
        {
            // In the first pass, each supported entity type maps to its lockable core object. A
            // design body is locked through the nominal body of its shape's raw subject; datums,
            // coordinate systems and design curves are locked through their own unwrapped objects.
            var targets = new List<IHasModificationLock>();
            foreach (DocObject entity in entities)
            {
                IHasModificationLock target = null;
                if (entity is DesignBody)
                {
                    target = NominalBody.GetNominalBody((entity as DesignBody).Shape.RawSubject);
                }
                else if (entity is DatumPlane)
                {
                    var datum = entity as DatumPlane;
                    target = DatumPlane.Unwrap("datum", datum);
                }
                else if (entity is DatumPoint)
                {
                    var datum = entity as DatumPoint;
                    target = DatumPoint.Unwrap("datum", datum);
                }
                else if (entity is DatumLine)
                {
                    var datum = entity as DatumLine;
                    target = DatumLine.Unwrap("datum", datum);
                }
                else if (entity is CoordinateSystem)
                {
                    var coordSys = entity as CoordinateSystem;
                    target = CoordinateSystem.Unwrap("coordSys", coordSys);
                }
                else if (entity is DesignCurve)
                {
                    var designCurve = entity as DesignCurve;
                    target = DesignCurve.Unwrap("designCurve", designCurve);
                }

                // An entity of any other type leaves target null, so the whole call throws before
                // a single lock has changed.
                if (target == null)
                    throw new Exception("Not a lockable entity");

                targets.Add(target);
            }

            // In the second pass, every target gets the same On or Off value, and the changes are
            // committed together only after the loop completes.
            using (Transaction transaction = new Transaction())
            {
                try
                {
                    foreach (var target in targets)
                    {
                        target.ModificationLock = locked ? ModificationLockType.On : ModificationLockType.Off;
                    }
                    transaction.Commit();
                }
                catch { }
            }
        }
    }
}
