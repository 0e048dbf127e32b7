/*
 * Holds the finish-payroll form's selections and raises PropertyChanged for the bound ones.
 * Setting Employee or PersonalGroup to a new value also fires a demand event carrying that value,
 * so a listener can fill in the related selection. If such a listener sets the other property in
 * reply, the equality checks in both setters stop the exchange once a value repeats. FinishEntire
 * is derived from Employee alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.FinishPayroll
{
    /// <summary>
    /// The choices of the finish-payroll form: personnel group, employee, period, document type,
    /// text and memo. Choosing an employee asks for his personnel group (DemandPersonalGroup),
    /// choosing a personnel group asks for its employees (DemandEmployees).
    /// </summary>
    public class ViewModelFinishPayroll : INotifyPropertyChanged
    {
        private IInternalAccount _employee;
        /// <summary>
        /// Starts as an empty list, so Employees is never null before the first employee list
        /// arrives.
        /// </summary>
        private IEnumerable<IInternalAccount> _employees = new List<IInternalAccount>();
        private IInternalAccount _personalGroup;
        private DateTime? _beginFinish;
        private DateTime? _endFinish;

        /// <summary>
        /// Each sequence is copied to a list once, so later reads never re-run the caller's query.
        /// A null argument throws in ToList.
        /// </summary>
        public ViewModelFinishPayroll(IEnumerable<IDocumentType> documentTypes, IEnumerable<IInternalAccount> personalGroups, IEnumerable<DatePeriod> periods)
        {
            DocumentTypes = documentTypes.ToList();
            PersonalGroups = personalGroups.ToList();
            Periods = periods.ToList();
            // Preselects the first document type, or null when documentTypes is empty.
            DocumentType = DocumentTypes.FirstOrDefault();
            // Text and memo start as empty strings, not null.
            BookingText = string.Empty;
            BookingMemo = string.Empty;
        }

        public event EventHandler<TypedEventArgs<IInternalAccount>> DemandEmployees;

        public event EventHandler<TypedEventArgs<IInternalAccount>> DemandPersonalGroup;

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<IDocumentType> DocumentTypes { get; }

        public IEnumerable<IInternalAccount> PersonalGroups { get; }

        public IEnumerable<DatePeriod> Periods { get; }

        public IEnumerable<IInternalAccount> Employees
        {
            get { return _employees; }
            set
            {
                // Null becomes an empty list and any other sequence is copied. With no equality
                // check here, every assignment raises PropertyChanged.
                _employees = (value ?? new List<IInternalAccount>()).ToList();
                OnPropertyChanged(nameof(Employees));
            }
        }

        public IInternalAccount Employee
        {
            get { return _employee; }
            set
            {
                if (_employee == value) return;
                _employee = value;
                OnPropertyChanged(nameof(Employee));
                // Also raised when the employee is cleared, with a null argument.
                DemandPersonalGroup?.Invoke(this, new TypedEventArgs<IInternalAccount>(value));
            }
        }

        public IInternalAccount PersonalGroup
        {
            get { return _personalGroup; }
            set
            {
                if (_personalGroup == value) return;
                _personalGroup = value;
                OnPropertyChanged(nameof(PersonalGroup));
                // Raised for a cleared group too, with a null argument.
                DemandEmployees?.Invoke(this, new TypedEventArgs<IInternalAccount>(value));
            }
        }

        public DateTime? BeginFinish
        {
            get { return _beginFinish; }
            set { _beginFinish = value; OnPropertyChanged(nameof(BeginFinish)); }
        }

        public DateTime? EndFinish
        {
            get { return _endFinish; }
            set { _endFinish = value; OnPropertyChanged(nameof(EndFinish)); }
        }

        /// <summary>
        /// DocumentType, BookingText and BookingMemo raise no PropertyChanged, so a binding does
        /// not see changes made to them in code.
        /// </summary>
        public IDocumentType DocumentType { get; set; }

        public string BookingText { get; set; }

        public string BookingMemo { get; set; }

        /// <summary>
        /// True when the payrolls of all employees (of the personnel group, if chosen) are to be
        /// finished, i.e. no single employee is chosen.
        /// </summary>
        public bool FinishEntire => Employee == null;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
