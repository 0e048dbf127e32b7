using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.IO.Datev.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    using Payroll = global::BellaZo.Payroll.Lib.Payroll;

    /// <summary>
    /// Records which book-stack rows have been assigned to which payroll. A payroll must be
    /// registered with Add before rows can be attached to it with AddProcessed, and registering the
    /// same payroll twice throws.
    /// </summary>
    public class ResultPayrollBuilder
    {
        /// <summary>
        /// Keyed by the Payroll's own equality; each value lists the rows assigned to that payroll,
        /// in the order they were added.
        /// </summary>
        private readonly Dictionary<Payroll, List<IIORowDatevBookStack>> _dictionary = new Dictionary<Payroll, List<IIORowDatevBookStack>>();

        public IEnumerable<Payroll> Payrolls { get { return _dictionary.Keys; } }

        public void Add(Payroll payroll)
        {
            if (payroll == null) { throw new ArgumentNullException("payroll"); }

            if (_dictionary.ContainsKey(payroll)) { throw new ArgumentException("dictionary.ContainsKey(payroll)"); }
            _dictionary.Add(payroll, new List<IIORowDatevBookStack>());
        }

        public void AddProcessed(IIORowDatevBookStack row, Payroll payroll)
        {
            if (payroll == null) { throw new ArgumentNullException("payroll"); }

            if (!_dictionary.ContainsKey(payroll)) { throw new ArgumentException("! dictionary.ContainsKey(payroll)"); }
            _dictionary[payroll].Add(row);
        }

        /// <summary>
        /// Compares by reference, so a different row instance with equal values still counts as not
        /// processed. It scans every list on each call.
        /// </summary>
        public bool GetIsNotProcessed(IIORowDatevBookStack row)
        {
            return
                _dictionary.Values.SelectMany(r => r)
                                  .None(r => ReferenceEquals(r, row));
        }
    }
}
