using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Stored tags of objects of type T: new tags for targets, the tags of a kind or of a target,
    /// deletion.
    /// </summary>
    public interface IPluginTagging<T> : IPlugin where T : class, IIdObject
    {
        void Delete(IEnumerable<Tag<T>> tags);

        /// <summary>
        /// The tags of the kind; deleted ones too if asked.
        /// </summary>
        IEnumerable<Tag<T>> Get(string kind, bool includeDeleted);

        /// <summary>
        /// The tags of the kind that the target carries (not deleted).
        /// </summary>
        IEnumerable<Tag<T>> Get(T target, string kind);

        /// <summary>
        /// The tags of the kind that are not deleted; with onlyPersistedTargets only those of
        /// stored targets.
        /// </summary>
        IEnumerable<Tag<T>> GetAvailable(string kind, bool onlyPersistedTargets);

        /// <summary>
        /// Reads the tags stored by others in the meantime.
        /// </summary>
        void ReLoadAsync();

        /// <summary>
        /// Stores a new tag for each of the parameters and returns them.
        /// </summary>
        List<Tag<T>> Set(params TagParams<T>[] tagParams);
    }
}
