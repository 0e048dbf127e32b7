using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Storing new objects and deleting old ones of one type in one call, as the pages that edit
    /// lists do; an empty list stores or deletes nothing.
    /// </summary>
    public static class PluginModelFacadeExtension
    {
        public static void SaveAndDelete<T>(this IPluginModelFacade facade, IEnumerable<T> toSave, IEnumerable<T> toDelete)
        {
            Condition.ArgumentIsNotNull(facade, nameof(facade));
            var save = (toSave ?? Enumerable.Empty<T>()).ToArray();
            var delete = (toDelete ?? Enumerable.Empty<T>()).ToArray();
            if (save.Any())
            {
                facade.Save(save);
            }
            if (delete.Any())
            {
                facade.Delete(delete);
            }
        }
    }
}
