/*
 * Holds the state of the create-report form and decides whether it may be accepted. The caller
 * fills the three observable lists. The chosen row and column schemas must come from those lists.
 * Any change to Number, Name or either schema recomputes CanAccept and Status, but Description
 * does not. Each change to Reports proposes a number when none is entered.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using BellaZo.Mapping.CreateReport.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Mapping.CreateReport
{
    public sealed class ViewModelCreateReport : TemplateModel
    {
        readonly ObservableCollection<IColumnSchema> _columnSchemas = new ObservableCollection<IColumnSchema>();
        readonly ObservableCollection<IReport>       _reports       = new ObservableCollection<IReport>();
        readonly ObservableCollection<IRowSchema>    _rowSchemas    = new ObservableCollection<IRowSchema>();

        /// <summary>
        /// Subscribing here means the caller's AddRange on Reports already triggers a number
        /// suggestion.
        /// </summary>
        public ViewModelCreateReport() => _reports.CollectionChanged += _reports_CollectionChanged;

        public bool CanAccept
        {
            get => Get<bool>(() => CanAccept);
            private set => Set(value, () => CanAccept);
        }

        public IColumnSchema ColumnSchema
        {
            get => Get<IColumnSchema>(() => ColumnSchema);
            // Null clears the selection. Any other value must already be in ColumnSchemas, so the
            // list has to be filled before a schema is assigned. Acceptance is recomputed only
            // when Set returns true.
            set { Condition.ArgumentIs(value, v => v == null || _columnSchemas.Contains(v)); if (Set(value, () => ColumnSchema)) UpdateCanAccept(); }
        }

        public ObservableCollection<IColumnSchema> ColumnSchemas => _columnSchemas;

        public string Description { get => Get<string>(() => Description); set => Set(value, () => Description); }

        public string Name { get => Get<string>(() => Name); set { if (Set(value, () => Name)) UpdateCanAccept(); } }

        public string Number { get => Get<string>(() => Number); set { if (Set(value, () => Number)) UpdateCanAccept(); } }

        public ObservableCollection<IReport> Reports => _reports;

        public IRowSchema RowSchema
        {
            get => Get<IRowSchema>(() => RowSchema);
            set { Condition.ArgumentIs(value, v => v == null || _rowSchemas.Contains(v)); if (Set(value, () => RowSchema)) UpdateCanAccept(); }
        }

        public ObservableCollection<IRowSchema> RowSchemas => _rowSchemas;

        public string Status { get => Get<string>(() => Status); set => Set(value, () => Status); }

        void CanNotAccept(string status) { CanAccept = false; Status = status; }

        /// <summary>
        /// A number typed by the user is kept. Only a null or blank Number is replaced, and that
        /// assignment goes through the setter, which recomputes acceptance.
        /// </summary>
        void TryToSuggestNumber() { if (string.IsNullOrWhiteSpace(Number)) Number = Util.NextNumber(_reports); }

        /// <summary>
        /// The checks run in order and stop at the first failure: missing number, number already
        /// taken by an available report, then missing name. Only if all pass does the form become
        /// acceptable with the ready status.
        /// </summary>
        void UpdateCanAccept()
        {
            if (string.IsNullOrEmpty(Number)) CanNotAccept(Resources.StatusInsertNumber);
            else if (_reports.Available().IsOccupied(Number)) { var r = _reports.Available().ByNumber(Number); var s = string.Format(Resources.StatusNumberCollision, Number, r); CanNotAccept(s); }
            else if (string.IsNullOrWhiteSpace(Name)) CanNotAccept(Resources.StatusInsertName);
            else { CanAccept = true; Status = Resources.StatusReady; }
        }

        void _reports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { TryToSuggestNumber(); }
    }
}
