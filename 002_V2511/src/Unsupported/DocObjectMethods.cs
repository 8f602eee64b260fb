using System;
using System.Collections.Generic;
using OblaLio.Api.V251.Modeler;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.Api.V251.Unsupported
{
    public class DocObjectMethods
    {
        #region Privates

        static UnsupportedDocObjectMethodsStatic factory;

        static UnsupportedDocObjectMethodsStatic Static
        {
            get
            {
                // The instance is created on first use and reused by every later call.
                return factory ?? (factory = SingleCall.Create<UnsupportedDocObjectMethodsStatic>());
            }
        }

        #endregion

        /// <summary>
        /// Convert an object to a stable diagnostic path.
        /// </summary>
        public static string ToPath(IDocObject docObject)
        {
            return Static.ToPath(docObject);
        }

        /// <summary>
        /// Convert a stable path back to an object.
        /// </summary>
        public static IDocObject FromPath(Document doc, string path)
        {
            return Static.FromPath(doc, path);
        }

        /// <summary>
        /// Lock or unlock an entity from modifications.
        /// </summary>
        public static void LockEntities(DocObject entity, bool locked)
        {
            // The single entity is put in a list so both overloads share the collection-based lock
            // call.
            List<DocObject> targets = new List<DocObject>();
            targets.Add(entity);

            // The lock changes the document, so it runs as a write task through
            // RemoteObject.Execute on any thread.
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, new Task(() => Static.LockEntities(targets, locked)));
        }

        /// <summary>
        /// Lock or unlock entities from modifications.
        /// </summary>
        public static void LockEntities(ICollection<DocObject> entities, bool locked)
        {
            // The caller's collection is passed as is, and the lambda reads it only when the task
            // runs.
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, new Task(() => Static.LockEntities(entities, locked)));
        }
    }
}
