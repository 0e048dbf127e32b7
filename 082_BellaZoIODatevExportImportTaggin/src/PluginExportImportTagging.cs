/*
 * Reads, sets and deletes tags of fixed DATEV export and import kinds on accounting circles,
 * handing every tag operation to the injected accounting-circle tagging plugin. The query methods
 * fetch available tags of one kind each. The setters all go through SetTags, which stores each
 * circle's Id as the tag value. DeleteTags removes tags of a given kind only for the circles
 * passed in. Every member except CreateTagParams dereferences the tagging plugin, so it must be
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ExportImportTagging
{
    public class PluginExportImportTagging : Plugin, IPluginExportImportTagging
    {
        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        /// <summary>
        /// Builds tag parameters lazily without writing anything; toValue runs once per circle each
        /// time the result is enumerated.
        /// </summary>
        public IEnumerable<TagParams<AccountingCircle>> CreateTagParams(IEnumerable<AccountingCircle> accountingCircles, string kind, Func<AccountingCircle, string> toValue)
        {
            return accountingCircles.Select(c => new TagParams<AccountingCircle> { Target = c, Kind = kind, Value = toValue(c) });
        }

        public IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesCorrectionAfterRejection()
        {
            return PluginTaggingAccountingCircle.GetAvailable("Tag.Datev.Export.CorrectionAfterRejection", true);
        }

        public IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesExludedExplicitFromExport()
        {
            return PluginTaggingAccountingCircle.GetAvailable("Datev.ExcludeFromExport.Tag", true);
        }

        public IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesExported()
        {
            return PluginTaggingAccountingCircle.GetAvailable("Datev.Export.Tag", true);
        }

        public IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesRejected()
        {
            return PluginTaggingAccountingCircle.GetAvailable("Tag.Datev.Export.Rejected", true);
        }

        public bool HasImportTag(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            // True as soon as one import tag exists for the circle; no other tag kind is
            // considered.
            return PluginTaggingAccountingCircle.Get(accountingCircle, "Datev.Import.Tag").Any();
        }

        public IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesImported()
        {
            return PluginTaggingAccountingCircle.GetAvailable("Datev.Import.Tag", true);
        }

        public void SetTagsExcludeFromExportExplicit(IEnumerable<AccountingCircle> accountingCircles)
        {
            SetTags(accountingCircles, "Datev.ExcludeFromExport.Tag");
        }

        public void SetTagsExported(IEnumerable<AccountingCircle> accountingCircles)
        {
            SetTags(accountingCircles, "Datev.Export.Tag");
        }

        public void SetTagsImported(IEnumerable<AccountingCircle> accountingCircles)
        {
            SetTags(accountingCircles, "Datev.Import.Tag");
        }

        public void SetTagsProcessedByPluginBookPipeAfterImport(IEnumerable<AccountingCircle> accountingCircles)
        {
            SetTags(accountingCircles, "Datev.Import.ProcessedByPluginBookPipe.Tag");
        }

        private void SetTags(IEnumerable<AccountingCircle> accountingCircles, string kind)
        {
            // Set is called once per package yielded by Packages(100), not once for the whole
            // sequence; a circle with Id 42 gets the tag value "42".
            foreach (var package in accountingCircles.Packages(100))
            {
                PluginTaggingAccountingCircle.Set(package.Select(ac => new TagParams<AccountingCircle> { Target = ac, Kind = kind, Value = ac.Id.ToString() }).ToArray());
            }
        }

        public IEnumerable<AccountingCircle> DeleteTags(AccountingCircle[] accountingCircles, string kind)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            // A null, empty or whitespace kind is rejected before any tags are loaded.
            Condition.ArgumentIs(kind, k => !kind.IsNullOrWhiteSpace(), nameof(kind), "");

            var allTags = PluginTaggingAccountingCircle.Get(kind, false).Available();
            // Materialised so the deletion and the returned query both see the same matched tags.
            var remaining = allTags.Where(t => accountingCircles.Any(c => t.TargetId == c.Id)).ToArray();
            // Delete is skipped when no passed circle carries a tag of this kind.
            if (remaining.Any())
            {
                PluginTaggingAccountingCircle.Delete(remaining);
            }

            // Returns only circles that had a matching tag, e.g. input [A, B] with only A tagged
            // yields [A]; Distinct drops repeated input entries.
            return accountingCircles.Where(c => remaining.Any(t => t.TargetId == c.Id)).Distinct();
        }
    }
}
