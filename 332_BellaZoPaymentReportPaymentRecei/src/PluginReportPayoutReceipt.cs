/*
 * Produces Word payout receipts for the open items of accounting circles, either from the circle
 * context via CanExecute and Execute, or after booking via Handle and Pipe. A single circle is
 * reported at once, with a confirmation first if tags show it was reported before. Several circles
 * go into a folder the user chooses, and a summary box follows. Each exported open item is tagged
 * on its circle with its number under the kind from GetTagName. GetWordExporter prefers the newest
 * instruction of the open item when its source has a banking account, and otherwise builds the
 * receipt from the open item alone.
 */
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportPaymentReceipt.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Payment.ReportPaymentReceipt
{
    /// <summary>
    /// One Word "Auszahlungsanordnung" (payout receipt) per open item of a booking: after booking
    /// (setting DialogPayoutAfterBooking) or from the context of accounting circles. An open item's
    /// payment instruction, where there is one, gives the paid amount and the bank accounts.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle), Caption = nameof(Resources.CaptionReportPayout), Resources = typeof(Resources))]
    public sealed class PluginReportPayoutReceipt : PluginTemplateReportPaymentReceipt
    {
        /// <summary>
        /// First of the names GetNamesTemplatesPayoutReceipts offers, and the fallback name
        /// GetReportTemplate passes next to the payment setting's template name.
        /// </summary>
        private const string _DEFAULT_PAYOUT_RECEIPT = "Vorlage_1_Auszahlungsanordnung";

        public PluginReportPayoutReceipt()
        {
            UpgradeSettingsIfRequested(Settings.Default);
        }

        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // Both the common checks and at least one of the two routes must hold: an instruction
            // in the circle, or a money account with a related open item.
            return CanExecuteCommon(accountingCircle) &&
                   (CanExecuteIfInstruction(accountingCircle) || CanExecuteIfMoneyAccountInvolvedAndReleatedOpenItem(accountingCircle));
        }

        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            // True as soon as one circle qualifies, and false for an empty sequence; Execute does
            // not check again, so every circle passed to it reaches ExportToWord.
            return accountingCircles.Any(CanExecute);
        }

        public void Execute(AccountingCircle accountingCircle)
        {
            // Wrapped in a one-element array so ExportToWord takes its single-circle path; a
            // sequence with one element does the same, since ExportToWord splits on count and not
            // on overload.
            ExportToWord(new[] { accountingCircle });
        }

        public void Execute(IEnumerable<AccountingCircle> accountingCircles)
        {
            ExportToWord(accountingCircles.ToArray());
        }

        public override IEnumerable<string> GetNamesTemplatesPayoutReceipts()
        {
            return new[]
            {
                _DEFAULT_PAYOUT_RECEIPT,
                "Vorlage_2_Auszahlungsanordnung",
                "Vorlage_3_Auszahlungsanordnung",
                "Vorlage_4_Auszahlungsanordnung"
            };
        }

        public override bool Handle(AccountingCircle accountingCircle)
        {
            // Because of &&, CanExecute is evaluated only when the client's payment setting asks
            // for the dialog after booking.
            return GetPaymentSetting(accountingCircle.MandatoryClient).GetIfNotNull(s => s.DialogPayoutAfterBooking) &&
                   CanExecute(accountingCircle);
        }

        public override void Init()
        {
            // Open items are looked for on the debit side by default, the other side than the
            // acceptance receipts.
            AccountingSideOpenItemDefault = AccountingSide.Debit;
            Rank = "c_report_payout_receipt";
        }

        public override void Pipe(AccountingCircle accountingCircle)
        {
            var openItems = GetOpenItems(accountingCircle).ToList();
            // AskReporting is asked only when there is at least one open item. Unlike
            // ExportToWord, this path writes no tags.
            if (openItems.Any() &&
                AskReporting(openItems.Count))
            {
                openItems.ForEach(oi => ReportPaymentReceipt(oi, accountingCircle));
            }
        }

        protected override string GetCaption()
        {
            return Resources.CaptionReportPayout;
        }

        protected override string GetCaptionPaymentReceipt()
        {
            return Resources.CaptionPayout;
        }

        protected override string GetCaptionPaymentReceipts()
        {
            return Resources.CaptionReportPayoutMutliple;
        }

        protected override string GetQuestionTextRepeatReporting(string journalNumber, int paymentReceipts)
        {
            // Each caption is passed twice; the multiple variant also gets the count, so 3
            // receipts yields the multiple text with 3 filled in.
            return paymentReceipts == 1
                ? string.Format(Resources.QuestionTextRepeatReportingSingle, journalNumber, Resources.CaptionPayout, Resources.CaptionPayout)
                : string.Format(Resources.QuestionTextRepeatReportingMultiple, journalNumber, paymentReceipts, Resources.CaptionPayoutMultiple, Resources.CaptionPayoutMultiple);
        }

        protected override string GetQuestionTextReporting(int paymentReceipts)
        {
            return paymentReceipts == 1
                ? string.Format(Resources.QuestionTextReportSingle, Resources.CaptionPayout, Resources.CaptionPayout)
                : string.Format(Resources.QuestionTextReportMultiple, paymentReceipts, Resources.CaptionPayoutMultiple, Resources.CaptionPayoutMultiple);
        }

        protected override string GetTagName()
        {
            return "PayoutReceipt.Tag";
        }

        protected override WordExporterPaymentReceipt GetWordExporter(IMandatoryClient mandatoryClient)
        {
            return new WordExporterPaymentReceipt(GetReportTemplate(mandatoryClient));
        }

        protected override WordExporterPaymentReceipt GetWordExporter(IOpenItemAccount openItem, AccountingCircle accountingCircle)
        {
            var clientContact = PluginContactFacade.GetContact(openItem.MandatoryClient);
            var accountContact = PluginContactFacade.GetContact(openItem.MainAccount);
            var accountingSide = AccountingSideOpenItemDefault.Switch();
            var template = GetReportTemplate(accountingCircle.MandatoryClient);

            // The newest instruction of the open item, with the banking account it is paid from.
            var instruction = GetInstructions(accountingCircle).Where(i => i.OpenItem == openItem).OrderBy(i => i.TimeCreation).LastOrDefault();
            // With no instruction the banking account is null; otherwise it is the first available
            // banking account whose Account is the instruction's Source. If either is missing, the
            // open-item receipt below is built.
            var bankingAccountSource = instruction == null ? null : PluginModelFacade.GetAvailable<BankingAccount>().FirstOrDefault(ba => ba.Account == instruction.Source);
            if (bankingAccountSource != null)
            {
                return new WordExporterPaymentReceipt(template, accountingCircle, instruction, accountingSide, clientContact, accountContact, bankingAccountSource, PluginAuth.Current);
            }

            return new WordExporterPaymentReceipt(template, accountingCircle, openItem, accountingSide, clientContact, accountContact, PluginAuth.Current);
        }

        private void ExportToWord(AccountingCircle[] toExport)
        {
            // A single circle is reported directly and tagged; any other count goes through the
            // folder dialog and a bulk report.
            if (toExport.IsSingle())
            {
                var accountingCircle = toExport.Single();
                var tags = GetTags(accountingCircle).ToArray();
                var openItems = GetOpenItems(accountingCircle).ToList();
                // Existing tags mean the circle was reported before, so the user must confirm a
                // repeat; without tags it runs without asking. Each open item is tagged right
                // after its own report.
                if (tags.None() || AskRepeatReporting(accountingCircle.Journal, openItems.Count))
                {
                    openItems.ForEach(
                        oi =>
                        {
                            ReportPaymentReceipt(oi, accountingCircle);
                            PluginTaggingAccountingCircle.Set(
                                new TagParams<AccountingCircle> { Target = accountingCircle, Kind = GetTagName(), Value = oi.Number });
                        });
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    Description = "Legen Sie das Ausgabeverzeichnis fest"
                };

                // Preselects the last folder only if it still exists; an empty or stale setting
                // leaves the dialog's default selection.
                if (Directory.Exists(Settings.Default.OutputDirPayout))
                {
                    folderBrowserDialog.SelectedPath = Settings.Default.OutputDirPayout;
                }

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    string dirExportTo = folderBrowserDialog.SelectedPath;
                    // The folder is saved before the export, so the choice persists even if
                    // reporting fails afterwards.
                    Settings.Default.OutputDirPayout = dirExportTo;
                    Settings.Default.Save();

                    // Every circle is mapped to its open items; ToDictionary throws if the same
                    // circle appears twice in the input.
                    var reportResult = ReportPaymentReceipts(toExport.ToDictionary(ac => ac, ac => GetOpenItems(ac).ToArray()), dirExportTo);
                    PluginTaggingAccountingCircle.Set(CreateTagParams(reportResult).ToArray());
                    ShowReportResult(reportResult);
                }
            }
        }

        private IEnumerable<TagParams<AccountingCircle>> CreateTagParams(ReportPaymentReceiptsResult reportResult)
        {
            // Only parts marked Exported become tags, one per circle and open item number, so open
            // items that failed to export stay untagged.
            return reportResult.ExportInfo.SelectMany(
                resultPart => resultPart.Value
                    .Where(p => p.Exported)
                    .Select(part => new TagParams<AccountingCircle> { Target = resultPart.Key, Kind = GetTagName(), Value = part.OpenItem.Number }));
        }

        /// <summary>
        /// Without a payment setting an empty template name is passed, together with
        /// _DEFAULT_PAYOUT_RECEIPT as the fallback.
        /// </summary>
        private MemoryStream GetReportTemplate(IMandatoryClient mandatoryClient)
        {
            var paymentSetting = GetPaymentSetting(mandatoryClient);
            return GetReportTemplate(
                paymentSetting.GetIfNotNull(t => t.TemplatePayoutReceipt, string.Empty),
                _DEFAULT_PAYOUT_RECEIPT);
        }

        private void ShowReportResult(ReportPaymentReceiptsResult result)
        {
            // Circles that were not reported and circles without relevant open items each get
            // their own list window, opened before the summary box.
            var notReported = result.GetNotReported().ToArray();
            if (notReported.Any())
            {
                PluginReportAccountingCircles.ShowAsync(notReported, Resources.CaptionNotReportedErrorOccured);
            }

            var noneRelevant = result.GetNoneRelevant().ToArray();
            if (noneRelevant.Any())
            {
                PluginReportAccountingCircles.ShowAsync(noneRelevant, Resources.CaptionNoneRelevantAccountingCircles);
            }

            var textNotReported = result.CountNotReported != 0
                ? string.Format(Resources.MessageTextNotReprotedReceipts, result.CountNotReported, Resources.CaptionPayoutMultiple)
                : string.Empty;
            var textNoneRelevant = result.CountNoneRelevant != 0
                ? string.Format(Resources.MessageTextAccountingCirclesNoneRelevant, result.CountNoneRelevant, Resources.CaptionPayout)
                : string.Empty;
            // If only one hint text is present, it fills the first slot and the second stays
            // empty; with both present, the not-reported text comes first. For example,
            // CountNotReported 2 with CountNoneRelevant 0 puts the not-reported text first and
            // leaves the second slot empty.
            var hints = textNotReported.IsNullOrWhiteSpace() && textNoneRelevant.IsNullOrWhiteSpace()
                ? string.Empty
                : string.Format(Resources.MessageTextHints, textNotReported.IsNullOrWhiteSpace() ? textNoneRelevant : textNotReported, textNotReported.IsNullOrWhiteSpace() ? string.Empty : textNoneRelevant);

            MessageBox.Show(
                string.Format(Resources.MessageTextReportResult, result.CountAccountingCircles, result.CountRelevant, result.CountReported, result.CountToReport, Resources.CaptionPayoutMultiple, hints),
                Resources.CaptionReportPayoutMutliple,
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }
    }
}
