/*
 * Runs one export page. Prepare fills the page with clients, assessments and formats and wires its
 * events, SetStatus recomputes readiness after every change, and Execute leads into Export. Export
 * branches on the format type: account formats gather the accounts of the chosen account types and
 * run them through TranslateAccounts, while bookings gather circles with GetAccountingCircles,
 * group them by month when periods are separated and translate each group with the book-stack
 * translator. Both paths end in Write, which asks about refused rows, writes the file and, for
 * bookings, tags and records what went out. The page is locked for the whole run, and Progress
 * follows the translator's row events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.IO.Datev.PresentationExport
{
    /// <summary>
    /// The DATEV export page of the import and export window (ControlDatevExport): writes the
    /// booked circles of a client and period (bookings), or the accounts of the chosen account types
    /// (impersonal or personal accounts) into a DATEV file through the export translators. Circles
    /// tagged to be excluded, circles and their cancellations that undo each other, and (as chosen)
    /// circles exported or imported before stay out; rows the translators refuse are listed and the
    /// user decides. A bookings export that is no preview tags its circles as exported and keeps
    /// the file in an export protocol, which the rejected-export utility reads again.
    /// </summary>
    public sealed class PluginControlDatevExport : TemplatePluginControl<ControlDatevExport>, IPluginControlImportExport
    {
        /// <summary>
        /// These access paths are defined in DefineAccess: the export right itself, and the rights
        /// to include circles that were exported or imported before.
        /// </summary>
        private const string ACCESS_EXPORT = "io/execute_io_form/datev/d-export/a-export";
        private const string ACCESS_ALLOW_EXPORTED = "io/execute_io_form/datev/d-export/b-allow_exported";
        private const string ACCESS_ALLOW_IMPORTED = "io/execute_io_form/datev/d-export/c-allow_imported";

        public PluginControlDatevExport()
        {
            Group = Lib.Properties.Resources.CaptionGroupIODatev;
            Caption = Properties.Resources.Caption;
            Description = Properties.Resources.AccessDescriptionExport;
            Rank = 30;
            HelpTopic = "258.html";
        }

        [Requirement]
        public IPluginDatevFormatSpecificationCreation PluginDatevFormatSpecificationCreation { get; set; }

        [Requirement]
        public IPluginExportImportTagging PluginExportImportTagging { get; set; }

        [Requirement]
        public IPluginExportTranslatorBookStack PluginExportTranslatorBookStack { get; set; }

        [Requirement]
        public IPluginExportTranslatorImpersonalAccounts PluginExportTranslatorImpersonalAccounts { get; set; }

        [Requirement]
        public IPluginExportTranslatorPersonalAccounts PluginExportTranslatorPersonalAccounts { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginModelFacadeBellaZo { get; set; }

        /// <summary>
        /// Hides the base member, so the page counts as available only with the export right.
        /// </summary>
        public new bool Available => Access(ACCESS_EXPORT);

        public override void Init()
        {
            // Init only defines the access rights; the page's choices are filled later, in
            // Prepare.
            DefineAccess();
        }

        protected override void DefineAccess()
        {
            // The parent nodes are defined before the rights beneath them.
            base.DefineAccess("io/execute_io_form/datev", Lib.Properties.Resources.AccessCaptionDatevBase);
            base.DefineAccess("io/execute_io_form/datev/d-export", Properties.Resources.Caption);
            base.DefineAccess(ACCESS_EXPORT, Properties.Resources.Caption, Properties.Resources.AccessDescriptionExport);
            base.DefineAccess(ACCESS_ALLOW_EXPORTED, Properties.Resources.AccessCaptionExportAllowExportedAccountingCircles, Properties.Resources.AccessDescriptionExportAllowExportedAccountingCircles);
            base.DefineAccess(ACCESS_ALLOW_IMPORTED, Properties.Resources.AccessCaptionExportAllowImportedAccountingCircles, Properties.Resources.AccessDescriptionExportAllowImportedAccountingCircles);
        }

        protected override void Prepare()
        {
            BaseControl.FileFilter = Lib.Properties.Resources.FileFilterDatevIO;
            // Clients, assessments and the formats built from the format specifications become the
            // page's choices.
            BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray());
            BaseControl.Add(PluginModelFacade.GetAvailable<Assessment>().ToArray());
            BaseControl.Add(PluginDatevFormatSpecificationCreation.GetFormatSpecifications().ToArray().GetDatevFormats().ToArray());
            // Without the right, circles exported or imported before always stay out.
            BaseControl.SetEnabledCheckBoxExcludeExported(Access(ACCESS_ALLOW_EXPORTED));
            BaseControl.SetEnabledCheckBoxExcludeImported(Access(ACCESS_ALLOW_IMPORTED));
            // Only administrators may limit the export to corrections after rejection.
            BaseControl.SetEnabledCheckBoxOnlyCorrectionAfterRejection(PluginAuth.Current.IsAdmin);
            BaseControl.MandatoryClientChanged += BaseControl_MandatoryClientChanged;
            // A new format also reloads the account types, because they are offered only for
            // account formats.
            BaseControl.ExportFormatChanged += BaseControl_MandatoryClientChanged;
            BaseControl.SettingChanged += BaseControl_SettingChanged;
            BaseControl.FileNameChanged += BaseControl_SettingChanged;
            BaseControl.Execute += BaseControl_Execute;
            // A client and format the page preselects show their account types at once.
            BaseControl_MandatoryClientChanged(this, EventArgs.Empty);
        }

        protected override void UnPrepare()
        {
            // Detaches the same handlers Prepare attached, so preparing the page again does not
            // run them twice.
            BaseControl.Execute -= BaseControl_Execute;
            BaseControl.FileNameChanged -= BaseControl_SettingChanged;
            BaseControl.SettingChanged -= BaseControl_SettingChanged;
            BaseControl.ExportFormatChanged -= BaseControl_MandatoryClientChanged;
            BaseControl.MandatoryClientChanged -= BaseControl_MandatoryClientChanged;
        }

        private void BaseControl_MandatoryClientChanged(object sender, EventArgs e)
        {
            // Account types are added only when a client is set and the format is neither bookings
            // nor balances. The status is refreshed in every case.
            if (BaseControl.MandatoryClient != null && BaseControl.Format != null
                && !BaseControl.IsFormatTypeBookStackSelected && !BaseControl.IsFormatTypeBalancesSelected)
            {
                BaseControl.Add(BaseControl.MandatoryClient.GetAvailableAccountTypes());
            }
            SetStatus();
        }

        private void BaseControl_SettingChanged(object sender, EventArgs e) => SetStatus();

        private void BaseControl_Execute(object sender, TypedEventArgs<FileInfo> e)
        {
            // A missing file or a page that is not ready ends the run silently.
            if (e.Argument == null || !IsReady())
            {
                return;
            }

            // Overwriting an existing file needs a Yes, and No is the default button.
            if (e.Argument.Exists && MessageBox.Show(string.Format(Properties.Resources.MessgeExportFileExists, e.Argument.FullName),
                    Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // The page stays locked while exporting. It is unlocked, with Progress reset, in
            // finally, so this also happens when an exception other than IOException escapes.
            BaseControl.Locked = true;
            try
            {
                // The start status shows until Export returns the status text that replaces it.
                Status = Properties.Resources.StatusExportWillBeStarted;
                Status = Export(e.Argument);
            }
            catch (IOException exception)
            {
                // Only an IOException is reported as a write error, after which the status tells
                // of a fatal error.
                MessageBox.Show(string.Format(Properties.Resources.MessageErrorDuringWriteExport, e.Argument.FullName, exception.Message),
                    Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Status = Properties.Resources.MessageFatalErrorDuringExport;
            }
            finally
            {
                Progress = 0;
                BaseControl.Locked = false;
            }
        }

        /// <summary>
        /// Writes the file (one per month with separate periods) and returns the status to show.
        /// </summary>
        private string Export(FileInfo fileInfo)
        {
            // The parameter captures the page's settings once for this run.
            var parameter = CreateParameter(fileInfo);
            var formatType = parameter.DatevFormat.DatevFormatSpecification.FormatType;

            if (formatType == FormatType.ImpersonalAccounts || formatType == FormatType.PersonalAccounts)
            {
                // An account that belongs to several chosen account types is translated once,
                // because Distinct drops repeats. The null circles passed to Write mean accounts
                // are neither tagged nor recorded in a protocol.
                var accounts = BaseControl.AccountTypes.SelectMany(t => t.GetAvailableAccounts()).Distinct().ToArray();
                var exportInformation = TranslateAccounts(parameter, accounts);
                return Write(parameter, exportInformation, null) ? GetStatusResult(exportInformation, formatType) : Properties.Resources.MessageNothingToExport;
            }

            var accountingCircles = GetAccountingCircles(parameter);
            // An empty selection is reported by message and status, and the file is not touched.
            if (accountingCircles.None())
            {
                MessageBox.Show(Properties.Resources.MessageNothingToExport, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return Properties.Resources.MessageNothingToExport;
            }

            // With separate periods, each circle goes to the group keyed by the first day of its
            // accounting month. Without them, all circles share one group keyed DateTime.MinValue.
            var groups = parameter.PeriodSeparated
                ? accountingCircles.GroupBy(c => new DateTime(c.AccountingDate.Year, c.AccountingDate.Month, 1)).ToArray()
                : accountingCircles.GroupBy(c => DateTime.MinValue).ToArray();
            var written = new List<IExportInformation>();
            foreach (var group in groups)
            {
                // A suffix is added only when there is more than one group. For example, a file
                // x.txt with circles in two months becomes two files, each named x- followed by
                // the group's year and two-digit month and then .txt. A single month, or no
                // separation, keeps the chosen name.
                var file = groups.Length > 1
                    ? new FileInfo(Path.Combine(fileInfo.DirectoryName ?? string.Empty,
                        Path.GetFileNameWithoutExtension(fileInfo.Name) + "-" + group.Key.ToString("yyyyMM") + fileInfo.Extension))
                    : fileInfo;
                // Each month file gets its own parameter so that its FileInfo names that file.
                // CreateParameter reads the page's settings again for this.
                var groupParameter = groups.Length > 1 ? CreateParameter(file) : parameter;
                // Circles reach the translator in order of accounting date.
                var circles = group.OrderBy(c => c.AccountingDate).ToArray();
                // The translator is initialized anew for every group, with the run's client and
                // format.
                PluginExportTranslatorBookStack.Initialize(parameter.MandatoryClient, parameter.DatevFormat, CancellationToken.None);
                // The progress handler is attached only for this translation and removed in
                // finally, so a throwing Translate leaves no handler behind.
                PluginExportTranslatorBookStack.ProgressNextIORow += Translator_ProgressNextIORow;
                IExportInformation[] exportInformation;
                try
                {
                    exportInformation = PluginExportTranslatorBookStack.Translate(circles, groupParameter).Cast<IExportInformation>().ToArray();
                }
                finally
                {
                    PluginExportTranslatorBookStack.ProgressNextIORow -= Translator_ProgressNextIORow;
                }

                // Only groups that Write accepted count toward the single-file result.
                if (Write(groupParameter, exportInformation, circles))
                {
                    written.AddRange(exportInformation);
                }
            }

            // With several files the status gives the number of groups, not row counts.
            if (groups.Length > 1)
            {
                return string.Format(Properties.Resources.StatusNumberOfFiles, groups.Length);
            }
            return written.Any() ? GetStatusResult(written, formatType) : Properties.Resources.MessageNothingToExport;
        }

        private ExportParameter CreateParameter(FileInfo fileInfo)
        {
            var mandatoryClient = BaseControl.MandatoryClient;
            // An open period start or end becomes DateTime.MinValue or DateTime.MaxValue, leaving
            // the query unbounded on that side. PaymentSettings takes the last setting of this
            // client, or null if there is none, and DocumentInfos starts empty for each parameter.
            return new ExportParameter(mandatoryClient, BaseControl.Format, fileInfo)
            {
                AccountingKeys = PluginModelFacade.GetAvailable<IAccountingKey>().ToArray(),
                AccountTypes = BaseControl.AccountTypes,
                Assessment = BaseControl.Assessment,
                Begin = BaseControl.PeriodBegin ?? DateTime.MinValue,
                End = BaseControl.PeriodEnd ?? DateTime.MaxValue,
                DocumentInfos = new Dictionary<AccountingCircle, Documents.Lib.DocumentInfo>(),
                ExcludeExportedAccountingCircles = BaseControl.ExcludeExportedAcountingCircle,
                ExcludeImportedAccountingCircles = BaseControl.ExcludeImportedAcountingCircle,
                ExportAddressData = BaseControl.ExportAddressData,
                ExportBankContacts = BaseControl.ExportBankContacts,
                ExportCommunicationData = BaseControl.ExportCommunicationData,
                ExportDocuments = BaseControl.ExportDocuments,
                OnlyCorrectionAfterRejectrion = BaseControl.OnlyCorrectionAfterRejection,
                OnlyPreview = BaseControl.OnlyPreview,
                PairNumberDocumentInfoDocuments = BaseControl.PairNumberDocumentInfoDocuments,
                PaymentSettings = PluginModelFacade.GetAvailable<Payment.Lib.PaymentSetting>().LastOrDefault(s => s.MandatoryClient == mandatoryClient),
                PeriodSeparated = BaseControl.SeparatePeriods,
                SeparateAccountingDateAfterDocumentDate = BaseControl.SeparateAccountingDateAfterDocumentDate,
                SeparateAccountingDateBeforeDocumentDate = BaseControl.SeparateAccountingDateBeforeDocumentDate
            };
        }

        /// <summary>
        /// The booked circles of the client, assessment and period by accounting date, without
        /// those the export leaves out (noted in the parameter).
        /// </summary>
        private AccountingCircle[] GetAccountingCircles(ExportParameter parameter)
        {
            // Selects real data of the parameter's client and assessment whose accounting date
            // lies in the period.
            var query = new QueryByDateFieldParameter(parameter.MandatoryClient, parameter.Assessment, TransactionDataEnum.RealData, parameter.Begin, parameter.End)
            {
                DateField = AccountingCircle.DateEnum.AccountingDate
            };
            // Deleted circles and repeats are dropped before any exclusion applies.
            var accountingCircles = PluginModelFacadeBellaZo.GetAccountingCircles(query)
                .Where(c => !c.IsDeleted)
                .Distinct()
                .ToList();

            // Circles tagged for explicit exclusion are noted in the parameter only where they
            // fall within this range, and are then removed.
            var excludedExplicit = PluginExportImportTagging.GetTaggedAccountingCirclesExludedExplicitFromExport().Select(t => t.Target).ToArray();
            parameter.AddExcludeExplicitFromExport(accountingCircles.Intersect(excludedExplicit).ToArray());
            accountingCircles.RemoveAll(excludedExplicit.Contains);

            // The filters run in a fixed order: explicit exclusions first, then, if chosen,
            // keeping only the corrections after rejection, then dropping exported and imported
            // circles as chosen.
            if (parameter.OnlyCorrectionAfterRejectrion)
            {
                var corrections = PluginExportImportTagging.GetTaggedAccountingCirclesCorrectionAfterRejection().Select(t => t.Target).ToArray();
                accountingCircles.RemoveAll(c => !corrections.Contains(c));
            }
            if (parameter.ExcludeExportedAccountingCircles)
            {
                var exported = PluginExportImportTagging.GetTaggedAccountingCirclesExported().Select(t => t.Target).ToArray();
                accountingCircles.RemoveAll(exported.Contains);
            }
            if (parameter.ExcludeImportedAccountingCircles)
            {
                var imported = PluginExportImportTagging.GetTaggedAccountingCirclesImported().Select(t => t.Target).ToArray();
                accountingCircles.RemoveAll(imported.Contains);
            }

            // A circle and the circle that cancels it undo each other: neither goes to DATEV.
            var pairs = new AccountingCircleToIgnorePairFinder().GetPairs(accountingCircles);
            // The pair finder sees only the circles left after the filters, so a circle removed
            // above cannot pair off another. The pairs are noted in the parameter before both
            // partners leave the list.
            parameter.AddExcludedPairsExplicitCancelation(pairs);
            accountingCircles.RemoveAll(c => pairs.ContainsKey(c) || pairs.ContainsValue(c));

            return accountingCircles.ToArray();
        }

        private string GetStatusResult(IEnumerable<IExportInformation> exportInformation, FormatType formatType)
        {
            // Only data rows count here. For example, 10 data rows of which 8 were exported pass 8
            // and 10 to the status text, together with the plural caption of the format type.
            var dataRows = exportInformation.Where(i => i.IsDataRow).ToArray();
            return string.Format(Properties.Resources.StatusExportResult, dataRows.Count(i => i.WasExported), dataRows.Length,
                formatType.GetCaptionFormatSpecificationPlural());
        }

        private bool IsReady()
        {
            // Bookings need a period, account formats need at least one account type, and a
            // balances format is never ready on this page. The file name is checked last.
            if (!BaseControl.IsMandatoryClientSelected || !BaseControl.IsFormatSelected)
            {
                return false;
            }
            if (BaseControl.IsFormatTypeBookStackSelected && !BaseControl.IsDatePeriodSelected)
            {
                return false;
            }
            if ((BaseControl.IsFormatTypeImpersonalAccountsSelected || BaseControl.IsFormatTypePersonaAccountsSelected) && !BaseControl.IsAnyAccountTypeSelected)
            {
                return false;
            }
            if (BaseControl.IsFormatTypeBalancesSelected)
            {
                return false;
            }
            return BaseControl.IsFileNameValid;
        }

        private void SetStatus()
        {
            var ready = IsReady();
            BaseControl.Ready = ready;
            // When the page is not ready, the page's own status text is shown instead.
            Status = ready ? Properties.Resources.StatusReadyToExport : BaseControl.Status;
        }

        private void Translator_ProgressNextIORow(object sender, TypedEventArgs<int> e)
        {
            // Progress takes the row value the translator reports.
            Progress = e.Argument;
        }

        private IExportInformation[] TranslateAccounts(ExportParameter parameter, IAccount[] accounts)
        {
            var formatType = parameter.DatevFormat.DatevFormatSpecification.FormatType;
            // The translator chosen here is only initialized and watched for progress. Translate
            // is called on the typed plugin because the two Translate methods take different
            // arguments.
            IPluginDatevBaseTranslator translator = formatType == FormatType.ImpersonalAccounts
                ? (IPluginDatevBaseTranslator)PluginExportTranslatorImpersonalAccounts
                : PluginExportTranslatorPersonalAccounts;
            translator.Initialize(parameter.MandatoryClient, parameter.DatevFormat, CancellationToken.None);
            translator.ProgressNextIORow += Translator_ProgressNextIORow;
            try
            {
                // Only the personal-accounts call receives the address, communication and bank
                // contact choices.
                var exportInformation = formatType == FormatType.ImpersonalAccounts
                    ? PluginExportTranslatorImpersonalAccounts.Translate(accounts).ToArray()
                    : PluginExportTranslatorPersonalAccounts.Translate(accounts, parameter.ExportAddressData, parameter.ExportCommunicationData, parameter.ExportBankContacts)
                        .Cast<IExportInformation>().ToArray();

                // The mappings the personal-accounts translator had to create are kept.
                var mappingsToCreate = exportInformation.OfType<IExportInformationPersonalAccount>()
                    .Where(i => i.CanExport && i.MappingToCreate != null).Select(i => i.MappingToCreate).ToArray();
                // The mappings are saved here, before Write asks about refused rows, so they
                // remain even if the export is then declined. A dynamic account is saved, along
                // with what its GetLast returns, before the mapping that refers to it.
                foreach (var mapping in mappingsToCreate)
                {
                    if (mapping.AccountDatev.IsDynamic)
                    {
                        PluginModelFacade.Save(mapping.AccountDatev);
                        PluginModelFacade.Save(mapping.AccountDatev.GetLast());
                    }
                    PluginModelFacade.Save(mapping);
                }
                return exportInformation;
            }
            finally
            {
                translator.ProgressNextIORow -= Translator_ProgressNextIORow;
            }
        }

        /// <summary>
        /// Asks about the rows that can't be exported, writes the file in the encoding the import
        /// reads (Encoding.Default, Windows ANSI) and, for circles that are no preview, tags them
        /// as exported and keeps the file in an export protocol. False when nothing was written.
        /// </summary>
        private bool Write(ExportParameter parameter, IExportInformation[] exportInformation, AccountingCircle[] accountingCircles)
        {
            // Header rows are ignored when deciding. When no data row can be exported, details of
            // up to 20 rows are shown and no file is written.
            var dataRows = exportInformation.Where(i => i.IsDataRow).ToArray();
            if (dataRows.None(i => i.CanExport))
            {
                MessageBox.Show(Properties.Resources.MessageNothingToExport + GetDetails(dataRows), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            var refused = dataRows.Where(i => !i.CanExport).ToArray();
            // Refused rows need a Yes before writing, with No as the default. Their count and
            // details are part of the question.
            if (refused.Any() && MessageBox.Show(string.Format(Properties.Resources.QuestionStartExportWithNotExportableData, refused.Length, Environment.NewLine) + GetDetails(refused),
                    Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return false;
            }

            Status = Properties.Resources.StatusExportinProgress;
            // The whole translation, header rows included, is written with Encoding.Default.
            new ExportFileWriter(parameter.FileInfo.FullName).WriteFile(exportInformation, Encoding.Default);

            // Account exports pass no circles, so only bookings are tagged and recorded.
            if (accountingCircles != null && parameter.IsExportPersistend)
            {
                // A circle with several exported data rows is tagged once, because Distinct drops
                // repeats.
                var exported = exportInformation.OfType<IExportInformationBookStack>()
                    .Where(i => i.WasExported && i.IsDataRow && i.AccountingRow != null)
                    .Select(i => i.AccountingRow.AccountingCircle)
                    .Distinct()
                    .ToArray();
                PluginExportImportTagging.SetTagsExported(exported);
                // The protocol keeps the file's text, read back in the same encoding, and a
                // summary of the exported circles against all circles given for this file.
                var protocol = new IOProtocol(parameter.FileInfo.FullName, File.ReadAllText(parameter.FileInfo.FullName, Encoding.Default),
                    IOType.Export, parameter.DatevFormat.DatevFormatSpecification.FormatType,
                    string.Format(Properties.Resources.StatusExportResult, exported.Length, accountingCircles.Length, Properties.Resources.AccountingCircles),
                    null, parameter.MandatoryClient);
                PluginModelFacade.Save<IIOProtocol>(protocol);
            }
            return true;
        }

        private static string GetDetails(IEnumerable<IExportInformation> refused)
        {
            var details = new StringBuilder();
            // At most 20 rows are listed, each on its own line. Booking rows start with their
            // circle's document number, followed by the row's errors or a note about missing
            // mappings.
            foreach (var information in refused.Take(20))
            {
                details.AppendLine();
                details.Append(information is IExportInformationBookStack bookStack && bookStack.AccountingRow != null
                    ? bookStack.AccountingRow.AccountingCircle.DocumentNumber + ": "
                    : string.Empty);
                details.Append(information.AreAccountsMapped ? information.Errors.ToString() : Properties.Resources.DetailsMissingMappings);
            }
            return details.ToString();
        }
    }
}
