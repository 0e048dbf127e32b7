using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ZennoVel.CreateReminder
{
    /// <summary>
    /// The reminder of a debtor account as a report: its open items (data "OpenItems": number,
    /// name, amount, last change) and the parameters Account.*, MandatoryClient.*, Date and Amount
    /// (the open total).
    /// </summary>
    public sealed class ReportCreatorReminder : ReportCreator
    {
        private readonly IMainAccount _account;
        private readonly List<SimpleBalance> _balances;

        public ReportCreatorReminder(IMainAccount account, IEnumerable<SimpleBalance> balances)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            Condition.ArgumentIsNotNull(balances, nameof(balances));
            _account = account;
            _balances = balances.ToList();
        }

        protected override void RegisterData()
        {
            RegisterData(_balances.Select(b => new { b.Number, b.Name, b.Amount, b.LastChange }).ToList(), "OpenItems");
        }

        protected override void SetParameter()
        {
            SetNumberNameDescription("Account", _account);
            SetNumberNameDescription("MandatoryClient", _account.MandatoryClient);
            SetParameter("Date", DateTime.Today);
            SetParameter("Amount", _balances.Sum(b => b.Amount));
        }
    }
}
