/*
 * Links a wage code string to a wage element. WageElement.Add collects these links, and
 * IsWageCodeLinked looks up codes among them.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {
    public class WageCodeWageElementLink : UserDeletableObject {

        public WageCodeWageElementLink(WageElement element, string code) {
            if(element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            // Null, empty and whitespace-only codes are rejected. Other codes are stored
            // unchanged, so surrounding spaces become part of the code.
            if(string.IsNullOrWhiteSpace(code)) {
                throw new ArgumentException("string.IsNullOrWhiteSpace(code)");
            }
            WageCode = code;
            WageElement = element;
        }

        public string WageCode { get; private set; }
        public WageElement WageElement { get; private set; }
    }
}
