using System;
using System.Collections.Generic;
using System.Linq;
using global::MelnoFen.Kernel.Attributes;
using global::MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.TransactionData
{
    /// <summary>
    /// Makes the accounting circles of payrolls. An employee's payroll books each wage entry to
    /// the debit of its wage account (the payroll's wage accounting, else the account system's
    /// expense account) against the wage clearing account, with the employee, the personnel group
    /// and (by their weightings) the billing projects as internal accounts; a liability payroll
    /// books its entries to the credit of the liability accounts against the wage clearing
    /// account. Internal accounts the account types force are completed. The circle of a booked
    /// payroll is the one tagged with its id.
    /// </summary>
    public sealed class PluginAccountingCircle : Plugin, IPluginAccountingCircle
    {
        private readonly Dictionary<Lib.Payroll, AccountingCircle> _cache = new Dictionary<Lib.Payroll, AccountingCircle>();

        public event EventHandler<TypedEventArgs<int>> Progress;

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        public void ClearCache()
        {
            _cache.Clear();
        }

        /// <summary>
        /// The booked circle of the payroll; null while it is not booked.
        /// </summary>
        public AccountingCircle GetAccountingCircle(Lib.Payroll payroll)
        {
            if (_cache.TryGetValue(payroll, out var cached))
            {
                return cached;
            }
            var tag = PluginTaggingAccountingCircle.Get(Lib.Constants.TAG_PAYROLL_BOOKING, true)
                .LastOrDefault(t => t.Value == payroll.Id.ToString());
            if (tag == null)
            {
                return null;
            }
            var circle = tag.Target ?? PluginModelFacade.Lookup<AccountingCircle>(tag.TargetId);
            if (circle != null)
            {
                _cache[payroll] = circle;
            }
            return circle;
        }

        public Dictionary<Lib.Payroll, AccountingCircle> GetAccountingCircles(PayrollBookingParameter parameter)
        {
            var result = new Dictionary<Lib.Payroll, AccountingCircle>();
            var payrolls = parameter.Payrolls.Where(p => p.WageEntries.Any()).ToList();
            var completer = new AccountingCircleCompleter(PluginPayrollAccountSystem.GetAccountTypesForAutoCompletion());
            var accountingUnit = PluginModelFacade.GetAvailable<IAccountingUnit>().Default();
            var i = 0;
            foreach (var payroll in payrolls)
            {
                var circle = CreateAccountingCircle(payroll, parameter, accountingUnit);
                completer.Complete(circle);
                result.Add(payroll, circle);
                Progress?.Invoke(this, new TypedEventArgs<int>(100 * ++i / payrolls.Count));
            }
            return result;
        }

        private AccountingCircle CreateAccountingCircle(Lib.Payroll payroll, PayrollBookingParameter parameter, IAccountingUnit accountingUnit)
        {
            var circle = new AccountingCircle(accountingUnit, null, parameter.DocumentType, parameter.UserCreation);
            var clearing = PluginPayrollAccountSystem.AccountWageClearing;
            var billings = payroll.IsLiability ? new List<Billing>() : payroll.GetAvailableBillings().Where(b => b.Weighting != 0m).ToList();
            var weightings = billings.Sum(b => b.Weighting);

            foreach (var entry in payroll.WageEntries.Where(e => e.Amount != 0m))
            {
                var account = payroll.GetAccount(entry.Element) ?? PluginPayrollAccountSystem.GetWageAccount(entry.Element, payroll);
                if (account == null)
                {
                    throw new InvalidOperationException(string.Format("Lohnzettel {0}/{1} {2}: dem Lohnbestandteil {3} ist kein Konto zugeordnet.",
                        payroll.Month, payroll.Year, payroll.Employee, entry.Element.Name));
                }
                var side = payroll.IsLiability ? AccountingSide.Credit : AccountingSide.Debit;
                if (entry.Amount < 0m)
                {
                    side = side.Switch();
                }
                var amount = Math.Abs(entry.Amount);

                if (billings.Any())
                {
                    // The amount is split by the weightings; the last project takes the rest of
                    // the rounding.
                    var rest = amount;
                    foreach (var billing in billings)
                    {
                        var part = billing == billings.Last() ? rest : Math.Round(amount * billing.Weighting / weightings, 2);
                        rest -= part;
                        AddRow(circle, payroll, side, account, clearing, part).Add(side, billing.Project);
                    }
                }
                else
                {
                    AddRow(circle, payroll, side, account, clearing, amount);
                }
            }

            circle.Add(new AccountingCircleData(payroll.PeriodEnd, payroll.PeriodEnd, PeriodNumber(payroll),
                string.IsNullOrEmpty(parameter.Text) ? DefaultText(payroll) : parameter.Text,
                parameter.Memo ?? string.Empty, parameter.UserCreation));
            return circle;
        }

        private static AccountingRow AddRow(AccountingCircle circle, Lib.Payroll payroll, AccountingSide side, IMainAccount account, IMainAccount clearing, decimal amount)
        {
            AccountingRow row = circle.Add(side, account, clearing, amount);
            if (!payroll.IsLiability)
            {
                row.Add(side, payroll.Employee);
                if (payroll.PersonnelGroup != null)
                {
                    row.Add(side, payroll.PersonnelGroup);
                }
            }
            return row;
        }

        private static string DefaultText(Lib.Payroll payroll) =>
            payroll.IsLiability
                ? string.Format("Lohnverbindlichkeiten {0:00}/{1}", payroll.Month, payroll.Year)
                : string.Format("Lohn {0:00}/{1} {2}", payroll.Month, payroll.Year, payroll.Employee.Name);

        private static string PeriodNumber(Lib.Payroll payroll) => string.Format("{0}{1:00}", payroll.Year, payroll.Month);
    }
}
