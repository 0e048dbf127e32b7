/*
 * Builds one list of tag kind and description pairs by putting three built-in entries first and
 * then appending the entries from each tag provider plugin the kernel returns, in the order the
 * kernel returns them.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.Lib.Properties;
using System;
using System.Collections.Generic;

namespace BellaZo.Base.PluginAccountingCircleTagCollector
{
    public class PluginAccountingCircleTagCollector : Plugin, IPluginAccountingCircleTagCollector
    {
        public IEnumerable<Tuple<string, string>> GetTagsKindAndDescription()
        {
            List<Tuple<string, string>> tagsKindAndDescription = new List<Tuple<string, string>>();
            tagsKindAndDescription.AddRange(this.GetBellaZoTagsKindAndDescription());
            // Provider entries are appended without removing duplicates, so a provider that reuses
            // a built-in key yields two pairs with that key.
            foreach (IPluginAccountingCircleTagProvider plugin in this.GetPlugins())
                tagsKindAndDescription.AddRange(plugin.GetTagsKindAndDescription());
            return tagsKindAndDescription;
        }

        private IEnumerable<IPluginAccountingCircleTagProvider> GetPlugins()
        {
            // The providers are requested from the kernel again on each call rather than stored.
            return this.Kernel.GetPlugins<IPluginAccountingCircleTagProvider>();
        }

        private IEnumerable<Tuple<string, string>> GetBellaZoTagsKindAndDescription()
        {
            // Item1 is the fixed tag key and Item2 is its display text, read from the resources.
            return new Tuple<string, string>[]
            {
                new Tuple<string, string>("Tag.AccountingRowAccount.Completion", Resources.DisplayNameTagCompletionAccountingCircle),
                new Tuple<string, string>("Tag.AccountingCircle.Checked.Successfully", Resources.DisplayNameTagSuccessfullyChecked),
                new Tuple<string, string>("Tag.AccountingCircle.Checked.NotSuccessfully", Resources.DisplayNameTagNotSuccessfullyChecked)
            };
        }
    }
}
