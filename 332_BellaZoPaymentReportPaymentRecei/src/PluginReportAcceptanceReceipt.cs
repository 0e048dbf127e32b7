/*
 * Creates acceptance receipts as Word documents for the open items of accounting circles, and tags
 * each circle with the numbers of the items it reported. With one circle, the items are reported
 * one by one, and the user is asked first only when the circle already carries tags. With several
 * circles, the user picks an output folder, which is saved to settings; the receipts are then
 * exported in bulk, the exported items are tagged in one call, and a summary is shown. Pipe
 * handles the after-booking path that Handle enables. Init sets the credit side that the
 * CanExecute check and GetWordExporter depend on.
 */
using BellaZo.Base.Lib;
using BellaZo.Payment.ReportPaymentReceipt.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Payment.ReportPaymentReceipt
{
    /// <summary>
    /// The caption is given as a resource key name, resolved through the Resources type passed in
    /// the same attribute.
    /// </summary>
    [ContextFunction(typeof(AccountingCircle), Caption = nameof(Resources.CaptionReportAcceptance), Resources = typeof(Resources))]
    public sealed class PluginReportAcceptanceReceipt : PluginTemplateReportPaymentReceipt
    {
        /// <summary>
        /// Heads the template list and is passed as the fallback name whenever GetReportTemplate
        /// resolves a client's template.
        /// </summary>
        private const string _DEFAULT_ACCEPTANCE_RECEIPT = "Vorlage_1_Annahmeanordnung";

        public PluginReportAcceptanceReceipt()
        {
            // Settings.Default is handed over here because ExportToWord later reads and saves
            // OutputDirAcceptance on it.
            UpgradeSettingsIfRequested(Settings.Default);
        }

        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // All three checks must hold, and they short-circuit, so open items are only fetched
            // once the common checks pass.
            return CanExecuteCommon(accountingCircle) &&
                   GetOpenItems(accountingCircle).Any() &&
                   AreMoneyAccountsOnAccountingSideOpenItemDefault(accountingCircle);
        }

        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            // True as soon as one circle qualifies; an empty sequence gives false.
            return accountingCircles.Any(CanExecute);
        }

        public void Execute(AccountingCircle accountingCircle)
        {
            // A one-element array sends this call down the interactive single-circle branch of
            // ExportToWord.
            ExportToWord(new[] { accountingCircle });
        }

        public void Execute(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Materialised once so the branch check and the export both see the same circles.
            ExportToWord(accountingCircles.ToArray());
        }

        public override IEnumerable<string> GetNamesTemplatesAcceptanceReceipts()
        {
            string[] namesTemplatesAcceptanceReceipts =
            {
                _DEFAULT_ACCEPTANCE_RECEIPT,
                "Vorlage_2_Annahmeanordnung",
                "Vorlage_3_Annahmeanordnung",
                "Vorlage_4_Annahmeanordnung"
            };

            return namesTemplatesAcceptanceReceipts;
        }

        public override bool Handle(AccountingCircle accountingCircle)
        {
            // The payment-setting flag is tested first, so CanExecute runs only for clients that
            // enable the dialog after booking.
            return GetPaymentSetting(accountingCircle.MandatoryClient).GetIfNotNull(s => s.DialogAcceptanceAfterBooking) &&
                   CanExecute(accountingCircle);
        }

        public override void Init()
        {
            // Open items are looked for on the credit side; GetWordExporter passes the switched
            // side to the exporter.
            AccountingSideOpenItemDefault = AccountingSide.Credit;
            Rank = "c_report_payout_instruction";
        }

        public override void Pipe(AccountingCircle accountingCircle)
        {
            // Listed once so the count shown in the question matches the items that are then
            // reported.
            var openItems = GetOpenItems(accountingCircle).ToList();
            // Nothing is reported when there are no items or the user declines. Unlike
            // ExportToWord, this path writes no tags.
            if (openItems.Any() &&
                AskReporting(openItems.Count))
            {
                openItems.ForEach(oi => ReportPaymentReceipt(oi, accountingCircle));
            }
        }

        protected override string GetCaption()
        {
            return Resources.CaptionReportAcceptance;
        }

        protected override string GetCaptionPaymentReceipt()
        {
            return Resources.CaptionAcceptance;
        }

        protected override string GetCaptionPaymentReceipts()
        {
            return Resources.CaptionReportAcceptanceMutliple;
        }

        protected override string GetQuestionTextRepeatReporting(
            string journalNumber,
            int paymentReceipts)
        {
            // Exactly one receipt takes the singular text; any other count, zero included, takes
            // the plural text. For example, 3 receipts give the journal number, 3 and the plural
            // caption twice.
            return paymentReceipts == 1
                ? string.Format(
                    Resources.QuestionTextRepeatReportingSingle,
                    journalNumber,
                    Resources.CaptionAcceptance,
                    Resources.CaptionAcceptance)
                : string.Format(
                    Resources.QuestionTextRepeatReportingMultiple,
                    journalNumber,
                    paymentReceipts,
                    Resources.CaptionAcceptanceMultiple,
                    Resources.CaptionAcceptanceMultiple);
        }

        protected override string GetQuestionTextReporting(int paymentReceipts)
        {
            return paymentReceipts == 1
                ? string.Format(
                    Resources.QuestionTextReportSingle,
                    Resources.CaptionAcceptance,
                    Resources.CaptionAcceptance)
                : string.Format(
                    Resources.QuestionTextReportMultiple,
                    paymentReceipts,
                    Resources.CaptionAcceptanceMultiple,
                    Resources.CaptionAcceptanceMultiple);
        }

        protected override string GetTagName()
        {
            // Used as the Kind of every tag, in both the single and the bulk export paths.
            return "AcceptanceReceipt.Tag";
        }

        protected override WordExporterPaymentReceipt GetWordExporter(IMandatoryClient mandatoryClient)
        {
            return new WordExporterPaymentReceipt(
                GetReportTemplate(mandatoryClient));
        }

        protected override WordExporterPaymentReceipt GetWordExporter(
            IOpenItemAccount openItem,
            AccountingCircle accountingCircle)
        {
            // The contacts of both the client and the main account go into the exporter, together
            // with the current auth.
            var clientContact =
                PluginContactFacade.GetContact(openItem.MandatoryClient);

            var accountContact =
                PluginContactFacade.GetContact(openItem.MainAccount);

            var accountingSide =
                AccountingSideOpenItemDefault.Switch();

            // The template follows the circle's client, while the contacts above follow the open
            // item.
            return new WordExporterPaymentReceipt(
                GetReportTemplate(accountingCircle.MandatoryClient),
                accountingCircle,
                openItem,
                accountingSide,
                clientContact,
                accountContact,
                PluginAuth.Current);
        }

        private IEnumerable<TagParams<AccountingCircle>> CreateTagParams(ReportPaymentReceiptsResult reportResult)
        {
            List<TagParams<AccountingCircle>> tagParams =
                new List<TagParams<AccountingCircle>>();
            // Flattens the per-circle results into one list so all tags can be set in a single
            // call.
            foreach (var resultPart in reportResult.ExportInfo)
            {
                tagParams.AddRange(CreateTagParams(resultPart));
            }
            return tagParams;
        }

        private IEnumerable<TagParams<AccountingCircle>> CreateTagParams(KeyValuePair<AccountingCircle, List<ReportPaymentReceiptResult>> resultPart)
        {
            // Only exported results become tags, each targeting its circle with the item number as
            // value. A circle with 3 results, 2 of them exported, yields 2 tags.
            return resultPart.Value
                .Where(p => p.Exported)
                .Select(
                    part => new TagParams<AccountingCircle>
                    {
                        Target = resultPart.Key,
                        Kind = GetTagName(),
                        Value = part.OpenItem.Number
                    });
        }

        private void ExportToWord(AccountingCircle[] toExport)
        {
            // Single() below needs exactly one element; every other array goes to the folder
            // branch.
            if (toExport.IsSingle())
            {
                var accountingCircle = toExport.Single();

                var tags = GetTags(accountingCircle).ToArray();
                var openItems = GetOpenItems(accountingCircle).ToList();

                // An untagged circle is reported without a question. Otherwise the user confirms a
                // repeat for the journal and item count.
                if (tags.None() || AskRepeatReporting(accountingCircle.Journal, openItems.Count))
                {
                    openItems.ForEach(
                        oi =>
                        {
                            ReportPaymentReceipt(oi, accountingCircle);

                            // Each item is tagged straight after it is reported, so if a later
                            // item stops the loop, the earlier items keep their tags.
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

                // The stored folder is preselected only while it still exists.
                if (Directory.Exists(Settings.Default.OutputDirAcceptance))
                {
                    folderBrowserDialog.SelectedPath = Settings.Default.OutputDirAcceptance;
                }

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    string dirExportTo = folderBrowserDialog.SelectedPath;

                    // Saved before exporting, so the next bulk run starts in this folder.
                    Settings.Default.OutputDirAcceptance = dirExportTo;
                    Settings.Default.Save();

                    // ToDictionary throws ArgumentException if the same circle appears twice in
                    // the input.
                    var toExportAndOpenItems = toExport
                        .ToDictionary(
                            ac => ac,
                            ac => GetOpenItems(ac).ToArray());

                    var reportResult = ReportPaymentReceipts(toExportAndOpenItems, dirExportTo);

                    // Set only after the whole export, from the exported results alone.
                    PluginTaggingAccountingCircle.Set(
                        CreateTagParams(reportResult).ToArray());

                    ShowReportResult(reportResult);
                }
            }
        }

        private string GetMessageTextReportResult(ReportPaymentReceiptsResult result)
        {
            // Each hint text is empty when its count is zero.
            string textNotExported = GetTextNotReported(result.CountNotReported);
            string textNoneRelevant = GetTextNoneRelevant(result.CountNoneRelevant);
            string textHints = GetTextHints(textNotExported, textNoneRelevant);

            // The circle count, relevant, reported and to-report counts and the plural caption
            // precede the combined hints.
            return string.Format(
                Resources.MessageTextReportResult,
                result.CountAccountingCircles,
                result.CountRelevant, result.CountReported,
                result.CountToReport,
                Resources.CaptionAcceptanceMultiple,
                textHints);
        }

        private MemoryStream GetReportTemplate(IMandatoryClient mandatoryClient)
        {
            var paymentSetting = GetPaymentSetting(mandatoryClient);
            // The client's configured template name is passed with the default name as its
            // fallback.
            return GetReportTemplate(
                paymentSetting.GetIfNotNull(t => t.TemplateAcceptanceReceipt, string.Empty),
                _DEFAULT_ACCEPTANCE_RECEIPT);
        }

        private static string GetTextHints(string textNotExported, string textNoneRelevant)
        {
            // With both hints empty, nothing is added. With one empty, the other fills the first
            // slot and the second is left blank. With both present, both fill their slots.
            if (textNotExported.IsNullOrWhiteSpace() &&
                textNoneRelevant.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            if (textNoneRelevant.IsNullOrWhiteSpace())
            {
                return string.Format(
                    Resources.MessageTextHints,
                    textNotExported,
                    string.Empty);
            }

            if (textNotExported.IsNullOrWhiteSpace())
            {
                return string.Format(
                    Resources.MessageTextHints,
                    textNoneRelevant,
                    string.Empty);
            }

            return string.Format(
                Resources.MessageTextHints,
                textNotExported,
                textNoneRelevant);
        }

        private static string GetTextNoneRelevant(int noneRelevant)
        {
            // Zero circles without relevant items adds no text.
            return noneRelevant != 0
                ? string.Format(
                    Resources.MessageTextAccountingCirclesNoneRelevant,
                    noneRelevant,
                    Resources.CaptionAcceptance)
                : string.Empty;
        }

        private static string GetTextNotReported(int notReported)
        {
            // Zero unreported receipts adds no text.
            return notReported != 0
                ? string.Format(
                    Resources.MessageTextNotReprotedReceipts,
                    notReported,
                    Resources.CaptionAcceptanceMultiple)
                : string.Empty;
        }

        private void ShowNoneRelevant(AccountingCircle[] noneRelevant)
        {
            if (noneRelevant.Any())
            {
                // The returned task is not awaited, so the message box in ShowReportResult follows
                // without waiting for this list.
                PluginReportAccountingCircles.ShowAsync(
                    noneRelevant,
                    Resources.CaptionNoneRelevantAccountingCircles);
            }
        }

        private void ShowNotReported(AccountingCircle[] notReported)
        {
            if (notReported.Any())
            {
                // Also not awaited; an empty array opens no list at all.
                PluginReportAccountingCircles.ShowAsync(
                    notReported,
                    Resources.CaptionNotReportedErrorOccured);
            }
        }

        private void ShowReportResult(ReportPaymentReceiptsResult result)
        {
            // The error and none-relevant lists are started before the summary message box is
            // shown.
            ShowNotReported(result.GetNotReported().ToArray());
            ShowNoneRelevant(result.GetNoneRelevant().ToArray());

            MessageBox.Show(
                GetMessageTextReportResult(result),
                Resources.CaptionReportAcceptanceMutliple,
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }
    }
}
