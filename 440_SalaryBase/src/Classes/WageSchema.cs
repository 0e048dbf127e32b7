using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Classes
{
    /// <summary>
    ///     Das Lohnschema mit Lohnbestandteilen, Mitarbeiterkonfigurationen und Gehaltszetteln
    /// </summary>
    public class WageSchema
    {
        private readonly Dictionary<Employee, EmployeeConfiguration> _configs = new Dictionary<Employee, EmployeeConfiguration>();
        private readonly Dictionary<string, WageElement> _elements = new Dictionary<string, WageElement>();
        private readonly List<PaySlip> _payslips = new List<PaySlip>();

        /// <summary>
        ///     Erstellt ein leeres neues Schema das den angegebenen Namen trägt
        /// </summary>
        /// <param name="name">Name des zu erstellenden Lohnschemas</param>
        public WageSchema(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Ruft die Konfiguration ab, die für den angegebenen Mitarbeiter in dieses Schema eingetragen wurde
        /// </summary>
        /// <param name="employee">Mitarbeiter, dessen Konfiguration erfragt wird</param>
        /// <returns>Konfiguration, die für den Mitarbeiter in das Schema eingetragen wurde, oder <c>null</c>, wenn keine eingetragen wurde</returns>
        /// <exception cref="System.ArgumentNullException">
        /// wird geworfen, wenn <paramref name="employee"/> auf <c>null</c> gesetzt wird
        /// </exception>
        public EmployeeConfiguration this[Employee employee]
        {
            get
            {
                // Returns null for an employee without a configuration instead of throwing; a null
                // employee still throws in ContainsConfig.
                if (!ContainsConfig(employee)) return null;
                return _configs[employee];
            }
            set
            {
                if (employee == null) throw new ArgumentNullException("employee");
                if (value == null) throw new ArgumentNullException("value");

                // A configuration may only be registered in the schema it was created for.
                if (value.Schema != this) throw new ArgumentException("Das Schema der Konfiguration ist falsch", "value");

                // Changed fires only when the stored reference actually changes; assigning the
                // same instance again is silent.
                if (!ContainsConfig(employee) || value != _configs[employee])
                {
                    _configs[employee] = value;
                    OnChanged();
                }
            }
        }

        public event EventHandler Changed;

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Fügt dem Schema einen Lohnbestandteil hinzu
        /// </summary>
        /// <param name="element">hinzuzufügender Lohnbestandteil, darf nicht <c>null</c> sein</param>
        public void Add(WageElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // Element names are unique within a schema, so an element is found by its name alone.
            if (Contains(element.Name))
                throw new ArgumentException("Dem Schema wurde bereits ein Lohnbestandteil mit diesem Namen hinzugefügt.",
                    "element");

            // Only elements created for this schema may be added.
            if (element.Schema != this)
                throw new ArgumentException("Der Lohnbestandteil gehört zu einem anderen Lohnschema", "element");

            _elements.Add(element.Name, element);
        }

        /// <summary>
        ///     Fügt dem Schema einen Gehaltszettel hinzu
        /// </summary>
        /// <param name="paySlip">hinzuzufügender Gehaltszettel, darf nicht <c>null</c> sein</param>
        public void Add(PaySlip paySlip)
        {
            if (paySlip == null) throw new ArgumentNullException("paySlip");

            if (paySlip.Schema != this) throw new ArgumentException("Falsches Lohnschema", "paySlip");

            // At most one pay slip per employee, year and month is allowed; GetPaySlip relies on
            // this through Single.
            if (_payslips.Any(paySlip.Competes)) throw new ArgumentException("Es wurde bereis ein konkurrierender Gehaltszettel hinzugefügt.", "paySlip");

            // Every element that has an amount on the slip must already be part of this schema.
            // Amounts set on the slip after it has been added are not checked again here.
            if (!paySlip.GetElements().All(_elements.ContainsValue)) throw new ArgumentException("Der Gehaltszettel enthält Lohnbestandteile, die nicht im Lohnschema enthalten sind", "paySlip");

            _payslips.Add(paySlip);
        }

        /// <summary>
        ///     Überprüft ob das Schema den Lohnbestandteil mit dem angegebenen Namen enthält
        /// </summary>
        /// <param name="elementName">
        ///     Name des Lohnbestandteils, dessen Existenz überprüft werden soll, darf nicht
        ///     <c>null</c> sein
        /// </param>
        /// <returns>ob es den angegebenen Lohnbestandteil gibt</returns>
        public bool Contains(string elementName)
        {
            if (elementName == null)
                throw new ArgumentNullException("elementName");
            return _elements.ContainsKey(elementName);
        }

        /// <summary>
        ///     Überprüft ob das Schema den angegebenen Lohnbestandteil enthält
        /// </summary>
        /// <param name="element">Lohnbestandteil, dessen Existenz überprüft werden soll</param>
        /// <returns>ob es den angegebenen Lohnbestandteil gibt</returns>
        public bool Contains(WageElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            return _elements.ContainsValue(element);
        }

        /// <summary>
        /// Überprüft ob das Schema eine Konfiguration für den angegebenen Mitarbeiter enthält
        /// </summary>
        /// <param name="employee">zu überprüfender Mitarbeiter</param>
        /// <returns>ob es eine Konfiguration für den angegebenen Mitarbeiter gibt</returns>
        public bool ContainsConfig(Employee employee)
        {
            if (employee == null) throw new ArgumentNullException("employee");
            return _configs.ContainsKey(employee);
        }

        /// <summary>
        /// Gibt die Konfigurationen in allen Mitarbeitern zurück
        /// </summary>
        /// <returns>alle Konfigurationen</returns>
        public IEnumerable<EmployeeConfiguration> GetConfigurations()
        {
            return _configs.Values;
        }

        /// <summary>
        ///     Liefert den Lohnbestandteil mit dem angegebenen Namen
        /// </summary>
        /// <param name="elementName">
        ///     Name des Lohnbestandteils, dessen Lohnbestandteil ermittelt werden soll, darf nicht
        ///     <c>null</c> sein
        /// </param>
        /// <returns>Lohnbestandteil mit dem angegebenen Namen</returns>
        public WageElement GetElement(string elementName)
        {
            if (!Contains(elementName))
                throw new ArgumentException("! Contains", "elementName");
            return _elements[elementName];
        }

        /// <summary>
        ///     Liefert alle Lohnbestandteile des Schemas
        /// </summary>
        /// <returns>alle Lohnbestandteile des Schemas</returns>
        public IEnumerable<WageElement> GetElements()
        {
            return _elements.Values;
        }

        /// <summary>
        /// Gibt alle Gehaltszettel zurück, die in das Schema eingetragen wurden
        /// </summary>
        /// <returns>alle Gehaltszettel</returns>
        public IEnumerable<PaySlip> GetPaySlips()
        {
            return _payslips.AsEnumerable();
        }

        /// <summary>
        /// Überprüft, ob das Lohnschema einen Gehaltzettel für den angegebenen Lohnempfänger und den angegebenen Zeitraum enthält
        /// </summary>
        /// <param name="employee">gesuchter Lohnempfänger</param>
        /// <param name="year">Jahr des gesuchten Zeitraums</param>
        /// <param name="month">Monat des gesuchten Zeitraums</param>
        /// <returns>ob es einen Gehaltszettel im Schema gibt, der den angegebene Lohnempfänger in dem angegebenen Zeitraum enthält</returns>
        /// <exception cref="System.ArgumentNullException">
        /// wird geworfen, wenn <paramref name="employee"/> auf <c>null</c> gesetzt wird
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// wird geworfen, wenn <paramref name="month"/> nicht in einem gültigen Bereich liegt
        /// </exception>
        /// <remarks>
        /// Wenn <paramref name="year"/> die einzige ungültige Eingabe ist, wird <c>false</c> zurückgegeben
        /// </remarks>
        public bool ContainsPaySlip(Employee employee, int year, int month)
        {
            if (employee == null) throw new ArgumentNullException("employee");

            // Month is checked, year is not: an invalid year simply finds no pay slip and returns
            // false.
            if (month < 1 || month > 12) throw new ArgumentOutOfRangeException("month");

            // Employees are matched by reference.
            return _payslips.Any(p => p.Employee == employee && p.Year == year && p.Month == month);
        }

        /// <summary>
        /// Gibt den Gehaltszettel zurück, der im Schema für den angegebenen Lohnempfänger im angegebenen Zeitraum eingetragen wurde
        /// </summary>
        /// <param name="employee">Lohnempfänger des gesuchten Gehaltszettels</param>
        /// <param name="year">Zeitraumjahr des gesuchten Gehaltszettel</param>
        /// <param name="month">Zeitraummonat des gesuchten Gehaltszettel</param>
        /// <returns>gesuchter Gehaltszettel</returns>
        /// <exception cref="System.ArgumentNullException">
        /// wird geworfen, wenn <paramref name="employee"/> auf <c>null</c> gesetzt wird
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// wird geworfen, wenn <paramref name="month"/> nicht in einem gültigen Bereich liegt
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// wird geworfen, wenn <see cref="ContainsPaySlip"/> <c>false</c> für die angegebenen Parameter zurückliefert
        /// </exception>
        public PaySlip GetPaySlip(Employee employee, int year, int month)
        {
            // Throws ArgumentException when no pay slip matches, instead of the
            // InvalidOperationException that Single would raise.
            if (!ContainsPaySlip(employee, year, month)) throw new ArgumentException("! ContainsPaySlip");

            // Because Add rejects competing slips, at most one slip matches.
            return _payslips.Single(p => p.Employee == employee && p.Year == year && p.Month == month);
        }

        /// <summary>
        /// Entfernt die Konfiguration für den angegebenen Lohnempfänger aus dem Schema
        /// </summary>
        /// <param name="employee">zu entfernender Mitarbeiter</param>
        /// <exception cref="System.ArgumentException">
        /// wird geworfen, wenn <see cref="ContainsConfig"/> <c>false</c> für <paramref name="employee"/> zurückliefert
        /// </exception>
        public void RemoveConfig(Employee employee)
        {
            if (!ContainsConfig(employee)) throw new ArgumentException("! ContainsConfig", "employee");

            _configs.Remove(employee);
            // Removing a configuration raises Changed, like replacing one through the indexer.
            OnChanged();
        }
    }
}
