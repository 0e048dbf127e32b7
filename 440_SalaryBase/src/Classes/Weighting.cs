using System;

namespace Salary.Base.Classes
{
    /// <summary>
    ///     Eine Gewichtung aus <see cref="Schema" />, bildet eine Spalte des Lohnschemas
    /// </summary>
    public class Weighting
    {
        private decimal _factor;

        /// <summary>
        ///     Gewichtung in Prozent
        /// </summary>
        public decimal Factor
        {
            get
            {
                return _factor;
            }
            set
            {
                // The factor is a fraction from 0 to 1, not a value from 0 to 100: 0.25 stands for
                // a quarter of a wage component's amount.
                if (value < 0 || value > 1)
                    throw new ArgumentOutOfRangeException("value", "Der Wert muss zwischen 0 und 1 liegen");

                // Changed fires only on a real change, so setting the same value again does not
                // notify listeners such as EmployeeConfiguration.
                if (value != _factor)
                {
                    _factor = value;
                    OnChanged();
                }
            }
        }

        public event EventHandler Changed;

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Vergleicht <paramref name="other" /> mit dieser Gewichtung auf Gleichheit (<see cref="Factor" />)
        /// </summary>
        /// <param name="other">zu vergleichende Gewichtung</param>
        /// <returns>ob <paramref name="other" /> gleich dieser Gewichtung ist</returns>
        public bool Equals(Weighting other)
        {
            return other.Factor.Equals(Factor);
        }

        /// <summary>
        ///     Erstellt eine Kopie dieser Gewichtung
        /// </summary>
        /// <returns>kopierte Gewichtung</returns>
        public Weighting Clone()
        {
            // The copy gets no Changed subscribers; a configuration that adds it subscribes on its
            // own.
            return new Weighting
            {
                Factor = Factor
            };
        }
    }
}
