using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payment.Management {
    /// <summary>
    /// Kontrolle zur Anzeige einer Altersstruktur von Offene-Posten-Konten.
    /// </summary>
    public partial class ControlAgeStructure : ControlStandard, IControlDefaultAccountingUnit {
        /// <summary>
        /// Position der Spalte, in der die Beträge für maximales Skonto bei Verbindlichkeiten gespeichert werden.
        /// </summary>
        private int _columnCreditMaximizePercent;

        /// <summary>
        /// Position der Spalte, in der die Beträge für maximale Liquidität bei Verbindlichkeiten gespeichert werden.
        /// </summary>
        private int _columnCreditMaximizeTime;

        /// <summary>
        /// Position der Spalte, in der die Beträge für maximales Skonto bei Forderungen gespeichert werden.
        /// </summary>
        private int _columnDebitMaximizePercent;

        /// <summary>
        /// Position der Spalte, in der die Beträge für maximale Liquidität bei Forderungen gespeichert werden.
        /// </summary>
        private int _columnDebitMaximizeTime;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ControlAgeStructure"/> Klasse.
        /// </summary>
        public ControlAgeStructure() {
            InitializeComponent();
        }

        /// <summary>
        /// Ruft die Daten ab, in die die Offenen Posten gruppiert werden.
        /// </summary>
        public DateTime[] GroupingDates {
            get;
            set;
        }

        /// <summary>
        /// Baut die Anzeige mit den übergebenen Daten neu auf.
        /// </summary>
        /// <param name="balances">Auflistung mit den Datensätzen, mit deren Daten die Anzeige neu erstellt werden soll.</param>
        /// <param name="setting">Einstellungen des Moduls für den entsprechenden Modus.</param>
        public void Rebuild(SimpleBalance[] balances, Lib.PaymentSetting setting) {
            // setting must not be null, because its Mandates are read for every balance.
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            Condition.ArgumentsAreNotNull(balances, nameof(balances));
            // A balance must belong to one open-item account. With mandates set, a second account
            // is also allowed if it is null or of the mandates type.
            Condition.ArgumentsAre(balances, b => {
                return IsOpenItemBalance(b, setting.Mandates);
            }, nameof(balances), @"Auflistung darf nur Salden für einzelne Offene Posten enthalten");
            // Columns come before rows, because rows store values under the column positions that
            // BuildColumns returns.
            _grid.BeginUpdate();
            BuildColumns();
            BuildRows(balances);
            _grid.EndUpdate();
        }

        /// <summary>
        /// Ruft die als Standardwert zu verwendende Buchungskreis ab.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit {
            get;
            set;
        }

        /// <summary>
        /// Fügt das angegebene Saldo dem Wörterbuch unter dem angegebenen Schlüssel hinzu.
        /// </summary>
        /// <param name="balance">Hinzuzufügendes Saldo.</param>
        /// <param name="key">Kalenderdatum, an dem der Post fällig ist.</param>
        /// <param name="dictionary">Zu verwendendes Wörterbuch.</param>
        private static void AddBalance(SimpleBalance balance, DateTime key, Dictionary<DateTime, List<SimpleBalance>> dictionary) {
            // Balances with the same due date collect in one list, which becomes one grid row.
            if (!dictionary.TryGetValue(key, out List<SimpleBalance> list)) {
                list = new List<SimpleBalance>();
                dictionary.Add(key, list);
            }
            list.Add(balance);
        }

        /// <summary>
        /// Baut die Spalten für die Anzeige auf.
        /// </summary>
        private void BuildColumns() {
            // Without a default accounting unit, null is passed as the number format.
            var info = DefaultAccountingUnit?.NumberFormatInfo;
            _columnDebitMaximizePercent = _grid.AddColumn(info, true, new[] { "Soll (Forderungen)", "Skonto max." });
            _columnDebitMaximizeTime = _grid.AddColumn(info, true, new[] { "Soll (Forderungen)", "Liquidität max." });
            _columnCreditMaximizePercent = _grid.AddColumn(info, true, new[] { "Haben (Verbindlichkeiten)", "Skonto max." });
            _columnCreditMaximizeTime = _grid.AddColumn(info, true, new[] { "Haben (Verbindlichkeiten)", "Liquidität max." });
        }

        /// <summary>
        /// Baut die Zeilen für die Anzeige auf.
        /// </summary>
        /// <param name="balances">Auflistung mit den Datensätzen, mit deren Daten die Anzeige neu erstellt werden soll.</param>
        private void BuildRows(IEnumerable<SimpleBalance> balances) {
            // GroupingDates is taken as the ascending inclusive end dates of the periods, and
            // MaxValue closes the list with an open-ended last period. For [31.01., 28.02.] the
            // periods are MinValue–31.01., 01.02.–28.02. and 01.03.–MaxValue. Null or empty gives
            // one period covering everything.
            var list = (GroupingDates ?? new DateTime[0]).ToList();
            list.Add(DateTime.MaxValue.Date);
            var start = DateTime.MinValue.Date;
            foreach(var d in list) {
                BuildRows(start, d, balances);
                // MaxValue has no following day, so AddDays(1) would throw there.
                if(d != DateTime.MaxValue.Date) {
                    start = d.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Baut die Zeilen für die Anzeige des angegebenen Zeitraumes auf.
        /// </summary>
        /// <param name="start">Beginn des Zeitraumes.</param>
        /// <param name="end">Ende des Zeitraumes.</param>
        /// <param name="balances">Auflistung mit den Datensätzen, mit deren Daten die Anzeige neu erstellt werden soll.</param>
        private void BuildRows(DateTime start, DateTime end, IEnumerable<SimpleBalance> balances) {
            // Period node. Its child rows are added under this index.
            var index = _grid.AddNode((INumberNameDescriptionObject)null, GetPeriodString(start, end), GetDaysString(start, end), string.Empty);
            // These dictionaries are rebuilt from all balances for every period, and only the
            // matching dates are then kept.
            var debitDictionary = new Dictionary<DateTime, List<SimpleBalance>>();
            var creditDictionary = new Dictionary<DateTime, List<SimpleBalance>>();
            foreach(var balance in balances) {
                // Every balance goes into both dictionaries once. So each column pair sums all
                // balances, grouped by a different date.
                var date = GetMinDate(balance);
                AddBalance(balance, date, debitDictionary);
                var dateMax = GetMaxDate(balance);
                AddBalance(balance, dateMax, creditDictionary);
            }
            // Only due dates inside the period make child rows, sorted ascending. Dates outside
            // every period cannot occur, since the last period runs to DateTime.MaxValue.Date.
            foreach(var d in debitDictionary.Keys.Union(creditDictionary.Keys).Distinct().Where(d => d >= start && d <= end).ToList().OrderBy(d => d)) {
                var values = new Dictionary<int, decimal>();
                if (debitDictionary.TryGetValue(d, out List<SimpleBalance> debitBalances)) {
                    // Debit values are keyed by the earliest due date and fill the "Skonto max."
                    // columns. Positive amounts go to the receivables side. Negative amounts go to
                    // the payables side as positive numbers, so -50 and -30 show 80 under "Haben".
                    var positive = debitBalances.Where(b => b.Amount >= decimal.Zero).ToList();
                    var negative = debitBalances.Where(b => b.Amount < decimal.Zero).ToList();
                    if (positive.Any()) {
                        values.Add(_columnDebitMaximizePercent, positive.Sum(b => b.Amount));
                    }
                    if (negative.Any()) {
                        values.Add(_columnCreditMaximizePercent, negative.Sum(b => -b.Amount));
                    }
                }
                // Credit values are keyed by the latest due date and fill the "Liquidität max."
                // columns, with the same sign split. A balance whose terms give one date only is
                // counted in both column pairs of the same row.
                if (creditDictionary.TryGetValue(d, out List<SimpleBalance> creditBalances)) {
                    var positive = creditBalances.Where(b => b.Amount >= decimal.Zero).ToList();
                    var negative = creditBalances.Where(b => b.Amount < decimal.Zero).ToList();
                    if (positive.Any()) {
                        values.Add(_columnDebitMaximizeTime, positive.Sum(b => b.Amount));
                    }
                    if (negative.Any()) {
                        values.Add(_columnCreditMaximizeTime, negative.Sum(b => -b.Amount));
                    }
                }
                // The day count uses the single date, so each child row shows its own age.
                _grid.AddNode(index, (INumberNameDescriptionObject)null, d.ToShortDateString(), GetDaysString(d, d), string.Empty, values);
            }
        }

        /// <summary>
        /// Ruft die Anzahl der Tage zwischen den angegebenen Daten ab.
        /// </summary>
        /// <param name="start">Startdatum.</param>
        /// <param name="end">Enddatum.</param>
        private static int GetDaysBetween(DateTime start, DateTime end) {
            return end.Date.Subtract(start.Date).Days;
        }

        /// <summary>
        /// Ruft die String-Repräsentation der Tage für den angegebenen Zeitraum ab.
        /// </summary>
        /// <param name="start">Beginn des Zeitraumes.</param>
        /// <param name="end">Ende des Zeitraumes.</param>
        private static string GetDaysString(DateTime start, DateTime end) {
            // Days are counted from the date to today, so past dates are positive and future dates
            // negative. A date 10 days ago shows "10".
            if (start == end) {
                return GetDaysBetween(start, DateTime.Today).ToString();
            }
            if (start == DateTime.MinValue.Date) {
                return $"> 0";
            }
            if (end == DateTime.MaxValue.Date) {
                return $"<= {GetDaysBetween(start, DateTime.Today)}";
            }
            // The older start gives the larger number, for example "40 ... 10".
            return $"{GetDaysBetween(start, DateTime.Today)} ... {GetDaysBetween(end, DateTime.Today)}";
        }

        /// <summary>
        /// Ruft das maximale Kalenderdatum, an dem Buchungen dieses Saldo fällig sind ab.
        /// </summary>
        /// <param name="balance">Zu überprüfendes Saldo.</param>
        private static DateTime GetMaxDate(SimpleBalance balance) {
            // The cast relies on Rebuild, which accepts only balances on IOpenItemAccount. With no
            // terms, TermsStart itself is the due date.
            var account = (IOpenItemAccount)balance.Account;
            var terms = account.GetAvailableTerms().ToList();
            // The longest term gives the latest date, and so the maximum liquidity.
            return terms.Any() ? account.TermsStart.AddDays(terms.Max(t => t.Days)) : account.TermsStart;
        }

        /// <summary>
        /// Ruft das minimale Kalenderdatum, an dem Buchungen dieses Saldo fällig sind ab.
        /// </summary>
        /// <param name="balance">Zu überprüfendes Saldo.</param>
        private static DateTime GetMinDate(SimpleBalance balance) {
            var account = (IOpenItemAccount)balance.Account;
            var terms = account.GetAvailableTerms().ToList();
            // The shortest term gives the earliest date, which is the one carrying the best
            // discount.
            return terms.Any() ? account.TermsStart.AddDays(terms.Min(t => t.Days)) : account.TermsStart;
        }

        /// <summary>
        /// Ruft die String-Repräsentation für die angegebenen Datumswerte ab.
        /// </summary>
        /// <param name="start">Beginn des Zeitraumes.</param>
        /// <param name="end">Ende des Zeitraumes.</param>
        private static string GetPeriodString(DateTime start, DateTime end) {
            // The first period is open toward the past and the last toward the future, so their
            // labels show only one bound.
            if (start == DateTime.MinValue.Date) {
                return $"<= {end.ToShortDateString()}";
            }
            if (end == DateTime.MaxValue.Date) {
                return $"> {start.ToShortDateString()}";
            }
            return start != end ? $"{start.ToShortDateString()} - {end.ToShortDateString()}" : start.ToShortDateString();
        }

        /// <summary>
        /// Prüft, ob das Saldo für Offene Posten benutzt wurde.
        /// </summary>
        /// <param name="balance">Saldo, das überprüft werden soll.</param>
        /// <param name="mandates">Art der internen Belege mit Zusatzfeldern, die Mandatsbelege des Zessionars darstellt.</param>
        private static bool IsOpenItemBalance(SimpleBalance balance, IInternalAccountType mandates) {
            // Without mandates, only balances on a single account count.
            if (mandates.IsNull()) {
                return balance.Account is IOpenItemAccount && balance.Accounts.IsSingle();
            }
            return balance.Account is IOpenItemAccount && (balance.Accounts.IsSingle() || balance.Accounts.Count() == 2 && (null == balance.Accounts.ElementAt(1) || balance.Accounts.ElementAt(1).Type == mandates));
        }
    }
}
