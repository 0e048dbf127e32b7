/*
 * Holds the export state of one booking-stack row: its accounting row, the Datev accounts it maps
 * to and the accounts that could not be mapped. Callers collect unmapped accounts through
 * AddNotMapped. AreAccountsMapped and CanExport then combine that list with the base class's
 * row-kind flags and with ExportLogicDetails.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public class ExportInformationBookStack : ExportInformation, IExportInformationBookStack
    {
        private readonly List<IAccount> _notMappedAccounts = new List<IAccount>();

        public ExportInformationBookStack()
            : base() => HasInternalBranchesNotUniqueTowardsDatev = false;

        /// <summary>
        /// The new modifier hides the base member, so code typed as the base class reads a
        /// different ExportLogicDetails than this one.
        /// </summary>
        public new ExportLogicDetails ExportLogicDetails { get; set; } = new ExportLogicDetails();

        private bool HasAccountingRow => AccountingRow != null;

        public void AddNotMapped(IEnumerable<IAccount> accounts)
        {
            Condition.ArgumentIsNotNull(accounts, nameof(accounts));
            // Rejects the batch if any element is null, so the list holds no nulls.
            Condition.ArgumentIs(accounts, (all) => { return all.None((a) => { return a.IsNull(); }); }, nameof(accounts));
            _notMappedAccounts.AddRange(accounts);
        }

        public IEnumerable<IAccount> GetNotMappedAccounts() => _notMappedAccounts;

        public AccountingCircle AccountingCircle
        {
            get
            {
                if (!HasAccountingRow)
                    return null;

                return AccountingRow.AccountingCircle;
            }
        }

        public AccountingCircleRow AccountingRow { get; set; }

        /// <summary>
        /// Header and format rows count as mapped even when unmapped accounts were recorded.
        /// </summary>
        public override bool AreAccountsMapped => _notMappedAccounts.None() || IsHeaderRow || IsFormatRow;

        /// <summary>
        /// Once the base check passes, a row exports if it has an accounting row and its
        /// ExportLogicDetails allows export. Otherwise only header and format rows still export.
        /// </summary>
        public override bool CanExport
        {
            get
            {
                if (base.CanExport)
                {
                    if (!HasAccountingRow || !ExportLogicDetails.CanExport)
                    {
                        if (IsHeaderRow || IsFormatRow)
                            return true;
                    }
                    else
                        return true;
                }
                return false;
            }
        }

        public IDatevAccount DatevAccount { get; set; }

        public IDatevAccount DatevAccountContra { get; set; }

        public bool HasAccountingCircle => AccountingCircle != null;

        public bool HasInternalBranchesNotUniqueTowardsDatev { get; set; }

        /// <summary>
        /// Only data rows that were actually exported can be tagged.
        /// </summary>
        public bool PossibleToTag => WasExported && IsDataRow;
    }
}
