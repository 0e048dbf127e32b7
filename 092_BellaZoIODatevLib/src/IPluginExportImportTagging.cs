/*
 * Plugin that marks accounting circles with tags for export and import states, working through a
 * required IPluginTagging for AccountingCircle. Tags are set per state: exported, imported,
 * excluded from export, or processed after import. Tagged circles are read back per state,
 * including rejected and corrected after rejection. Tags are deleted by kind.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExportImportTagging : global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        #region Presumptions
        [RequirementAttribute]
        IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }
        #endregion

        /// <summary>
        /// Builds tag parameters for the given circles from a kind string and toValue, a function
        /// that turns a circle into a string.
        /// </summary>
        IEnumerable<TagParams<AccountingCircle>> CreateTagParams(IEnumerable<AccountingCircle> accountingCircles, string kind, Func<AccountingCircle, string> toValue);
        IEnumerable<AccountingCircle> DeleteTags(AccountingCircle[] accountingCircles, string kind);

        IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesCorrectionAfterRejection();
        IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesExludedExplicitFromExport();
        IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesExported();
        IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesImported();
        IEnumerable<Tag<AccountingCircle>> GetTaggedAccountingCirclesRejected();
        bool HasImportTag(AccountingCircle accountingCircle);
        void SetTagsExcludeFromExportExplicit(IEnumerable<AccountingCircle> accountingCircles);
        void SetTagsExported(IEnumerable<AccountingCircle> accountingCircles);
        void SetTagsImported(IEnumerable<AccountingCircle> accountingCircles);
        void SetTagsProcessedByPluginBookPipeAfterImport(IEnumerable<AccountingCircle> accountingCircles);
    }
}
