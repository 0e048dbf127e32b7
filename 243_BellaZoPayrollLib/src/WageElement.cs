/*
 * Describes a wage element whose name comes from versioned WageElementData and which carries a
 * list of wage code links. Name reads the last data entry and is empty until any data exists.
 * Links are stored once each, and both queries read only the links that Available() yields from
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    /// <summary>
    /// Lohnbestandteil ist ein Element eines Lohnposten im Lohnzettel für einen Mitarbeiter.
    /// </summary>
    [DebuggerDisplay("Lohnbestandteil {Name})")]
    public class WageElement : UserDeletableObject<WageElementData> {
        /// <summary>
        /// Holds every added link; HasAnyLinkedWageCode and IsWageCodeLinked see only those that
        /// Available() returns.
        /// </summary>
        readonly List<WageCodeWageElementLink> _wageCodeLinks = new List<WageCodeWageElementLink>();

        public string Name { get { return HasData ? GetLast().Name : string.Empty; } }
        public bool HasAnyLinkedWageCode { get { return GetAvailableWageCodeLinks().Any(); } }

        public void Add(WageCodeWageElementLink link) {
            if (link == null) {
                throw new ArgumentNullException(nameof(link));
            }
            // Adding a link that Contains already finds leaves the list unchanged.
            if (!_wageCodeLinks.Contains(link)) {
                _wageCodeLinks.Add(link);
            }
        }

        public IEnumerable<WageCodeWageElementLink> GetAvailableWageCodeLinks() {
            return _wageCodeLinks.Available();
        }

        public bool IsWageCodeLinked(string wageCode) {
            // Uses ordinal string equality, so "A1" does not match "a1" or "A1 ".
            return GetAvailableWageCodeLinks().Any(link => link.WageCode == wageCode);
        }
    }

    public class WageElementData : UserCreatedObject {

        public WageElementData(WageElement element, string name) {
            if(element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            Element = element;
            // A null name is stored as the empty string, so Name reads empty text rather than
            // null.
            Name = name ?? string.Empty;
        }

        public string Name { get; private set; }
        public WageElement Element { get; private set; }
    }
}
