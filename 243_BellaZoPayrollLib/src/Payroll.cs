using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Lohnzettel (Aggregat) enthält Lohnposten für einen Mitarbeiter in einem Monat.
    /// Lohnposten sind Buchugnen eines Lohnbestandteils und eines Betrags im Lohnzettel.
    /// Für jeden Lohnbestandteil eines Lohnzettels ist ein Sachkonto zugeordnet.
    /// Kommen Abrechnungsempfänger im Lohnzettel vor, so werden auch deren Anteile in Prozent erfasst (Summe pro Lohnzettel muss 100 sein).
    /// Gab es keine Verrechnung (Anteil für den Abrechnungsempfänger) auf Mitarbeiter im Lohnzettel, so wird der Verursachungsumlagensatz erfasst interpretiert (Verrechnung of 100%-ErgänzenderUmlagensatz, Anteile der Mitarbeiter zumindest in früheren Versionen)
    /// </summary>
    [DebuggerDisplay("Lohnzettel {Id} ({Employee.ToString()}, Year={Year} Month={Month})")]
    public class Payroll : UserDeletableObject<PayrollData> {

        #region Members

        /// <summary>
        /// Several Billings or Causations per project may accumulate; only the one with the highest
        /// Id per project counts as current.
        /// </summary>
        private readonly UserDeletableObjectList<Billing> _undeletedBillings = new UserDeletableObjectList<Billing>();
        private readonly UserDeletableObjectList<Causation> _undeletedCausations = new UserDeletableObjectList<Causation>();
        private readonly List<WageAccounting> _wageAccountings = new List<WageAccounting>();
        private readonly List<WageEntry> _wageEntries = new List<WageEntry>();

        #endregion Members

        #region constructor

        /// <summary>
        /// A null employee makes this a liability payslip, which cannot hold billings or
        /// causations.
        /// </summary>
        public Payroll(int year, int month, IInternalAccount employee) {
            if(year < DateTime.MinValue.Year || year > DateTime.MaxValue.Year) {
                throw new ArgumentOutOfRangeException(nameof(year));
            }
            if(month < 1 || month > 12) {
                // The message is the parameter name, not a description.
                throw new ArgumentException(nameof(month));
            }
            Year = year;
            Month = month;
            Employee = employee;
            // Billing and causation changes are forwarded through the lists' events, which is why
            // Add(Billing) does not raise OnChanged itself.
            _undeletedBillings.Changed += (a, b) => OnChanged(EventArgs.Empty);
            _undeletedCausations.Changed += (a, b) => OnChanged(EventArgs.Empty);
        }

        #endregion constructor

        #region IPayroll properties

        /// <summary>
        /// Bei True wird die Verursachung auf die Projekte gemäß der Gewichtung verteilt. (Lohnzettel vor Version 1.8.35)
        /// Bei True gibt es kein AverageCausationRate.
        /// </summary>
        public bool AllocateCausationByWeight {
            get {
                // Weight-based allocation only when no average rate is set and at least one
                // causation exists; a rate of zero with no causations yields false.
                return AverageCausationRate == 0m && _undeletedCausations.Any();
            }
        }

        /// <inheritdoc/>
        public decimal AmountBilling {
            get {
                return WageEntries.Sum(b => b.Amount);
            }
        }

        /// <inheritdoc/>
        public decimal AmountCausation {
            get {
                if(AllocateCausationByWeight) return AmountBilling;
                // Example: rate 0.5 and current causations 300 and 100 give 0.5 * 400 = 200. Only
                // the latest causation per project is summed.
                return AverageCausationRate * GetAvailableCausations().Sum(c => c.Amount);
            }
        }

        /// <summary>
        /// Taken from the latest PayrollData; zero without data, which together with causations
        /// switches to weight-based allocation.
        /// </summary>
        public decimal AverageCausationRate { get { return HasData ? GetLast().AverageCausationRate : decimal.Zero; } }

        /// <remarks>
        /// .NET Compliance. This getter is list compliant.
        /// See
        /// https://msdn.microsoft.com/de-de/library/ms229054(v=vs.100).aspx
        /// </remarks>
        public IEnumerable<IInternalAccount> BillingProjects {
            get {
                // Materialised with ToList so callers get a snapshot; projects with several
                // billings appear once.
                return _undeletedBillings.Select(b => b.Project).Distinct().ToList();
            }
        }

        /// <inheritdoc/>
        public decimal? Causation {
            get {
                // Null rather than zero distinguishes "no causation entered" from causations
                // summing to zero.
                return (GetAvailableCausations().Any()) ? GetAvailableCausations().Sum(b => b.Amount) : (decimal?)null;
            }
        }

        /// <remarks>
        /// .NET Compliance. This getter is list compliant.
        /// See
        /// https://msdn.microsoft.com/de-de/library/ms229054(v=vs.100).aspx
        /// </remarks>
        public IEnumerable<IInternalAccount> CausationProjects {
            get {
                return _undeletedCausations.Select(c => c.Project).Distinct().ToList();
            }
        }

        public IInternalAccount Employee { get; private set; }

        public bool IsFinished { get; set; }

        public DateTime PeriodBegin {
            get {
                // Year and month are validated in the constructor, so this cannot throw.
                return (new DateTime(Year, Month, 1));
            }
        }

        public DateTime PeriodEnd {
            get {
                return PeriodBegin.LastDayOfMonth();
            }
        }

        /// <summary>
        /// DEPRECARTED. ersetzt Payroll.MissingCausation.
        /// </summary>
        public decimal ImputedResult {
            get {
                // Example: causation 200 against wage sum 250 gives -50; zero whenever
                // weight-based allocation applies.
                return AmountCausation - AmountBilling;
            }
        }

        public bool IsLiability { get { return Employee == null; } }

        public int Month { get; private set; }

        public IInternalAccount PersonnelGroup {
            get {
                // Liability payslips never report a personnel group, even if data holds one.
                return HasData && !IsLiability ? GetLast().PersonnelGroup : null;
            }
        }

        public IEnumerable<WageAccounting> WageAccountings {
            get {
                return _wageAccountings.AsEnumerable();
            }
        }

        public IEnumerable<WageElement> WageElements {
            get {
                // Distinct elements as a snapshot; an element booked twice appears once.
                return _wageEntries.Select(b => b.Element).Distinct().ToList();
            }
        }

        public IEnumerable<WageEntry> WageEntries {
            get {
                return _wageEntries.AsEnumerable();
            }
        }

        public decimal? WageSum {
            get {
                // Null when there are no entries, unlike AmountBilling, which returns zero.
                return WageEntries.Any() ? WageEntries.Sum(b => b.Amount) : (decimal?)null;
            }
        }

        public int Year { get; private set; }

        #endregion IPayroll properties

        #region IPayroll methods

        public override void Add(PayrollData data) {
            Condition.ArgumentIsNotNull(data, nameof(data));
            // Data of another payroll is rejected so versions never mix between payslips.
            Condition.ArgumentIs(data, d => d.Payroll == this, nameof(data), "Veränderliche Daten gehören zu anderem Lohnzettel");
            base.Add(data);
        }

        public override string ToString() {
            return string.Format("Lohnzettel {0}, {1}", PeriodString(), Employee);
        }

        /// <summary>
        /// Fügt eine Kontierung an den Lohnzettel hinzu.
        /// </summary>
        /// <param name="accounting">Kontierung.</param>
        /// <exception cref="ArgumentNullException">Wenn accounting null ist.</exception>
        /// <exception cref="ArgumentException">Die Kontierung bezieht sich auf einen anderen Lohnzettel oder der kontierte Lohnbestandteil wird im Lohnzettel gar nicht verwendet.</exception>
        public void Add(WageAccounting accounting) {
            Condition.ArgumentIsNotNull(accounting, nameof(accounting));
            Condition.ArgumentIs(accounting, a => a.Payroll == this, nameof(accounting), "Kontierung gehört zu einem anderen Lohnzettel");
            // An element must have a wage entry before it can be accounted, so entries must be
            // added before accountings; Clone follows that order.
            Condition.ArgumentIs(accounting, a => Contains(a.Element), nameof(accounting), "Der kontierte Lohnbestandteil wird im Lohnzettel gar nicht verwendet.");

            // Re-adding the same instance is ignored, but OnChanged is still raised.
            if(!_wageAccountings.Contains(accounting)) _wageAccountings.Add(accounting);

            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fügt eine Buchung dem Lohnzettel hinzu.
        /// </summary>
        /// <param name="wageEntry">Die Buchung.</param>
        /// <exception cref="ArgumentNullException">Wenn wageEntry null ist.</exception>
        /// <exception cref="ArgumentException">Wenn die Buchung einem anderen Lohnzettel zugeordnet ist.</exception>
        public void Add(WageEntry wageEntry) {
            Condition.ArgumentIsNotNull(wageEntry, nameof(wageEntry));
            Condition.ArgumentIs(wageEntry, we => we.Payroll == this, nameof(wageEntry), "Lohnposten bezieht sich auf anderen Lohnzettel");

            if(!_wageEntries.Contains(wageEntry)) _wageEntries.Add(wageEntry);

            OnChanged(EventArgs.Empty);
        }

        /// <exception cref="InvalidOperationException">Wenn der Lohnzettel keinem Mitarbeiter gehört.</exception>
        /// <exception cref="ArgumentNullException">Wenn billing null ist.</exception>
        /// <exception cref="ArgumentException">Wenn der Abrechnungsposten einem anderen Lohnzettel zugeordnet ist.</exception>
        public void Add(Billing billing) {
            // Liability check comes first, so a liability payslip throws InvalidOperationException
            // even for a null argument.
            if(IsLiability) throw new InvalidOperationException("Abrechnungsposten können nur für Mitarbeiterlohnzettel hinzugefügt werden.");

            if(billing == null) throw new ArgumentNullException(nameof(billing));

            if(billing.Payroll != this) throw new ArgumentException("Der Abrechnungsposten bezieht sich auf einen anderen Lohnzettel");

            if(!_undeletedBillings.Contains(billing)) _undeletedBillings.Add(billing);
        }

        public void Add(Causation causation) {
            Condition.IsValidOperationIf(!IsLiability, "Verursachungsposten können nur für Mitarbeiterlohnzettel hinzugefügt werden.");
            Condition.ArgumentIsNotNull(causation, nameof(causation));
            Condition.ArgumentIs(causation, c => c.Payroll == this, nameof(causation), "Der Verursachungsposten bezieht sich auf einen anderen Lohnzettel");

            if(!_undeletedCausations.Contains(causation)) _undeletedCausations.Add(causation);

            OnChanged(EventArgs.Empty);
        }

        public bool BillingEquals(Payroll payroll) { 
            // Projects must match as sets and each current weighting must be equal; duplicate
            // billings per project are resolved to the latest.
            return payroll.BillingProjects.SetEquals(BillingProjects) 
                && BillingProjects.All(p => payroll.GetBillingWeighting(p) == GetBillingWeighting(p));
        }


        public bool CausationEquals(Payroll payroll) {
            return payroll.CausationProjects.SetEquals(CausationProjects)
                && payroll.GetAvailableCausations().All(c => GetCausationAmount(c.Project) == c.Amount)
                && payroll.AverageCausationRate == AverageCausationRate;
        }

        /// <summary>
        /// Returns a new payroll with all data from this instance.
        /// </summary>
        /// <returns>a new payroll as a clone of this instance.</returns>
        public Payroll Clone() {
            // Copy order matters: wage entries before accountings, because Add(WageAccounting)
            // requires the element to be in use.
            Payroll result = new Payroll(Year, Month, Employee);
            CopyData(this, result);
            CopyWageEntries(this, result);
            CopyWageAccountings(this, result);
            // Only the current billing and causation per project are copied, so superseded ones
            // are dropped in the clone.
            CopyBilling(this, result);
            CopyCausation(this, result);
            return result; 
        }

        /// <summary>
        /// Same employee and period; two liability payslips of one month compete since both
        /// employees are null.
        /// </summary>
        public bool Competes(Payroll payroll) {
            return payroll.Employee == Employee
                && payroll.Year == Year
                && payroll.Month == Month;
        }

        /// <summary>
        /// Dient zum prüferen, ob der Lohnzettel den angegebenen Lohtbestandteil enthält (als Lohnbestandteil).
        /// </summary>
        /// <param name="element">Der Lohnbestandteil.</param>
        /// <returns>True wenn der Lohnzettel den Lohnbestandteil enthält.</returns>
        public bool Contains(WageElement element) {
            return _wageEntries.Any(e => e.Element == element);
        }

        public static void CopyBilling(Payroll from, Payroll to) {
            foreach(var b in from.GetAvailableBillings()) {
                to.Add(new Billing(to, b.Project, b.Weighting));
            }
        }

        public static void CopyCausation(Payroll from, Payroll to) {
            foreach(var b in from.GetAvailableCausations()) {
                to.Add(new Causation(to, b.Project, b.Amount));
            }
        }

        public static void CopyData(Payroll from, Payroll to) {
            // Copies only the latest data version, using the PersonnelGroup getter, so a liability
            // payslip copies a null group.
            if(from.HasData) ((VersionedDataObject<PayrollData>)to).Add(new PayrollData(to, from.PersonnelGroup, from.AverageCausationRate));
        }

        public static void CopyWageAccountings(Payroll from, Payroll to) {
            foreach(var b in from.WageAccountings) {
                to.Add(new WageAccounting(to, b.Element, b.Account));
            }
        }

        public static void CopyWageEntries(Payroll from, Payroll to) {
            foreach(var b in from.WageEntries) {
                to.Add(new WageEntry(to, b.Element, b.Amount));
            }
        }

        public bool DataEquals(Payroll payroll) {
            return PersonnelGroup == payroll.PersonnelGroup
                && AverageCausationRate == payroll.AverageCausationRate;
        }

        /// <summary>
        /// Returns weather two instances have equal WageEntries, Billings and Causations.
        /// It's independent from persistent state and time.
        /// </summary>
        /// <returns>True if this instance and the payroll ar equal.</returns>
        public bool Equals(Payroll payroll) {
            if(!(Competes(payroll)
                && WageEntryEquals(payroll)
                && BillingEquals(payroll)
                && CausationEquals(payroll)))
                return false;
            return true;
        }

        /// <summary>
        /// Diese Methode liefert das zulezt erfasst Konto, das für den Lohnbestandteil element im Lohnzettel aktiv ist.
        /// </summary>
        /// <param name="element">Der Lohnbestandteil.</param>
        /// <returns>Null wenn kein Konto zugeordnet ist oder das erste Konto mit der höchsten Id (zuletzt kontiert).</returns>
        public IMainAccount GetAccount(WageElement element) {
            // Highest Id wins; null when the element was never accounted.
            return _wageAccountings.Where(w => w.Element == element).OrderBy(w => w.Id).LastOrDefault()?.Account;
        }

        /// <summary>
        /// Returns the last provided Billing per Project. (they are unique per Payroll)
        /// </summary>
        /// <returns>Last provided Billing per Project.</returns>
        public IEnumerable<Billing> GetAvailableBillings() {
            // Groups by project and keeps the highest Id in each group.
            return _undeletedBillings.GroupBy(b => b.Project).Select(Last);
        }

        /// <summary>
        /// Returns the last provided Causation per Project.
        /// </summary>
        /// <returns>the actual causations.</returns>
        public IEnumerable<Causation> GetAvailableCausations() {
            return _undeletedCausations.GroupBy(b => b.Project).Select(Last);
        }

        public decimal? GetBillingWeighting(IInternalAccount project) {
            return GetBilling(project)?.Weighting;
        }

        public decimal? GetCausationAmount(IInternalAccount project) {
            return GetCausation(project)?.Amount;
        }

        public IEnumerable<WageEntry> GetWageEntries(WageElement element) {
            return _wageEntries.Where(b => b.Element == element);
        }

        public IEnumerable<decimal> GetWageEntriesAmounts(WageElement element) {
            return GetWageEntries(element).Select(b => b.Amount);
        }

        public bool WageEntryEquals(Payroll payroll) {
            // Element sets must match first; then amounts per element are compared with multiplicity.
            if(!payroll.WageElements.SetEquals(WageElements)) return false;
            return WageElements.All(e => WageEntriesAmountsEqual(payroll, e));
        }

        #region helper

        private Billing GetBilling(IInternalAccount project) {
            return Last(_undeletedBillings.Where(b => b.Project == project));
        }

        private Causation GetCausation(IInternalAccount project) {
            return Last(_undeletedCausations.Where(b => b.Project == project));
        }

        private static T Last<T>(IEnumerable<T> idObjects) where T : IIdObject {
            // Null (default) when the sequence is empty.
            return idObjects.OrderBy(b => b.Id).LastOrDefault();
        }

        private string PeriodString() {
            // Zero-pads the month, e.g. year 2020, month 3 gives "202003".
            return Year.ToString() + ((Month < 10) ? "0" : string.Empty) + Month.ToString();
        }

        private bool WageEntriesAmountsEqual(Payroll payroll, WageElement e) {
            // Sorted comparison ignores order but keeps multiplicity, so amounts 10, 10 and a
            // single 10 differ.
            return GetWageEntriesAmounts(e).OrderBy(a => a).SequenceEqual(payroll.GetWageEntriesAmounts(e).OrderBy(a => a));
        }

        #endregion helper

        #endregion IPayroll methods
    }

    /// <summary>
    /// Versioned payroll data; a null personnel group is allowed and the payroll is required.
    /// </summary>
    public class PayrollData : UserCreatedObject {

        public PayrollData(
            Payroll payroll,
            IInternalAccount personnelGroup,
            decimal averageCausationRate
            ) {
            if(payroll == null) {
                throw new ArgumentNullException(nameof(payroll));
            }
            Payroll = payroll;
            PersonnelGroup = personnelGroup;
            AverageCausationRate = averageCausationRate;
        }

        public decimal AverageCausationRate { get; private set; }

        public IInternalAccount PersonnelGroup { get; private set; }

        public Payroll Payroll { get; private set; }
    }
}
