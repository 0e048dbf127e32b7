using System;
using System.ComponentModel;
using System.Drawing;

namespace BellaZo.Base.Lib
{
    // The settings a report form or control offers to the setting plugins (421–429) and to the
    // tool strips of the reports (415). Those that a view model of a tool strip follows report
    // their changes through PropertyChanged.

    /// <summary>
    /// The text colours of negative, positive and zero values.
    /// </summary>
    public interface ISettingValueColors : INotifyPropertyChanged
    {
        Color TextColorNegative { get; set; }

        Color TextColorPositive { get; set; }

        Color TextColorZero { get; set; }
    }

    /// <summary>
    /// Which account degrees are shown: main accounts, open item accounts, internal accounts.
    /// </summary>
    public interface ISettingAccountDegrees : INotifyPropertyChanged
    {
        bool ShowDegreeMain { get; set; }

        bool ShowDegreeOpenItem { get; set; }

        bool ShowDegreeInternal { get; set; }
    }

    /// <summary>
    /// Whether cancelled circles and their cancellations are shown, and shown struck out.
    /// </summary>
    public interface ISettingCancelation : INotifyPropertyChanged
    {
        bool ShowCancelation { get; set; }

        bool StrikeoutCancelation { get; set; }
    }

    /// <summary>
    /// Which rows with no or a zero value are shown.
    /// </summary>
    public interface ISettingNullValues : INotifyPropertyChanged
    {
        NullValueVisibility NullValueVisibility { get; set; }
    }

    /// <summary>
    /// The visible columns by name, read and restored by the column setting (424).
    /// </summary>
    public interface ISettingColumnsBase
    {
        string[] VisibleColumns { get; set; }
    }

    /// <summary>
    /// Columns the user may show or hide: the toggleable ones, their captions and the visible
    /// ones, with events when either set changes.
    /// </summary>
    public interface ISettingColumns : ISettingColumnsBase
    {
        string[] ToggableColumns { get; }

        string GetCaption(string columnName);

        event EventHandler VisibleColumnsChanged;

        event EventHandler ToggleableColumnsChanged;
    }

    /// <summary>
    /// Whether the rows of a circle are shown compressed (one row per account).
    /// </summary>
    public interface ISettingCompressed : INotifyPropertyChanged
    {
        bool ShowCompressed { get; set; }
    }

    /// <summary>
    /// The period of a report; either end may be open.
    /// </summary>
    public interface ISettingBeginEnd : INotifyPropertyChanged
    {
        DateTime? Begin { get; set; }

        DateTime? End { get; set; }
    }

    /// <summary>
    /// Booked data, drafts or both.
    /// </summary>
    public interface ISettingTransactionData : INotifyPropertyChanged
    {
        TransactionDataEnum TransactionData { get; set; }
    }

    /// <summary>
    /// Whether amounts are shown in their own accounting unit (quantified), where the view can.
    /// </summary>
    public interface ISettingQuantified : INotifyPropertyChanged
    {
        bool ShowQuantified { get; set; }

        bool CanShowQuantified { get; }
    }

    /// <summary>
    /// Whether the data of the consolidated mandatory clients are shown together.
    /// </summary>
    public interface ISettingConsolidated : INotifyPropertyChanged
    {
        bool ShowConsolidated { get; set; }
    }

    /// <summary>
    /// A tree view that opens or closes all its nodes.
    /// </summary>
    public interface ISettingExpandAndCollapseAll
    {
        void ExpandAll();

        void CollapseAll();
    }
}
