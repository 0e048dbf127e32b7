/*
 * Turns a detail listing into report data and parameters. Set stores the listing, and both the
 * RegisterData and SetParameter overrides read it, so Set has to come first. RegisterData
 * registers the first detail's accounts as "Accounts" and the filtered circles as "Details".
 * SetParameter passes the date range, transaction kind, text and a currency format chosen from the
 * accounting unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

using ReportResources = BellaZo.Base.ReportDetails.Properties.Resources;

namespace BellaZo.Base.ReportDetails
{
    public sealed class ReportCreatorDetails : ReportCreator
    {
        /// <summary>
        /// Its account type labels the placeholder for a missing account in the second position of
        /// the first detail's balance.
        /// </summary>
        public AccountOption AccountOptionColumn;

        /// <summary>
        /// Its account type labels the placeholder for a missing account in the first position of
        /// the first detail's balance.
        /// </summary>
        public AccountOption AccountOptionRow;

        /// <summary>
        /// When set, GetDetails keeps every cancellation circle.
        /// </summary>
        public bool ShowCancelation;

        private Details _details;

        public ReportCreatorDetails(IAccountingUnit defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(defaultAccountingUnit, nameof(defaultAccountingUnit));

            this.DefaultAccountingUnit = defaultAccountingUnit;
        }

        public DateTime Begin { get; set; }

        public IAccountingUnit DefaultAccountingUnit { get; }

        public DateTime End { get; set; }

        public bool StrikeoutCancelation { get; set; }

        public string Text { get; set; }

        public TransactionDataEnum TransactionData { get; set; }

        public void Set(Details details)
        {
            _details = details;
        }

        protected override void RegisterData()
        {
            if (_details.Any())
            {
                Detail first = _details.First();
                ArrayList listAccounts = new ArrayList();

                // The index counts positions, null accounts included, so it identifies the row
                // account at 0 and the column account at 1.
                int index = 0;
                foreach (IAccount account in first.Balance.Accounts)
                {
                    if (account is not null)
                    {
                        var tuple = new { account.Number, account.Name, Type = new { account.Type.Number, account.Type.Name } };
                        listAccounts.Add(tuple);

                        index++;
                        continue; // account is not null
                    }

                    // A null account gets a placeholder entry only at position 0 or 1, and only
                    // when the matching option has an account type; otherwise it is left out. For
                    // example, accounts [A, null] with a column type T yield A followed by a "not
                    // assigned" entry of type T.
                    if (index == 0 && AccountOptionRow?.AccountType is not null || index == 1 && AccountOptionColumn?.AccountType is not null)
                    {
                        IAccountType accountType = index == 0 ? AccountOptionRow?.AccountType : AccountOptionColumn?.AccountType;
                        var tuple = new { Number = ReportResources.TextNotAssignedAccountNumber, Name = ReportResources.TextNotAssigendAccountName, Type = new { accountType.Number, accountType.Name } };
                        listAccounts.Add(tuple);
                    }

                    index++;
                }

                this.RegisterData(listAccounts, "Accounts");
            }

            ArrayList listDetails = new ArrayList();

            foreach (Detail detail in GetDetails())
            {
                var tuple = new
                {
                    detail.AccountingCircle.Id,
                    detail.AccountingCircle.AccountingDate,
                    detail.AccountingCircle.Text,
                    detail.AccountingCircle.DocumentDate,
                    detail.AccountingCircle.DocumentNumber,
                    detail.Balance.Amount,
                    Memo = detail.AccountingCircle.Memo.Split('\n').Where(l => !string.IsNullOrEmpty(l.Trim())).Aggregate("", (s, l) => s + l + "\n").Trim(), // remove last CR/LF
                    detail.AccountingCircle.IsCancelation
                };

                listDetails.Add(tuple);
            }

            this.RegisterData(listDetails, nameof(Details));
        }

        protected override void SetParameter()
        {
            this.SetParameter("Setting.StrikeoutCancelation", this.StrikeoutCancelation);

            this.SetParameter("Report.Begin", this.Begin);
            this.SetParameter("Report.End", this.End);
            this.SetParameter("Report.TransactionData", this.TransactionData.ToDisplayName());
            this.SetParameter("Report.Text", this.Text);

            // A quantified listing uses its own accounting unit for the currency format, otherwise
            // (or when it carries none) the default unit given to the constructor.
            IAccountingUnit accountingUnit = _details.Quantified ? _details.AccountingUnit ?? this.DefaultAccountingUnit : this.DefaultAccountingUnit;
            this.SetParameter("Report.CurrencyFormat", Util.GetCurrencyFormat(accountingUnit.NumberFormatInfo));
        }

        private IEnumerable<Detail> GetDetails()
        {
            return _details
                .Where(d => !d.AccountingCircle.IsCancelation || this.ShowCancelation || _details.All(a => a.AccountingCircle.IdCancelation != d.AccountingCircle.Id));
        }
    }
}
