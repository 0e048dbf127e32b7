using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public static class IPluginModelFacadeSaveAndDeleteExtension
    {
        /// <summary>
        /// Saves the new objects and deletes the old ones they replace, the saving first.
        /// </summary>
        public static void SaveAndDelete<T>(this IPluginModelFacade facade, IEnumerable<T> toSave, IEnumerable<T> toDelete)
        {
            Condition.ArgumentIsNotNull(facade, nameof(facade));
            Condition.ArgumentIsNotNull(toSave, nameof(toSave));
            Condition.ArgumentIsNotNull(toDelete, nameof(toDelete));
            var save = toSave.Cast<object>().ToArray();
            var delete = toDelete.Cast<object>().ToArray();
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
