/*
 * Offers a fixed pair of tag choices for a tag holder, picked by its runtime type: main accounts
 * and internal accounts each get one explicit option plus the same "do not provide" option, and
 * any other holder gets none.
 */
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.ProviderTagHolderObjects
{
    public class PluginTagProviderTagHolderObjects : Plugin, IPluginTagProviderTagObjects
    {
        public IEnumerable<Tag> GetProgrammaticallyTags(ITagHolderObject tagHolderObject)
        {
            // Checked before IInternalAccount, so an object implementing both gets the
            // main-account pair.
            if (tagHolderObject is IMainAccount)
            {
                return new[]
                {
                    new Tag("Bereitstellung Konto für externes DMS", "explizit Kreditor / Lieferant"),
                    new Tag("Bereitstellung Konto für externes DMS", "nicht bereitstellen")
                };
            }

            if (tagHolderObject is IInternalAccount)
            {
                return new[]
                {
                    new Tag("Bereitstellung Konto für externes DMS", "explizit Kost1"),
                    new Tag("Bereitstellung Konto für externes DMS", "nicht bereitstellen")
                };
            }

            // Unmatched holders get an empty array, not null.
            return new Tag[0];
        }

        public int Rank => 120;
    }
}
