/*
 * Produces payment receipt Word documents for the open-item accounts of accounting circles.
 * Concrete subclasses supply the captions, question texts, tag name, report templates and Word
 * exporters. Open items come from the side opposite AccountingSideOpenItemDefault when a money
 * account sits on that default side, and from the default side otherwise; only accounts with a
 * contact count. A single receipt is exported with a suggested file name and opened afterwards. A
 * batch runs ExecuteReport inside a cloned transaction repeater's progress dialog and records each
 * item's success in a ReportPaymentReceiptsResult.
 */
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace BellaZo.Payment.ReportPaymentReceipt
{
    public abstract class PluginTemplateReportPaymentReceipt : PluginBookPipe, IPaymentReceiptSupporter, IPlugin
    {
        /// <summary>
        /// Reference side for every side decision here: money accounts are searched on it, and open
        /// items and the receipt side are taken from it or from its Switch() counterpart. It is not
        /// assigned in this class.
        /// </summary>
        protected AccountingSide AccountingSideOpenItemDefault;

        protected abstract string GetCaption();

        protected abstract string GetCaptionPaymentReceipt();

        protected abstract string GetCaptionPaymentReceipts();

        protected abstract string GetQuestionTextRepeatReporting(string journalNumber, int paymentReceipts);

        protected abstract string GetQuestionTextReporting(int paymentReceipts);

        protected abstract string GetTagName();

        protected abstract WordExporterPaymentReceipt GetWordExporter(IOpenItemAccount openItem, AccountingCircle accountingCircle);

        protected abstract WordExporterPaymentReceipt GetWordExporter(IMandatoryClient mandatoryClient);

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTagging<AccountingCircle> PluginTaggingAccountingCircle { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Empty by default, so subclasses override these to offer template names.
        /// </summary>
        public virtual IEnumerable<string> GetNamesTemplatesAcceptanceReceipts()
        {
            return new string[] { };
        }

        public virtual IEnumerable<string> GetNamesTemplatesPayoutReceipts()
        {
            return new string[] { };
        }

        /// <summary>
        /// Despite the name, this is true when the side opposite AccountingSideOpenItemDefault has
        /// no money accounts at all.
        /// </summary>
        protected bool AreMoneyAccountsOnAccountingSideOpenItemDefault(AccountingCircle accountingCircle)
        {
            return GetMoneyAccounts(accountingCircle, AccountingSideOpenItemDefault.Switch()).None();
        }

        protected bool AskRepeatReporting(string journalNumber, int paymentReceipts)
        {
            return MessageBox.Show(GetQuestionTextRepeatReporting(journalNumber, paymentReceipts), GetCaption(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        protected bool AskReporting(int receipts)
        {
            return MessageBox.Show(GetQuestionTextReporting(receipts), GetCaption(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        /// <summary>
        /// Dynamic, draft and cancelation circles are rejected before the open-item query, which
        /// looks up a contact for each account.
        /// </summary>
        protected bool CanExecuteCommon(AccountingCircle accountingCircle)
        {
            if (accountingCircle.IsDynamic) return false;
            if (accountingCircle.IsDraft()) return false;
            if (accountingCircle.IsCancelation) return false;
            return GetOpenItems(accountingCircle).Any();
        }

        protected bool CanExecuteIfInstruction(AccountingCircle accountingCircle)
        {
            return GetInstructions(accountingCircle).Any();
        }

        /// <summary>
        /// Needs a money account on the default side, at least one open item with a contact (read
        /// from the opposite side in this case), and no money account on the opposite side.
        /// </summary>
        protected bool CanExecuteIfMoneyAccountInvolvedAndReleatedOpenItem(AccountingCircle accountingCircle)
        {
            return IsMoneyAccountInvolved(accountingCircle) && GetOpenItems(accountingCircle).Any() && AreMoneyAccountsOnAccountingSideOpenItemDefault(accountingCircle);
        }

        protected string GetFileName(IOpenItemAccount openItem, AccountingCircle accountingCircle)
        {
            // Example: caption "Receipt", journal "J42" and open item text "Smith" give "Receipt-
            // J42 - Smith", with the item text passed through ToValidFileName.
            return GetCaptionPaymentReceipt() + "- " + accountingCircle.Journal + " - " + openItem.ToString().ToValidFileName();
        }

        protected IEnumerable<Instruction> GetInstructions(AccountingCircle accountingCircle)
        {
            // ToList fixes the open items once, so the Contains check for each instruction does
            // not re-run the contact lookups.
            return GetInstructions(GetOpenItems(accountingCircle).ToList());
        }

        protected IEnumerable<IOpenItemAccount> GetOpenItems(AccountingCircle accountingCircle)
        {
            // Example: if a cash account is booked on the default side, open items are read from
            // the switched side; without a money account they are read from the default side.
            AccountingSide accountingSide = IsMoneyAccountInvolved(accountingCircle) ? AccountingSideOpenItemDefault.Switch() : AccountingSideOpenItemDefault;
            // Distinct keeps an account once even if it occurs several times, and HasContact drops
            // accounts whose main account has no contact.
            return accountingCircle.GetAccounts(accountingSide).OfType<IOpenItemAccount>().Distinct().Where(HasContact);
        }

        protected PaymentSetting GetPaymentSetting(IMandatoryClient mandatoryClient)
        {
            // Only settings of this mandatory client are considered, and Recent() picks among
            // them.
            return PluginModelFacade.GetAvailable<PaymentSetting>().Where((PaymentSetting s) => { return s.MandatoryClient == mandatoryClient; }).Recent();
        }

        protected MemoryStream GetReportTemplate(string templateName, string defaultTemplate)
        {
            // Example: a blank name uses defaultTemplate, and "Receipt Template" is looked up as
            // "Receipt_Template".
            string nameTemplate = templateName.IsNullOrWhiteSpace() ? defaultTemplate : templateName.Replace(' ', '_');
            Object obj = Properties.Resources.ResourceManager.GetObject(nameTemplate, Properties.Resources.Culture);
            // Returns null when no resource has that name; a found resource is cast to a byte
            // array.
            return obj == null ? null : new MemoryStream((byte[])obj);
        }

        protected IEnumerable<Tag<AccountingCircle>> GetTags(AccountingCircle accountingCircle)
        {
            return PluginTaggingAccountingCircle.Get(accountingCircle, GetTagName());
        }

        protected bool HasContact(IOpenItemAccount openItem)
        {
            return PluginContactFacade.GetContact(openItem.MainAccount) != null;
        }

        protected bool IsMoneyAccountInvolved(AccountingCircle accountingCircle)
        {
            return GetMoneyAccounts(accountingCircle, AccountingSideOpenItemDefault).Any();
        }

        protected void ReportPaymentReceipt(IOpenItemAccount openItem, AccountingCircle accountingCircle)
        {
            // Any failure is only written to the trace, so the caller gets no signal that the
            // export failed.
            try
            {
                var wordExporter = GetWordExporter(openItem, accountingCircle);
                var fileExporter = new FileExporter();
                // Exports as .docx and opens the document after a successful export.
                fileExporter.Add(new FileExporter.ExportOption(Lib.Properties.Resources.FileFilterWordDocx, false, wordExporter, FileExporter.SuccessAction.Open));
                fileExporter.Export(GetCaptionPaymentReceipt(), GetFileName(openItem, accountingCircle));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        protected ReportPaymentReceiptsResult ReportPaymentReceipts(Dictionary<AccountingCircle, IOpenItemAccount[]> toReporting, string outputDir)
        {
            // A clone titled with the receipts caption is used for each batch, and it runs with a
            // time limit because UnlimitedTime is off.
            IPluginTransactionRepeater transactionRepeater = PluginTransactionRepeater.Clone(GetCaptionPaymentReceipts());
            transactionRepeater.UnlimitedTime = false;
            // The progress maximum is the total number of open items over all circles, for example
            // 3 + 2 = 5.
            transactionRepeater.ProgressMax = toReporting.Aggregate(0, (max, current) => { return max + current.Value.Length; });
            ReportPaymentReceiptsResult result = new ReportPaymentReceiptsResult();
            // The action captures result, so the object returned below is the one ExecuteReport
            // fills.
            Action action = () =>
            {
                ExecuteReport(toReporting, outputDir, result, transactionRepeater);
            };

            transactionRepeater.StartWithProgressDialog(action);
            return result;
        }

        /// <summary>
        /// Asked once per batch; answering Yes prints each exported document, and answering No only
        /// saves it.
        /// </summary>
        private FileExporter.SuccessAction AssignFileExporterSuccessAction()
        {
            if (MessageBoxEx.Show(Properties.Resources.QuestionTextPrintAfterExport, GetCaptionPaymentReceipts(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                return FileExporter.SuccessAction.Print;
            }
            else
            {
                return FileExporter.SuccessAction.Nothing;
            }
        }

        private bool ExecuteReport(Dictionary<AccountingCircle, IOpenItemAccount[]> toReporting, string outputDir, ReportPaymentReceiptsResult reportResult, IPluginTransactionRepeater repeater)
        {
            // One exporter is built from the first circle's mandatory client and reused for every
            // item through Set.
            WordExporterPaymentReceipt wordExporter = GetWordExporter(toReporting.FirstOrDefault().Key.MandatoryClient);
            FileExporter.SuccessAction successAction = AssignFileExporterSuccessAction();
            FileExporter fileExporter = new FileExporter();
            fileExporter.Add(new FileExporter.ExportOption(Lib.Properties.Resources.FileFilterWordDocx, false, wordExporter, successAction));

            // Needed because file paths are built by plain string concatenation below.
            if (!outputDir.EndsWith("\\"))
            {
                outputDir += "\\";
            }

            int maxCount = toReporting.Aggregate(0, (result, current) => { return result + current.Value.Length; });
            int progressCount = 0;
            int threadSleepCount = 0;
            foreach (var item in toReporting)
            {
                reportResult.ExportInfo.Add(item.Key, new List<ReportPaymentReceiptResult>());
                foreach (var openItem in item.Value)
                {
                    // When printing, the counter reaches 7 on the 7th, 14th and later items, so
                    // the loop pauses 5 seconds before each of those exports.
                    if (successAction == FileExporter.SuccessAction.Print)
                    {
                        threadSleepCount++;
                        if (threadSleepCount == 7)
                        {
                            Thread.Sleep(5000);
                            threadSleepCount = 0;
                        }
                    }

                    Contact mandatoryClient = PluginContactFacade.GetContact(openItem.MandatoryClient);
                    Contact mainAccount = PluginContactFacade.GetContact(openItem.MainAccount);
                    // The receipt is filled for the side opposite AccountingSideOpenItemDefault.
                    AccountingSide accountingSide = AccountingSideOpenItemDefault.Switch();
                    wordExporter.Set(item.Key, openItem, accountingSide, mandatoryClient, mainAccount, PluginAuth.Current);
                    // Example: outputDir "C:\Out\" gives "C:\Out\Receipt- J42 - Smith.docx".
                    string filePath = outputDir + GetFileName(openItem, item.Key) + ".docx";
                    try
                    {
                        var fileInfo = new FileInfo(filePath);
                        fileExporter.Export(fileInfo);
                        reportResult.ExportInfo[item.Key].Add(new ReportPaymentReceiptResult(openItem, true));
                    }
                    catch (Exception)
                    {
                        reportResult.ExportInfo[item.Key].Add(new ReportPaymentReceiptResult(openItem, false));
                    }

                    // Example: the third of five items shows the caption followed by "3 von 5".
                    repeater.ReportProgress(maxCount, ++progressCount, GetCaptionPaymentReceipt() + " " + string.Format("{0} von {1}", progressCount, maxCount));

                    // Checked after the current item is recorded; both loops stop, and circles
                    // that were not reached get no ExportInfo entry.
                    if (repeater.CancellationPending)
                    {
                        reportResult.Canceled = true;
                        break;
                    }
                }

                if (reportResult.Canceled)
                {
                    break;
                }
            }

            // Always returns true; outcomes are reported only through reportResult.
            return true;
        }

        private IEnumerable<Instruction> GetInstructions(IEnumerable<IOpenItemAccount> openItems)
        {
            // Keeps instructions whose open item is in the given list.
            return PluginModelFacade.GetAvailable<Instruction>().Where((Instruction i) => { return openItems.Contains(i.OpenItem); });
        }
        
        private IEnumerable<IMainAccount> GetMoneyAccounts(AccountingCircle accountingCircle, AccountingSide accountingSide)
        {
            // Banking accounts are loaded once per call rather than once for each main account
            // tested.
            BankingAccount[] bankingAccounts = PluginModelFacade.GetAvailable<BankingAccount>().ToArray();
            return accountingCircle.GetMainAccounts(accountingSide).Where((IMainAccount a) => { return a.IsMoneyAccount() || bankingAccounts.Any(ba => { return ba.Account == a; }); });
        }
    }
}
