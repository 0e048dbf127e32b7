/*
 * Supplies a fixed list of tag kinds for accounting circles, each paired with a display name read
 * from the resource class. The plugin holds no state, and its one method builds the whole list
 * anew on every call, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.AccountingCircleTagProvider.Properties;

namespace BellaZo.IO.Datev.AccountingCircleTagProvider
{
  /// <summary>
  /// Sealed, with no fields, so all behaviour comes from the Plugin base class plus the list below.
  /// </summary>
  public sealed class PluginAccountingCircleTagProvider : Plugin, IPluginAccountingCircleTagProvider, IPlugin
  {
    /// <summary>
    /// Item1 is the tag key and Item2 its display text. The keys follow two naming forms, ending in
    /// ".Tag" or starting with "Tag.", so callers must match them by exact string.
    /// </summary>
    public IEnumerable<Tuple<string, string>> GetTagsKindAndDescription()
    {
      // A new array of thirteen pairs is made each call, and the resource strings are read again
      // each time. A caller that changes the result changes only its own copy.
      return new Tuple<string, string>[]
      {
        new Tuple<string, string>("Datev.Import.Tag", Resources.DisplayNameTagImportedFromDatev),
        new Tuple<string, string>("Datev.Import.FromExternalSystem.Tag", Resources.DisplayNameTagImportedFromExternal),
        new Tuple<string, string>("Datev.Import.ProcessedByPluginBookPipe.Tag", Resources.DisplayNameTagProcessedByPipeAfterImport),
        new Tuple<string, string>("Datev.Export.Tag", Resources.DisplayNameTagExported),
        new Tuple<string, string>("Datev.ExcludeFromExport.Tag", Resources.DisplayNameTagExcludeExplicitFromExport),
        new Tuple<string, string>("Tag.Datev.Export.Rejected", Resources.DisplayNameTagDatevExportRejected),
        new Tuple<string, string>("Tag.Datev.Export.Cancelation.After.Rejection", Resources.DisplayNameTagCancelationAfterExportRejction),
        new Tuple<string, string>("Tag.Datev.Export.Part.Rebooked.After.Rejection", Resources.DisplayNameTagReBookedPartAfterRejection),
        new Tuple<string, string>("Tag.Datev.Export.CorrectionAfterRejection", Resources.DisplayNameTagCorrectionAfterRejection),
        new Tuple<string, string>("Datev.ExcludeFromExportPairEqualIgnoreInternalAccounts.Tag", Resources.DisplayNameTagExcludeFromExportByPairs),
        new Tuple<string, string>("Tag.ExcludeFromExport.OpenItemSplit", Resources.DisplayNameTagExcludeFromExportOpenItemSplit),
        new Tuple<string, string>("Datev.Export.AccountingDateBeforeDocumentDate.Tag", Resources.DisplayNameTagDatevExportAccountingDateBeforeDocumentDate),
        new Tuple<string, string>("Datev.Export.AccountingDateAfterDocumentDate.Tag", Resources.DisplayNameTagDatevExportAccountingDateAfterDocumentDate)
      };
    }
  }
}
