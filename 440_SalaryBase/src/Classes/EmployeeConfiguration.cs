using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace Salary.Base.Classes
{
    public delegate void AllocationGroupEventHandler(object sender, AllocationGroupEventArgs e);

    /// <summary>
    /// Konfiguration der Verteilung der Lohnbestandteile auf Gewichtungen für einen Mitarbeiter
    /// <seealso cref="Schema" />
    /// </summary>
    public class EmployeeConfiguration
    {
        private readonly HashGrid<WageElement, Weighting, Allocation> _allocations = new HashGrid<WageElement, Weighting, Allocation>();

        private readonly List<WageElement> _elements = new List<WageElement>();
        private readonly List<Weighting> _weightings = new List<Weighting>();
        private IMandatoryClient _client;

        /// <summary>
        /// Erstellt eine neue Konfiguration für den angegebenen Mitarbeiter im angegebenen Schema
        /// </summary>
        /// <param name="employee">Mitarbeiter</param>
        /// <param name="schema">Schema, in das diese Konfiguration gehört</param>
        /// <exception cref="System.ArgumentNullException">wird geworfen, wenn <paramref name="employee"/> bzw. <paramref name="schema"/> auf <c>null</c> gesetzt werden</exception>
        public EmployeeConfiguration(Employee employee, WageSchema schema)
        {
            if (employee == null) throw new ArgumentNullException("employee");
            if (schema == null) throw new ArgumentNullException("schema");

            Employee = employee;
            Schema = schema;
        }

        /// <summary>
        ///     Der Mandant, der dem Mitarbeiter in dieser Konfiguration zugewiesen wurde
        /// </summary>
        /// <remarks>
        ///     Beim Ändern werden alle Zuweisungen zurückgesetzt
        /// </remarks>
        public IMandatoryClient Client
        {
            get { return _client; }
            set
            {
                // Assigning the client it already has keeps all allocations.
                if (value != _client)
                {
                    // A client change discards all allocations before the new client is stored,
                    // because they were set up for the previous client.
                    ClearAllocations();
                    _client = value;
                    OnChangedClient();
                }
            }
        }

        /// <summary>
        ///     Mitarbeiter, auf den sich die Konfiguration bezieht
        /// </summary>
        public Employee Employee { get; private set; }

        /// <summary>
        ///     Lohnschema, auf das sich die Konfiguration bezieht
        /// </summary>
        public WageSchema Schema { get; private set; }

        /// <summary>
        ///     Verteilung des Lohnbestandteils auf die Gewichtung
        /// </summary>
        public Allocation this[WageElement element, Weighting weighting]
        {
            get
            {
                if (!Contains(element))
                    throw new ArgumentException("! Contains", "element");

                if (!Contains(weighting))
                    throw new ArgumentException("! Contains", "weighting");

                return _allocations[element, weighting];
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");

                if (!Contains(element))
                    throw new ArgumentException("! Contains", "element");

                if (!Contains(weighting))
                    throw new ArgumentException("! Contains", "weighting");

                // The allocation must describe exactly the cell it is stored in, so its Element
                // and Weighting keys always match its position in the grid.
                if (value.Element != element) throw new ArgumentException("Falscher Lohnbestandteil (!= value.Element)", "element");
                if (value.Weighting != weighting) throw new ArgumentException("Falsche Gewichtung (!= value.Weighting)", "weighting");

                // The old allocation is compared by reference; setting the same instance again
                // raises no events.
                var old = Contains(element, weighting) ? _allocations[element, weighting] : null;
                if (old != value)
                {
                    // The old allocation is removed first, so that its GroupChanged handler is
                    // detached and RemovedAllocation fires before the addition.
                    if (old != null) Remove(element, weighting);

                    _allocations[element, weighting] = value;
                    OnAdded(value);
                    // The configuration subscribes to the allocation's group changes so that edits
                    // to it surface as ChangedAllocationGroup and Changed.
                    SetEvents(value, true);
                }
            }
        }

        /// <summary>
        /// Wird ausgelöst, wenn eine Gewichtung hinzugefügt wurde
        /// </summary>
        public event EventHandler<TypedEventArgs<Weighting>> AddedWeighting;

        /// <summary>
        /// Wird ausgelöst, wenn eine Zuweisung hinzugefügt wurde
        /// </summary>
        public event EventHandler<TypedEventArgs<Allocation>> AddedAllocation;

        private void OnAdded(Weighting weighting)
        {
            if (AddedWeighting != null) AddedWeighting(this, new TypedEventArgs<Weighting>(weighting));
            OnChanged();
        }

        private void OnAdded(Allocation allocation)
        {
            if (AddedAllocation != null) AddedAllocation(this, new TypedEventArgs<Allocation>(allocation));
            OnChanged();
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich diese Konfiguration ändert
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Wird ausgelöst, wenn sich eine Konfiguration einer <see cref="Allocation"/> ändert
        /// </summary>
        public event AllocationGroupEventHandler ChangedAllocationGroup;

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        private void OnChangedAllocationGroup(Allocation allocation, AccountingSide side)
        {
            if (ChangedAllocationGroup != null) ChangedAllocationGroup(this, new AllocationGroupEventArgs(allocation, side));
            OnChanged();
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich <see cref="Client"/> ändert
        /// </summary>
        public event EventHandler ChangedClient;

        private void OnChangedClient()
        {
            if (ChangedClient != null) ChangedClient(this, EventArgs.Empty);
            OnChanged();
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich die Konfigurationen einer <see cref="Weighting"/> ändert
        /// </summary>
        public event EventHandler<TypedEventArgs<Weighting>> ChangedWeighting;

        private void OnChangedWeighting(Weighting weighting)
        {
            if (ChangedWeighting != null) ChangedWeighting(this, new TypedEventArgs<Weighting>(weighting));
            OnChanged();
        }

        /// <summary>
        /// Wird ausgelöst, wenn die <see cref="Allocation"/>s zurückgesetzt wurden
        /// </summary>
        public event EventHandler ClearedAllocations;

        private void OnClearedAllocations()
        {
            if (ClearedAllocations != null) ClearedAllocations(this, EventArgs.Empty);
            OnChanged();
        }

        private void OnRemoved(Allocation allocation)
        {
            if (RemovedAllocation != null) RemovedAllocation(this, new TypedEventArgs<Allocation>(allocation));
            OnChanged();
        }

        /// <summary>
        /// Wird ausgelöst, wenn eine <see cref="Weighting"/> entfernt wurde
        /// </summary>
        public event EventHandler<TypedEventArgs<Weighting>> RemovedWeighting;

        /// <summary>
        /// Wird ausgelöst, wenn eine <see cref="Allocation"/> entfernt wurde
        /// </summary>
        public event EventHandler<TypedEventArgs<Allocation>> RemovedAllocation;

        private void OnRemoved(Weighting weighting)
        {
            if (RemovedWeighting != null) RemovedWeighting(this, new TypedEventArgs<Weighting>(weighting));
            OnChanged();
        }

        private void Allocation_GroupChanged(object sender, AllocationGroupEventArgs e)
        {
            OnChangedAllocationGroup(e.Allocation, e.Side);
        }

        private void Weighting_Changed(object sender, EventArgs e)
        {
            OnChangedWeighting((Weighting)sender);
        }

        /// <summary>
        /// vergleicht diese Konfiguration mit einer anderen auf inhaltliche Gleichheit
        /// </summary>
        /// <param name="other">zu vergleichende Konfiguration</param>
        /// <returns>ob <paramref name="other"/> im Inhalt dieser Konfiguration entspricht</returns>
        public bool Equals(EmployeeConfiguration other)
        {
            //Schema
            if (Schema != other.Schema) return false;

            //Employee
            if (Employee != other.Employee) return false;

            // Elements
            if (!_elements.SequenceEqual(other.GetElements())) return false;

            // Weightings
            List<Weighting> otherWeightings = other.GetWeightings().ToList();

            // Weightings are compared in list order, not as a set, so the same weightings added in
            // a different order count as different.
            if (otherWeightings.Count != _weightings.Count) return false;

            // Weightings are compared by Factor only, not by reference.
            for (int i = 0; i < _weightings.Count; i++)
            {
                if (!_weightings[i].Equals(otherWeightings[i])) return false;
            }

            // Allocations
            for (int i = 0; i < _weightings.Count; i++)
            {
                // Weightings in the same position are treated as corresponding, which lets a clone
                // with copied weightings compare equal to its source.
                Weighting weighting = _weightings[i];
                Weighting otherWeighting = otherWeightings[i];

                foreach (WageElement element in _elements)
                {
                    // A cell must either hold an allocation in both configurations or be empty in
                    // both.
                    bool contains = _allocations.ContainsKey(element, weighting);
                    if (contains != other.Contains(element, otherWeighting)) return false;

                    if (contains)
                    {
                        if (!_allocations[element, weighting].Equals(other[element, otherWeighting])) return false;
                    }
                }
            }


            return true;
        }

        /// <summary>
        ///     Fügt der Schiene den angegebenen Lohnbestandteil hinzu
        /// </summary>
        /// <param name="element">hinzuzufügender Lohnbestandteil</param>
        /// <exception cref="System.ArgumentException">
        ///     wird geworfen, wenn <see cref="Contains(WageElement)" /> für <paramref name="element" />
        ///     <c>true</c> zurückgibt
        /// </exception>
        public void Add(WageElement element)
        {
            // Elements may appear only once. Adding one raises no event, unlike adding a
            // weighting.
            if (Contains(element))
                throw new ArgumentException("Contains", "element");

            _elements.Add(element);
        }

        /// <summary>
        ///     Fügt der Schiene die angegebene Gewichtung hinzu
        /// </summary>
        /// <param name="weighting">hinzuzufügende Gewichtung</param>
        /// <exception cref="System.ArgumentException">
        ///     wird geworfen, wenn <see cref="Contains(Weighting)" /> für
        ///     <paramref name="weighting" /> <c>true</c> zurückgibt
        /// </exception>
        public void Add(Weighting weighting)
        {
            if (Contains(weighting))
                throw new ArgumentException("Contains", "weighting");

            // List order is the column order that Equals relies on.
            _weightings.Add(weighting);
            OnAdded(weighting);
            // The configuration subscribes to the weighting's Changed event so that factor changes
            // raise ChangedWeighting.
            SetEvents(weighting, true);
        }

        /// <summary>
        ///     Setzt alle Zuweisungen der Konfiguration zurück
        /// </summary>
        public void ClearAllocations()
        {
            // Handlers are detached before the grid is cleared; after Clear the allocations could
            // no longer be reached to unsubscribe.
            foreach (Allocation allocation in _allocations.GetValues())
            {
                SetEvents(allocation, false);
            }

            // Elements and weightings are kept; only the cells of the grid are emptied.
            _allocations.Clear();

            OnClearedAllocations();
        }

        /// <summary>
        ///     Hiermit wird eine tiefe Kopie dieser Schiene erstellt
        /// </summary>
        /// <returns>Kopie dieser Konfiguration</returns>
        public EmployeeConfiguration Clone()
        {
            return Clone(Employee);
        }

        /// <summary>
        /// Erstellt eine tiefe Kopie dieser Konfiguration für den angegebenen Mitarbeiter
        /// </summary>
        /// <param name="employee">Mitarbeiter, der die Konfiguration erhalten soll</param>
        /// <returns>Konfiguration mit dem angegebenen Mitarbeiter</returns>
        /// <exception cref="System.ArgumentNullException">wird geworfen, wenn <paramref name="employee"/> auf <c>null</c> gesetzt wird</exception>
        public EmployeeConfiguration Clone(Employee employee)
        {
            if (employee == null) throw new ArgumentNullException("employee");

            // The client is set on the new, still empty configuration, so the allocation reset it
            // triggers removes nothing.
            var clone = new EmployeeConfiguration(employee, Schema)
            {
                Client = Client
            };

            // Elements are added before the allocations, because the indexer setter rejects
            // elements the configuration does not contain.
            _elements.ForEach(clone.Add);

            foreach (Weighting weighting in _weightings)
            {
                Weighting cloneWeighting = weighting.Clone();
                // Each weighting is copied, so factor changes in the clone do not affect the
                // source. The copy must be added before allocations that refer to it.
                clone.Add(cloneWeighting);

                // Only the cells filled in the source weighting are copied.
                foreach (WageElement element in _allocations.GetKeysFirst(weighting))
                {
                    // The allocation copy is bound to the copied weighting, which satisfies the
                    // check that value.Weighting matches the cell.
                    clone[element, cloneWeighting] = _allocations[element, weighting].Clone(cloneWeighting);
                }
            }

            return clone;
        }

        /// <summary>
        ///     Überprüft ob die Schiene den angegebenen Lohnbestandteil enthält
        /// </summary>
        /// <param name="element">Lohnbestandteil, der gesucht werden soll</param>
        /// <returns>ob der angegebene Lohnbestandteil enthalten ist</returns>
        public bool Contains(WageElement element)
        {
            if (element == null) throw new ArgumentNullException("element");

            return _elements.Contains(element);
        }

        /// <summary>
        ///     Überprüft, ob die angegebene Gewichtung in der Konfiguration enthalten ist
        /// </summary>
        /// <param name="weighting">Gewichtung, die gesucht werden soll</param>
        /// <returns>ob die angegebene Gewichtung enthalten ist</returns>
        public bool Contains(Weighting weighting)
        {
            if (weighting == null) throw new ArgumentNullException("weighting");

            return _weightings.Contains(weighting);
        }

        /// <summary>
        ///     Überprüft ob die Schiene dem angegebenen <paramref name="element" /> im angegebenen <paramref name="weighting" />
        ///     eine Zuweisung enthält
        /// </summary>
        /// <param name="element">Lohnbestandteil, der gesucht werden soll</param>
        /// <param name="weighting">Gewichtung, in der gesucht werden soll</param>
        /// <returns>ob die Schiene die angegebene Kombination aus Lohnbestandteil und Gewichtung enthält</returns>
        public bool Contains(WageElement element, Weighting weighting)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (weighting == null) throw new ArgumentNullException("weighting");

            return _allocations.ContainsKey(element, weighting);
        }

        /// <summary>
        ///     Überprüft, ob die angegebene Zuordnung dieser Konfiguration angehört (per Referenzvergleich)
        /// </summary>
        /// <param name="allocation">zu vergleichende Allocation</param>
        /// <returns>ob <paramref name="allocation" /> dieser Konfiguration angehört</returns>
        public bool Contains(Allocation allocation)
        {
            if (allocation == null)
                throw new ArgumentNullException("allocation");

            // Matches by reference: an equal allocation stored under the same keys does not count.
            return _allocations.ContainsKey(allocation.Element, allocation.Weighting) &&
                   _allocations[allocation.Element, allocation.Weighting] == allocation;
        }

        /// <summary>
        ///     Gibt die Zuweisungen der Schienen zurück
        /// </summary>
        /// <returns>alle Zuweisungen der Schienen</returns>
        public IEnumerable<Allocation> GetAllocations()
        {
            return _allocations.GetValues();
        }

        /// <summary>
        ///     Gibt die Lohnbestandteile zurück, deren Zuordnung in der angegebenen Gewichtung vollständig ist
        /// </summary>
        public IEnumerable<WageElement> GetCompleteElements(Weighting weighting)
        {
            if (!Contains(weighting)) throw new ArgumentException("! Contains", "weighting");

            // Only filled cells of this weighting are checked, and only those whose allocation
            // reports itself complete are returned.
            return _allocations.GetKeysFirst(weighting).Where(element => this[element, weighting].IsComplete());
        }

        /// <summary>
        ///     Gibt die Lohnbestandteile in der Schiene zurück
        /// </summary>
        /// <returns>die Lohnbestandteile in der Schiene</returns>
        public IEnumerable<WageElement> GetElements()
        {
            return _elements.AsEnumerable();
        }

        /// <summary>
        ///     Gibt die Gewichtungen in der Schiene zurück
        /// </summary>
        /// <returns>alle Gewichtungen in der Schiene</returns>
        public IEnumerable<Weighting> GetWeightings()
        {
            return _weightings.AsEnumerable();
        }

        /// <summary>
        ///     Gibt die Summe der <see cref="Weighting.Factor" />en aller Gewichtungen zurück
        /// </summary>
        /// <returns>Summe der <see cref="Weighting.Factor" />en der Schiene</returns>
        public decimal GetWeightingSum()
        {
            // The sum is not limited to 1 here; several weightings of 0.6 and 0.5 give 1.1.
            return _weightings.Sum(w => w.Factor);
        }

        /// <summary>
        ///     Entfernt die angegebene Gewichtung samt aller ihrer Zuordnungen aus der Schiene
        /// </summary>
        /// <param name="weighting">zu entfernende Gewichtung</param>
        public void Remove(Weighting weighting)
        {
            if (!Contains(weighting)) throw new ArgumentException("! Contains", "weighting");

            // The weighting's handler is detached first, so it no longer raises ChangedWeighting
            // after removal.
            SetEvents(weighting, false);
            // Every allocation in this weighting's column is detached and removed together with
            // the weighting.
            foreach (WageElement element in _allocations.GetKeysFirst(weighting))
            {
                SetEvents(_allocations[element, weighting], false);
                _allocations.Remove(element, weighting);
            }
            // Elements stay in the configuration even when their allocations in this weighting
            // have been removed.
            _weightings.Remove(weighting);

            OnRemoved(weighting);
        }

        /// <summary>
        ///     Entfernt die Zuordnung für den angegebenen Lohnbestandteil in der Schiene
        /// </summary>
        /// <param name="element">Lohnbestandteil, dessen zugehörige Zuordnung entfernt werden soll</param>
        /// <param name="weighting">Gewichtung, aus der die zugehörige Zuordnung entfernt werden soll</param>
        public void Remove(WageElement element, Weighting weighting)
        {
            if (!Contains(element, weighting)) throw new ArgumentException("! Contains");

            Allocation allocation = _allocations[element, weighting];
            SetEvents(allocation, false);
            _allocations.Remove(element, weighting);

            OnRemoved(allocation);
        }

        /// <summary>
        ///     Entfernt die angegebene Zuordnung aus der Schiene
        /// </summary>
        /// <param name="allocation">Zuordnung, die entfernt werden soll</param>
        public void Remove(Allocation allocation)
        {
            if (!Contains(allocation)) throw new ArgumentException("! Contains", "allocation");

            SetEvents(allocation, false);
            _allocations.Remove(allocation.Element, allocation.Weighting);

            OnRemoved(allocation);
        }

        /// <summary>
        /// Every subscription is paired with an unsubscription on removal; otherwise removed
        /// allocations would keep raising events on this configuration.
        /// </summary>
        private void SetEvents(Allocation allocation, bool listen)
        {
            if (listen)
                allocation.GroupChanged += Allocation_GroupChanged;
            else
                allocation.GroupChanged -= Allocation_GroupChanged;
        }

        private void SetEvents(Weighting weighting, bool listen)
        {
            if (listen)
                weighting.Changed += Weighting_Changed;
            else
                weighting.Changed -= Weighting_Changed;
        }
    }
}
