using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlExtensionContextContainer
    {
        /// <summary>
        /// The pages of the container: those shown for the current object, with includeHidden
        /// also those that don't handle it; with includeUnmodified also the pages without edits.
        /// </summary>
        public IEnumerable<IExtensionContext> GetExtensions(bool includeHidden, bool includeUnmodified)
        {
            var shown = GetShown();
            return _extensions.Where(e => includeHidden || shown.Contains(e)).Where(e => includeUnmodified || e.Modified).ToList();
        }
    }
}
