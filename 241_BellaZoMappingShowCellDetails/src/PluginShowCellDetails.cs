using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ShowCellDetails.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Mapping.ShowCellDetails
{
  public sealed class PluginShowCellDetails : TemplatePluginContextFunction<GeneratorCell>
  {
    public PluginShowCellDetails()
    {
      CaptionSingular = Resources.Caption;
      Shortcut = Resources.Shortcut.Parse<Keys>();
      Rank = "base-10_report_30_details";
      Category = ContextFunctionCategory.Details;
    }

    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginDetails PluginDetails { get; set; }

    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

    protected override void Call(GeneratorCell cell)
    {
      var query = cell.ToQueryParameter();

      var title    = cell.Account + " × " + cell.Column;
      var compress = GetCompressDate(cell);

      var creator = new CreatorDetails(title, query, compress);
      var worker = new BackgroundJob(title);
      // Loading and building run off the UI thread; the details window opens on completion, and
      // only if the job was not cancelled.
      worker.DoWork += (b, c) =>
      {
        var accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(query);
        creator.AddRange(accountingCircles.ToList());
      };
      worker.RunWorkerCompleted += (b, c) =>
      {
        if (!worker.Cancelled)
          PluginDetails.Show(creator.GetDetails());
      };
      worker.RunWorkerAsync();
    }

    /// <summary>
    /// Only progression cells carry the opening balance from the column's begin date. Other cells, or a
    /// column without a begin date, use DateTime.MinValue, so nothing is earlier and every entry is
    /// listed.
    /// </summary>
    private static DateTime GetCompressDate(GeneratorCell cell) => cell.Type == CellType.ProgressionOnly ? cell.Column.Begin.GetValueOrDefault() : DateTime.MinValue;

    /// <summary>
    /// Cells without a balance of their own (ignored or empty) never offer this function.
    /// </summary>
    protected override Boolean Handle(GeneratorCell cell) => cell.Type != CellType.Ignored && cell.Type != CellType.Empty;
  }
}
