/*
 * Writes split validation results to one Excel worksheet: a title and detail block, a two-row
 * column header, then body rows nested as account type, account and source account, and a final
 * total row. SetCollapsed may be called before WriteToExcel to choose which groups start
 * collapsed. The list is only read while WriteToExcel runs. Type and account rows get no literal
 * amounts; WriteSumIfFormulas fills them from the rows beneath. The level argument it receives
 * matches the outline level of the rows being totalled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using DateTimeExtension = BellaZo.MelnoFen.Lib.DateTimeExtension;
using LibResources = BellaZo.Base.Lib.Properties.Resources;
using ReportsResources = BellaZo.Base.ReportsLib.Properties.Resources;
using MelnoFenResources = BellaZo.MelnoFen.Lib.Properties.Resources;

namespace BellaZo.Base.ValidateSplits
{
  /// <summary>
  /// Exportiert Ergebnisse als Excel Datei.
  /// </summary>
  public sealed class ExcelExporterSplitValidation : ExcelExporterBase
  {
    private readonly ReportParameterDefault _parameter;
    private readonly List<SplitValidation> _validations;
    /// <summary>
    /// Starts empty, so nothing is collapsed unless SetCollapsed is called. Lookups use Contains,
    /// so the equality of the IAccountType and IAccount instances decides what collapses.
    /// </summary>
    private List<INumberNameDescriptionObject> _collapsed = new List<INumberNameDescriptionObject>();

    /// <summary>
    /// Initialisiert eine Instanz des <see cref="ExcelExporterSplitValidation"/> Typs.
    /// </summary>
    /// <param name="defaultAccountingUnit">Die gültige <see cref="IAccountingUnit"/> für den Mandanten.</param>
    /// <param name="parameter">Der gültige Report <see cref="ReportParameterDefault"/> Parameter.</param>
    /// <param name="validations"><see cref="SplitValidation"/> Zusammenfassungen.</param>
    public ExcelExporterSplitValidation(IAccountingUnit defaultAccountingUnit,
      ReportParameterDefault parameter, List<SplitValidation> validations) : base(defaultAccountingUnit)
    {
      Condition.ArgumentIsNotNull(parameter, nameof(parameter));
      Condition.ArgumentIsNotNull(validations, nameof(validations));
      _parameter = parameter;
      _validations = validations;
    }

    /// <summary>
    /// Setzt eine Liste von Objekten, deren Zeilen zugeklappt dargestellt werden sollen.
    /// Unterstützt werden <see cref="IAccountType"/> für Kontozeilen und <see cref="IAccount"/> für deren Unterzeilen.
    /// </summary>
    /// <param name="collapsed">Liste von Objekten, deren Zeilen zugeklappt dargestellt werden sollen.</param>
    public void SetCollapsed(List<INumberNameDescriptionObject> collapsed)
    {
      Condition.ArgumentIsNotNull(collapsed, nameof(collapsed));
      // Only the reference is stored, so changes to the list before WriteToExcel still affect the
      // output.
      _collapsed = collapsed;
    }

    /// <inheritdoc/>
    public override void WriteToExcel(string file)
    {
      int firstHeaderRow;
      int secondHeaderRow;
      int accountRow;
      CreateWorkBook(file);
      CreateWorksheet(Properties.Resources.AccessCaption);
      WriteShapeHeader(1, 11, Properties.Resources.AccessCaption, _parameter.MandatoryClient.ToString());
      WriteShapeHeaderDetails(GetHeaderDetails(), CurrentRowIndex, 1, 11);
      RepeatColumnsUntil(2);
      // Leaves an empty row between the detail block and the column header.
      CurrentRowIndex++;
      // Ten captions fill columns 2 to 11: number, name, then the demand caption four times
      // (columns 4 to 7) and the clean caption four times (columns 8 to 11), matching the merges
      // below.
      firstHeaderRow = WriteHeaderRowColumns(2, new[]
      {
        MelnoFenResources.DisplayNameNumber,
        MelnoFenResources.DisplayNameName
      }.Concat(Enumerable.Repeat(Properties.Resources.ColumnCaptionDemand, 4)) // Abrechnung.
      .Concat(Enumerable.Repeat(Properties.Resources.ColumnCaptionClean, 4)).ToArray()); // Bereinigt.
      secondHeaderRow = WriteHeaderRowColumns(2, MelnoFenResources.DisplayNameNumber, MelnoFenResources.DisplayNameName,
        Properties.Resources.ColumnCaptionAmount, Properties.Resources.ColumnCaptionBase,
        Properties.Resources.ColumnCaptionCalculated, Properties.Resources.ColumnCaptionDifference,
        Properties.Resources.ColumnCaptionAmount, Properties.Resources.ColumnCaptionBase,
        Properties.Resources.ColumnCaptionCalculated, Properties.Resources.ColumnCaptionDifference);
      // Number and name are merged across both header rows. Demand and clean captions are merged
      // over columns 4 to 7 and 8 to 11.
      MergeV(firstHeaderRow, secondHeaderRow, 2);
      MergeV(firstHeaderRow, secondHeaderRow, 3);
      MergeH(firstHeaderRow, 4, 7);
      MergeH(firstHeaderRow, 8, 11);
      // Column 1 is 2 wide, column 2 is 10, column 3 is 30, and the eight amount columns 4 to 11
      // are 15 each.
      SetColumnWidths(new[] { 2, 10, 30 }.Concat(Enumerable.Repeat(15, 8)).ToArray());
      HideColumns(1);
      // The ten flags apply in order to columns 2 to 11, so their order must follow the header
      // captions.
      SetColumnVisibility(2, new[]
      {
        VisibleColumns.Contains("ColumnNumber"),
        VisibleColumns.Contains("ColumnName"),
        VisibleColumns.Contains("ColumnSplitValidationDemandAmount"),
        VisibleColumns.Contains("ColumnSplitValidationDemandSource"),
        VisibleColumns.Contains("ColumnSplitValidationDemandCalculated"),
        VisibleColumns.Contains("ColumnSplitValidationDemandDifference"),
        VisibleColumns.Contains("ColumnSplitValidationClearAmount"),
        VisibleColumns.Contains("ColumnSplitValidationClearSource"),
        VisibleColumns.Contains("ColumnSplitValidationClearCalculated"),
        VisibleColumns.Contains("ColumnSplitValidationClearDifference")
      });
      // Marks the first body row for the text colour range and the total formulas at the end.
      var tableBodyTop = CurrentRowIndex;

      // Groups are ordered by type number, with the name breaking ties.
      foreach (var groupedAccountType in _validations.GroupBy(v => v.Account.Type).OrderBy(v => v.Key.Number)
        .ThenBy(v => v.Key.Name))
      {
        var top = CurrentRowIndex;
        var accountType = groupedAccountType.Key;
        // Type rows sit at outline level 0 and are never collapsed.
        SetOutlineLevel(1, 0, false);
        WriteStrings(2, accountType.Number, accountType.Name);
        CurrentRowIndex++;

        foreach (var validation in groupedAccountType.OrderBy(v => v.Account.Number))
        {
          // Account rows are collapsed when their account type is in the collapsed list.
          SetOutlineLevel(1, 1, _collapsed.Contains(accountType));
          WriteStrings(2, validation.Account.Number, validation.Account.Name);
          // Kept before the increment so the account row's formulas can be written after its
          // children.
          accountRow = CurrentRowIndex;
          CurrentRowIndex++;

          foreach(var sourceValidation in validation.SourceValidations)
          {
            SetOutlineLevel(1, 2, _collapsed.Contains(validation.Account), true, -1);
            WriteStrings(2, sourceValidation.Account.Number, sourceValidation.Account.Name);
            // Each difference is amount minus calculated and ignores the base column. For example,
            // demand 100 with calculated 80 gives 20.
            WriteCurrencies(4, sourceValidation.DemandAmount, sourceValidation.DemandSourceAmount, sourceValidation.DemandCalculatedAmount,
              sourceValidation.DemandAmount - sourceValidation.DemandCalculatedAmount, sourceValidation.CleanAmount, sourceValidation.CleanSourceAmount,
              sourceValidation.CleanCalculatedAmount, sourceValidation.CleanAmount - sourceValidation.CleanCalculatedAmount);
            CurrentRowIndex++;
          }

          // The unassigned row is written only when the demand or clean remainder is nonzero.
          if (validation.DemandAmountWithoutSource != decimal.Zero || validation.CleanAmountWithoutSource != decimal.Zero)
          {
            SetOutlineLevel(1, 2, _collapsed.Contains(validation.Account), true, -1);
            WriteStrings(2, ReportsResources.NotNamedNumber, ReportsResources.NotNamedName);
            // Base and calculated are zero here, so each difference equals the unassigned
            // remainder itself.
            WriteCurrencies(4, validation.DemandAmountWithoutSource, decimal.Zero, decimal.Zero,
              validation.DemandAmountWithoutSource, validation.CleanAmountWithoutSource, decimal.Zero, decimal.Zero,
              validation.CleanAmountWithoutSource);
            CurrentRowIndex++;
          }

          // The row count excludes the account row. For example, an account at row 10 with three
          // source rows and an unassigned row leaves CurrentRowIndex at 15, giving 15 - 10 - 1 = 4
          // rows.
          WriteSumIfFormulas(accountRow, 4, 2, CurrentRowIndex - accountRow - 1, 8);
        }

        // The span covers every account and source row of this type, and the level argument picks
        // out the account rows.
        WriteSumIfFormulas(top, 4, 1, CurrentRowIndex - top - 1, 8);
      }

      // Colours columns 4 to 12 from the first body row through the total row.
      SetTextColors(tableBodyTop, 4, CurrentRowIndex, 12);
      WriteStrings(2, "Σ");
      // The total row is the row after the last group. Its span is the whole body, which is zero
      // rows when there are no validations.
      WriteSumIfFormulasBottom(CurrentRowIndex, 4, 0, CurrentRowIndex - tableBodyTop, 8);
      FormatAsSubtotal();
      Save();
    }

    /// <summary>
    /// Each pair is a label and its value. A null assessment shows the default caption, and the
    /// period is printed as begin " - " end.
    /// </summary>
    private Tuple<string, string>[] GetHeaderDetails()
    {
      return new[]
      {
        new Tuple<string, string>(LibResources.DisplayNameAssessment,
          _parameter.Assessment != null
            ? _parameter.Assessment.ToString()
            : ReportsResources.CaptionAssessmentDefault),
        new Tuple<string, string>(LibResources.DisplayNamePeriod,
          _parameter.Begin.ToMelnoFenDateString() + " - " + _parameter.End.ToMelnoFenDateString()),
      };
    }
  }
}
