/*
 * Imports DATEV files into BellaZo through a Windows Forms view held in BaseControl. When the user
 * picks a file, the rows are read and the file is checked against earlier import protocols by a
 * hash. The format is detected, and the user may consolidate several files into one. Execute takes
 * a snapshot of the view's options into an ImportParameter and runs CallImport on a background
 * task. A translator chosen by format type turns rows into import rows, which are then saved
 * either as personal or impersonal accounts row by row, or as book stacks. Book stacks are turned
 * into accounting circles and booked in packages with tags, a protocol and book pipes. Each run
 * creates the shared cancellation source and two phase flags, and the cancel dialogs read all
 * three. Prepare must run before the view raises events, and UnPrepare removes the same handlers.
 */
using C1.Win.C1List;
using Newtonsoft.Json;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Module;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using Subsembly.Sepa;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.PresentationImport
{
    /// <summary>
    /// The generic base supplies BaseControl, Status, Progress, Caption and the access helpers used
    /// throughout. Every [Requirement] property below is a service this class calls directly.
    /// Prepare dereferences PluginModelFacade at once, so these must be set before Prepare runs.
    /// </summary>
    public sealed class PluginControlDatevImport : TemplatePluginControl<ControlDatevImport>, IPluginControlImportExport
    {

        /// <summary>
        /// A new source is created for each execute or consolidation run. CanCancel and the cancel
        /// handler call Cancel on it, while the translator, PrepareImport and ImportDatevAccounts
        /// read its token or IsCancellationRequested. It is null until the first run starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// True only while DoImport is writing data. AskCancelation uses it to warn that records
        /// may already be stored.
        /// </summary>
        private bool _isPersistenceInProgress;
        /// <summary>
        /// True while the translator reads rows and book-stack rows are resolved. The finally block
        /// of PrepareImport clears it, together with _isPersistenceInProgress, even when an
        /// exception occurs.
        /// </summary>
        private bool _isReadingInProgress;
        private const string _TAG_DATEV_IMPORT_TELNOVIK_MISSING_KA_2_255 = "Datev.Import.TelnoVik.Missing.Ka.2-255.Tag";
        private const string _TAG_DATEV_IMPORT_TELNOVIK_MULTIPLE_KA_2_255 = "Datev.Import.TelnoVik.Multiple.Ka.2-255.Tag";

        /// <summary>
        /// Sets the display metadata shown by the host and upgrades the stored settings. Their
        /// LastPath is later used as the view's initial directory in Prepare.
        /// </summary>
        public PluginControlDatevImport()
        {
            Group = Lib.Properties.Resources.CaptionGroupIODatev;
            Caption = PresentationImport.Properties.Resources.Caption;
            Description = PresentationImport.Properties.Resources.Description;
            Rank = 20;
            HelpTopic = "257.html";
            UpgradeSettingsIfRequested(Properties.Settings.Default);
        }

        [Requirement]
        public Lib.IPluginAccountingCircleBuilder PluginAccountingCircleBuilder
        {
            get;
            set;
        }

        [Requirement]
        public Base.Lib.IPluginBookPipeInvoker PluginBookPipeInvoker
        {
            get;
            set;
        }

        [Requirement]
        public Connectors.Lib.IPluginContactFacade PluginContactFacade
        {
            get;
            set;
        }

        [Requirement]
        public Payment.Lib.IPluginCreateMandateUtil PluginCreateMandateUtil
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginDatevFormatSpecificationCreation PluginDatevFormatSpecificationCreation
        {
            get;
            set;
        }

        [Requirement]
        public Base.Lib.IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginImportTranslatorSelector PluginImportTranslatorSelector
        {
            get;
            set;
        }

        [Requirement]
        public IPluginMdi PluginMdi
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginModelDatevAccount PluginModelDatevAccount
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginModelDatevAccountMapping PluginModelDatevAccountMapping
        {
            get;
            set;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade
        {
            get;
            set;
        }

        /// <summary>
        /// PluginModelFacadeBellaZo is the transaction-data service. It looks up accounting circles
        /// by journal range and books them. Generic GetAvailable, Select, Save and Delete calls go
        /// through PluginModelFacade instead.
        /// </summary>
        [Requirement]
        public Base.Lib.IPluginTransactionDataFacade PluginModelFacadeBellaZo
        {
            get;
            set;
        }

        [Requirement]
        public IPluginReportException PluginReportException
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginServices PluginServices
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTagging<Base.Lib.AccountingCircle> PluginTaggingAccountingCircle
        {
            get;
            set;
        }

        [Requirement]
        public Lib.IPluginExportImportTagging PluginExportImportTagging
        {
            get;
            set;
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        {
            get;
            set;
        }

        /// <summary>
        /// Set true just before a background task starts and reset in that task's continuation.
        /// CanCancel only asks the user while it is true.
        /// </summary>
        public bool IsRunning
        {
            get;
            private set;
        }

        /// <summary>
        /// Checks the deepest of the three access paths that DefineAccess registers.
        /// </summary>
        public bool Available
        {
            get
            {
                return Access("io/execute_io_form/datev/c-import/a-import");
            }
        }

        /// <summary>
        /// The host calls this to ask whether it may stop. With no run active it returns true at
        /// once. During a run it shows the in-progress text plus the cancel question. A yes cancels
        /// the token and returns true without waiting for the task to end. A no, or a run in
        /// neither phase (such as a consolidation), returns false.
        /// </summary>
        public bool CanCancel()
        {
            if (IsRunning)
            {
                if (AskCancelation($"{PresentationImport.Properties.Resources.StatusImportInProgress}{Environment.NewLine}" +
                            $"{PresentationImport.Properties.Resources.QuestionTextCancelImport}"))
                {

                    _cancellationTokenSource.Cancel();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public override void Init()
        {
            // Only registers the access paths; the view is wired up later in Prepare.
            DefineAccess();
        }

        protected override void DefineAccess()
        {
            // The paths are registered parent first. Available tests the leaf path "a-import".
            base.DefineAccess("io/execute_io_form/datev", Lib.Properties.Resources.AccessCaptionDatevBase);
            base.DefineAccess("io/execute_io_form/datev/c-import", PresentationImport.Properties.Resources.Caption);
            base.DefineAccess("io/execute_io_form/datev/c-import/a-import", PresentationImport.Properties.Resources.Caption, PresentationImport.Properties.Resources.AccessDescription);
        }

        protected override void Prepare()
        {
            // Fills the view's lists: every available mandatory client, and only assessments
            // tagged Datev-Rechnungslegungszweck. That is the same tag name TrySetAssessmentSchema
            // later matches by value.
            BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray());
            BaseControl.Add(
                PluginModelFacade.GetAvailable<Assessment>()
                .Where(a => a.HasTag("Datev-Rechnungslegungszweck"))
                .ToArray());
            BaseControl.Add(PluginModelFacade.GetAvailable<IDocumentType>().ToArray());
            // Cost centers are the DATEV accounts of mappings whose type is Cost1Account. Cost
            // objects come from Cost2Account mappings. CreateImportParameter later looks up the
            // selected default's mapping among these same mappings.
            BaseControl.AddCostCenters(
                PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                .Where(m => m.AccountDatev.AccountType == DatevAccountType.Cost1Account)
                .Select(m => m.AccountDatev));
            BaseControl.AddCostObjects(
                PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                .Where(m => m.AccountDatev.AccountType == DatevAccountType.Cost2Account)
                .Select(m => m.AccountDatev));
            // Five view events are hooked here and removed in UnPrepare. Any handler added here
            // must also be removed there, or a second Prepare would run it twice.
            BaseControl.SettingChanged += BaseControl_SettingChanged;
            BaseControl.FileNameChanged += BaseControl_FileNameChanged;
            BaseControl.Execute += BaseControl_ExecuteImport;
            BaseControl.Cancel += BaseControl_CancelImport;
            BaseControl.Enter += BaseControl_Enter;
            // Administrator-only options are visible only when the current user is an admin.
            BaseControl.SetAdministratorOptionsVisible(PluginAuth.Current.IsAdmin);
            // Starts the file picker in the directory of the last inspected file, stored by
            // BaseControl_FileNameChanged.
            BaseControl.InitialDirectory = Properties.Settings.Default.LastPath;
        }

        protected override void UnPrepare()
        {
            // Removes the handlers in reverse order of Prepare.
            BaseControl.Enter -= BaseControl_Enter;
            BaseControl.Cancel -= BaseControl_CancelImport;
            BaseControl.Execute -= BaseControl_ExecuteImport;
            BaseControl.FileNameChanged -= BaseControl_FileNameChanged;
            BaseControl.SettingChanged -= BaseControl_SettingChanged;
        }

        /// <summary>
        /// Only attached during a book-stack PrepareImport; it forwards the builder's percentage to
        /// the shared progress display.
        /// </summary>
        private void AccountingCircleBuilder_Progress(object sender, TypedEventArgs<int> e)
        {
            Progress = e.Argument;
        }

        /// <summary>
        /// Asks which phase the run is in. During reading it shows a plain yes/no question. During
        /// persistence it appends a hint to the message that records were already imported. In
        /// either case No is the default button. Outside both phases nothing is shown and false is
        /// returned, so the cancel is refused.
        /// </summary>
        private bool AskCancelation(string message)
        {
            if (_isReadingInProgress)
            {
                return MessageBox.Show(message, PresentationImport.Properties.Resources.MessageCaptionCommon,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }
            if (_isPersistenceInProgress)
            {
                message += $"{Environment.NewLine}{Lib.Properties.Resources.CaptionHint} Es wurden bereits Datensätze importiert!";
                return MessageBox.Show(message, PresentationImport.Properties.Resources.MessageCaptionCommon,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }

            return false;
        }

        /// <summary>
        /// Shows the summary from GetQuestionTextMissingMandates, with No as the default button.
        /// </summary>
        private bool AskCreateMandates(Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandates, ImportParameter settings)
        {
            return MessageBox.Show(GetQuestionTextMissingMandates(missingMandates, settings),
                PresentationImport.Properties.Resources.QuestionCaptionCreateMissingMandates,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Only sets the cancellation flag. The translator and the import loops notice it at their
        /// next check, so work already in progress finishes its current step.
        /// </summary>
        private void BaseControl_CancelImport(object sender, EventArgs e)
        {
            if (AskCancelation(PresentationImport.Properties.Resources.QuestionTextCancelImport))
            {
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Re-evaluates readiness each time the view gets focus, since selections may have changed
        /// elsewhere.
        /// </summary>
        private void BaseControl_Enter(object sender, EventArgs e)
        {
            SetStatus();
        }

        /// <summary>
        /// Starts the import for the chosen file. The view is locked and cancel is enabled before
        /// the task starts.
        /// </summary>
        private void BaseControl_ExecuteImport(object sender, TypedEventArgs<FileInfo> e)
        {
            // A missing event argument means there is no file to import, so nothing happens.
            if (e == null)
            {
                return;
            }

            Status = PresentationImport.Properties.Resources.StatusImportWillBeStarted;
            BaseControl.Locked = true;
            BaseControl.Ready = false;
            BaseControl.CanCancel = true;
            // All options are copied from the view here, on the event thread. The background task
            // then works only with this ImportParameter snapshot.
            ImportParameter settings = CreateImportParameter(e.Argument);
            // A fresh source for each run; its token is passed to StartNew, so a task cancelled
            // before it starts never runs CallImport.
            _cancellationTokenSource = new CancellationTokenSource();
            IsRunning = true;
            Task.Factory.StartNew(
                   CallImport,
                   settings,
                   _cancellationTokenSource.Token)
               .ContinueWith(t =>
               {
                   IsRunning = false;
                   BaseControl.Locked = false;
                   BaseControl.CanCancel = false;

                   if (t.IsFaulted)
                   {
                       MessageBox.Show(t.Exception.GetBaseException().Message);
                       Status = string.Empty;
                       Progress = 0;
                   }
               });
        }

        /// <summary>
        /// An async void handler that inspects a newly chosen file. It saves the directory as
        /// LastPath, then reads all rows asynchronously with progress, after resetting the view's
        /// options to defaults. It then rejects empty files, asks before re-importing a known file
        /// and detects the DATEV format. From the header row it sets the assessment and warns about
        /// payroll data. Finally it may offer consolidation. Any exception in these steps is shown
        /// as a message and clears the selected format.
        /// </summary>
        private async void BaseControl_FileNameChanged(object sender, EventArgs e)
        {
            SetStatus();
            if (BaseControl.IsFileNameValid)
            {
                try
                {
                    Properties.Settings.Default.LastPath = new FileInfo(BaseControl.FileName).DirectoryName;
                    Properties.Settings.Default.Save();

                    string[] rawData;
                    RowBasedFileReader reader = null;

                    // The inner finally always unhooks the progress handler, resets progress and
                    // status and unlocks the view, even when reading throws. The exception still
                    // reaches the outer catch.
                    try
                    {
                        BaseControl.Locked = true;
                        Status = "Die zu importierende Datei wird inspiziert.";
                        BaseControl.ResetSettingsToDefaults();
                        reader = new RowBasedFileReader(BaseControl.FileName);
                        reader.ProgressNextRow += FileReader_Progress;
                        rawData = await reader.ReadAsync(Encoding.Default);
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.ProgressNextRow -= FileReader_Progress;
                        }

                        Progress = 0;
                        Status = string.Empty;
                        BaseControl.Locked = false;
                    }

                    // An empty file clears the format without a message, which leaves the view not
                    // ready.
                    if (rawData.None())
                    {
                        BaseControl.Set((IDatevFormat)null);
                        return;
                    }

                    // Finds a protocol whose hash matches this file's non-blank rows. If one
                    // exists, the user must confirm before the file is used again.
                    IIOProtocol protocolRow = GetProtocollIfFileAlreadyImported(rawData);

                    if (protocolRow != null)
                    {
                        if (!AskRetryImport(BaseControl.FileName, protocolRow))
                        {
                            BaseControl.Set((IDatevFormat)null);
                            Status = string.Empty;
                            return;
                        }
                    }

                    // ImportFileExplorer tries each importable format specification against the
                    // raw rows. Null means none fits, and the thrown format exception is shown by
                    // the outer catch.
                    IDatevFormat importableFormat = new ImportFileExplorer(rawData, PluginDatevFormatSpecificationCreation.GetImportableFormatSpecifications())
                .TryCreateDatevFormat();

                    if (importableFormat == null)
                    {
                        throw new DatevImportFormatException();
                    }

                    BaseControl.Set(importableFormat);
                    // rawData[0] is the DATEV header row. It exists here because empty files
                    // returned above.
                    string accountingPurpose = TranslatorHeaderRow.GetDatevAccountingPurpose(rawData[0]);

                    // Only an accounting purpose that the helper supports is looked up among
                    // assessments. Any other clears the assessment selection.
                    if (AccountingPurposeHelper.IsSupportedAccountingPurposeDifferentAccountingPurposeIndependent(accountingPurpose))
                    {
                        TrySetAssessmentSchema(accountingPurpose);
                    }
                    else
                    {
                        BaseControl.Set((Assessment)null);
                    }

                    string dataDescription = TranslatorHeaderRow.GetDataDescription(rawData[0]);

                    // The PayrollTokens resource is split on '#', ';' and spaces. If any token
                    // appears inside the header's data description, the user is warned, and focus
                    // moves to the consolidation control.
                    if (Lib.Properties.Resources.PayrollTokens.Split('#', ';', ' ').Any(to => dataDescription.Contains(to)))
                    {
                        MessageBox.Show(string.Format(PresentationImport.Properties.Resources.MessageTextPosiblePayrollImport, dataDescription),
                            PresentationImport.Properties.Resources.Caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        BaseControl.SetFocusToControlConsolidation();
                    }

                    // Consolidation is only offered when several files were selected and the user
                    // agrees.
                    if (BaseControl.FileNames.AreMultiple() && AskConsolidateToOneFile())
                    {
                        StartConsolidateToOneFile();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                    BaseControl.Set((IDatevFormat)null);
                    Status = string.Empty;
                    Progress = 0;
                }
            }
        }

        /// <summary>
        /// Looks for assessments tagged Datev-Rechnungslegungszweck whose tag value equals the
        /// accounting purpose read from the header.
        /// </summary>
        private void TrySetAssessmentSchema(string accountingPurpose)
        {
            var hits = PluginModelFacade.GetAvailable<Assessment>()
                .Where(a => a.Tags.Any(t => t.Name == "Datev-Rechnungslegungszweck" && t.Value == accountingPurpose)).ToArray();

            // Zero or more than one hit cannot pick a schema. The user is warned, and the current
            // assessment selection is left unchanged.
            if (hits.None() || hits.AreMultiple())
            {
                MessageBox.Show(string.Format(PresentationImport.Properties.Resources.MessageAccountingPurposeCommon, accountingPurpose) +
                        Environment.NewLine + Environment.NewLine + PresentationImport.Properties.Resources.MessageAccountingPurposeNoneAssessment,
                    PresentationImport.Properties.Resources.MessageCaptionCommon,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Exactly one hit: it is selected and the user is told which assessment was assigned.
            BaseControl.Set(hits.Single());
            MessageBox.Show(string.Format(PresentationImport.Properties.Resources.MessageAccountingPurposeCommon, accountingPurpose) +
                    Environment.NewLine + Environment.NewLine +
                    string.Format(PresentationImport.Properties.Resources.MessageAccountingPurposeAssessmentAssigned, hits.Single()),
                PresentationImport.Properties.Resources.MessageCaptionCommon,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds the fingerprint from the rows combined with Environment.NewLine. Both the lookup
        /// here and the protocol must produce it the same way for a match.
        /// </summary>
        private static string CalculateHash(IReadOnlyList<string> rawData)
        {
            return rawData.Concat(Environment.NewLine).MD5Hex();
        }

        /// <summary>
        /// Blank and whitespace-only rows are removed before hashing. A file that differs from an
        /// earlier one only by blank lines therefore still matches. Of several matching protocols,
        /// the last one returned by Select is used.
        /// </summary>
        private IIOProtocol GetProtocollIfFileAlreadyImported(IEnumerable<string> rawData)
        {
            string hash = CalculateHash(
                rawData.WhereNot(string.IsNullOrWhiteSpace).ToArray());

            return PluginModelFacade.Select<IIOProtocol>()
                    .LastOrDefault(p => p.Hash == hash);
        }

        /// <summary>
        /// Shows the file, the date and time of day of the earlier import and its creating user. No
        /// is the default, so an accidental Enter does not re-import.
        /// </summary>
        private bool AskRetryImport(string file, IIOProtocol protocolRow)
        {
            string messageBoxText = string.Format(PresentationImport.Properties.Resources.QuestionTextRetryImport,
                file, protocolRow.TimeCreation.Date.ToLongDateString(), protocolRow.TimeCreation.TimeOfDay, protocolRow.UserCreation.Name);
            return MessageBox.Show(messageBoxText, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                       MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Asks for a target path and returns if the dialog is cancelled. It then starts
        /// ConsolidateToOneFile on a background task, with the current file names and the target as
        /// FileInfo. Its continuation marks the view ready only if the task ran to completion.
        /// </summary>
        private void StartConsolidateToOneFile()
        {
            string fileToConsolidate = GetFileToConsolidate();

            if (fileToConsolidate.IsNotNull())
            {
                var fileInfoConsolidated = new FileInfo(fileToConsolidate);
                BaseControl.Locked = true;
                BaseControl.Ready = false;
                BaseControl.CanCancel = true;
                ImportParameter settings = CreateImportParameter(fileInfoConsolidated);
                // The names are read here on the event thread, so the task works on this list and
                // not on the view.
                settings.FilesToConsolidate = BaseControl.FileNames;
                _cancellationTokenSource = new CancellationTokenSource();
                IsRunning = true;
                Task.Factory.StartNew(
                       ConsolidateToOneFile,
                       settings,
                       _cancellationTokenSource.Token)
                   .ContinueWith(t =>
                   {
                       IsRunning = false;
                       BaseControl.Locked = false;
                       BaseControl.CanCancel = false;
                       BaseControl.Ready = t.Status == TaskStatus.RanToCompletion;

                       if (t.IsFaulted)
                       {
                           MessageBox.Show(t.Exception.GetBaseException().Message);
                           Status = string.Empty;
                       }
                   });

                // The handler is detached while FileName is switched to the target, so the target
                // path is not inspected as a new file. The consolidation task may still be writing
                // it at this moment.
                BaseControl.FileNameChanged -= BaseControl_FileNameChanged;
                BaseControl.FileName = fileInfoConsolidated.FullName;
                BaseControl.FileNameChanged += BaseControl_FileNameChanged;
            }
        }

        /// <summary>
        /// Runs on the background task. The first file's rows are kept whole, including its header.
        /// For each later file, the first row is skipped if it translates to a DatevHeader,
        /// otherwise all its rows are kept. For example, three files of one header and 100 rows
        /// each give 1 + 300 = 301 rows. File names are compared as strings, so a repeat of the
        /// first name also keeps its header.
        /// </summary>
        private void ConsolidateToOneFile(object @object)
        {
            var importSettings = (ImportParameter)@object;
            // The client's last base settings are used by the header translator. This can be null
            // if the client has none.
            IBaseSettings baseSettings = PluginModelFacade.GetAvailable<IBaseSettings>()
               .LastOrDefault(setting => setting.BellaZoMandatoryClient == importSettings.MandatoryClient);
            List<string> listFiles = importSettings.FilesToConsolidate.ToList();
            int count = listFiles.Count;
            int index = 0;
            var consolidatedRows = new List<string>();

            foreach (var file in listFiles)
            {
                // The format gets the file count, the 1-based position and the count again. For
                // three files it shows positions 1, 2 and 3 in turn.
                Status = string.Format(PresentationImport.Properties.Resources.StatusConsolidateFiles, count, ++index, count);
                var rawImportData = ReadFile(file).ToList();

                if (file == listFiles.First())
                {
                    consolidatedRows.AddRange(rawImportData);
                }
                else
                {
                    // An empty later file has no first row and adds nothing.
                    string headerRow = rawImportData.ElementAtOrDefault(0);

                    if (headerRow.IsNotNull())
                    {
                        var translatorHeader = new TranslatorHeaderRow(headerRow);
                        DatevHeader datevHeader = translatorHeader.Translate(baseSettings);
                        consolidatedRows.AddRange(rawImportData.Skip(datevHeader.IsNull() ? 0 : 1));
                    }
                }
            }

            Status = PresentationImport.Properties.Resources.StatusWriteFileConsolidated;
            // Writes all collected rows at once with Encoding.Default, the same encoding used when
            // reading.
            var exportFileWriter = new ExportFileWriter(importSettings.FileInfo.FullName);
            exportFileWriter.WriteFile(consolidatedRows, Encoding.Default);
            Status = string.Format(PresentationImport.Properties.Resources.StatusFileCreated, importSettings.FileInfo.FullName);
        }

        /// <summary>
        /// Reads synchronously and materializes the list, so the rows are complete before
        /// ConsolidateToOneFile inspects the header.
        /// </summary>
        private IEnumerable<string> ReadFile(string file)
        {
            var reader = new RowBasedFileReader(file);
            return reader.ReadFile(Encoding.Default).ToList();
        }

        /// <summary>
        /// Returns the chosen path or null on cancel. OverwritePrompt makes the dialog ask before
        /// an existing file is replaced.
        /// </summary>
        private string GetFileToConsolidate()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = Lib.Properties.Resources.FileFilterDatevIO,
                OverwritePrompt = true,
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                return saveFileDialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Unlike the other questions, the default button here is Yes.
        /// </summary>
        private bool AskConsolidateToOneFile()
        {
            return MessageBox.Show(string.Format(PresentationImport.Properties.Resources.QuestionTextConsolidateToOneFile, BaseControl.FileNames.Count()),
                PresentationImport.Properties.Resources.MessageCaptionCommon, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private void BaseControl_SettingChanged(object sender, EventArgs e)
        {
            SetStatus();
        }

        /// <summary>
        /// partialImport is true when at least one row was stored before the cancel. In that case
        /// the result counts are shown; otherwise the status says nothing was imported. Both paths
        /// reset progress.
        /// </summary>
        private void ShowMessageUpdateStatusCancellation(string status, bool partialImport)
        {
            if (partialImport)
            {
                MessageBox.Show(PresentationImport.Properties.Resources.MessageImportWasCancled + Environment.NewLine + status,
                    GetCaptionIoProcessIncluded(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                Status = string.Format(PresentationImport.Properties.Resources.StatusLastImport,
                    PresentationImport.Properties.Resources.MessageImportWasCancled, status);
                Progress = 0;
            }
            else
            {
                Status = string.Format(PresentationImport.Properties.Resources.StatusLastImport,
                    PresentationImport.Properties.Resources.MessageImportWasCancled, PresentationImport.Properties.Resources.MessageNothingWasImported);
                Progress = 0;
                MessageBox.Show(PresentationImport.Properties.Resources.MessageImportWasCancled + Environment.NewLine +
                        PresentationImport.Properties.Resources.MessageNothingWasImported,
                    GetCaptionIoProcessIncluded(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Shows the result counts. It then keeps them in the status line, prefixed by the process
        /// caption of the selected format.
        /// </summary>
        private void ShowMessageUpdateStatusImportDone(string status)
        {
            MessageBox.Show(PresentationImport.Properties.Resources.StatusImportDone + Environment.NewLine + status,
                        GetCaptionIoProcessIncluded(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            Status = string.Format(PresentationImport.Properties.Resources.StatusLastImport,
                BaseControl.SelectedFormat.DatevFormatSpecification.FormatType.GetCaptionIOProcess(), status);
        }

        /// <summary>
        /// The body of the background task. The status counts imported rows against all rows; for
        /// example 7 of 10 book-stack rows. A cancel leads to the cancellation message. Otherwise
        /// the done message appears only when there were no rows at all, or at least one row was
        /// imported. Rows that exist but were all declined or failed produce no message here. The
        /// empty result PrepareImport returns after a fatal error falls into the done branch with 0
        /// of 0.
        /// </summary>
        private void CallImport(object @object)
        {
            ImportParameter settings = (ImportParameter)@object;
            IIORowDatev[] importData = PrepareImport(settings).ToArray();
            string status = string.Format(PresentationImport.Properties.Resources.StatusImportResult,
                importData.Count(id => id.WasImported), importData.Length, settings.FormatType.GetCaptionFormatSpecificationPlural(postfixHyphen: true));

            if (_cancellationTokenSource.IsCancellationRequested)
            {
                ShowMessageUpdateStatusCancellation(status, importData.Any(id => id.WasImported));
            }
            else if (importData.None() || importData.Any(id => id.WasImported))
            {
                ShowMessageUpdateStatusImportDone(status);
            }
        }

        /// <summary>
        /// Mandates can only be created when the client's payment setting names a mandate account
        /// type.
        /// </summary>
        private bool CanCreateMandateAccounts(ImportParameter settings)
        {
            return GetAccountTypeMandates(settings).IsNotNull();
        }

        /// <summary>
        /// Builds the data record for a new BellaZo account from a DATEV account. The DATEV number
        /// is reused when the account class has no account with it. Otherwise the class's highest
        /// number, by OrderByNumber, is passed through Increment. The term start is
        /// DateTime.MinValue.
        /// </summary>
        private static AccountData CreateAccountData(IAccount account, IDatevAccount datevAccount, AccountClass accountClass,
            AccountCategory accountCategory, SubtotalCondition subtotalCondition)
        {
            string datevNumber = datevAccount.Number;
            string accountNumber = accountClass.GetAvailableAccounts().IsOccupied(datevNumber)
                ? accountClass.GetAvailableAccounts().OrderByNumber().Last().Number.Increment()
                : datevNumber;

            return new AccountData(account, accountNumber, datevAccount.Name, string.Empty, DateTime.MinValue, accountCategory,
                subtotalCondition, false, true, true);
        }

        /// <summary>
        /// Runs inside the caller's TransactionScope, so its saves commit or roll back with the
        /// contact. It does nothing when the client has no service-recipient account class, or when
        /// the new account number is not an integer.
        /// </summary>
        private void CreateAndSaveAccountAndMappingAdditionalServiceRecipient(ImportStoreAccountData storeAccountData)
        {
            AccountClass serviceRecipientAccountClass = PluginModelDatevAccountMapping.GetAccountClassServiceRecipient(storeAccountData.BellaZoAccountData.Account.MandatoryClient);

            if (serviceRecipientAccountClass.IsNotNull() && int.TryParse(storeAccountData.BellaZoAccountData.Number, out int number))
            {
                // Creates an internal account in the service-recipient class with the same number
                // and name as the new personal account.
                var bellaZoAccount = new InternalAccount(serviceRecipientAccountClass);

                var bellaZoAccountData = new AccountData(
                    bellaZoAccount,
                    storeAccountData.BellaZoAccountData.Number,
                    storeAccountData.BellaZoAccountData.Name,
                    string.Empty,
                    DateTime.Today,
                    AccountCategory.Asset,
                    SubtotalCondition.Normal, false, true, true);

                PluginModelFacade.Save(
                    bellaZoAccount);

                PluginModelFacade.Save(
                    bellaZoAccountData);

                // The DATEV side is an AdditionalInternalAccount with the identifier
                // "Leistungsempfänger" and the same number. An undirected mapping joins the two
                // sides.
                var datevAccount = new DatevAccount(
                    bellaZoAccount.MandatoryClient,
                    new DatevAccountNumber(number),
                    DatevAccountType.AdditionalInternalAccount,
                    "Leistungsempfänger");

                var datevAccountData = new DatevAccountData(
                    datevAccount,
                    storeAccountData.BellaZoAccountData.Name,
                    KeyTaxRatePercentage.None,
                    false);

                var mapping = new DatevAccountMapping(bellaZoAccount, datevAccount, MappingDirection.Undirected);

                // The DATEV account is saved before its data and before the mapping that refers to
                // it.
                PluginModelFacade.Save(
                    datevAccount);

                PluginModelFacade.Save(
                    datevAccountData);

                PluginModelFacade.Save(
                    mapping);
            }
        }

        /// <summary>
        /// Copies from the view only the options that matter for the selected format type. Options
        /// of other types keep the ImportParameter defaults.
        /// </summary>
        private ImportParameter CreateImportParameter(FileInfo fileInfo)
        {
            var importParameter = new ImportParameter(BaseControl.SelectedMandatoryClient, BaseControl.SelectedFormat, fileInfo);

            if (importParameter.FormatType == FormatType.ImpersonalAccounts)
            {
                importParameter.UpdateImpersonalAccountsAccountName = BaseControl.UpdateImpersonalAccountsAccountName;
                importParameter.TryCreateMissingMappingByAccountNumber = BaseControl.TryCreateMissingMappingByAccountNumber;
            }
            else if (importParameter.FormatType == FormatType.PersonalAccounts)
            {
                importParameter.UpdatePersonalAccountsAccountName = BaseControl.UpdatePersonalAccountsAccountName;
                importParameter.UpdateContactNames = BaseControl.UpdateContactNames;
                importParameter.UpdateAddressData = BaseControl.UpdateAddressData;
                importParameter.UpdateCommunicationData = BaseControl.UpdateCommunicationData;
                importParameter.UpdateBankAccountData = BaseControl.UpdateBankAccountData;
            }
            else if (importParameter.FormatType == FormatType.BookStack)
            {
                importParameter.DocumentType = BaseControl.SelectedDocumentType;
                importParameter.AssessmentSchema = BaseControl.SelectedAssessment;
                importParameter.AccountingDate = BaseControl.SelectedAccountingDate;
                importParameter.ProcessCostCenter = BaseControl.ProcessCostCenter;

                // First finds the mapping because the default cost center was chosen from the
                // Cost1 accounts Prepare loaded from these same mappings. If that mapping no
                // longer existed, First would throw on the event thread.
                if (BaseControl.ProcessCostCenter && BaseControl.DefaultCostCenter.IsNotNull())
                {
                    importParameter.MappingDefaultCostCenter = PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                        .First(m => m.AccountDatev == BaseControl.DefaultCostCenter);
                }

                importParameter.ProcessCostObject = BaseControl.ProcessCostObject;

                if (BaseControl.ProcessCostObject && BaseControl.DefaultCostObject.IsNotNull())
                {
                    importParameter.MappingDefaultCostObject = PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                        .First(m => m.AccountDatev == BaseControl.DefaultCostObject);
                }

                importParameter.CreateMissingBranchRulesForKost1 = BaseControl.CreateMissingBranchRulesForKost1;
                importParameter.CreateMissingBranchRulesForKost2 = BaseControl.CreateMissingBranchRulesForKost2;
                importParameter.CreateMissingSplitRules = BaseControl.CreateMissingSplitRules;
                importParameter.ReplaceAccountingKey40_80 = BaseControl.ReplaceAccountingKey40_80;
                importParameter.TryCreateMissingPersonalAccounts = BaseControl.TryCreateMissingPersonalAccounts;
                importParameter.Consolidation = BaseControl.Consolidation;
            }

            return importParameter;
        }

        /// <summary>
        /// Returns an unsaved main account in the given class. Callers add or save its data
        /// separately.
        /// </summary>
        private static IAccount CreateMainAccount(AccountClass accountClass)
        {
            return new MainAccount(accountClass);
        }

        /// <summary>
        /// Creates a dynamic mandate rule for one group of rows. The mandate reference id becomes
        /// the number, GetMandateName the name, and the first row's date the signature date. Every
        /// row in the group then gets the rule's Account2 as its mandate account; if Account2 is
        /// not an IInternalAccount, the rows get null.
        /// </summary>
        private Rule CreateMandateAccount(KeyValuePair<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandate, IInternalAccountType accountTypeMandates)
        {
            var rule = PluginCreateMandateUtil.CreateMandateDynamic(accountTypeMandates, missingMandate.Key.Item1,
                   new NumberNameDescriptionData(missingMandate.Key.Item2, GetMandateName(), string.Empty),
                   GetDateSignature(missingMandate.Value.First()));

            foreach (var importRow in missingMandate.Value)
            {
                importRow.SetMandateAccount(rule.Account2 as IInternalAccount);
            }

            return rule;
        }

        /// <summary>
        /// Creates one rule per group and saves them together in SaveMandates. The result is true
        /// only when every group produced a rule. For example, 5 groups and 4 rules return false,
        /// and the caller warns the user.
        /// </summary>
        private bool CreateMandateAccounts(Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandates, ImportParameter settings)
        {
            IInternalAccountType accountTypeMandates = GetAccountTypeMandates(settings);

            Rule[] dynamicMandates = missingMandates
                .Select(missing => CreateMandateAccount(missing, accountTypeMandates))
                .Where(rule => rule.IsNotNull())
                .ToArray();

            if (dynamicMandates.Any())
            {
                SaveMandates(dynamicMandates);
            }

            return dynamicMandates.Length == missingMandates.Count;
        }

        /// <summary>
        /// The protocol records the file path, the raw data and the client. Rows that could not be
        /// imported are stored as JSON, so later lookups can tell which rows were skipped.
        /// </summary>
        private static IIOProtocol CreateProtocol(IEnumerable<IImportInformationBookStack> importInformations, ImportParameter settings)
        {
            return new IOProtocol(settings.FileInfo.FullName, settings.RawImportDataAsString, IOType.Import,
                settings.FormatType, string.Empty, null, settings.MandatoryClient)
            {
                JsonNotProcessed = GetJsonRowsNotImportable(importInformations)
            };
        }

        /// <summary>
        /// Flattens the tag parameters of each circle into one list.
        /// </summary>
        private static IEnumerable<TagParams<Base.Lib.AccountingCircle>> CreateTagParams(IEnumerable<Base.Lib.AccountingCircle> accountingCircles, string kind, IIORowDatevBookStack[] importData)
        {
            return accountingCircles.SelectMany(ac => CreateTagParams(ac, kind, importData)).ToList();
        }

        /// <summary>
        /// Splits a circle's GUID list into tag values of limited length. Each value starts with
        /// the circle's id and gets "#GUID" appended while the current length plus the GUID length
        /// stays at or below 300; otherwise it is emitted and a new value starts with the id. With
        /// a 4-character id and 38-character braced GUIDs, seven GUIDs fit into one value and the
        /// eighth starts a new one. At least one value is emitted, even with no GUIDs.
        /// </summary>
        private static IEnumerable<TagParams<Base.Lib.AccountingCircle>> CreateTagParams(Base.Lib.AccountingCircle accountingCircle, string kind, IIORowDatevBookStack[] importData)
        {
            var tagParams = new List<TagParams<Base.Lib.AccountingCircle>>();
            // GetTagValue also starts with the circle id. IsPossibleGuid keeps only braced parts,
            // so the id is dropped here unless it is written in braces.
            string[] guids = GetTagValue(accountingCircle, importData)
                .Split("#".ToCharArray())
                .Where(IsPossibleGuid)
                .ToArray();

            var multipleGuids = new StringBuilder(accountingCircle.Id.ToString());

            foreach (string guid in guids)
            {
                if (multipleGuids.ToString().Length + guid.Length <= 300)
                {
                    multipleGuids.Append("#" + guid);
                }
                else
                {
                    tagParams.Add(new TagParams<Base.Lib.AccountingCircle> { Target = accountingCircle, Kind = kind, Value = multipleGuids.ToString() });
                    multipleGuids.Clear();
                    multipleGuids.Append(accountingCircle.Id.ToString());
                    multipleGuids.Append("#" + guid);
                }
            }

            tagParams.Add(new TagParams<Base.Lib.AccountingCircle> { Target = accountingCircle, Kind = kind, Value = multipleGuids.ToString() });
            return tagParams;
        }

        /// <summary>
        /// Collects the braced "B" format GUIDs of all rows belonging to this circle, after the
        /// circle id. The two Condition checks require that every row passed circle validation and
        /// carries an accounting GUID.
        /// </summary>
        private static string GetTagValue(Base.Lib.AccountingCircle accountingCircle, IIORowDatevBookStack[] importDataWithDatevGuid)
        {
            Condition.IsValidOperationIf(importDataWithDatevGuid.None(data => !data.IsAccountingCircleSuccessfullyValidated));
            Condition.IsValidOperationIf(importDataWithDatevGuid.All(data => data.HasAccountingGuid));
            var guids = new StringBuilder(accountingCircle.Id.ToString());

            foreach (var guid in importDataWithDatevGuid.Where(id => id.GetAccountingCircle() == accountingCircle).Select(id => id.AccountingGuid))
            {
                guids.Append("#" + guid.ToString("B"));
            }

            return guids.ToString();
        }

        /// <summary>
        /// Reads the whole file again from the parameter's FileInfo, rather than reusing the
        /// inspected rows. An empty file returns an empty array before a translator is created.
        /// </summary>
        private IEnumerable<IIORowDatev> PrepareImport(ImportParameter settings)
        {
            var rowBasedFileReader = new RowBasedFileReader(settings.FileInfo.FullName);
            settings.RawImportData = rowBasedFileReader.ReadFile(Encoding.Default).ToList();

            if (settings.RawImportData.None())
            {
                return new IIORowDatev[0];
            }

            // The translator is obtained outside the try. Its progress handler is attached inside
            // GetInitializedTranslator and removed in the finally below.
            var importTranslator = GetInitializedTranslator(settings);
            if (settings.FormatType == FormatType.BookStack)
            {
                PluginAccountingCircleBuilder.Progress += AccountingCircleBuilder_Progress;
            }

            Status = PresentationImport.Properties.Resources.StatusReadingFile;

            try
            {
                _isReadingInProgress = true;
                // Reading phase: the translator turns raw rows into import rows, and can stop
                // early through the token it got in Initialize.
                IIORowDatev[] importData = importTranslator.Translate(settings.RawImportData).ToArray();
                settings.IsImportFromDatev = importTranslator.IsImportFromDatev;

                // Book stacks need the currency header and accounting unit before circles are
                // resolved by BellaZo id. GuidsAlreadyImported is filled last, for the duplicate
                // check in ImportBookStack.
                if (settings.FormatType == FormatType.BookStack)
                {
                    settings.TagCurrencyHeader = importTranslator.TagCurrencyHeader;
                    AssignImportAccountingUnit(settings);
                    AssignAccountingCirclesByBellaZoId(settings, importData.OfType<IIORowDatevBookStack>().ToArray());
                    AssignGuidsAlreadyImported(settings);
                }

                _isReadingInProgress = false;

                // A cancel during reading skips persistence entirely. The rows read so far are
                // still returned for the counts.
                if (!_cancellationTokenSource.IsCancellationRequested)
                {
                    _isPersistenceInProgress = true;
                    DoImport(importData, settings);
                    _isPersistenceInProgress = false;
                }

                return importData;
            }
            catch (Exception exception)
            {
                if (MessageBox.Show(PresentationImport.Properties.Resources.MessageFatalErrorDuringImport,
                        PresentationImport.Properties.Resources.Caption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    PluginReportException.Report(exception.GetCompletInformation(), null, true);
                }

                return new List<IIORowDatev>();
            }
            finally
            {
                _isReadingInProgress = false;
                _isPersistenceInProgress = false;

                if (settings.FormatType == FormatType.BookStack)
                {
                    PluginAccountingCircleBuilder.Progress -= AccountingCircleBuilder_Progress;
                }

                importTranslator.ProgressNextIORow -= ImportTranslator_Progress;
            }
        }

        /// <summary>
        /// Rows that carry a BellaZo journal number are matched to the circle that booked it. The
        /// query is limited to the min..max journal range and then filtered exactly.
        /// </summary>
        private void AssignAccountingCirclesByBellaZoId(ImportParameter settings, IIORowDatevBookStack[] importData)
        {
            // Only rows with a BellaZo identity are considered. For ids 17, 250 and 40, the query
            // range is 17 to 250.
            int[] journalNumbers = importData
                .Where(current => current.HasBellaZoIdentity)
                .Select(current => current.BellaZoIdentity)
                .ToArray();

            if (journalNumbers.Any())
            {
                Status = "Referenzierte BellaZo-Buchungskreise werden nachgeschlagen";
                Progress = 0;
                var queryByJournalParameter = new QueryByJournalParameter(settings.MandatoryClient);
                // The minimum and maximum are cast to uint for the range query. The Where
                // afterwards keeps only circles whose journal numbers include an actual id.
                queryByJournalParameter.SetRange((uint)journalNumbers.Min(), (uint)journalNumbers.Max());

                Base.Lib.AccountingCircle[] accountingCircles = PluginModelFacadeBellaZo.GetAccountingCircles(queryByJournalParameter)
                    .Where(c => c.GetJournalNumbers().Any(jn => journalNumbers.Contains(jn)))
                    .ToArray();

                foreach (IIORowDatevBookStack ioRowBookStack in importData.Where(current => current.HasBellaZoIdentity))
                {
                    // SingleOrDefault gives null when no circle books the id. It throws if several
                    // fetched circles book the same id.
                    ioRowBookStack.SetAccountingCircleForBellaZoIdentity(accountingCircles
                        .SingleOrDefault(c => c.Books(ioRowBookStack.BellaZoIdentity)));
                }
            }
        }

        /// <summary>
        /// With no currency tag in the header, the default accounting unit is used. A supported tag
        /// is resolved against all available units. An unsupported tag leaves AccountingUnit
        /// unchanged, and DoImport then refuses the book stack.
        /// </summary>
        private void AssignImportAccountingUnit(ImportParameter settings)
        {
            if (string.IsNullOrEmpty(settings.TagCurrencyHeader))
            {
                settings.AccountingUnit = PluginDefaultAccountingUnitResolver.AccountingUnit;
            }
            else if (SolverCurrencyTag.IsSupported(settings.TagCurrencyHeader))
            {
                settings.AccountingUnit = SolverCurrencyTag.GetAccountingUnit(settings.TagCurrencyHeader,
                    PluginModelFacade.GetAvailable<IAccountingUnit>().ToArray());
            }
        }

        /// <summary>
        /// Takes the last payment setting of the client and returns its Mandates type. It returns
        /// null when the client has no setting.
        /// </summary>
        private IInternalAccountType GetAccountTypeMandates(ImportParameter settings)
        {
            return PluginModelFacade.GetAvailable<Payment.Lib.PaymentSetting>()
                .LastOrDefault(s => s.MandatoryClient == settings.MandatoryClient)
                .GetIfNotNull(s => s.Mandates);
        }

        private IEnumerable<Payment.Lib.BankingAccount> GetBankingAccounts()
        {
            return PluginModelFacade.GetAvailable<Payment.Lib.BankingAccount>().ToList();
        }

        /// <summary>
        /// Combines the import caption with the process caption of the selected format, for message
        /// box titles.
        /// </summary>
        private string GetCaptionIoProcessIncluded()
        {
            return PresentationImport.Properties.Resources.Caption + " " +
                   BaseControl.SelectedFormat.DatevFormatSpecification.FormatType.GetCaptionIOProcess();
        }

        /// <summary>
        /// Rows that have a circle equal to the given one; rows without a circle are excluded
        /// before GetAccountingCircle is called.
        /// </summary>
        private static IEnumerable<IIORowDatevBookStack> GetConcernedImportData(
            IEnumerable<IIORowDatevBookStack> ioRowDatevBookStacks,
            Base.Lib.AccountingCircle accountingCircle)
        {
            return ioRowDatevBookStacks
                .Where(row => row.HasAccountingCircle && row.GetAccountingCircle().Equals(accountingCircle)).ToList();
        }

        private IContactAccountLink GetContactAccountLink(IAccount account)
        {
            return PluginModelFacade.GetAvailable<IContactAccountLink>().LastOrDefault(l => l.Account == account);
        }

        /// <summary>
        /// Uses the row's accounting date when a document date was assigned, otherwise today.
        /// </summary>
        private static DateTime GetDateSignature(IIORowDatevBookStack importRow)
        {
            return importRow.IsDocumentDateAssigned ? importRow.AccountingDate : DateTime.Today;
        }

        private Contact GetExistingContact(IAccount account)
        {
            return PluginContactFacade.GetContact(account);
        }

        /// <summary>
        /// Builds unsaved data for a DATEV account with no mapping. A new main account is created
        /// in the BellaZo class that the import information maps the DATEV account to. Its number
        /// comes from CreateAccountData.
        /// </summary>
        private ImportStoreAccountData GetImportStoreAccountData(IIORowDatevAccount ioRow, DatevAccountType datevAccountType, AccountCategory accountCategory)
        {
            var storeAccountData = new ImportStoreAccountData();
            AccountClass accountClass = ioRow.ImportInformation.GetAccountClassMapping(ioRow.DatevAccount).AccountClassBellaZo;
            storeAccountData.BellaZoAccount = CreateMainAccount(accountClass);
            storeAccountData.BellaZoAccountData = CreateAccountData(storeAccountData.BellaZoAccount, ioRow.DatevAccount,
                accountClass, accountCategory, SubtotalCondition.Normal);
            // Looks for an existing DATEV account by number, type and client. If found, only a new
            // data record is added, and only when the name changed. If not found, the import row's
            // DATEV account and its last data are stored as new.
            IDatevAccount datevAccount = PluginModelDatevAccount.LookupAvailable(ioRow.DatevAccount.AccountNumber, datevAccountType, ioRow.DatevAccount.MandatoryClient);

            if (datevAccount.IsNotNull())
            {
                if (datevAccount.Name != ioRow.DatevAccount.Name)
                {
                    storeAccountData.DatevAccountData = new DatevAccountData(datevAccount, ioRow.DatevAccount.Name, KeyTaxRatePercentage.None, false);
                }
            }
            else
            {
                datevAccount = ioRow.DatevAccount;
                storeAccountData.DatevAccount = datevAccount;
                storeAccountData.DatevAccountData = storeAccountData.DatevAccount.GetLast();
            }

            // The mapping always joins the new main account to whichever DATEV account was found
            // or taken from the row.
            storeAccountData.DatevAccountMapping = new DatevAccountMapping(storeAccountData.BellaZoAccount, datevAccount);
            return storeAccountData;
        }

        /// <summary>
        /// Picks the translator by format type and initializes it with the client, the DATEV format
        /// and the current token. The token lets the translator stop reading when the user cancels.
        /// </summary>
        private IPluginImportTranslator<IIORowDatev> GetInitializedTranslator(ImportParameter settings)
        {
            IPluginImportTranslator<IIORowDatev> importTranslator = PluginImportTranslatorSelector.GetTranslator(settings.FormatType);
            importTranslator.Initialize(settings.MandatoryClient, settings.DatevFormat, _cancellationTokenSource.Token);

            if (settings.FormatType == FormatType.BookStack)
            {
                // Only book-stack translators take the cost-center, cost-object and
                // key-replacement options. The cast holds because the selector is asked for
                // FormatType.BookStack.
                IPluginImportTranslatorBookStack importTranslatorBookStack = (IPluginImportTranslatorBookStack)importTranslator;
                importTranslatorBookStack.IgnoreInformationCostCenter = !settings.ProcessCostCenter;
                importTranslatorBookStack.IgnoreInformationCostObject = !settings.ProcessCostObject;
                importTranslatorBookStack.ReplaceAccountingKey40_80 = settings.ReplaceAccountingKey40_80;

                if (settings.UseCareDataSupporter)
                {
                    importTranslatorBookStack.CareDataSupporter = new CareDataSupporter(settings.MandatoryClient);
                }
            }

            importTranslator.ProgressNextIORow += ImportTranslator_Progress;
            return importTranslator;
        }

        /// <summary>
        /// Each row that cannot be imported becomes a protocol row with its row number and error
        /// text, serialized as indented JSON.
        /// </summary>
        private static string GetJsonRowsNotImportable(IEnumerable<IImportInformationBookStack> importInformations)
        {
            IEnumerable<ProtocolRow> rowsNotImportable = GetRowsNotImportable(importInformations);

            return JsonConvert.SerializeObject(rowsNotImportable, Formatting.Indented);
        }

        /// <summary>
        /// The booking account is tried first and the contra account second. Only a personal
        /// account whose BellaZo main account uses open items qualifies; otherwise null is
        /// returned and the row is not grouped.
        /// </summary>
        private static IMainAccount GetMainAccountForMandate(IIORowDatevBookStack importRow)
        {
            // Im Zweifel handelt es sich beim DATEV-Konto um das Konto des Kunden bzw. des Lieferanten.

            if (importRow.Account.IsPersonalAccount && IsPossibleMainAccountForMandate(importRow.GetBellaZoMainAccount()))
            {
                return importRow.GetBellaZoMainAccount();
            }

            if (importRow.AccountContra.IsPersonalAccount && IsPossibleMainAccountForMandate(importRow.GetBellaZoMainAccountContra()))
            {
                return importRow.GetBellaZoMainAccountContra();
            }

            return null;
        }

        /// <summary>
        /// The same name for every mandate created by this import, built from the DATEV and import
        /// captions.
        /// </summary>
        private static string GetMandateName()
        {
            return $"{Lib.Properties.Resources.CaptionDatev}-{Lib.Properties.Resources.CaptionImport}";
        }

        /// <summary>
        /// Groups rows that lack a mandate account, unless their mandate is ambiguous, by main
        /// account and mandate reference id. For example, three rows of customer A with reference
        /// M1 and one with M2 give two groups of 3 and 1. Rows whose main account does not qualify
        /// are left out. The main account is compared with ==, and the reference id as a string.
        /// </summary>
        private static Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> GetMissingMandates(IEnumerable<IIORowDatevBookStack> importData)
        {
            var missingMandates = new Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>>();

            foreach (var importRow in from d in importData
                                      where d.FullImportInformation.MissingMandateAccount
                                         && !d.FullImportInformation.MandateAccountAmbiguous
                                      select d)
            {
                IMainAccount mainAccount = GetMainAccountForMandate(importRow);

                if (mainAccount.IsNotNull())
                {
                    if (missingMandates.None(pair => pair.Key.Item1 == mainAccount && pair.Key.Item2 == importRow.MandateReferenceId))
                    {
                        missingMandates
                            .Add(new Tuple<IMainAccount, string>(mainAccount, importRow.MandateReferenceId),
                            new List<IIORowDatevBookStack> { importRow });
                    }
                    else
                    {
                        missingMandates
                            .Single(pair => pair.Key.Item1 == mainAccount &&
                                            pair.Key.Item2 == importRow.MandateReferenceId)
                            .Value.Add(importRow);
                    }
                }
            }

            return missingMandates;
        }

        private IEnumerable<Payment.Lib.Instruction> GetPaymentInstructions()
        {
            return PluginModelFacade.GetAvailable<Payment.Lib.Instruction>();
        }

        private string GetQuestionTextMissingMandates(Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandates, ImportParameter settings)
        {
            // The text gets the number of groups, the mandate account type and up to ten detail
            // lines.
            return string.Format(PresentationImport.Properties.Resources.QuestionTextCreateMissingMandates,
                missingMandates.Count, GetAccountTypeMandates(settings), GetTextMandatesDetails(missingMandates));
        }

        /// <summary>
        /// A row counts as not importable when it cannot be imported, has an import error or failed
        /// accounting-circle validation.
        /// </summary>
        private static IEnumerable<ProtocolRow> GetRowsNotImportable(IEnumerable<IImportInformationBookStack> importInformations)
        {
            return importInformations
                .Where(data => data.CanImport == false || data.HasImportError || data.IsAccountingCircleSuccessfullyValidated == false)
                .Select(data => new ProtocolRow(data.IORow.RowNumber, data.Errors.ToString()))
                .ToList();
        }

        /// <summary>
        /// Distinct circles of the rows that pass the final import check. These are exactly the
        /// circles that Save books.
        /// </summary>
        private static IEnumerable<Base.Lib.AccountingCircle> GetSavableAccountingCircles(
            IEnumerable<IIORowDatevBookStack> ioRowDatevBookStacks)
        {
            return ioRowDatevBookStacks
                .Where(row => row.CanImportFinal)
                .Select(row => row.GetAccountingCircle())
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Compares the rows still missing a mandate after creation with the number of groups that
        /// were attempted.
        /// </summary>
        private static string GetTextCreateMandateAccountsNotComplete(
            IEnumerable<IIORowDatevBookStack> importData,
            Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> originalMissingMandates)
        {
            return string.Format(PresentationImport.Properties.Resources.MessageCreateMandatesNotComplete,
                importData.Count(d => d.FullImportInformation.MissingMandateAccount), originalMissingMandates.Count);
        }

        private static string GetTextDetailsMissingMandate(KeyValuePair<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandate)
        {
            return $"{PresentationImport.Properties.Resources.TextAccount}{missingMandate.Key}: Mandats-Referenz-Id: {missingMandate.Key.Item2}";
        }

        /// <summary>
        /// Lists at most ten groups. For 12 groups, ten lines are followed by "...".
        /// </summary>
        private static string GetTextMandatesDetails(Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandates)
        {
            var stringBuilder = new StringBuilder();
            int loop = 0;

            foreach (var missingMandate in missingMandates)
            {
                if (++loop > 10)
                {
                    stringBuilder.AppendLine("...");
                    break;
                }
                stringBuilder.AppendLine(GetTextDetailsMissingMandate(missingMandate));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Stays silent unless some groups exist, a mandate account type is available and the user
        /// agrees. It warns only if creation did not cover every group.
        /// </summary>
        private void HandleSepaMandatesInformations(IIORowDatevBookStack[] importData, ImportParameter settings)
        {
            Dictionary<Tuple<IMainAccount, string>, List<IIORowDatevBookStack>> missingMandates = GetMissingMandates(importData);

            if (missingMandates.Any())
            {
                if (CanCreateMandateAccounts(settings))
                {
                    if (AskCreateMandates(missingMandates, settings))
                    {
                        if (!CreateMandateAccounts(missingMandates, settings))
                        {
                            MessageBox.Show(GetTextCreateMandateAccountsNotComplete(importData, missingMandates),
                                PresentationImport.Properties.Resources.QuestionCaptionCreateMissingMandates,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out counts for the message. For example, 10 rows with 2 from an earlier BellaZo
        /// export and 1 failed validation give 10 in all, 8 remaining and 7 to import.
        /// </summary>
        private string GetMessageBoxTextImportBookStack(IIORowDatevBookStack[] ioRowDatevBookStacks, bool isExcludedBecauseAlreadyImported)
        {
            int countAll = ioRowDatevBookStacks.Length;
            int countExludedBecauseOfFromPreviuosExport = ioRowDatevBookStacks.Count(r => r.SkipImportIsFromPreviousBellaZoExport);
            int countRemaining = countAll - countExludedBecauseOfFromPreviuosExport;

            var messageBoxText = new StringBuilder();
            messageBoxText.AppendLine(string.Format(PresentationImport.Properties.Resources.TextPartBookStackBegin,
                isExcludedBecauseAlreadyImported ? PresentationImport.Properties.Resources.TextBookStackPartRemainingAlreadyImported : string.Empty,
                countAll));

            messageBoxText.AppendLine();

            if (ioRowDatevBookStacks.Any(r => r.SkipImportIsFromPreviousBellaZoExport))
            {
                messageBoxText.AppendLine(string.Format(PresentationImport.Properties.Resources.TextPartBookStackExludeBecauseFromExport,
                    countExludedBecauseOfFromPreviuosExport, countAll, countRemaining));

                messageBoxText.AppendLine();
            }

            if (countRemaining == 0)
            {
                messageBoxText.AppendLine(PresentationImport.Properties.Resources.TextPartNothingToImportCancelImport);
            }
            else
            {
                // Counts restart from the rows left after excluding earlier BellaZo exports.
                // Validation errors are then taken from that set, so for 8 remaining rows with 1
                // error, 7 are left to import.
                var ioRowBookStacksImportable = ioRowDatevBookStacks.WhereNot(r => r.SkipImportIsFromPreviousBellaZoExport).ToArray();
                countRemaining = ioRowBookStacksImportable.Length;

                if (ioRowBookStacksImportable.Any(r => !r.IsAccountingCircleSuccessfullyValidated))
                {
                    int countErrors = ioRowBookStacksImportable.Count(r => !r.IsAccountingCircleSuccessfullyValidated);
                    messageBoxText.AppendLine(string.Format(PresentationImport.Properties.Resources.TextBookStackPartErrors,
                        countErrors, countRemaining));
                    messageBoxText.AppendLine();

                    countRemaining -= countErrors;

                    if (countRemaining == 0)
                    {
                        messageBoxText.AppendLine(PresentationImport.Properties.Resources.TextPartNothingToImportCancelImport);
                    }
                }
                else
                {
                    messageBoxText.AppendLine(string.Format(PresentationImport.Properties.Resources.TextBookStackAllToImport,
                        countRemaining, countRemaining));
                }

                // The closing question appears only when something is left to import, and it names
                // the number of circles that would be saved.
                if (countRemaining > 0)
                {
                    messageBoxText.AppendLine();
                    messageBoxText.AppendLine(string.Format(
                        PresentationImport.Properties.Resources.TextPartBookStackQuestionEnd,
                        GetSavableAccountingCircles(ioRowBookStacksImportable).Count())
                    );
                }
            }

            return messageBoxText.ToString();
        }

        /// <summary>
        /// An account has a person assignment when the contact service returns a contact for it.
        /// </summary>
        private bool HasAccountPersonAssignment(IAccount account)
        {
            return PluginContactFacade.GetContact(account).IsNotNull();
        }

        /// <summary>
        /// Builds consolidated circles for all rows first, so each row knows its circle before the
        /// duplicate check. The branch rules it proposes are saved only after booking.
        /// </summary>
        private void ImportBookStack(IIORowDatevBookStack[] ioRowDatevBookStacks, ImportParameter settings)
        {
            Status = PresentationImport.Properties.Resources.StatusCreatingAccountingCircles;
            AccountingCircleBuilderResult accountingCircleBuilderResult =
                PluginAccountingCircleBuilder.CreateAccountingCirclesConsolidated(
                    ioRowDatevBookStacks.ToArray(), settings);

            bool doImport = true;

            // Rows whose accounting GUID appears in tags from earlier imports. The dialog only
            // appears if at least one of them could be imported now.
            IIORowDatevBookStack[] alreadyImports = ioRowDatevBookStacks.Where(cu => settings.GuidsAlreadyImported.Contains(cu.AccountingGuid)).ToArray();
            bool partialImport = false;

            if (alreadyImports.Any(cu => cu.CanImportFinal))
            {
                // If every row was imported before, the user gets Yes/No, and Yes imports again.
                // Otherwise the user gets Yes/No/Cancel: Yes removes the earlier rows, No keeps
                // all rows and imports them again, and Cancel stops. For 10 rows with 3 known, Yes
                // leaves 7 and marks the run as partial.
                bool isFullImport = alreadyImports.Length == ioRowDatevBookStacks.Length;
                DialogResult dialogResult = AskForMultipleImports(ioRowDatevBookStacks, alreadyImports);
                doImport = isFullImport ? dialogResult == DialogResult.Yes : dialogResult != DialogResult.Cancel;
                partialImport = doImport && !isFullImport;

                if (doImport && !isFullImport && dialogResult == DialogResult.Yes)
                {
                    ioRowDatevBookStacks = ioRowDatevBookStacks.Except(alreadyImports).ToArray();
                }
            }

            if (doImport)
            {
                string messageBoxText = GetMessageBoxTextImportBookStack(ioRowDatevBookStacks, partialImport);

                // With nothing importable, a warning and a preview report are shown and the import
                // stops. If some rows failed validation, the preview report is shown and the
                // question defaults to No. Otherwise the question defaults to Yes.
                if (ioRowDatevBookStacks.None(cu => cu.CanImportFinal))
                {
                    MessageBox.Show(messageBoxText, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ShowReport(ioRowDatevBookStacks, settings, isPreview: true);
                    doImport = false;
                }
                else if (ioRowDatevBookStacks.Any(data => data.IsAccountingCircleSuccessfullyValidated == false))
                {
                    ShowReport(ioRowDatevBookStacks, settings, isPreview: true);
                    doImport = AskImportBookStack(messageBoxText, MessageBoxDefaultButton.Button2);
                }
                else
                {
                    doImport = AskImportBookStack(messageBoxText, MessageBoxDefaultButton.Button1);
                }
            }

            if (doImport)
            {
                var ioRowBookStacks = ioRowDatevBookStacks.Where(row => row.CanImportFinal).ToArray();
                // Only rows passing the final check are booked, but the protocol is built from all
                // rows, so its JSON lists the skipped ones.
                Base.Lib.AccountingCircle[] savedAccountingCircles = Save(ioRowBookStacks,
                    CreateProtocol(ioRowDatevBookStacks.Select(row => row.FullImportInformation), settings), settings).ToArray();

                Status = PresentationImport.Properties.Resources.StatusPostProcessingAccountingCircles;
                IInternalAccountType[] accountTypes = new IInternalAccountType[0];

                // For an additional Kost1 or Kost2 consolidation, the distinct BellaZo accounts of
                // import mappings for that cost kind are grouped by type. The largest group's type
                // is passed to the book pipes. For example, five accounts of type A and two of
                // type B give A. If that type is not internal, the cast gives null and no type is
                // passed.
                if (settings.Consolidation.IsAdditionalCost1OrCost2())
                {
                    IInternalAccountType mostCommonCostAccountType = PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                        .Where(m => m.IsImportMapping && (settings.Consolidation.IsAdditionalCost1() ? m.AccountDatev.IsCost1 : m.AccountDatev.IsCost2)
                    ).Select(m => m.AccountBellaZo).Distinct()
                    .GroupBy(a => a.Type)
                    .OrderByDescending(gr => gr.Count())
                    .FirstOrDefault()
                    .GetIfNotNull(gr => gr.Key)
                    as IInternalAccountType;

                    if (mostCommonCostAccountType.IsNotNull())
                    {
                        accountTypes = new[] { mostCommonCostAccountType };
                    }
                }

                // Only the circles the pipes return as booked are tagged as processed.
                Base.Lib.AccountingCircle[] bookedAccountingCircles = PluginBookPipeInvoker.InvokePipes(savedAccountingCircles, accountTypes).ToArray();

                if (bookedAccountingCircles.Any())
                {
                    PluginExportImportTagging.SetTagsProcessedByPluginBookPipeAfterImport(bookedAccountingCircles);
                }

                if (accountingCircleBuilderResult.BranchRulesToAdd.Any())
                {
                    PluginModelFacade.Save(accountingCircleBuilderResult.BranchRulesToAdd.ToArray());
                }

                // A report with all rows is shown whenever any row stayed unimported.
                if (ioRowDatevBookStacks.Any(data => !data.WasImported))
                {
                    ShowReport(ioRowDatevBookStacks, settings);
                }
            }
            else
            {
                Status = PresentationImport.Properties.Resources.StatusImportCancled;
            }

        }

        /// <summary>
        /// A full repeat offers Yes/No with No as default. A partial repeat offers Yes/No/Cancel
        /// with Yes as default, which removes the repeated rows.
        /// </summary>
        private DialogResult AskForMultipleImports(IIORowDatevBookStack[] all, IIORowDatevBookStack[] multiple)
        {
            bool isFullImport = all.Length == multiple.Length;
            MessageBoxButtons buttonsBehaveOnHow = isFullImport ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel;
            MessageBoxDefaultButton defaultButton = isFullImport ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
            return MessageBox.Show(GetQuestionTextMultipleImports(all, multiple), Caption, buttonsBehaveOnHow, MessageBoxIcon.Warning, defaultButton);
        }

        private string GetQuestionTextMultipleImports(IIORowDatevBookStack[] all, IIORowDatevBookStack[] multiple)
        {
            // The 3 is only the builder's initial capacity. The text has three lines: the counts,
            // an all-or-some sentence and a hint.
            var messageBoxText = new StringBuilder(3);
            messageBoxText.AppendLine(string.Format(PresentationImport.Properties.Resources.QuestionTextMultipleImportsCommon,
                multiple.Length, all.Length));
            messageBoxText.AppendLine(multiple.Length == all.Length
                ? PresentationImport.Properties.Resources.QuestionTextMultipleImportsAll
                : PresentationImport.Properties.Resources.QuestionTextMultipleImportsAny);
            messageBoxText.AppendLine(PresentationImport.Properties.Resources.QuestionTextMultipleImportsHint);
            return messageBoxText.ToString();
        }

        /// <summary>
        /// Collects every GUID stored in import tags of circles, deduplicated. The array is
        /// compared with each row's accounting GUID in ImportBookStack.
        /// </summary>
        private void AssignGuidsAlreadyImported(ImportParameter settings)
        {
            var guidsAlreadyImported = new List<Guid>();

            foreach (MelnoFen.Lib.Tag<Base.Lib.AccountingCircle> tag in PluginExportImportTagging.GetTaggedAccountingCirclesImported().ToList())
            {
                Guid[] guids = GetGuids(tag).ToArray();

                if (guids.Any())
                {
                    guidsAlreadyImported.AddRange(guids);
                }
            }

            settings.GuidsAlreadyImported = guidsAlreadyImported.Distinct().ToArray();
        }

        /// <summary>
        /// Splits a tag value on '#' and yields each braced part that parses as a GUID. The leading
        /// circle id is skipped unless it is braced.
        /// </summary>
        private IEnumerable<Guid> GetGuids(MelnoFen.Lib.Tag<Base.Lib.AccountingCircle> tag)
        {
            foreach (string part in tag.Value.Split("#".ToCharArray()))
            {
                if (IsPossibleGuid(part) && Guid.TryParse(part, out var guid))
                {
                    yield return guid;
                }
            }
        }

        /// <summary>
        /// Only checks for surrounding braces; for example "{abc}" passes here, but Guid.TryParse
        /// rejects it in GetGuids.
        /// </summary>
        private static bool IsPossibleGuid(string tag)
        {
            return tag.StartsWith("{") && tag.EndsWith("}");
        }

        private bool AskImportBookStack(string messageBoxText, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(messageBoxText, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
        }

        /// <summary>
        /// TakeWhile stops at the first row reached after a cancel. Rows that cannot be imported
        /// are skipped but still advance progress. With 3 rows, progress goes 33, 66, 100 through
        /// integer division. Rows that are neither account kind are ignored.
        /// </summary>
        private void ImportDatevAccounts(IIORowDatevAccount[] importData, ImportParameter settings)
        {
            Status = PresentationImport.Properties.Resources.StatusSavingImportData;
            int progress = 0;

            foreach (var importRow in importData.TakeWhile(row => !_cancellationTokenSource.IsCancellationRequested))
            {
                if (importRow.CanImport)
                {
                    if (importRow is IIORowDatevImpersonalAccount iORowDatevImpersonalAccount)
                    {
                        Save(iORowDatevImpersonalAccount, settings);
                    }
                    else if (importRow is IIORowDatevDebitorKreditorAccount iORowDatevDebitorKreditorAccount)
                    {
                        Save(iORowDatevDebitorKreditorAccount, settings);
                    }
                }

                Progress = 100 * ++progress / importData.Length;
            }
        }

        private void FileReader_Progress(object sender, TypedEventArgs<int> e)
        {
            Progress = e.Argument;
        }

        private void ImportTranslator_Progress(object sender, TypedEventArgs<int> e)
        {
            Progress = e.Argument;
        }

        /// <summary>
        /// Only main accounts that use open items can hold a mandate.
        /// </summary>
        private static bool IsPossibleMainAccountForMandate(IMainAccount account)
        {
            return account.UseOpenItems;
        }

        /// <summary>
        /// Validates the row's bank data first, which may rebuild or complete IBAN, number, code,
        /// BIC and bank. Then it copies the savable entries, main account first.
        /// </summary>
        private static void ProcessBankContacts(IIORowDatevDebitorKreditorAccount importData, Contact contact)
        {
            ValidateBankAccountInformation(importData);

            var bankContactsToAdd = importData.GetSavableBankAccountInformationsMainBankAccountFirst()
                    .Select(bankContact => (new BankContact
                    {
                        Bank = bankContact.Bank,
                        BankCodeNumber = bankContact.BankCodeNumber,
                        Bic = bankContact.Bic,
                        Iban = bankContact.Iban,
                        Number = bankContact.Number,
                        Owner = bankContact.Owner
                    }, bankContact.IsMainBankAccount)
                    ).Where(candidate => contact.BankContacts.None(bc => bc.EqualsWeak(candidate.Item1)));

            foreach ((BankContact bankContact, bool isMainBankAccount) in bankContactsToAdd)
            {
                // The main bank account goes to the front of the list, and the others are
                // appended.
                if (isMainBankAccount)
                {
                    contact.BankContacts.Insert(0, bankContact);
                }
                else
                {
                    contact.BankContacts.Add(bankContact);
                }
            }
        }

        /// <summary>
        /// Rows with a DATEV account but no mapping get an undirected mapping when exactly one of
        /// the client's main accounts has the same number string. Zero or several matches leave the
        /// row unchanged. The mapping is only added to the row's import information; Save later
        /// persists it through its middle branch.
        /// </summary>
        private void TryCreateMissingMapping(IEnumerable<IIORowDatevAccount> importData, ImportParameter settings)
        {
            foreach (var row in importData.Where(r => r.DatevAccount.IsNotNull() && !r.ImportInformation.HasAccountMapping(r.DatevAccount)))
            {
                var mainAccounts = settings.MandatoryClient.GetAvailableMainAccounts()
                    .Where(a => a.Number == row.DatevAccount.AccountNumber.ToString()).ToList();

                if (mainAccounts.IsSingle())
                {
                    row.ImportInformation.Add(
                        new DatevAccountMapping(mainAccounts.Single(), row.DatevAccount, MappingDirection.Undirected));
                }
            }
        }

        /// <summary>
        /// No is the default, so importing with unimportable rows needs an explicit choice.
        /// </summary>
        private bool AskImportDatevAccounts(int overAll, int canNotImport)
        {
            return MessageBox.Show(string.Format(
                        PresentationImport.Properties.Resources.QuestionTextStartImportWithNotImportableRows,
                        canNotImport, overAll), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Runs in the persistence phase. It returns at once when there are no rows.
        /// </summary>
        private void DoImport(IIORowDatev[] importData, ImportParameter settings)
        {
            bool doImport = importData.Any();

            if (!doImport)
            {
                return;
            }

            if (settings.FormatType == FormatType.ImpersonalAccounts)
            {
                // Mapping by account number is tried only when some rows cannot be imported and
                // the option is set. CanImport is counted again after that attempt.
                if (importData.Any(id => !id.CanImport) && settings.TryCreateMissingMappingByAccountNumber)
                {
                    TryCreateMissingMapping(importData.Cast<IIORowDatevAccount>(), settings);
                }
            }

            if (settings.FormatType == FormatType.ImpersonalAccounts || settings.FormatType == FormatType.PersonalAccounts)
            {
                int overAll = importData.Length;
                int canNotImport = importData.Count(id => id.CanImport == false);

                // If every row fails, for example 4 of 4, there is only a warning. If some fail,
                // the user decides.
                if (overAll == canNotImport)
                {
                    MessageBox.Show(string.Format(PresentationImport.Properties.Resources.MessageNothingToImportAccounts, overAll, canNotImport),
                        Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    doImport = false;
                }
                else if (canNotImport > 0)
                {
                    doImport = AskImportDatevAccounts(overAll, canNotImport);
                }
            }

            // A book stack whose currency tag could not be resolved has no accounting unit, and is
            // refused with the tag named in the message.
            if (settings.FormatType == FormatType.BookStack && settings.AccountingUnit == null)
            {
                MessageBox.Show(string.Format(PresentationImport.Properties.Resources.StatusNotSupportedTagCurrencyInHeader, settings.TagCurrencyHeader), Caption);
                doImport = false;
            }

            if (doImport)
            {
                switch (settings.FormatType)
                {
                    case FormatType.ImpersonalAccounts:
                    case FormatType.PersonalAccounts:
                        ImportDatevAccounts(importData.OfType<IIORowDatevAccount>().ToArray(), settings);
                        break;

                    case FormatType.BookStack:
                        // Personal accounts are made before mandates are looked for, because
                        // GetMainAccountForMandate needs the BellaZo main account from these
                        // mappings.
                        if (settings.TryCreateMissingPersonalAccounts)
                        {
                            TryCreateMissingPersonalAccounts(importData.OfType<IIORowDatevBookStack>());
                        }

                        // Mandate handling needs the personal account mappings made just above.
                        // The period mappings must be resolved before ImportBookStack builds
                        // circles from the mappings.
                        HandleSepaMandatesInformations(importData.OfType<IIORowDatevBookStack>().ToArray(), settings);

                        if (IsMissingAnyMappingAddionalIntenalAccount(importData.OfType<IIORowDatevBookStack>().ToArray()))
                        {
                            TryResolveMissingMappingsAddionalInternalAccounts(
                                importData.OfType<IIORowDatevBookStack>().Where(IsMissingAnyMappingAddionalIntenalAccount).ToList());
                        }

                        ImportBookStack(importData.OfType<IIORowDatevBookStack>().ToArray(), settings);
                        break;
                }
            }
        }

        /// <summary>
        /// Only additional internal accounts with the identifier "Informationsperiode" are resolved
        /// here. Other missing additional mappings stay as they are.
        /// </summary>
        private void TryResolveMissingMappingsAddionalInternalAccounts(List<IIORowDatevBookStack> importData)
        {
            var datevAccounts = GetNotMappedDatevAccounts(importData, "Informationsperiode").ToList();

            if (datevAccounts.Any())
            {
                TryResolveMissingPeriodMappings(datevAccounts, importData);
            }
        }

        /// <summary>
        /// Uses the account type with number "T" from the client of the first DATEV account. It
        /// only proceeds if that type exists and is internal, so all accounts are expected to share
        /// that client.
        /// </summary>
        private void TryResolveMissingPeriodMappings(List<IDatevAccount> datevAccounts, List<IIORowDatevBookStack> importData)
        {
            IAccountType accountTypePeriods = datevAccounts.First().MandatoryClient.GetAvailableAccountTypeByNumber("T");

            if (accountTypePeriods.IsNotNull() && accountTypePeriods.IsInternalType())
            {
                foreach (IDatevAccount datevAccount in datevAccounts)
                {
                    ResolveMissingPeriodMapping(datevAccount, accountTypePeriods as IInternalAccountType, importData);
                }
            }
        }

        /// <summary>
        /// Looks for a BellaZo account by the full DATEV number, then by the number without its
        /// first two characters. If neither exists, the class number is the first four characters,
        /// and the class is found or created. Numbers shorter than four characters make Substring
        /// throw.
        /// </summary>
        private void ResolveMissingPeriodMapping(IDatevAccount datevAccount, IInternalAccountType accountTypePeriods, IEnumerable<IIORowDatevBookStack> importData)
        {
            AccountClass accountClass = null;

            IAccount bellazoAccount = accountTypePeriods.GetAvailableAccountByNumber(datevAccount.AccountNumber.ToString()) ??
                                      accountTypePeriods.GetAvailableAccountByNumber(datevAccount.AccountNumber.ToString().Substring(2));

            if (bellazoAccount.IsNull())
            {
                string accountClassNumber = datevAccount.AccountNumber.ToString().Substring(0, 4);

                accountClass = accountTypePeriods.GetAvailableAccountClasses().FirstOrDefault(c => c.Number == accountClassNumber) ??
                               CreateAccountClass(accountTypePeriods, accountClassNumber, PresentationImport.Properties.Resources.PeriodsAccountClassNamePart);

                // The number length of the type's last account decides the schema, and it defaults
                // to 6 when there are no accounts. For DATEV number 202403 and a 6-length schema,
                // the account is 202403, named by GetPeriodAccountName. Otherwise it is 2403, with
                // the default period name.
                int accountNumberSchemaPeriod = accountTypePeriods.GetAvailableAccounts().OrderByNumber().LastOrDefault().GetIfNotNull(a => a.Number.Length, 6);
                var accountNumber = accountNumberSchemaPeriod == 6 ? datevAccount.AccountNumber.ToString() : datevAccount.AccountNumber.ToString().Substring(2);
                var accountName = accountNumberSchemaPeriod == 6 ? GetPeriodAccountName(datevAccount.AccountNumber.ToString()) : PresentationImport.Properties.Resources.PeriodsDefaultAccountName;

                bellazoAccount = CreateInternalAccount(accountClass, accountNumber, accountName);
            }

            var mapping = new DatevAccountMapping(bellazoAccount, datevAccount);

            // The transaction repeater runs the saves together. Only dynamic objects are saved,
            // class and account each with their last data record, and the mapping last.
            PluginTransactionRepeater.Clone(PresentationImport.Properties.Resources.ActionNameCreatePeriodMapping).Start(() =>
            {
                if (datevAccount.IsDynamic)
                {
                    PluginModelFacade.Save(datevAccount);
                }

                if (accountClass.IsNotNull() && accountClass.IsDynamic)
                {
                    PluginModelFacade.Save(accountClass);
                    PluginModelFacade.Save(accountClass.GetLast());
                }

                if (bellazoAccount.IsDynamic)
                {
                    PluginModelFacade.Save(bellazoAccount);
                    PluginModelFacade.Save(bellazoAccount.GetLast());
                }

                PluginModelFacade.Save(mapping);
            });

            // Each row using this DATEV account gets the mapping. The first error text that
            // mentions the account's identifier is removed; First throws if no such text exists.
            foreach (IIORowDatevBookStack row in importData.Where(r => r.AdditionalInternalAccounts.Contains(datevAccount)).ToList())
            {
                row.FullImportInformation.Add(mapping);
                List<string> errorAdditionalAccountInformations = row.FullImportInformation.ErrorsAdditionalAccountInformations;
                errorAdditionalAccountInformations.Remove(errorAdditionalAccountInformations.First(e => e.Contains(datevAccount.Identifier)));
            }
        }

        /// <summary>
        /// Numeric periods are read as year from the first four characters and month from the next
        /// two. For example, "202403" becomes the month string for March 2024. Non-numeric input
        /// gives an empty string, and a month outside 1 to 12 makes DateTime throw.
        /// </summary>
        private static string GetPeriodAccountName(string period)
        {
            return int.TryParse(period, out int dummy)
                ? new DateTime(int.Parse(period.Substring(0, 4)), int.Parse(period.Substring(4, 2)), 1).ToMonthString()
                : string.Empty;
        }

        /// <summary>
        /// Returns an unsaved internal account with one data record dated now. The caller saves it
        /// only while it is dynamic.
        /// </summary>
        private static IInternalAccount CreateInternalAccount(AccountClass accountClass, string number, string name)
        {
            var internalAccount = new InternalAccount(accountClass);
            internalAccount.Add(new AccountData(internalAccount, number, name, string.Empty, DateTime.Now, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true));
            return internalAccount;
        }

        /// <summary>
        /// Returns an unsaved class with one data record; saved by the caller when dynamic.
        /// </summary>
        private static AccountClass CreateAccountClass(IAccountType accountType, string number, string name)
        {
            var accountClass = new AccountClass(accountType);
            accountClass.Add(new AccountClassData(accountClass, number, name, string.Empty));
            return accountClass;
        }

        /// <summary>
        /// Single throws if a row holds two additional accounts with the same identifier. Distinct
        /// lets each DATEV account be resolved once, even when many rows use it.
        /// </summary>
        private IEnumerable<IDatevAccount> GetNotMappedDatevAccounts(IEnumerable<IIORowDatevBookStack> importData, string additionalAccountIdentifier)
        {
            return importData.Where(r => IsMissingMappingAddionalIntenalAccount(r, additionalAccountIdentifier))
                .Select(r => r.AdditionalInternalAccounts.Single(da => da.Identifier == additionalAccountIdentifier))
                .Distinct();
        }

        private static bool IsMissingAnyMappingAddionalIntenalAccount(IEnumerable<IIORowDatevBookStack> importData)
        {
            return importData.Any(IsMissingAnyMappingAddionalIntenalAccount);
        }

        /// <summary>
        /// A row is missing a mapping when any of its additional internal accounts has none in its
        /// full import information.
        /// </summary>
        private static bool IsMissingAnyMappingAddionalIntenalAccount(IIORowDatevBookStack importRow)
        {
            return importRow.AdditionalInternalAccounts.Any(da => !importRow.FullImportInformation.HasAccountMapping(da));
        }

        private static bool IsMissingMappingAddionalIntenalAccount(IIORowDatevBookStack importRow, string additionalAccountIdentifier)
        {
            return importRow.AdditionalInternalAccounts.Any(da => da.Identifier == additionalAccountIdentifier && !importRow.FullImportInformation.HasAccountMapping(da));
        }

        /// <summary>
        /// Only personal DATEV accounts without a mapping in the row's import information qualify.
        /// </summary>
        private static bool IsMissingMappingForPersoanlAccount(IDatevAccount account, IIORowDatevBookStack importRow)
        {
            return account.IsPersonalAccount && !importRow.ImportInformation.HasAccountMapping(account);
        }

        /// <summary>
        /// Checks both the booking and the contra account of each row. The shared list makes a
        /// DATEV account used on many rows get a single new mapping, and all mappings are saved
        /// together at the end.
        /// </summary>
        private void TryCreateMissingPersonalAccounts(IEnumerable<IIORowDatevBookStack> importData)
        {
            var newMappingsForPersonalAccounts = new List<IDatevAccountMapping>();

            foreach (var importRow in importData)
            {
                var row = importRow;

                if (IsMissingMappingForPersoanlAccount(row.Account, row))
                {
                    TryCreateOrAssignMissingPersonalAccount(row.Account, importRow, newMappingsForPersonalAccounts);
                }

                if (IsMissingMappingForPersoanlAccount(row.AccountContra, row))
                {
                    TryCreateOrAssignMissingPersonalAccount(row.AccountContra, importRow, newMappingsForPersonalAccounts);
                }
            }

            if (newMappingsForPersonalAccounts.Any())
            {
                Save(newMappingsForPersonalAccounts);
            }
        }

        /// <summary>
        /// A new, independent transaction saves accounts, their data, DATEV accounts, their data
        /// and finally the mappings. Either all are stored or none.
        /// </summary>
        private void Save(List<IDatevAccountMapping> mappings)
        {
            using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew))
            {
                PluginModelFacade.Save(mappings.Select(m => m.AccountBellaZo).ToArray());
                PluginModelFacade.Save(mappings.Select(m => m.AccountBellaZo.GetLast()).ToArray());
                PluginModelFacade.Save(mappings.Select(m => m.AccountDatev).ToArray());
                PluginModelFacade.Save(mappings.Select(m => m.AccountDatev.GetLast()).ToArray());
                PluginModelFacade.Save(mappings.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Acts only on dynamic, personal DATEV accounts. A mapping already created in this run is
        /// reused.
        /// </summary>
        private void TryCreateOrAssignMissingPersonalAccount(IDatevAccount datevAccount, IIORowDatevBookStack row, List<IDatevAccountMapping> mappings)
        {
            if (!datevAccount.IsDynamic)
            {
                return;
            }

            if (!datevAccount.IsPersonalAccount)
            {
                return;
            }

            if (mappings.Any(m => m.AccountDatev.Equals(datevAccount)))
            {
                row.ImportInformation.Add(mappings.Single(m => m.AccountDatev.Equals(datevAccount)));
                return;
            }

            // Exactly one class mapping that covers the DATEV account is required. It gives the
            // BellaZo class for a new main account numbered by CreateAccountData. Zero or several
            // leave the row without a mapping.
            var newMapping = PluginModelFacade.GetAvailable<IDatevAccountClassMapping>()
                .Where(m => m.VerifyAccountIsMapped(datevAccount)).ToList();

            if (newMapping.IsSingle())
            {
                var datevAccountClassMapping = newMapping.Single();
                var mainAccount = new MainAccount(datevAccountClassMapping.AccountClassBellaZo);

                AccountData mainAccountData = CreateAccountData(mainAccount, datevAccount, datevAccountClassMapping.AccountClassBellaZo,
                    AccountCategory.Asset, SubtotalCondition.Normal);

                mainAccount.Add(mainAccountData);
                var datevAccountMapping = new DatevAccountMapping(mainAccount, datevAccount, MappingDirection.Undirected);
                mappings.Add(datevAccountMapping);
                row.ImportInformation.Add(datevAccountMapping);
            }
        }

        /// <summary>
        /// Books the savable circles in packages of 100 inside one new transaction. For example,
        /// 250 circles give 3 pages, and progress goes 33, 66, 100.
        /// </summary>
        private IEnumerable<Base.Lib.AccountingCircle> Save(IIORowDatevBookStack[] ioRowDatevBookStacks, IIOProtocol protocol, ImportParameter settings)
        {
            Status = PresentationImport.Properties.Resources.StatusSavingAccountingCircles;
            var toSave = GetSavableAccountingCircles(ioRowDatevBookStacks).ToArray();
            var ioRowsAccountingCirclesSave = ioRowDatevBookStacks.Where(row => row.HasAccountingGuid && toSave.Contains(row.GetAccountingCircle())).ToArray();
            var packages = toSave.Packages(100).ToArray();
            int pages = packages.Length;
            int loop = 0;
            int firstTag = 0;
            int lastTag = 0;
            Rule[] dynamicRulesMandates = new Rule[0];

            // Dynamic split rules of the client's main accounts are collected from the first
            // circle's client. They are saved before booking, since booked circles may refer to
            // them.
            if (toSave.Any())
            {
                dynamicRulesMandates = toSave.First().GetAccountingRows().First().MandatoryClient.GetAvailableMainAccounts()
                    .Where(a => a.UseAnySplits).SelectMany(a => a.GetRules(RuleType.Split)).Where(r => r.IsDynamic).ToArray();
            }

            var accountingCircles = new List<Base.Lib.AccountingCircle>();

            using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew, TimeSpan.Zero))
            {
                if (dynamicRulesMandates.Any())
                {
                    PluginModelFacade.Save(dynamicRulesMandates);
                }

                // The DATEV import tag is used only when the file came from DATEV and at least one
                // booked row carries a GUID. Otherwise the external-system tag is used.
                string kind = settings.IsImportFromDatev ? "Datev.Import.Tag" : "Datev.Import.FromExternalSystem.Tag";

                if (kind == "Datev.Import.Tag" && ioRowsAccountingCirclesSave.None())
                {
                    kind = "Datev.Import.FromExternalSystem.Tag";
                }

                foreach (IEnumerable<Base.Lib.AccountingCircle> accountingCircleSave in packages)
                {
                    try
                    {
                        var list = accountingCircleSave.ToList();
                        PluginModelFacadeBellaZo.Book(list);
                        List<MelnoFen.Lib.Tag<Base.Lib.AccountingCircle>> tags = PluginTaggingAccountingCircle.Set(
                            CreateTagParams(list, kind, ioRowsAccountingCirclesSave).ToArray()).ToList();

                        // The first package's smallest tag id and the last package's largest are
                        // kept for the protocol. A first id of 0 is treated as not yet set.
                        if (firstTag == 0)
                        {
                            firstTag = tags.Min(tag => tag.Id);
                        }

                        lastTag = tags.Max(tag => tag.Id);
                        SetStatusImported(ioRowDatevBookStacks, list.ToArray());
                        accountingCircles.AddRange(list);
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception);
                        PluginTaggingAccountingCircle.ReLoadAsync();

                        if (exception is TransactionAbortedException)
                        {
                            MessageBox.Show(string.Format(
                                PresentationImport.Properties.Resources.MessageTextTransactionAbortedException, ioRowDatevBookStacks.Length),
                                PresentationImport.Properties.Resources.MessageQuestionCaptionImportBookStack);
                        }

                        throw;
                    }

                    Progress = 100 * ++loop / pages;
                }

                protocol.IdFirstTag = firstTag;
                protocol.IdLastTag = lastTag;

                // Payment instructions that the booked circles cancel are deleted in packages of
                // 50. The protocol is saved last, in the same transaction.
                Payment.Lib.Instruction[] instructionsToDelete = PaymentInstructionCancellingResolver.GetInstructionsToCancel(
                    toSave, GetPaymentInstructions(), GetBankingAccounts()
                ).ToArray();

                if (instructionsToDelete.Any())
                {
                    foreach (var instructionsPackage in instructionsToDelete.Packages(50))
                    {
                        PluginModelFacade.Delete(instructionsPackage.ToArray());
                    }
                }

                PluginModelFacade.Save(protocol);
                scope.Complete();
            }

            return accountingCircles;
        }

        /// <summary>
        /// A mapped account reuses its BellaZo account and, if it has one, its contact. An
        /// unmapped account gets a new main account, a DATEV account and a mapping. Errors are only
        /// traced, and WasImported stays false.
        /// </summary>
        private void Save(IIORowDatevDebitorKreditorAccount ioRow, ImportParameter settings)
        {
            try
            {
                // Mapped accounts reuse the existing account and, if one is assigned, its contact.
                // Unmapped ones use GetImportStoreAccountData and the row's contact.
                IAccount existingBellaZoAccount = null;
                ImportStoreAccountData storeAccountData;
                Contact newContact = null;
                Contact existingContact = null;
                IContactAccountLink existingContactAccountLink = null;

                if (ioRow.ImportInformation.HasAccountMapping(ioRow.DatevAccount))
                {
                    storeAccountData = new ImportStoreAccountData();
                    IDatevAccountMapping mapping = ioRow.ImportInformation.GetAccountMapping(ioRow.DatevAccount);
                    existingBellaZoAccount = mapping.AccountBellaZo;

                    if (mapping.AccountDatev.Name != ioRow.DatevAccount.Name)
                    {
                        storeAccountData.DatevAccountData = new DatevAccountData(mapping.AccountDatev, ioRow.DatevAccount.Name, KeyTaxRatePercentage.None, false);
                    }

                    // The account name is only changed when the option is set and the names
                    // differ.
                    if (settings.UpdatePersonalAccountsAccountName && mapping.AccountBellaZo.Name != ioRow.DatevAccount.Name)
                    {
                        storeAccountData.BellaZoAccountData = CreateAccountData(ioRow.DatevAccount.Name, mapping);
                    }

                    if (HasAccountPersonAssignment(existingBellaZoAccount))
                    {
                        existingContactAccountLink = GetContactAccountLink(existingBellaZoAccount);
                        existingContact = GetExistingContact(existingBellaZoAccount);
                    }
                    else
                    {
                        newContact = ioRow.Contact;
                    }
                }
                else
                {
                    storeAccountData = GetImportStoreAccountData(ioRow, DatevAccountType.PersonalAccount, AccountCategory.Asset);
                    newContact = ioRow.Contact;
                }

                // Accounts, contacts and links are written in one ambient transaction. The
                // service-recipient saves below join it, and an exception before Complete rolls
                // all of them back.
                using (var transactionScope = new TransactionScope())
                {
                    SaveAccountsAndMapping(storeAccountData);

                    if (newContact.IsNotNull())
                    {
                        if (ioRow.GetBankContacts().Any())
                        {
                            ProcessBankContacts(ioRow, newContact);
                        }

                        PluginContactFacade.Create(newContact);

                        // This exception is caught by the outer catch, so the row only stays not
                        // imported.
                        if (storeAccountData.BellaZoAccount.IsNull() && existingBellaZoAccount.IsNull())
                        {
                            throw new InvalidOperationException("newBellaZoAccount == null && existingBellaZoAccount == null");
                        }

                        IAccount account = storeAccountData.BellaZoAccount ?? existingBellaZoAccount;
                        PluginContactFacade.Connect(newContact, account);

                        // The service-recipient account is only made for new accounts, since
                        // BellaZoAccountData is also set when a mapped account is renamed.
                        if (ioRow.IsAdditionalAccountServiceRecipientRequested && storeAccountData.BellaZoAccount.IsNotNull())
                        {
                            CreateAndSaveAccountAndMappingAdditionalServiceRecipient(storeAccountData);
                        }
                    }
                    else if (existingContact.IsNotNull())
                    {
                        if (settings.UpdateContactNames)
                        {
                            ProcessContactNames(ioRow, existingContact);
                        }

                        if (settings.UpdateAddressData)
                        {
                            ProcessContactAddresses(ioRow, existingContact);
                        }

                        if (settings.UpdateCommunicationData)
                        {
                            ProcessContactCommunications(ioRow, existingContact);
                        }

                        if (settings.UpdateBankAccountData && ioRow.GetBankContacts().Any())
                        {
                            ProcessBankContacts(ioRow, existingContact);
                        }

                        PluginContactFacade.Update(existingContact);

                        if (existingContactAccountLink.IsNotNull())
                        {
                            PluginModelFacade.Delete(existingContactAccountLink);
                        }

                        PluginContactFacade.Connect(existingContact, existingBellaZoAccount);
                    }

                    transactionScope.Complete();
                }

                ioRow.WasImported = true;
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
            }
        }

        /// <summary>
        /// Adds only communications that are not equal to any existing one.
        /// </summary>
        private static void ProcessContactCommunications(IIORowDatevDebitorKreditorAccount ioRow, Contact existingContact)
        {
            foreach (var communication in ioRow.Contact.Communications.Where(c1 => existingContact.Communications.None(c2 => c2.Equals(c1))))
            {
                existingContact.Communications.Add(communication);
            }
        }

        /// <summary>
        /// Adds only addresses that are not equal to any existing one.
        /// </summary>
        private static void ProcessContactAddresses(IIORowDatevDebitorKreditorAccount ioRow, Contact existingContact)
        {
            foreach (var address in ioRow.Contact.Addresses.Where(a1 => existingContact.Addresses.None(a2 => a2.Equals(a1))))
            {
                existingContact.Addresses.Add(address);
            }
        }

        /// <summary>
        /// Names are copied only when both contacts are individuals or both are organisations. A
        /// mismatch leaves the existing name.
        /// </summary>
        private static void ProcessContactNames(IIORowDatevDebitorKreditorAccount ioRow, Contact existingContact)
        {
            if (existingContact.IsIndividual && ioRow.Contact.IsIndividual)
            {
                existingContact.Forename = ioRow.Contact.Forename;
                existingContact.Surname = ioRow.Contact.Surname;
            }
            else if (existingContact.IsOrganisation && ioRow.Contact.IsOrganisation)
            {
                existingContact.Name = ioRow.Contact.Name;
            }
        }

        /// <summary>
        /// Copies number, description, term start, category and split side from the mapped account
        /// and its last data. Only the name changes.
        /// </summary>
        private static AccountData CreateAccountData(string name, IDatevAccountMapping mapping)
        {
            return new AccountData(mapping.AccountBellaZo,
                            mapping.AccountBellaZo.Number,
                            name,
                            mapping.AccountBellaZo.Description,
                            mapping.AccountBellaZo.GetLast().TermStart,
                            mapping.AccountBellaZo.Category,
                            mapping.AccountBellaZo.GetLast().SplitSide, false, true, true);
        }

        /// <summary>
        /// Persisted mappings take the first branch; new mappings, for example from number matching,
        /// take the middle branch. Unmapped rows get new accounts.
        /// </summary>
        private void Save(IIORowDatevImpersonalAccount ioRow, ImportParameter settings)
        {
            try
            {
                ImportStoreAccountData storeAccountData;
                // Holds the IsPersisted value of an existing mapping; it stays false when there is
                // no mapping.
                var accountMappingDynamic = false;

                if (ioRow.ImportInformation.HasAccountMapping(ioRow.DatevAccount))
                {
                    accountMappingDynamic = ioRow.ImportInformation.GetAccountMapping(ioRow.DatevAccount).IsPersisted;
                }

                if (ioRow.ImportInformation.HasAccountMapping(ioRow.DatevAccount) && accountMappingDynamic)
                {
                    storeAccountData = new ImportStoreAccountData();
                    IDatevAccountMapping mapping = ioRow.ImportInformation.GetAccountMapping(ioRow.DatevAccount);

                    if (mapping.AccountDatev.Name != ioRow.DatevAccount.Name)
                    {
                        storeAccountData.DatevAccountData = new DatevAccountData(mapping.AccountDatev, ioRow.DatevAccount.Name, KeyTaxRatePercentage.None, false);
                    }

                    if (settings.UpdateImpersonalAccountsAccountName && mapping.AccountBellaZo.Name != ioRow.DatevAccount.Name)
                    {
                        storeAccountData.BellaZoAccountData = CreateAccountData(ioRow.DatevAccount.Name, mapping);
                    }
                }
                else if (ioRow.ImportInformation.HasAccountMapping(ioRow.DatevAccount) && !accountMappingDynamic)
                {
                    // An unsaved mapping, such as one from TryCreateMissingMapping, is stored
                    // here. Its DATEV account and last data are stored too, if they are still
                    // dynamic.
                    storeAccountData = new ImportStoreAccountData();

                    if (ioRow.DatevAccount.IsDynamic)
                    {
                        storeAccountData.DatevAccount = ioRow.DatevAccount;
                        storeAccountData.DatevAccountData = ioRow.DatevAccount.GetLast();
                    }

                    storeAccountData.DatevAccountMapping = ioRow.ImportInformation.GetAccountMapping(ioRow.DatevAccount);
                }
                else
                {
                    storeAccountData = GetImportStoreAccountData(ioRow, DatevAccountType.PersonalAccount, AccountCategory.Asset);
                }

                // Each row commits on its own. A failure is traced and leaves only this row not
                // imported.
                using (var transactionScope = new TransactionScope())
                {
                    SaveAccountsAndMapping(storeAccountData);
                    transactionScope.Complete();
                }

                ioRow.WasImported = true;
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
            }
        }

        /// <summary>
        /// The DATEV account is saved before its data, and the BellaZo account before its data.
        /// The mapping is saved last, since it refers to both.
        /// </summary>
        private void SaveAccountsAndMapping(ImportStoreAccountData importData)
        {
            if (importData.DatevAccount.IsNotNull())
            {
                PluginModelFacade.Save(importData.DatevAccount);
            }

            if (importData.DatevAccountData.IsNotNull())
            {
                PluginModelFacade.Save(importData.DatevAccountData);
            }

            if (importData.BellaZoAccount.IsNotNull())
            {
                PluginModelFacade.Save(importData.BellaZoAccount);
            }

            if (importData.BellaZoAccountData.IsNotNull())
            {
                PluginModelFacade.Save(importData.BellaZoAccountData);
            }

            if (importData.DatevAccountMapping.IsNotNull())
            {
                PluginModelFacade.Save(importData.DatevAccountMapping);
            }
        }

        /// <summary>
        /// Saves the dynamic account classes of the mandate accounts and their data, then the
        /// accounts and their data, then the rules. All are in one transaction.
        /// </summary>
        private void SaveMandates(Rule[] dynamicMandates)
        {
            using (var scope = new TransactionScope())
            {
                // Mandants-AccountClasses dürfen immer erzeugt werden

                List<AccountClass> dynamicMandateAccountClasses = dynamicMandates.Where(r => r.Account2.Class.IsDynamic)
                    .Select(r => r.Account2.Class)
                    .ToList();

                if (dynamicMandateAccountClasses.Any())
                {
                    PluginModelFacade.Save(dynamicMandateAccountClasses.ToArray());
                    PluginModelFacade.Save(dynamicMandateAccountClasses.Select(c => c.GetLast()).ToArray());
                }

                PluginModelFacade.Save(dynamicMandates.Select(r => r.Account2).ToArray());
                PluginModelFacade.Save(dynamicMandates.Select(r => r.Account2.GetLast()).ToArray());
                PluginModelFacade.Save(dynamicMandates.ToArray());
                scope.Complete();
            }
        }

        /// <summary>
        /// Cancel and ready are cleared, then the checks run in order. A missing file, format or
        /// client shows the view's own status. Branch rule creation for Kost1 and Kost2 together is
        /// rejected. Book stacks need more checks, and any other format is ready.
        /// </summary>
        private void SetStatus()
        {
            BaseControl.CanCancel = false;
            BaseControl.Ready = false;

            if (!BaseControl.IsFileNameValid)
            {
                Status = BaseControl.Status;
            }
            else if (!BaseControl.IsFormatSelected)
            {
                Status = BaseControl.Status;
            }
            else if (!BaseControl.IsMandatoryClientSelected)
            {
                Status = BaseControl.Status;
            }
            else if (BaseControl.CreateMissingBranchRulesForKost1 && BaseControl.CreateMissingBranchRulesForKost2)
            {
                Status = PresentationImport.Properties.Resources.StatusInValidOptionCreateMissingBranchRuleForKost1Kost2;
            }
            else if (BaseControl.SelectedFormat.DatevFormatSpecification.FormatType == FormatType.BookStack)
            {
                SetStatusBookStack();
            }
            else
            {
                Status = PresentationImport.Properties.Resources.StatusReadyToImport;
                BaseControl.Ready = true;
            }
        }

        /// <summary>
        /// A book stack also needs a document type and an assigned consolidation before the view
        /// becomes ready.
        /// </summary>
        private void SetStatusBookStack()
        {
            if (!BaseControl.IsDocumentTypeSelected)
            {
                Status = PresentationImport.Properties.Resources.StatusMissingDocumentType;
            }
            else if (!BaseControl.IsConsolidationAssigned)
            {
                Status = PresentationImport.Properties.Resources.StatusMissingConsolidation;
            }
            else
            {
                Status = PresentationImport.Properties.Resources.StatusReadyToImport;
                BaseControl.Ready = true;
            }
        }

        /// <summary>
        /// Marks as imported every row whose circle equals one of the circles booked in this
        /// package.
        /// </summary>
        private static void SetStatusImported(IIORowDatevBookStack[] importData, IEnumerable<Base.Lib.AccountingCircle> accountingCircles)
        {
            foreach (Base.Lib.AccountingCircle accountingCircle in accountingCircles)
            {
                SetStatusImported(importData, accountingCircle);
            }
        }

        private static void SetStatusImported(IEnumerable<IIORowDatevBookStack> importData, Base.Lib.AccountingCircle accountingCircle)
        {
            IEnumerable<IIORowDatevBookStack> concernedImportData = GetConcernedImportData(importData, accountingCircle);

            foreach (var importDatum in concernedImportData)
            {
                importDatum.WasImported = true;
            }
        }

        /// <summary>
        /// Report errors are shown as a message and do not stop the import.
        /// </summary>
        private void ShowReport(IEnumerable<IIORowDatevBookStack> importData, ImportParameter settings, bool isPreview = false)
        {
            try
            {
                var reportSettings = new ReportParameter
                {
                    ImportFile = settings.FileInfo.FullName,
                    MandatoryClient = settings.MandatoryClient,
                    ImportData = importData,
                    User = PluginAuth.Current,
                    DefaultAccountingUnit = settings.AccountingUnit,
                    InformationCostCenterNotProcessed = !settings.ProcessCostCenter,
                    InformationCostObjectNotProcessed = !settings.ProcessCostObject,
                    Consolidation = settings.Consolidation,
                    IsPreview = isPreview
                };

                GenerateExcelReport(reportSettings);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        private void GenerateExcelReport(ReportParameter reportSettings)
        {
            // The export runs through Invoke on the MDI parent, which puts it on that form's UI
            // thread while the import runs on a task.
            var exporter = new ExcelExporterImportProtocoll(PluginModelFacade.Default<IAccountingUnit>(), reportSettings);
            PluginMdi.MdiParent.Invoke((MethodInvoker)(() => { exporter.StartExport(PresentationImport.Properties.Resources.Caption, GetReportFileName(reportSettings), false); }));
        }

        private string GetReportFileName(ReportParameter reportSettings)
        {
            // The name is the DATEV and import captions, today's short date, and a preview suffix
            // for preview reports.
            return Lib.Properties.Resources.CaptionDatev + "-" + Lib.Properties.Resources.CaptionImport + "-" + DateTime.Today.ToShortDateString() + (reportSettings.IsPreview ? "-" + PresentationImport.Properties.Resources.CaptionPreview : string.Empty);
        }

        /// <summary>
        /// Acts only on valid German IBANs. Blank account number and bank code are taken from the
        /// IBAN. Blank BIC and bank name are looked up by that bank code.
        /// </summary>
        private static void TryToCompleteGermanBankContactInformation(ImportInformationBankContact bankContact)
        {
            if (!string.IsNullOrWhiteSpace(bankContact.Iban) && SepaIBAN.IsValid(bankContact.Iban)
                && SepaIBAN.GetCountryCode(bankContact.Iban) == "DE")
            {
                if (string.IsNullOrWhiteSpace(bankContact.Number))
                {
                    bankContact.Number = SepaIBAN.GetGermanAcctNo(bankContact.Iban);
                }

                if (string.IsNullOrWhiteSpace(bankContact.BankCodeNumber))
                {
                    bankContact.BankCodeNumber = SepaIBAN.GetGermanBankCode(bankContact.Iban);
                }

                if (string.IsNullOrWhiteSpace(bankContact.Bic))
                {
                    bankContact.Bic = GermanBank.GetBicByBankCodeNumber(bankContact.BankCodeNumber);
                }

                if (string.IsNullOrWhiteSpace(bankContact.Bank))
                {
                    bankContact.Bank = GermanBank.GetBankNameByBankCodeNumber(bankContact.BankCodeNumber);
                }
            }
        }

        /// <summary>
        /// German and other bank data are checked by separate rules.
        /// </summary>
        private static void ValidateBankAccountInformation(IIORowDatevDebitorKreditorAccount ioRow)
        {
            foreach (var bankContactInformation in ioRow.GetBankContacts())
            {
                if (bankContactInformation.IsGerman)
                {
                    ValidateGermanBankContact(bankContactInformation);
                }
                else
                {
                    ValidateOtherCountriesBankContact(bankContactInformation);
                }
            }
        }

        /// <summary>
        /// With bank code and account number present, an IBAN is built from them and replaces a
        /// different IBAN from the file. The IBAN is then validated and the remaining fields
        /// completed.
        /// </summary>
        private static void ValidateGermanBankContact(ImportInformationBankContact bankContactInformation)
        {
            if (!string.IsNullOrWhiteSpace(bankContactInformation.BankCodeNumber) && !string.IsNullOrWhiteSpace(bankContactInformation.Number))
            {
                string iban = Iban.CreateIban(bankContactInformation.BankCodeNumber, bankContactInformation.Number);

                if (iban.IsNotNull() && bankContactInformation.Iban != iban)
                {
                    bankContactInformation.Iban = iban;
                }
            }

            if (!string.IsNullOrWhiteSpace(bankContactInformation.Iban))
            {
                ValidateIban(bankContactInformation);
            }

            TryToCompleteGermanBankContactInformation(bankContactInformation);
        }

        /// <summary>
        /// Sets CanImport from the validator, records the error when it fails and marks the entry
        /// as validated.
        /// </summary>
        private static void ValidateIban(ImportInformationBankContact bankContactInformation)
        {
            var validatorIban = new ValidatorIban();
            bankContactInformation.CanImport = validatorIban.IsValid(bankContactInformation.Iban);

            if (!bankContactInformation.CanImport)
            {
                bankContactInformation.Add(validatorIban.GetError(bankContactInformation.Iban));
            }

            bankContactInformation.WasValidated = true;
        }

        /// <summary>
        /// Without an IBAN a foreign bank account cannot be checked. It is taken (CanImport) rather
        /// than refused.
        /// </summary>
        private static void ValidateOtherCountriesBankContact(ImportInformationBankContact bankContactInformation)
        {
            if (!string.IsNullOrWhiteSpace(bankContactInformation.Iban))
            {
                ValidateIban(bankContactInformation);
            }
            else
            {
                bankContactInformation.CanImport = true;
            }
        }
    }
}
