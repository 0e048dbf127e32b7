/*
 * Finishes payrolls by turning them into accounting circles, then booking them, tagging them and
 * marking them finished. Execute or Call opens a fresh form with a view model, and the form raises
 * DemandPreview or DemandBook. Both handlers select payrolls through GetPayrolls, which skips
 * payrolls already tagged as booked and keeps only those inside the chosen period. Both then build
 * circles in GetAccountingCirclesInDictionary. Booking validates the circles and runs SaveAndTag
 * inside a transaction repeater with a progress dialog. Two fields are shared: _form holds the
 * current form, and _accountFromCall holds the employee re-demanded after a booking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Payroll.FinishPayroll.Properties;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Payroll.FinishPayroll
{
    /// <summary>
    /// Both context entries use the same caption and rank, so the function appears for payrolls and
    /// for internal account types; access to it is governed by the Payroll/FinishPayrolls
    /// authorization item.
    /// </summary>
    [ContextFunction(typeof(Lib.Payroll), Caption = "Caption", Category = ContextFunctionCategory.Management, Rank = "pr-")]
    [ContextFunction(typeof(IInternalAccountType), Caption = "Caption", Category = ContextFunctionCategory.Management, Rank = "pr-")]
    [AuthorizationItem(typeof(Resources), "AccessCaption", "AccessDescription", "Payroll/FinishPayrolls")]
    public sealed class PluginFinishPayroll : PluginFunction, IPluginFinishPayroll
    {
        #region Constructors

        public PluginFinishPayroll()
        {
            Caption = Resources.Caption;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set only by Call(Lib.Payroll) and never cleared here, so it stays set on this instance;
        /// after a confirmed booking it is passed to OnDemand.
        /// </summary>
        private IInternalAccount _accountFromCall;

        /// <summary>
        /// The form of this plugin.
        /// </summary>
        private FormFinishPayroll _form;

        #endregion

        #region Properties

        /// <summary>
        /// These [Requirement] properties are assigned from outside the class and none is
        /// null-checked here, so they must be set before Call or CanExecute runs.
        /// </summary>
        [Requirement]
        public IPluginAccountingCircle PluginAccountingCircleCreator { get; set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDatePeriods PluginDatePeriods { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPackageExecution PluginPackageExecution { get; set; }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }
        
        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion

        #region Methods

        public override void Call(ArrayList context)
        {
        }

        public void Call(IInternalAccount account)
        {
        }

        /// <summary>
        /// Unlike the payroll overload, this presets no employee, group or period, so the form
        /// starts from the view model's own defaults.
        /// </summary>
        public void Call(IInternalAccountType accountType)
        {
            CreateForm();
            _form.ViewModel = CreateViewModel();
            _form.Show();
        }

        public void Call(Lib.Payroll payroll)
        {
            // Stored before the form exists so that Form_DemandBook can re-demand this employee
            // once booking ends.
            _accountFromCall = payroll.Employee;
            CreateForm();
            _form.ViewModel = CreateViewModel();
            // The employee list is limited to employees that have payrolls in this payroll's
            // personnel group.
            _form.ViewModel.Employees = GetEmployeesAccounts(payroll.PersonnelGroup);
            _form.ViewModel.Employee = payroll.Employee;
            // The preset range covers the payroll's whole month: for Month = 2 it runs from day 1
            // to the last day of February, the 28th or 29th depending on Year.
            DateTime beginFinish = new DateTime(payroll.Year, payroll.Month, 1);
            _form.ViewModel.BeginFinish = beginFinish;
            _form.ViewModel.EndFinish = beginFinish.LastDayOfMonth();

            _form.Show();
        }

        public bool CanExecute(Lib.Payroll payroll)
        {
            // Offered only for an existing payroll that is not yet finished.
            return payroll != null && !payroll.IsFinished;
        }

        public bool CanExecute(IInternalAccountType accountType)
        {
            // Requires the configured employees account type and at least one unfinished payroll
            // among all available payrolls.
            return accountType != null && IsAccountTypeEmployees(accountType) && ExistsNotFinishedPayroll();
        }

        public void Execute(Lib.Payroll payroll)
        {
            Call(payroll);
        }

        public void Execute(IInternalAccountType accountType)
        {
            Call(accountType);
        }        
        
        /// <summary>
        /// Clears the creator cache, creates circles, processes them and reports the outcome.
        /// Result flags are checked in this order: Success, validator error, Canceled, repeater
        /// error. When none is set, no message appears. Any exception is shown as a booking error
        /// and traced rather than rethrown, so Form_DemandBook always goes on to close the form.
        /// </summary>
        private void Book(Lib.Payroll[] payrolls)
        {
            try
            {
                // Must run before GetAccountingCirclesInDictionary below for the clearing to
                // affect the circles built for this booking.
                PluginAccountingCircleCreator.ClearCache();

                PayrollBookingResult result = Process(GetAccountingCirclesInDictionary(payrolls, Resources.StatusCreatingAccountingCircles));

                if (result.Success)
                {
                    // The count shown is the number of selected payrolls, not the number of
                    // circles returned.
                    MessageBox.Show(String.Format(Resources.MessageBookingDone, payrolls.Length), Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (result.ErrorAccountingCircleBookingValidator)
                {
                    MessageBox.Show(result.ErrorTextAccountingCircleBookingValidator, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (result.Canceled)
                {
                    MessageBox.Show(String.Format(Resources.MessageCanceled, Environment.NewLine), Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (result.ErrorTransactionRepeater)
                {
                    MessageBox.Show(String.Format(Resources.MessageErrorBooking, Environment.NewLine), Resources.QuestionRetryCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format(Resources.MessageErrorBooking, Environment.NewLine), Resources.QuestionRetryCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Trace.WriteLine(exc);
            }
        }

        private void CreateForm()
        {
            // Each call replaces _form with a new topmost form without closing the previous one;
            // only the events wired here connect the form to this plugin.
            _form = new FormFinishPayroll { TopMost = true };
            _form.DemandPreview += Form_DemandPreview;
            _form.DemandBook += Form_DemandBook;
        }

        private ViewModelFinishPayroll CreateViewModel()
        {
            // Only periods whose end is today or earlier are offered.
            var period = PluginDatePeriods.GetDatePeriods().Where(p => p.End <= DateTime.Today);
            var viewModel = new ViewModelFinishPayroll(
                PluginModelFacade.GetAvailable<IDocumentType>(),
                PluginPayrollAccountSystem.GetAvailablePersonnelGroups(),
                period);
            // These handlers keep employee and personnel group in step: choosing an employee sets
            // its group, and choosing a group refills the employee list.
            viewModel.DemandPersonalGroup += ViewModel_DemandPersonalGroup;
            viewModel.DemandEmployees += ViewModel_DemandEmployees;
            return viewModel;
        }

        private bool ExistsNotFinishedPayroll()
        {
            return PluginModelFacade.GetAvailable<Lib.Payroll>().Any(pr => !pr.IsFinished);
        }

        private void Form_DemandBook(object sender, EventArgs e)
        {
            // The sender becomes the current form, so booking acts on whichever form raised the
            // event.
            var formFinishPayroll = (FormFinishPayroll)sender;
            _form = formFinishPayroll;
            formFinishPayroll.Status = Resources.StatusPrepareBooking;

            ViewModelFinishPayroll viewModel = ((FormFinishPayroll)sender).ViewModel;
            Lib.Payroll[] payrolls = GetPayrolls(viewModel).ToArray();

            // With an empty selection nothing is booked; every path that leaves the form open
            // re-enables its buttons.
            if (payrolls.None())
            {
                MessageBox.Show(Resources.MessageNonePayrollsToBookOrPreview, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                _form.SetButtonsEnabeld(true);
                return;
            }

            var messageAgreed = true;

            // Confirmation is asked only when FinishEntire is set; otherwise messageAgreed stays
            // true and booking starts at once.
            if (viewModel.FinishEntire)
            {
                int payrollsCount = payrolls.Length;                
                var message = new System.Text.StringBuilder(string.Format(Resources.QuestionText, payrollsCount));
                // Above 200 payrolls a duration hint follows a blank line: 201 payrolls get the
                // hint, 200 do not.
                if (payrollsCount > 200)
                {
                    message.AppendLine(string.Empty);
                    message.Append(Resources.HintDuration);
                }
                // The dialog defaults to No, so pressing Enter cancels the booking.
                messageAgreed = MessageBox.Show(formFinishPayroll, message.ToString(), Resources.Caption, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }

            if (messageAgreed)
            {
                // Book catches its own exceptions, so the form is closed whether booking
                // succeeded, failed or was canceled.
                Book(payrolls);
                _form.Close();

                // Only set when the form was opened from a payroll; opening from the account type
                // leaves it null unless an earlier payroll call set it.
                if (_accountFromCall != null)
                { 
                    OnDemand(_accountFromCall);
                }
            }
            else
            {
                _form.SetButtonsEnabeld(true);
            }
        }

        private void Form_DemandPreview(object sender, EventArgs e)
        {
            _form = (FormFinishPayroll)sender;
            // Preview builds circles through the same selection and creation path as booking, but
            // saves and tags nothing.
            IEnumerable<Lib.Payroll> payrolls = GetPayrolls(_form.ViewModel);

            // Only the circles are kept; the payroll keys are needed only when booking.
            AccountingCircle[] circles = GetAccountingCirclesInDictionary(payrolls, Resources.StatusCreatingPreview)
                .Select(pair => pair.Value).ToArray();

            // When no circles come back, the same message as for an empty booking selection is
            // shown.
            if (circles.Any())
            {
                PluginReportAccountingCircles.Show(circles);
            }
            else
            {
                MessageBox.Show(Resources.MessageNonePayrollsToBookOrPreview, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            _form.SetButtonsEnabeld(true);
        }

        /// <summary>
        /// Creates a <see cref="Dictionary{TKey,TValue}"/> of <see cref="Lib.Payroll"/> and the generated <see cref="AccountingCircle"/>.
        /// </summary>
        /// <param name="payrolls">The payrolls.</param>
        /// <param name="statusMessage">The status message under which should the <see cref="AccountingCircle"/> objects be created.</param>
        private Dictionary<Lib.Payroll, AccountingCircle> GetAccountingCirclesInDictionary(IEnumerable<Lib.Payroll> payrolls,
            string statusMessage)
        {
            // Document type, text and memo come from the current form's view model, and the
            // current user comes from PluginAuth.
            var viewModel = _form.ViewModel;
            var parameter = new PayrollBookingParameter(
                payrolls, viewModel.DocumentType, PluginAuth.Current)
            {
                Text = viewModel.BookingText,
                Memo = viewModel.BookingMemo
            };

            _form.Status = statusMessage;
            // The progress handler is attached only around this creation call, so creation
            // progress drives the form's progress display for this run alone.
            PluginAccountingCircleCreator.Progress += PluginGetAccountingCircle_Progress;
            Dictionary<Lib.Payroll, AccountingCircle> dictionary = PluginAccountingCircleCreator.GetAccountingCircles(parameter);
            PluginAccountingCircleCreator.Progress -= PluginGetAccountingCircle_Progress;
            _form.Status = String.Empty;
            return dictionary;
        }

        private IEnumerable<IInternalAccount> GetEmployeesAccounts(IInternalAccount personalGroup)
        {
            // Grouping by Employee and taking each key yields every employee with a payroll in the
            // group once, in order of first occurrence.
            return PluginModelFacade.GetAvailable<Lib.Payroll>()
                .Where(pr => pr.PersonnelGroup == personalGroup)
                .GroupBy(pr => pr.Employee).Select(g => g.Key).ToList();
        }

        /// <summary>
        /// Gets the payrolls.
        /// </summary>
        private IEnumerable<Lib.Payroll> GetPayrolls(ViewModelFinishPayroll viewModel)
        {
            IEnumerable<Lib.Payroll> payrolls;
            // Employee takes priority over personnel group, which takes priority over no filter:
            // with both set, only the employee is used.
            if (viewModel.Employee != null)
            {
                payrolls = PluginModelFacade.GetAvailable<Lib.Payroll>().Where(
                    pr => pr.Employee == viewModel.Employee).ToList();
            }
            else if (viewModel.PersonalGroup != null)
            {
                payrolls = PluginModelFacade.GetAvailable<Lib.Payroll>().Where(
                    pr => pr.PersonnelGroup == viewModel.PersonalGroup).ToList();
            }
            else
            {
                payrolls = PluginModelFacade.GetAvailable<Lib.Payroll>().ToList();
            }

            // A payroll is dropped when any "Payroll.Booking" tag value equals its Id string;
            // SaveAndTag writes exactly such tags for booked payrolls.
            IEnumerable<Tag<AccountingCircle>> tags = GetTags();

            // The period test is applied after the tag test, and the result is materialized so
            // later enumeration does not repeat the tag scan.
            return payrolls.Where(pr => tags.None(t => t.Value == pr.Id.ToString())
                && PayrollInPeriod(pr, viewModel.BeginFinish, viewModel.EndFinish)).ToList();
        }

        private IEnumerable<Tag<AccountingCircle>> GetTags()
        {
            // The kind string must match the one written in GetTagsToSave, or booked payrolls
            // would be selected again.
            return PluginTaggingAccountingCircle.Get("Payroll.Booking", true).ToList();
        }

        private static IEnumerable<TagParams<AccountingCircle>> GetTagsToSave(IEnumerable<KeyValuePair<Lib.Payroll, AccountingCircle>> pairs)
        {
            // One tag per booked pair, with the circle as target and the payroll Id as value; the
            // sequence is lazy and is enumerated by the package run in SaveAndTag.
            return pairs.Select(p => new TagParams<AccountingCircle>
            {
                Kind = "Payroll.Booking",
                Target = p.Value,
                Value = p.Key.Id.ToString()
            });
        }

        private bool IsAccountTypeEmployees(IInternalAccountType accountType)
        {
            // Returns false whenever the payroll account system is not configured, whatever type
            // is passed.
            return PluginPayrollAccountSystem.Configured && PluginPayrollAccountSystem.AccountTypeEmployees == accountType;
        }

        private static bool PayrollInPeriod(Lib.Payroll payroll, DateTime? beginFinish, DateTime? endFinish)
        { 
            // Both bounds are inclusive; with nullable operands the lifted comparison is false
            // when a bound is null, so a missing begin or end excludes every payroll.
            return payroll.PeriodBegin >= beginFinish && payroll.PeriodEnd <= endFinish;
        }

        private void PluginGetAccountingCircle_Progress(object sender, TypedEventArgs<int> e)
        {
            // The creator's progress value is passed to the form unchanged.
            _form.Progress = e.Argument;
        }

        private PayrollBookingResult Process(Dictionary<Lib.Payroll, AccountingCircle> dictionary)
        {
            var accountingCircleVerifier = new AccountingCircleVerifier();
            List<AccountingCircle> cicruitsNotWellFormed = dictionary.Select(pair => pair.Value).Where(circle => !accountingCircleVerifier.IsWellFormed(circle)).ToList();

            if (cicruitsNotWellFormed.Any())
            {
                foreach (AccountingCircle circle in cicruitsNotWellFormed)
                {
                    accountingCircleVerifier.IsWellFormed(circle);
                }
            }

            // Any validator error aborts before anything is saved, and Book shows the built text;
            // book_locked access decides how the validator treats locked periods.
            var accountingCircleBookingValidator = new AccountingCircleBookingValidator(true, PluginAuth.Access("accounting/book_locked"));
            AccountingCircleBookingValidatorResult accountingCircleBookingValidatorResult = accountingCircleBookingValidator.Validate(dictionary.Select(p => p.Value).ToList());
            if (accountingCircleBookingValidatorResult.IsAnyError)
            {
                return new PayrollBookingResult
                {
                    Success = false, 
                    ErrorAccountingCircleBookingValidator = true,
                    ErrorTextAccountingCircleBookingValidator = AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(accountingCircleBookingValidatorResult)
                };
            }

            // A clone configured for one attempt without a time limit. ProgressMax is twice the
            // circle count: 50 circles give 100.
            IPluginTransactionRepeater repeater = PluginTransactionRepeater.Clone(Resources.Caption);
            repeater.ActionName = Resources.Caption;
            repeater.UnlimitedTime = true;
            repeater.MaxAttempts = 1;
            repeater.ProgressMax = dictionary.Count*2;
            repeater.QuestionRetryCaption = Resources.QuestionRetryCaption;
            repeater.QuestionRetryText = Resources.QuestionRetryText;

            // False covers both failure and cancellation; the Canceled flag lets Book tell the two
            // apart.
            bool success = repeater.StartWithProgressDialog(() =>
            {                
                SaveAndTag(dictionary, repeater);
            });

            return new PayrollBookingResult {
                Success = success,
                Canceled = repeater.Canceled
            };
        }
        
        private void SaveAndTag(Dictionary<Lib.Payroll, AccountingCircle> dictionary, IPluginTransactionRepeater transactionRepeater)
        {
            // Circles are booked in packages of 10, then tags written in packages of 1000, then
            // payrolls marked finished. Tags drive exclusion in GetPayrolls, and IsFinished drives
            // CanExecute.
            IEnumerable<AccountingCircle> circles = dictionary.Select(pair => pair.Value);
            PluginPackageExecution.ExecuteInPackages(circles, 10, enumerable => PluginTransactionDataFacade.Book(enumerable.OfType<AccountingCircle>().ToList()),
                transactionRepeater, Resources.ProgressSavingAccountingCircles);

            IEnumerable<TagParams<AccountingCircle>> tags = GetTagsToSave(dictionary);
            PluginPackageExecution.ExecuteInPackages(tags, 1000, enumerable => PluginTaggingAccountingCircle.Set(enumerable.OfType<TagParams<AccountingCircle>>().ToArray()),
                transactionRepeater, Resources.ProgressSavingTags);

            SetPayrollStatusFinished(dictionary);
        }

        private static void SetPayrollStatusFinished(IEnumerable<KeyValuePair<Lib.Payroll, AccountingCircle>> pairs)
        {
            foreach (KeyValuePair<Lib.Payroll, AccountingCircle> pair in pairs)
            {
                // Only the in-memory flag is set here; no save call follows in this method.
                pair.Key.IsFinished = true;
            }
        }

        private void ViewModel_DemandEmployees(object sender, TypedEventArgs<IInternalAccount> e)
        {
            // A null group leaves the current employee list unchanged.
            if (e.Argument != null)
            {
                ((ViewModelFinishPayroll)sender).Employees = GetEmployeesAccounts(e.Argument);
            }
        }

        private void ViewModel_DemandPersonalGroup(object sender, TypedEventArgs<IInternalAccount> e)
        {
            if (e.Argument != null)
            {
                // The group is taken from the employee's first available payroll; an employee
                // without payrolls leaves the group unchanged.
                Lib.Payroll payroll = PluginModelFacade.GetAvailable<Lib.Payroll>().FirstOrDefault(pr => pr.Employee == e.Argument);
                if (payroll != null)
                {
                    ((ViewModelFinishPayroll)sender).PersonalGroup = payroll.PersonnelGroup;
                }
            }
        }
        #endregion
    }
}
