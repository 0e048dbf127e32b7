using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Groups the rows of a bookings file that the accounting-circle builder books into one circle:
    /// rows of one document (Belegfeld 1 and document date) for the standard consolidation, and in
    /// addition of one cost centre (KOST1) or cost object (KOST2) for the salary consolidations.
    /// Without consolidation every row stands in a group of its own. A group is booked as one
    /// circle only when its rows share the accounting date and the currency.
    /// </summary>
    public class ConsolidationHelperBookStack
    {
        private readonly Consolidation _consolidation;
        private readonly IAccountingUnit[] _accountingUnits;

        public ConsolidationHelperBookStack(Consolidation consolidation, IAccountingUnit[] accountingUnits)
        {
            _consolidation = consolidation;
            _accountingUnits = accountingUnits ?? new IAccountingUnit[0];
        }

        /// <summary>
        /// The groups in the order of their first rows; the rows keep their order in a group.
        /// </summary>
        public Dictionary<string, List<IIORowDatevBookStack>> CreateDictionaryToConsolidate(IEnumerable<IIORowDatevBookStack> rows)
        {
            var result = new Dictionary<string, List<IIORowDatevBookStack>>();
            foreach (var row in rows)
            {
                var key = GetKey(row);
                if (!result.TryGetValue(key, out var group))
                {
                    group = new List<IIORowDatevBookStack>();
                    result.Add(key, group);
                }
                group.Add(row);
            }
            return result;
        }

        public bool CanConsolidate(IIORowDatevBookStack[] rows)
        {
            if (_consolidation == Consolidation.None || rows == null || rows.Length < 2)
            {
                return false;
            }

            var first = rows.First();
            return rows.All(r => r.AccountingDate.Date == first.AccountingDate.Date
                                 && GetAccountingUnit(r) == GetAccountingUnit(first)
                                 && !r.IsGeneralReversalAffair
                                 && !r.IsOpeningBalance);
        }

        private IAccountingUnit GetAccountingUnit(IIORowDatevBookStack row) =>
            row.HasTagCurrency ? SolverCurrencyTag.GetAccountingUnit(row.TagCurrency, _accountingUnits) : null;

        private string GetKey(IIORowDatevBookStack row)
        {
            if (_consolidation == Consolidation.None || !row.HasDocumentNumber)
            {
                return "#" + row.RowNumber;
            }

            var key = row.DocumentNumber + "|" + row.DocumentDate.ToString("yyyyMMdd");
            if (_consolidation == Consolidation.SalaryCost1)
            {
                key += "|" + (row.HasCostCenter ? row.AccountCostCenter?.Number.ToString() : string.Empty);
            }
            else if (_consolidation == Consolidation.SalaryCost2)
            {
                key += "|" + (row.HasCostObject ? row.AccountCostObject?.Number.ToString() : string.Empty);
            }
            return key;
        }
    }
}
