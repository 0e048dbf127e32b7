/*
 * Supplies the columns of a list of continuous obligations. The constructor registers ten columns,
 * each with a key, a caption, an alignment and sometimes a comparison. GetColumnValue then turns a
 * key and an obligation into the value shown in that cell. Dates show as short date text and are
 * blank when absent. The amount is formatted through the accounting unit taken from
 * PluginModelFacade. The four comparers sort the date and amount columns by their underlying
 * values instead of their display text.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.ContinuousObligations.Plugins
{
    public sealed class PluginColumnSupplier : TemplatePluginColumnSupplier<ContinuousObligation>
    {

        /// <summary>
        /// Each key here must appear both in a constructor registration and as a case in
        /// GetColumnValue, since a registered key with no case falls through to the
        /// ArgumentException.
        /// </summary>
        private const string _COLUMN_AMOUNT                 = "columnAmount";
        private const string _COLUMN_BEGIN                  = "columnBegin";
        private const string _COLUMN_DOCUMENT_NUMBER_TYPE   = "docmentNumberType"; // due to word file column do not use this token
        private const string _COLUMN_DUE                    = "columnDue";
        private const string _COLUMN_END                    = "columnEnd";
        private const string _COLUMN_MAX_ACCOUNTING_DATE    = "columnMaxAccountingDate";
        private const string _COLUMN_MEMO                   = "columnMemo";
        private const string _COLUMN_NEXT_DATE              = "columnNextDate";
        private const string _COLUMN_TAG                    = "columnTag";
        private const string _COLUMN_TEXT                   = "columnText";

        public PluginColumnSupplier() : base()
        {
            // Begin, End, Amount and NextDate get their own comparers because their cells hold
            // formatted text. Compared as text, "10/1/2020" would sort before "9/1/2020", and
            // "10.00" before "9.00".
            AddColumn<String>(_COLUMN_BEGIN, Resources.ColumnCaptionBegin, HorizontalAlignment.Left, CompareBegin);
            AddColumn<String>(_COLUMN_END, Resources.ColumnCaptionEnd, HorizontalAlignment.Left, CompareEnd);
            AddColumn<String>(_COLUMN_TAG, Resources.ColumnCaptionTag, HorizontalAlignment.Left);
            AddColumn<String>(_COLUMN_TEXT, Resources.ColumnCaptionBookingText, HorizontalAlignment.Left);
            AddColumn<String>(_COLUMN_MAX_ACCOUNTING_DATE, Resources.ColumnCaptionMaxAccountingDate, HorizontalAlignment.Left);
            AddColumn<String>(_COLUMN_MEMO, Resources.ColumnCaptionMemo, HorizontalAlignment.Left);
            AddColumn<String>(_COLUMN_DOCUMENT_NUMBER_TYPE, Resources.ColumnCaptionDocumentType, HorizontalAlignment.Left);
            AddColumn<String>(_COLUMN_AMOUNT, Resources.ColumnCaptionAmount, HorizontalAlignment.Right, CompareByAmount);
            // Unlike the other columns, this one is registered with Int32 as its type.
            AddColumn<Int32>(_COLUMN_DUE, Resources.ColumnCaptionDue, HorizontalAlignment.Right);
            AddColumn<String>(_COLUMN_NEXT_DATE, Resources.ColumnCaptionNextDate, HorizontalAlignment.Right, CompareNextDate);
        }


        protected override object GetColumnValue(string columnName, ContinuousObligation continuousObligation)
        {
            switch (columnName)
            {
                case _COLUMN_BEGIN:
                    return ToShortDateString(continuousObligation.Begin);
                case _COLUMN_END:
                    return ToShortDateString(continuousObligation.End);
                case _COLUMN_TAG:
                    return continuousObligation.GetTagsInAlphabeticalOrderMandatoryClientTagFirst();
                case _COLUMN_TEXT:
                    return continuousObligation.Text;
                case _COLUMN_MAX_ACCOUNTING_DATE:
                    return ToShortDateString(continuousObligation.MaxAccountingDate);
                case _COLUMN_MEMO:
                    return continuousObligation.Memo;
                case _COLUMN_DOCUMENT_NUMBER_TYPE:
                    // The document type's name is read only when HasData is true, and otherwise
                    // the cell is blank.
                    return continuousObligation.HasData ? continuousObligation.DocumentType.Name : String.Empty;
                case _COLUMN_AMOUNT:
                    return GetFormattedAmount(continuousObligation);
                case _COLUMN_DUE:
                    return continuousObligation.GetDue();
                case _COLUMN_NEXT_DATE:
                    return GetStringForNextDate(continuousObligation);
                default:
                    throw new ArgumentException("columnName");
            }
        }

        private static Int32 CompareBegin(ContinuousObligation x, ContinuousObligation y)
        {
            return Compare(x.Begin, y.Begin);
        }

        /// <summary>
        /// Obligations without an amount sort before any that have one. For example, null against 5
        /// gives -1, and two nulls compare as equal.
        /// </summary>
        private static Int32 CompareByAmount(ContinuousObligation x, ContinuousObligation y)
        {
            Decimal? xAmount = x.GetAmount();
            Decimal? yAmount = y.GetAmount();

            if (xAmount == null && yAmount == null) return 0;
            if (xAmount == null) return -1;
            if (yAmount == null) return 1;

            return xAmount.Value.CompareTo(yAmount.Value);
        }

        private static Int32 CompareEnd(ContinuousObligation x, ContinuousObligation y)
        {
            return Compare(x.End, y.End);
        }

        private static Int32 CompareNextDate(ContinuousObligation x, ContinuousObligation y)
        {
            return Compare(x.GetNextDate(), y.GetNextDate());
        }

        /// <summary>
        /// Gives an empty string when there is no amount. Otherwise the default IAccountingUnit
        /// from the facade formats the value, so the facade must be set before this column is read.
        /// </summary>
        private string GetFormattedAmount(ContinuousObligation continuousObligation)
        {
            Decimal? amount = continuousObligation.GetAmount();
            return amount == null ? String.Empty : PluginModelFacade.Default<IAccountingUnit>().ToString(amount.Value);
        }

        private static String GetStringForNextDate(ContinuousObligation continuousObligation)
        {
            // DateTime.MinValue is treated like null here.
            DateTime? nextDate = continuousObligation.GetNextDate();
            // A missing next date is shown blank.
            return (nextDate == null || nextDate == DateTime.MinValue ? String.Empty : nextDate.Value.ToShortDateString());
        }

        /// <summary>
        /// Shared by the Begin, End and MaxAccountingDate cells. The text follows the current
        /// culture's short date pattern.
        /// </summary>
        private static String ToShortDateString(DateTime? dateTime)
        {
            return dateTime == null ? String.Empty : dateTime.Value.ToShortDateString();
        }


        /// <summary>
        /// Only GetFormattedAmount reads this property, and it dereferences it directly.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

    }
}
