/*
 * Shows a bank account statement report in MDI child forms and keeps those forms current. Show or
 * the menu creates a form, and Prepare fills its pick lists, wires its events and records it in
 * _forms; AfterShow drops it again when it closes. The form raises DemandMovements to redraw, or
 * DemandUpdate to fetch new movements from the bank first. Both paths end in UpdateForm, which
 * loads movements, open instructions, accounting circles and open item balances for the chosen
 * account and period and hands them to SetResult. Deleting instructions also redraws each tracked
 * form whose account and period they touch.
 */
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.ReportBankAccount.Properties;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Payment.ReportBankAccount
{
  [MenuItem(typeof(Resources), nameof(Resources.Caption), "", "/e_payment/bankaccount_statement")]
  [MenuItemForm(typeof(FormReportBankingAccount), "/e_payment/bankaccount_statement")]
  [AuthorizationItem(typeof(Resources), nameof(Resources.AccessCaption), "", "report/bankaccount_statement")]
  [AuthorizationItem(
    typeof(Resources),
    nameof(Resources.AccessCaptionExecute),
    nameof(Resources.AccessDescriptionExecute),
    "report/bankaccount_statement/execute")]
  [AuthorizationItem(
    typeof(Resources),
    nameof(Resources.AccessCaptionPrint),
    nameof(Resources.AccessDescriptionPrint),
    "report/bankaccount_statement/print")]
  [MenuItemAuthorization("/e_payment/bankaccount_statement", "report/bankaccount_statement", true)]
  public class PluginReportBankingAccount : Plugin, IPluginReportBankingAccount
  {
    [Requirement]
    public IPluginBankingFacade PluginBankingFacade { get; set; }
    [Requirement]
    public IPluginDatePeriods PluginDatePeriods { get; set; }
    [Requirement]
    public IPluginHelpFile PluginHelpFile { get; set; }
    [Requirement]
    public IPluginMdi PluginMdi { get; set; }
    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }
    [Requirement]
    public IPluginOpenItemBalances PluginOpenItemBalances { get; set; }
    [Requirement]
    public Base.Lib.IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

    private void Form_DemandMovements(object sender, EventArgs e)
    {
      var form = (FormReportBankingAccount)sender;
      UpdateForm(form);
    }

    public override void Start()
    {
      // The subscription covers every form later added to _forms, not only the forms open now.
      PluginModelFacade.ObserveDeleted<Instruction>(PluginModelFacade_Deleted_Instruction);
    }

    /// <summary>
    /// A form is redrawn only when its begin, end and account are all set and at least one deleted
    /// instruction comes from that account with a date inside the period.
    /// </summary>
    private void PluginModelFacade_Deleted_Instruction(object sender, TypedEnumerableEventArgs<Instruction> e)
    {
      foreach (var form in _forms)
      {
        if (form.Begin.HasValue)
        {
          if (form.End.HasValue && form.BankingAccount is not null && e.Enumerable.Any(i => form.BankingAccount.Account == i.Source && i.Date.Minimal(i.Date.Minimal(i.TransmissionTimestamp.GetValueOrDefault(DateTime.Today).Date)).IsBetween(form.Begin.Value, form.End.Value)))
          {
            // Invoke runs the redraw on the thread that owns the form's window handle, as Windows
            // Forms controls require.
            form.Invoke(new MethodInvoker(() =>
            {
              UpdateForm(form);
            }));
          }
        }
      }
    }

    /// <summary>
    /// An unusable account stops here with a warning and leaves the form unchanged. Otherwise the
    /// form is redrawn only if the bank call returned at least one movement.
    /// </summary>
    private void Form_DemandUpdate(object sender, EventArgs e)
    {
      var form = (FormReportBankingAccount)sender;
      var bankingAccount = form.BankingAccount;

      if (!bankingAccount.IsUsable)
      {
        MessageBox.Show(Resources.MessageTextUpdateBankMoventsNotPossible, Resources.MessageCaptionUpdateBankMovementsNotPossible, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // BeginUpdate and EndUpdate bracket only the bank call, so the redraw below runs after
      // EndUpdate.
      form.BeginUpdate();
      var bankMovements = PluginBankingFacade.UpdateMovements(bankingAccount);
      form.EndUpdate();

      if (bankMovements.Any())
      {
        UpdateForm(form);
      }
    }

    /// <summary>
    /// Holds the forms between Prepare and AfterShow, and the deletion handler walks this list.
    /// </summary>
    private readonly List<FormReportBankingAccount> _forms = new List<FormReportBankingAccount>();

    public void Show(BankingAccount bankingAccount)
    {
      Show(bankingAccount, null);
    }

    /// <summary>
    /// With a movement, the period becomes the calendar month of its entry date, and the result is
    /// built before the form appears. For example, an entry on the 15th gives the 1st through that
    /// month's last day. Without a movement, no result is built here.
    /// </summary>
    public void Show(BankingAccount bankingAccount, BankMovement bankMovement)
    {
      Condition.ArgumentIsNotNull(bankingAccount, nameof(bankingAccount));

      var form = new FormReportBankingAccount();

      Prepare(form);
      // Closing runs AfterShow so the form leaves _forms.
      form.Closed += (a, b) => AfterShow(form);

      form.MandatoryClient = bankingAccount.Account.MandatoryClient;
      form.BankingAccount = bankingAccount;
      form.MdiParent = PluginMdi.MdiParent;

      if (bankMovement.IsNotNull())
      {
        form.Begin = bankMovement.EntryDate.FirstDayOfMonth();
        form.End = bankMovement.EntryDate.LastDayOfMonth();

        UpdateForm(form, bankMovement);
      }

      form.Show();
    }

    /// <summary>
    /// Unhooks DemandMovements and stops tracking the form, so later instruction deletions no
    /// longer reach it.
    /// </summary>
    [MenuItemFormAfterClose]
    public void AfterShow(FormReportBankingAccount form)
    {
      form.DemandMovements -= Form_DemandMovements;
      _forms.Remove(form);
    }

    /// <summary>
    /// Runs before a form is shown, whether it comes from Show or the menu.
    /// </summary>
    [MenuItemFormBeforeShow]
    public void Prepare(FormReportBankingAccount form)
    {
      PluginHelpFile.ApplyHelp(form, "413.html");

      form.MdiParent = PluginMdi.MdiParent;
      form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
      form.AddRange(PluginModelFacade.GetAvailable<BankingAccount>());
      form.AddRange(PluginDatePeriods.GetDatePeriods());
      form.DemandMovements += Form_DemandMovements;
      form.DemandUpdate += Form_DemandUpdate;

      _forms.Add(form);
    }

    [AfterAuthorizationChanged("report/bankaccount_statement/execute")]
    public void UpdateAllowExecute(FormReportBankingAccount form, bool allow)
    {
      form.AllowExecute = allow;
    }

    [AfterAuthorizationChanged("report/bankaccount_statement/print")]
    public void UpdateAllowPrint(FormReportBankingAccount form, bool allow)
    {
      form.AllowPrint = allow;
    }

    /// <summary>
    /// Builds the report for the form's account and period; bankMovement is only passed through to
    /// SetResult.
    /// </summary>
    private void UpdateForm(FormReportBankingAccount form, BankMovement bankMovement = null)
    {
      var bankAccount = form.BankingAccount;
      // An unset bound becomes DateTime.MinValue, so with an unset end only movements dated at
      // MinValue can match.
      var begin = form.Begin.GetValueOrDefault();
      var end = form.End.GetValueOrDefault();
      PluginModelFacade.Load<BankMovement>();

      // Sorting by entry date and then Id gives movements on the same day a fixed order.
      var bankMovements = PluginModelFacade
        .Select<BankMovement>(m => m.Account == bankAccount.Account && begin <= m.EntryDate && end >= m.EntryDate)
        .OrderBy(m => m.EntryDate)
        .ThenBy(m => m.Id)
        .ToArray();

      var openMovements = bankMovements
        .Where(m => !m.Booked)
        .ToArray();

      var bookedMovements = bankMovements
        .Where(m => m.Booked)
        .ToArray();

      // Open instructions of this account dated up to end are kept, including those before begin,
      // unless an open movement matches one with an evidence rating above 0.9. A rating of 0.95
      // hides the instruction, while exactly 0.9 keeps it.
      var instructions = PluginModelFacade
        .GetAvailable<Instruction>()
        .Where(i =>
          i.Source == bankAccount.Account &&
          i.IsOpen &&
          i.Date >= DateTime.MinValue &&
          i.Date <= end &&
          openMovements.None(m => new InstructionEvidence(m, i).Rating > 0.9m))
        .OrderBy(i => i.Date)
        .ThenBy(i => i.Id)
        .ToArray();

      // A booked movement without a circle id contributes 0.
      var circleIds = bookedMovements
        .Select(m => m.CircleId.GetValueOrDefault())
        .ToArray();

      // Accounting circles are requested only when there are booked movements; otherwise an empty
      // array is used.
      var accountingCircles = circleIds.Any() ? PluginTransactionDataSourceRealData.GetAccountingCircles(circleIds.ToArray()).ToArray() : new AccountingCircle[0];
      var mandatoryClient = bankAccount.Account.MandatoryClient;
      // The setting picked by Recent among those of the account's client supplies the mandates for
      // the open item balances.
      var paymentSetting = PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == mandatoryClient).Recent();
      var openItemBalances = PluginOpenItemBalances.GetRealOpenItemBalances(mandatoryClient, paymentSetting.Mandates)
        .ToArray();

      // When IsBalanceContinuing reports false, AdjustBalance runs before the result is set; an
      // empty list skips both calls.
      if (bankMovements.Any() && !bankMovements.IsBalanceContinuing())
      {
        bankMovements.AdjustBalance();
      }

      form.SetResult(bankMovements, accountingCircles, instructions, openItemBalances, bankMovement);
    }
  }
}
