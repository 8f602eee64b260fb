using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251.Modeler;
using OblaLio.Collections;
using OblaLio.Modeler;
using OblaLio.SessionCore;
using OblaLio.UIObjects;
using Part = OblaLio.Api.V251.Part;

namespace OblaLio.Api.V251.Unsupported
{
    /// <summary>
    /// This type covers unsupported methods related to the <see cref="Part"/> type.
    /// </summary>
    class UnsupportedPartMethodsStatic : RemoteStatic
    {
        /// <summary>
        /// Sets or clears the SuppressActiveConfiguration flag of the specified part.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="suppress">true to set the flag; false to clear it.</param>
        public void SuppressActiveConfiguration(Part part, bool suppress)
        {
            // The argument is checked on the calling thread before any task is queued.
            Argument.ObjectIsNotNull("part", part);
            // This needs write access because it changes a flag on the part.
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, new Task(() => Part.Unwrap("part", part).SuppressActiveConfiguration = suppress));
        }

        /// <summary>
        /// Returns whether the specified part has any saved groups or selection sets.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <returns>true if the part has any saved groups or selection sets; false otherwise.</returns>
        public bool HasGroups(Part part)
        {
            Argument.ObjectIsNotNull("part", part);
            return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () =>
            {
                IStoredSelectionTable table;
                // If the part does not give a single stored selection table, it is reported as
                // having no groups.
                if (!CollectionHelper.TryGetSingleMember(Part.Unwrap("part", part).GetChildren<IStoredSelectionTable>(), out table))
                    return false;

                var selectionSets = new LazyList<IStoredSelection>();
                // Named fillet selections are left out, so a part that has only those returns
                // false.
                selectionSets.AddRange(CollectionHelper.Filter(table.GetChildren<INamedSelection>(), selection => !(selection is INamedFilletSelection)));
                // Named script parameters count as groups as well.
                selectionSets.AddRange(table.GetChildren<INamedScriptParameter>());
                // The result is true when at least one qualifying selection or parameter was
                // collected.
                return !selectionSets.IsEmpty;
            });
        }
    }
}
