/*
 * Cancels accounting circles by booking reversal circles built from them, either one at a time
 * through a dialog or many at once in batches. CanExecute gates the command on an access right and
 * on the selected circles. Both Execute overloads first build reversals with
 * CreateCancelationCircles and filter them through Validate. The single path then asks for dates,
 * number and texts in FormCancelation and builds a fresh reversal from them; the batch path books
 * the validated reversals in packages of 100 inside one repeater run. After booking, each
 * original's IdCanceling gets its reversal's Id, and the book pipes run on the reversal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.CancelAccountingCircles.Properties;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using Doc = BellaZo.MelnoFen.Lib.Properties.Resources;

namespace BellaZo.Base.CancelAccountingCircles
{
    /// <summary>
    /// Plugin que implementa a funcionalidade de cancelamento de circulos contábeis.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle), Caption = "GetCaption", Category = ContextFunctionCategory.Menu, Shortcut = Keys.Delete, Image = "Image", Rank = "base-60_delete_10_cancel_accounting_circle")]
    public sealed class PluginCancelAccountingCircles : Plugin
    {
        #region properties

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { get; set; }

        [Requirement]
        public IPluginHelpFile PluginHelpFile { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Ícone que representa o cancelamento na interface gráfica.
        /// </summary>
        public Image Image => Doc.Delete;

        #endregion properties

        #region methods

        /// <summary>
        /// Retorna se o cancelamento é possível.
        /// </summary>
        /// <param name="accountingCircle">Círculo contábil que está sendo cancelado</param>
        /// <returns>Retorna se o cancelamento pode ser executado pelo usuário atual</returns>
        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // Wraps the single circle in an array so both overloads apply the same rule.
            return CanExecute(new[] { accountingCircle });
        }

        /// <summary>
        /// Retorna se o cancelamento é possível.
        /// </summary>
        /// <param name="accountingCircles">Círculos contáveis que estão sendo cancelados</param>
        /// <returns>Retorna se o cancelamento pode ser executado pelo usuário atual</returns>
        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            var verifier = new AccountingCircleVerifier();
            // The access right is checked first. Any makes the command available when at least one
            // circle qualifies, so a mixed selection is enabled and the rest are filtered in
            // Execute; an empty sequence yields false.
            return PluginAuth.Access("accounting/cancelation") &&
                   accountingCircles.Any(
                       c => c.IsPersisted && !c.IsCancelation && !c.BooksAnyLockedAccount && verifier.IsWellFormed(c));
        }

        /// <summary>
        /// Executa o cancelamento.
        /// </summary>
        /// <param name="accountingCircle">Círculo contábil que está sendo cancelado</param>
        public void Execute(AccountingCircle accountingCircle)
        {
            // This reversal is built only to test validity; the one actually booked is rebuilt in
            // ProcessCancelation from the user's dialog input.
            var cancelationCircles = CreateCancelationCircles(new[] { accountingCircle }).ToArray();
            // Nothing happens unless exactly one reversal survives validation.
            if (!Validate(cancelationCircles).IsSingle())
            {
                return;
            }

            ProcessCancelation(accountingCircle);
        }

        /// <summary>
        /// Executa o cancelamento múltiplo de círculos contábeis.
        /// </summary>
        /// <param name="accountingCircles">Círculos contábeis que estão sendo cancelados</param>
        public void Execute(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Circles that are themselves cancellations are dropped. This array is the denominator
            // in the messages and the set searched when linking reversals back to originals.
            var cancelableCircles = accountingCircles.Where(c => !c.IsCancelation).ToArray();
            var cancelingCircles = CreateCancelationCircles(cancelableCircles).ToArray();
            // Validate can return fewer circles than it got, because the preprocessor does not
            // deny all on error.
            var validCancelingCircles = Validate(cancelingCircles).ToArray();
            if (validCancelingCircles.Any())
            {
                // The message receives the valid count, then the cancelable count, e.g. 8 and 10.
                var message = string.Format(Resources.BookManyAutomaticText, validCancelingCircles.Length, cancelableCircles.Length);
                // Button2 makes "No" the default, so a stray Enter does not start the batch.
                if (MessageBox.Show(GetOwner(), message, Resources.BookManyAutomaticCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    var repeater = PluginTransactionRepeater.Clone(Resources.ActionNameCancel);
                    repeater.UnlimitedTime = true;
                    // ProgressMax equals the number of reversals, matching the package sizes that
                    // BookPackage reports.
                    repeater.ProgressMax = validCancelingCircles.Length;
                    // True only when BookInPackages ran through every package without a stop
                    // request.
                    if (repeater.StartWithProgressDialog(() => BookInPackages(repeater, validCancelingCircles, Resources.ProgressMessage)))
                    {
                        foreach (var cancelation in validCancelingCircles)
                        {
                            // IdCanceled on each reversal points back to its original. Single
                            // throws if no original, or more than one, carries that Id.
                            cancelableCircles.Single(c => c.Id == cancelation.IdCanceled).IdCanceling = cancelation.Id;
                            PluginBookPipeInvoker.InvokePipes(cancelation);
                        }

                        // Asked only after a completed batch: a stopped batch is rolled back, so
                        // no reversal is booked then.
                        if (MessageBox.Show(GetOwner(), string.Format(Resources.BookManyAutomaticSuccessText, validCancelingCircles.Length), Resources.BookManyAutomaticSuccessCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            PluginReportAccountingCircles.ShowAsync(validCancelingCircles, Resources.TextDetailCancelingAccountingCircles);
                        }
                    }
                }
            }

            // Counts circles dropped by Validate, e.g. 10 cancelable and 7 valid gives 3.
            var diff = cancelableCircles.Length - validCancelingCircles.Length;
            // The follow-up question is asked only when at least one circle was valid and some
            // were dropped.
            if (validCancelingCircles.Any() && diff > 0 && AskShowNotCancelable(diff))
            {
                // Circles whose IdCanceling is still null are the ones not linked to a reversal in
                // this run.
                var notCancelable = cancelableCircles.Where(c => c.IdCanceling == null).ToArray();
                PluginReportAccountingCircles.ShowAsync(notCancelable, Resources.TextDetailsNotCancelableAccountingCircles);
            }
        }

        /// <summary>
        /// Obtém o texto da legenda em função dos círculos contábeis que estão sendo cancelados.
        /// </summary>
        /// <param name="accountingCircles">Coleção de círculos contaábeis que será analisada</param>
        /// <returns>Retorna o texto da legenda do plugin</returns>
        public string GetCaption(IEnumerable<AccountingCircle> accountingCircles)
        {
            // The caption switches between the singular and plural resource depending on whether
            // exactly one circle is selected.
            var text = accountingCircles.IsSingle()
                    ? Resources.CaptionSingular
                    : Resources.CaptionPlural;
            return text + "...";
        }

        /// <summary>
        /// Inicializa o plugin.
        /// </summary>
        public override void Init()
        {
            // Registers the right that CanExecute and Init's callers rely on; it must be defined
            // before Access can be checked against it.
            PluginAuth.Define("accounting/cancelation", Resources.AccessCaption, Resources.Description);
        }

        private bool AskShowNotCancelable(int diff)
        {
            var message = string.Format(Resources.QuestionShowNotCancelalbe, diff);
            // Unlike the other batch dialogs, this one has no owner, and "Yes" is the default
            // button.
            return MessageBox.Show(message, Resources.CaptionPlural, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private bool BookInPackages(IPluginTransactionRepeater repeater, IEnumerable<AccountingCircle> cancelingCircles, string message)
        {
            // count is a running total used for the progress text. For 250 circles, the packages
            // are 100, 100 and 50, and the messages are formatted with 100, 200 and 250.
            var count = 0;
            foreach (var circles in cancelingCircles.Packages(100))
            {
                var list = circles.ToList();
                count += list.Count;
                BookPackage(repeater, list, string.Format(message, count));
                // Checked only after a whole package is booked; stopping then leaves the
                // repeater's transaction uncompleted, so every package booked so far is rolled back.
                if (repeater.CancellationPending)
                {
                    return false;
                }
            }

            return true;
        }

        private void BookPackage(IPluginTransactionRepeater repeater, List<AccountingCircle> package, string message)
        {
            // Each package is booked in one call, and progress advances by its size, so the
            // reports add up to ProgressMax.
            PluginTransactionDataFacade.Book(package);
            repeater.ReportProgress(package.Count, message);
        }

        private IEnumerable<AccountingCircle> CreateCancelationCircles(IEnumerable<AccountingCircle> accountingCircles)
        {
            // One options object is shared by all circles. Only Text and Memo are overwritten per
            // circle; the user and EnforceCancellation stay the same.
            var options = new AccountingCircleCreationOptions(PluginAuth.Current)
            {
                EnforceCancellation = true
            };

            var collection = new List<AccountingCircle>();
            foreach (var circle in accountingCircles)
            {
                // Text and memo are derived from the original's values plus the cancellation text,
                // with 100 and 600 passed as the third argument respectively.
                options.Text = AccountingCircleCancelationUtil.GetCancellationText(circle.Text, Resources.CancelationText, 100);
                options.Memo = AccountingCircleCancelationUtil.GetCancellationText(circle.Memo, Resources.CancelationText, 600);
                collection.Add(AccountingCircleCreator.CreateFrom(circle, options));
            }

            // Returns a filled list, so all reversals are created once here and not again on each
            // enumeration.
            return collection;
        }

        private Form GetOwner()
        {
            return Kernel.GetPlugin<IPluginMdi>().GetIfNotNull(p => p.MdiParent);
        }

        private void ProcessCancelation(AccountingCircle accountingCircle)
        {
            // Each optional field is shown only when the model offers more than one choice, or,
            // for assessments, any at all.
            var form = new FormCancelation(accountingCircle)
            {
                VisibleMandatoryClient = PluginModelFacade.GetAvailable<IMandatoryClient>().AreMultiple(),
                VisibleDocumentNumberType = PluginModelFacade.GetAvailable<IDocumentType>().AreMultiple(),
                VisibleAssessment = PluginModelFacade.GetAvailable<Assessment>().Any()
            };

            PluginHelpFile.ApplyHelp(form, "365.html");
            if (form.ShowDialog(GetOwner()) == DialogResult.OK)
            {
                var options = new AccountingCircleCreationOptions(PluginAuth.Current)
                {
                    EnforceCancellation = true,
                    AccountingDate = form.CircleDate ?? System.DateTime.MinValue,
                    DocumentDate = form.CircleDocumentDate ?? System.DateTime.MinValue,
                    DocumentNumber = form.CircleDocumentNumber,
                    Text = form.CircleText,
                    Memo = form.CircleMemo
                };

                var cancelationCircle = AccountingCircleCreator.CreateFrom(accountingCircle, options);
                try
                {
                    PluginTransactionDataFacade.Book(cancelationCircle);
                    // IdCanceling is set only after Book succeeds, so a failed booking leaves the
                    // original unlinked.
                    accountingCircle.IdCanceling = cancelationCircle.Id;
                    PluginBookPipeInvoker.InvokePipes(cancelationCircle);
                }
                catch (Exception ex)
                {
                    // On failure, the error is traced and shown over the dialog, and the method
                    // returns before offering to book again.
                    System.Diagnostics.Trace.WriteLine(ex);
                    MessageBoxEx.Show(form, Resources.MessageTextCancellationImpossible, Resources.MessageCaptionCancellationImpossible, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Booking again is offered only when an IPluginBook is available; it receives the
                // original circle, not the reversal.
                var pluginBook = Kernel.GetPlugin<IPluginBook>();
                if (pluginBook != null && MessageBoxEx.Show(form, Resources.BookAgainText, Resources.BookAgainCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    pluginBook.Call(new System.Collections.ArrayList { accountingCircle });
                }
            }
        }

        private IEnumerable<AccountingCircle> Validate(IEnumerable<AccountingCircle> accountingCircles)
        {
            // With DenyAllIfError false, valid circles pass even when others fail. Booking into a
            // locked period is allowed only for users holding that right.
            var processor = new AccountingCircleBookingPreProcessor
            {
                DenyAllIfError = false,
                AllowBookInLockedPeriod = PluginAuth.Access("accounting/book_locked"),
                AllowDynamicOpenItems = false,
                CallerName = accountingCircles.IsSingle() ? Resources.CaptionSingular : Resources.CaptionPlural,
                MessageErrorQuestion = Resources.QuestionBookOnlyValidAcccountingCircles
            };

            // Passed as an array so the preprocessor gets a fixed set rather than a lazy sequence.
            return processor.Process(accountingCircles.ToArray());
        }

        #endregion methods
    }
}
