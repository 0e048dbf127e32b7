using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Classes
{
    /// <summary>
    ///     Gehaltszettel für einen bestimmten Zeitraum
    /// </summary>
    public class PaySlip
    {
        private readonly Dictionary<WageElement, decimal> _amounts = new Dictionary<WageElement, decimal>();
        private int _idAccountingCircle;

        /// <summary>
        ///     Erstellt einen Gehaltszettel, der für den angegebenen Zeitraum dem angegebenen Mitarbeiter zugeordnet ist
        /// </summary>
        /// <param name="schema">Schema in das dieser Gehaltszettel gehört</param>
        /// <param name="employee">Mitarbeiter, dem dieser Gehaltszettel zugeordnet werden soll</param>
        /// <param name="year">Jahr des Zeitraums des Gehaltszettels</param>
        /// <param name="month">Monat des Zeitraums des Gehaltszettels</param>
        public PaySlip(WageSchema schema, Employee employee, int year, int month)
        {
            if (schema == null) throw new ArgumentNullException("schema");
            if (employee == null) throw new ArgumentNullException("employee");

            if (month < 1 || month > 12) throw new ArgumentOutOfRangeException("month", "Der Monat muss zwischen 1 und 12 liegen");

            Schema = schema;
            Employee = employee;
            Year = year;
            Month = month;

            // The period covers the whole month, from its first to its last day. For month 2 of a
            // leap year, LastDay is the 29th.
            FirstDay = new DateTime(year, month, 1);
            // DateTime throws ArgumentOutOfRangeException for a year outside 1 to 9999, so the
            // year is checked here even though it is not checked above.
            LastDay = new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        public IMandatoryClient Client
        {
            get
            {
                // The client is read from the schema's current configuration, so it follows later
                // changes to that configuration, and it is null while no configuration is
                // registered.
                if (!Schema.ContainsConfig(Employee)) return null;

                return Schema[Employee].Client;
            }
        }

        /// <summary>
        /// Liefert die Konfiguration des Gehaltszettels (zur Zeit der Abfrage), falls diese in das Schema eingetragen wurde
        /// </summary>
        /// <remarks>
        /// Diese Eigenschaft ist <c>null</c>, wenn das Schema keine Konfigurations für den Lohnempfänger dieses Gehaltszettels enthält
        /// </remarks>
        public EmployeeConfiguration Configuration
        {
            get
            {
                if (!Schema.ContainsConfig(Employee)) return null;
                return Schema[Employee];
            }
        }

        /// <summary>
        ///     Mitarbeiter, dem dieser Gehaltszettel zugeordnet ist
        /// </summary>
        public Employee Employee { get; private set; }

        /// <summary>
        ///     erster Tag des Zeitraums dieses Gehaltszettels
        /// </summary>
        public DateTime FirstDay { get; private set; }

        public int IdAccountingCircle
        {
            get
            {
                return _idAccountingCircle;
            }
            set
            {
                // The id can be set only once, and only while it is still 0. Assigning 0 leaves it
                // settable.
                if (_idAccountingCircle == 0)
                    _idAccountingCircle = value;
                else
                    throw new InvalidOperationException("Already set");
            }
        }

        /// <summary>
        ///     letzter Tag des Zeitraums dieses Gehaltszettels
        /// </summary>
        public DateTime LastDay { get; private set; }

        /// <summary>
        ///     Monat des Zeitraums des Gehaltszettel, eine Nummer zwischen 1 und 12
        /// </summary>
        public int Month { get; private set; }

        /// <summary>
        ///     Schema, in das dieser Gehaltszettel gehört
        /// </summary>
        public WageSchema Schema { get; private set; }

        /// <summary>
        ///     Liefert den Betrag, der für den angegebenen Lohnbestandteil im Rahmen des Gehaltszettels ausgezahlt/einbehalten wird
        /// </summary>
        /// <param name="element">
        ///     Lohnbestandteil, dessen auszuzahlender Betrag ermittelt bzw. gesetzt werden soll, darf nicht
        ///     <c>null</c>
        ///     sein
        /// </param>
        /// <returns>auzuzahlender Betrag für den angegebenen Lohnbestandteil</returns>
        public decimal this[WageElement element]
        {
            get
            {
                // Reading an element that has no amount throws instead of returning 0.
                if (!Contains(element)) throw new ArgumentException("! Contains", "element");

                return _amounts[element];
            }
            set
            {
                if (element == null) throw new ArgumentNullException("element");

                // Elements from another schema are rejected. An element of this schema that is not
                // yet in its element list can still be given an amount here, and WageSchema.Add
                // will then refuse the slip.
                if (element.Schema != Schema)
                    throw new ArgumentException("Falsches Lohnschema", "element");

                // Setting an amount adds the element to the slip or overwrites the amount already
                // stored for it.
                _amounts[element] = value;
            }
        }

        /// <summary>
        ///     Jahr des Zeitraums des Gehaltszettel, eine vierstellige positive Ganzzahl
        /// </summary>
        public int Year { get; private set; }

        public override string ToString()
        {
            return string.Format("Mitarbeiter {0}: {1}", Employee.Number, GetDateString("/"));
        }

        /// <summary>
        ///     Überprüft, ob <paramref name="other" /> im selben Schema, Zeitraum und Mitarbeiter wie dieser Gehaltszettel
        ///     enthalten ist
        /// </summary>
        /// <param name="other">zu überprüfender Gehaltszettel</param>
        /// <returns>ob <paramref name="other" /> und dieser Gehaltszettel konkurrieren</returns>
        public bool Competes(PaySlip other)
        {
            Condition.ArgumentIsNotNull(other, "other");

            // Two slips compete when they share schema, employee, year and month; schema and
            // employee are compared by reference.
            return other.Schema == Schema && other.Employee == Employee && other.Year == Year && other.Month == Month;
        }

        /// <summary>
        ///     Überprüft, ob dieser Gehaltszettel den Betrag für den angegebenen Lohnbestandteil beinhaltet
        /// </summary>
        /// <param name="element">zu suchender Lohnbestandteil</param>
        /// <returns>ob der angegebene Lohnbestandteil in diesem Gehaltszettel enthalten ist</returns>
        public bool Contains(WageElement element)
        {
            Condition.ArgumentIsNotNull(element, "element");

            return _amounts.ContainsKey(element);
        }

        public AccountingCircle CreateCircle(IAccountingUnit defAccountingUnit, IDocumentType documentType, User user)
        {
            Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, "defAccountingUnit");
            Condition.ArgumentIsNotNull(documentType, "documentType");
            Condition.ArgumentIsNotNull(user, "user");

            // Without a configuration, or without allocations for elements that have an amount, no
            // booking is created and the result is null.
            if (!GetAllocations().Any()) return null;

            var circle = new AccountingCircle(defAccountingUnit, null, documentType, user);
            foreach (Allocation allocation in GetAllocations())
            {
                // Each allocation books its weighting's share of the element's amount, for example
                // factor 0.25 times an amount of 4000 gives 1000. Allocations of one element in
                // different weightings each create their own row.
                decimal amount = (allocation.Weighting.Factor * _amounts[allocation.Element]);
                // The same amount is passed twice to the row, both times with the default
                // accounting unit.
                var row = new AccountingCircleRow(circle, amount, defAccountingUnit, amount);
                row.Add(AccountingSide.Debit, allocation.Debit.GetAccounts().ToArray());
                row.Add(AccountingSide.Credit, allocation.Credit.GetAccounts().ToArray());
                circle.Add(row);
            }

            string description = string.Format("Gehaltszettel({0}) Mitarbeiter {1}, {2}", Schema.Name, Employee.Number, GetDateString("/"));
            // The booking is dated on the first day of the pay period. The document number comes
            // from schema name, employee number and period.
            circle.Add(new AccountingCircleData(FirstDay, FirstDay, GetDocumentNumber(), description, "", circle.UserCreation));

            return circle;
        }

        public IEnumerable<Allocation> GetAllocations()
        {
            // Only allocations for elements that have an amount on this slip are used, so the
            // amount lookup in CreateCircle always finds a value.
            if (Schema.ContainsConfig(Employee)) return Schema[Employee].GetAllocations().Where(a => _amounts.ContainsKey(a.Element));

            return new Allocation[0];
        }

        public string GetDocumentNumber()
        {
            // Uses the date string without a separator, for example "Name-Number-YYYYMM".
            return string.Format("{0}-{1}-{2}", Schema.Name, Employee.Number, GetDateString(""));
        }

        public string GetDateString(string separator)
        {
            // The month is padded to two digits, so month 3 with "/" gives "YYYY/03", and the
            // strings sort in period order.
            return Year.ToString() + separator + Month.ToString().PadLeft(2, '0');
        }

        /// <summary>
        ///     Liefert alle Lohnbestandteile, für die ein auszuzahlender Betrag in diesem Gehaltszettel eingestellt wurde
        /// </summary>
        /// <returns>Lohnbestandteile</returns>
        public IEnumerable<WageElement> GetElements()
        {
            return _amounts.Keys;
        }

        /// <summary>
        ///     Entfernt den Lohnbestandteil aus dem Gehaltszettel
        /// </summary>
        /// <param name="element">zu entfernender Lohnbestandteil</param>
        /// <exception cref="System.ArgumentException">
        ///     wird geworfen, wenn <see cref="Contains" />
        ///     <c>false</c> für <paramref name="element" /> liefert
        /// </exception>
        public void Remove(WageElement element)
        {
            if (!Contains(element)) throw new ArgumentException("! Contains", "element");

            _amounts.Remove(element);
        }
    }
}
