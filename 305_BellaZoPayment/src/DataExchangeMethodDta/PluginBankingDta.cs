/*
 * Exports payment instructions in two phases and imports bank statement files for one banking
 * account. PrepareExport asks for a target folder and checks each instruction's IBAN, BIC and a
 * trial SEPA document. It passes the valid ones to DTA builders (German targets) or DTAZV builders
 * (other targets) and keeps a list of them. ExecutePreparedExport runs those builders, writes SEPA
 * XML files when the user holds the export right, and then clears the state. Because that state is
 * shared between the calls, only one export can be prepared at a time. GetMovements reads a
 * user-chosen MT940 or camt.053 file, keeps the movements for the given account and records a
 * transfer protocol of the file.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.DataExchangeMethodDta.Properties;
using BellaZo.Payment.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Payment.Lib.Extensions;
using Subsembly.Sepa;
using Subsembly.Swift;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace BellaZo.Payment.DataExchangeMethodDta
{
    /// <summary>
    /// Registers the access right that ExecutePreparedExport checks before it writes any SEPA XML
    /// files.
    /// </summary>
    [AuthorizationItem(typeof(Resources), "AccessCaptionExportSepaXml", "AccessDescriptionExportSepaXml", "payment/export_sepa_xml")]
    public sealed class PluginBankingDta : Plugin, IPluginBankDataExchangeMethod, IPluginBankDataExchange
    {
        #region Felder

        /// <summary>
        /// DTA builders created by PrepareExport for German targets; ExecutePreparedExport runs
        /// them and ClearPrepared empties the list.
        /// </summary>
        private readonly List<DtaBuilder> _dtaBuilders = [];
        /// <summary>
        /// DTAZV builders created by PrepareExport for targets that are not German; they run after
        /// the DTA builders.
        /// </summary>
        private readonly List<DtazvBuilder> _dtazvBuilders = [];
        /// <summary>
        /// Instructions that PrepareExport marked as prepared; ExecutePreparedExport writes SEPA
        /// XML files from these, grouped by source account.
        /// </summary>
        private readonly List<Instruction> _prepared = [];

        #endregion
        #region Properties

        /// <summary>
        /// Verfahren zum Datenaustausch
        /// </summary>
        public BankingType BankingType => BankingType.Dta;

        /// <summary>
        /// Authentifizierung
        /// </summary>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>
        /// Multiple document interface
        /// </summary>
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        /// <summary>
        /// Model-Fassade
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        #endregion
        #region Methoden

        /// <summary>
        /// Bricht den vorbereiteten Export ab.
        /// </summary>
        public void CancelPreparedExport() => 
            ClearPrepared();

        /// <summary>
        /// Führt einen vorbereiteten Export aus.
        /// </summary>
        /// <returns>Zusammengefasste Ergebnisdaten für den Export.</returns>
        public ExportResult ExecutePreparedExport()
        {
            // Execute needs a prior PrepareExport; after execution or cancellation all three lists
            // are empty, so a second call throws.
            if (!HasPreparedExport())
                throw new InvalidOperationException("Es ist kein Export vorbereitet.");

            var result = new ExportResult();

            // DTA builders run before DTAZV builders, and each builder's result is merged into the
            // single returned result.
            foreach (var builder in _dtaBuilders)
            {
                builder.Execute();
                result.Merge(builder.Result);
            }

            foreach (var builder in _dtazvBuilders)
            {
                builder.Execute();
                result.Merge(builder.Result);
            }

            // The builder files are written whatever the user's rights are; the SEPA XML copies
            // are written only with this access right.
            if (PluginAuth.Access("payment/export_sepa_xml"))
            {
                // The base folder is the one PrepareExport saved in the settings; each run gets
                // its own time-stamped subfolder, and that name is also stored as Group on every
                // SEPA ExportInfo.
                var maindir = Settings.Default.Path;
                var subdir = $"SEPA-XML-{DateTime.Now.ToString("yyyy.MM.dd-hh-mm-ss")}";
                var path = $"{maindir}/{subdir}";
                var pathColl = $"{path}/Sammler";
                var pathSingle = $"{path}/Einzelanweisungen";

                // Instructions are grouped by source account because each group needs its own
                // banking account, creditor id and IBAN-named collective files.
                foreach (var group in _prepared.GroupBy(i => i.Source))
                {
                    var bankingAccount = GetBankingAccount(group.Key);
                    // The creditor id comes from the payment setting that Recent() picks for the
                    // account's mandatory client; if Recent() finds none, the id is null and is
                    // still passed to the direct debit documents.
                    var creditorId = PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == bankingAccount.Account.MandatoryClient).Recent()?.CreditorId;

                    // CreateDirectory does nothing when the folder already exists, so repeating it
                    // for each group is harmless.
                    Directory.CreateDirectory(path);
                    Directory.CreateDirectory(pathColl);
                    Directory.CreateDirectory(pathSingle);

                    var finAcct = bankingAccount.CreateFinAccount();

                    var instructionsColl = new List<Instruction>();
                    var instructionsDirDebit = new List<Instruction>();
                    var groupResult = new ExportResult();

                    foreach (var instruction in group)
                    {
                        try
                        {
                            // The sign of Paying chooses the document: a negative amount becomes a
                            // credit transfer (SCT), and zero or a positive amount becomes a
                            // direct debit (SDD).
                            if (instruction.Paying < 0)
                            {
                                var document = UtilSubsembly.CreateSepaDocumentRemitt(GetSepaRemittanceFormatVersion(bankingAccount), finAcct, false, instruction);
                                // Each instruction also gets its own file, named from the target
                                // IBAN and the instruction Uid so that files within one run do not
                                // collide.
                                document.WriteDocument($"{pathSingle}/SCT-{instruction.TargetIban} {instruction.Uid}.sepa.xml");
                                // The instruction is added to the collective list only after its
                                // single file was written, so one whose document or write fails
                                // stays out of the collective files.
                                instructionsColl.Add(instruction);
                            }
                            else
                            {
                                var document = finAcct.CreateSepaDocumentDirDebit(GetSepaDirectDebitFormatVersion(bankingAccount), creditorId, false, instruction);
                                document.WriteDocument($"{pathSingle}/SDD-{instruction.TargetIban} {instruction.Uid}.sepa.xml");
                                instructionsDirDebit.Add(instruction);
                            }

                            // Info objects are collected in groupResult, which is merged into the
                            // returned result after the group's instructions are processed.
                            groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Prepared, Group = subdir });
                        }
                        catch (Exception e)
                        {
                            // A failing instruction is recorded as Canceled with the exception
                            // text and does not stop the rest of the group.
                            groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Canceled, Group = subdir, Error = e.Message });
                        }

                        if (instructionsColl.Any())
                        {
                            // The false/true flag makes two variants of the same instructions: by
                            // the file names, false gives individual bookings (Einzelbuchungen)
                            // and true gives one batch booking (Sammelbuchung).
                            var document = UtilSubsembly.CreateSepaDocumentRemitt(GetSepaRemittanceFormatVersion(bankingAccount), finAcct, false, [.. instructionsColl]);
                            document.WriteDocument($"{pathColl}/SCT-Sammler-Einzelbuchungen-{finAcct.IBAN}.sepa.xml");

                            document = UtilSubsembly.CreateSepaDocumentRemitt(GetSepaRemittanceFormatVersion(bankingAccount), finAcct, true, [.. instructionsColl]);
                            document.WriteDocument($"{pathColl}/SCT-Sammler-Sammelbuchung-{finAcct.IBAN}.sepa.xml");
                        }

                        if (instructionsDirDebit.Any())
                        {
                            // Direct debits get the same pair of collective files, built with the
                            // creditor id found for this group.
                            var document = finAcct.CreateSepaDocumentDirDebit(GetSepaDirectDebitFormatVersion(bankingAccount), creditorId, false, [.. instructionsDirDebit]);
                            document.WriteDocument($"{pathColl}/SDD-Sammler-Einzelbuchungen-{finAcct.IBAN}.sepa.xml");

                            document = finAcct.CreateSepaDocumentDirDebit(GetSepaDirectDebitFormatVersion(bankingAccount), creditorId, true, [.. instructionsDirDebit]);
                            document.WriteDocument($"{pathColl}/SDD-Sammler-Sammelbuchung-{finAcct.IBAN}.sepa.xml");
                        }

                    }

                    result.Merge(groupResult);
                }
            }

            // State is cleared whether or not SEPA files were written; if a builder or a directory
            // call throws first, the state stays, and HasPreparedExport keeps returning true.
            ClearPrepared();

            return result;
        }

        /// <summary>
        /// Liest Kontobewegungen
        /// </summary>
        /// <param name="bankingAccount">Konto</param>
        /// <returns>Kontobewegungen</returns>
        public IEnumerable<BankMovement> GetMovements(BankingAccount bankingAccount)
        {
            // The using declaration disposes the dialog when the method returns.
            using var dialog = new OpenFileDialog
            {
                CheckFileExists = true,
                Filter = Resources.OpenFileDialogFilter,
                Title = Resources.OpenFileDialogTitle,
            };

            // If the dialog is cancelled, no file is read, no message is shown and no protocol is
            // written.
            if (dialog.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
            {
                return [];
            }

            BankMovementsTransferResult result = null;

            // The extension is compared in lower case, so ".STA" and ".Xml" are also recognised.
            if (dialog.FileName.ToLower().EndsWith(".sta"))
            {
                // SWIFT-Datei MT940
                result = GetBankMovementsFromMt940(dialog.FileName, bankingAccount);
            }
            else if (dialog.FileName.ToLower().EndsWith(".xml"))
            {
                // CAMT053
                result = GetBankMovementsFromCamt053(dialog.FileName, bankingAccount);
            }
            else
            {
                // Files with any other extension are classified by their content; only the MT940
                // and camt.052/053 results are read.
                var format = FormatBankAccountStatement.Legacy.TryDetectImportFormat(dialog.FileName);

                if (format == FormatBankAccountStatement.Mt940Txt)
                {
                    result = GetBankMovementsFromMt940(dialog.FileName, bankingAccount);
                }
                else if (format == FormatBankAccountStatement.Camt052Camt053Xml)
                {
                    result = GetBankMovementsFromCamt053(dialog.FileName, bankingAccount);
                }
                else
                {
                    // An unknown format yields no movements, no transfer protocol and an error
                    // message for the caller's message box below.
                    result = new(
                            [],
                            null)
                    {
                        MessageCaptionError = Resources.MessageCaptiontFileMismatchError,
                        MessageTextError = Resources.MessageTextUnknownImportFormat
                    };
                }
            }

            // The null-safe comparison shows the success box or the error box only when a result
            // exists; the MT940 reader reports its own errors in a message box, so its result
            // carries no error text.
            if (result?.Successful == true)
            {
                MessageBox.Show(PluginMdi.MdiParent, string.Format(Resources.MessageInfoReadCompleteText, dialog.FileName), Resources.MessageInfoReadCompleteCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (result?.Successful == false)
            {
                MessageBox.Show(PluginMdi.MdiParent, result.MessageTextError, result.MessageCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A protocol exists only when the reader opened the file, so an unknown format or a
            // file that could not be opened writes nothing.
            if (result?.TransferProtocol != null)
            {
                new[] { result.TransferProtocol }.WriteTransferProtocolsAsync(PluginModelFacade);
            }

            // Callers always receive a sequence, empty when there is no result.
            return result?.BankMovements ?? [];
        }

        /// <summary>
        /// Ist ein vorbereiteter Export vorhanden?
        /// </summary>
        /// <returns>Wahr, falls ein vorbereiteter Export vorhanden ist; andernfalls falsch.</returns>
        public bool HasPreparedExport() => 
            _dtazvBuilders.Any() || _dtaBuilders.Any() || _prepared.Any();

        /// <summary>
        /// Bereitet einen Export vor.
        /// </summary>
        /// <param name="instructions">Anweisungen</param>
        /// <returns>Ergebnisdaten für den Export.</returns>
        public ExportResult PrepareExport(IEnumerable<Instruction> instructions)
        {
            // Preparing a second export would mix builders from two folders and two sets of
            // instructions, so the current one must first be executed or cancelled.
            if (HasPreparedExport())
                throw new InvalidOperationException("Es wurde bereits ein Export vorbereitet.");

            var folderDialog = new FolderBrowserDialog
            {
                Description = "Verzeichnis zum Export der ZVK-Datei(en)",
                ShowNewFolderButton = true
            };

            // The last used folder is preselected only if it still exists.
            if (Directory.Exists(Settings.Default.Path))
            {
                folderDialog.SelectedPath = Settings.Default.Path;
            }

            var result = new ExportResult();

            if (folderDialog.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
            {
                // If the dialog is cancelled, every instruction is reported as skipped and no
                // builders are created, so nothing counts as prepared.
                result.AddSkipped(instructions, "Abbruch durch Benutzer");
            }
            else
            {
                string path = folderDialog.SelectedPath;

                // The chosen folder is saved because ExecutePreparedExport reads
                // Settings.Default.Path as the base for its SEPA XML folder.
                Settings.Default.Path = path;
                Settings.Default.Save();

                foreach (var group in instructions.GroupBy(i => i.Source))
                {
                    var bankingAccount = GetBankingAccount(group.Key);
                    var creditorId = PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == bankingAccount.Account.MandatoryClient).Recent()?.CreditorId;

                    var finAcct = bankingAccount.CreateFinAccount();

                    var groupResult = new ExportResult();

                    foreach (var instruction in group)
                    {
                        try
                        {
                            // Instructions with an invalid IBAN or BIC are marked Canceled and
                            // skip the trial document; continue moves on to the next instruction
                            // of the group.
                            if (!SepaIBAN.IsValid(instruction.TargetIban))
                            {
                                groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Canceled, Error = "Die IBAN \"" + instruction.TargetIban + "\" ist nicht korrekt." });
                                continue;
                            }

                            if (!SepaBIC.IsValid(instruction.TargetBic))
                            {
                                groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Canceled, Error = "Der BIC \"" + instruction.TargetBic + "\" ist nicht korrekt." });
                                continue;
                            }

                            if (instruction.Paying < 0)
                            {
                                // The document is built only as a trial and then discarded; if the
                                // builder throws, the catch below marks the instruction Canceled
                                // before any builder sees it.
                                _ = UtilSubsembly.CreateSepaDocumentRemitt(GetSepaRemittanceFormatVersion(bankingAccount), finAcct, false, instruction);
                            }
                            else
                            {
                                // The same sign rule as in ExecutePreparedExport applies, so the
                                // trial uses the document type that will later be written.
                                _ = finAcct.CreateSepaDocumentDirDebit(GetSepaDirectDebitFormatVersion(bankingAccount), creditorId, false, instruction);
                            }

                            groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Prepared });
                        }
                        catch (Exception e)
                        {
                            groupResult.Add(new ExportInfo(instruction, UtilSubsembly.GetRequestedCollectionDate(instruction)) { State = ExportState.Canceled, Error = e.Message });
                        }
                    }

                    result.Merge(groupResult);

                    // Only the instructions that GetFailed does not report go on to the builders,
                    // so a failed IBAN, BIC or trial document keeps an instruction out of every
                    // file.
                    var remaining = group.WhereNot(i => groupResult.GetFailed().Any(info => info.Instruction == i)).ToList();

                    // Whether the target is German decides the builder: German targets go to DTA,
                    // and all others go to DTAZV.
                    var foreign = remaining.Where(i => !i.Target.IsGerman).ToList();
                    var german = remaining.Except(foreign).ToList();

                    var dtaResult = PrepareExportDta(bankingAccount, german, path);
                    var dtazvResult = PrepareExportDtazv(bankingAccount, foreign, path);

                    result.Merge(dtaResult);
                    result.Merge(dtazvResult);
                }

                // Only instructions that some merged info marks as Prepared are kept; Distinct
                // stores each one once even when validation and builder results both report it.
                _prepared.AddRange(result.GetPrepared().Select(info => info.Instruction).Distinct());
            }

            return result;
        }

        /// <summary>
        /// Empties all shared state together, so HasPreparedExport becomes false and a new
        /// PrepareExport is allowed.
        /// </summary>
        private void ClearPrepared()
        {
            _dtaBuilders.Clear();
            _dtazvBuilders.Clear();
            _prepared.Clear();
        }

        /// <summary>
        /// Reads the whole file as text and stores it with the file name, an MD5 hex hash of that
        /// text and the account; if the file cannot be opened, the exception goes to the caller.
        /// </summary>
        private static TransferProtocol CreateTransferProtocol(string fileName, BankingAccount bankingAccount)
        {
            TransferProtocol result;
            StreamReader reader = null;

            try
            {
                // TransferProtocol-Objekt für letztenImport erstellen
                reader = new StreamReader(File.OpenRead(fileName));
                var content = reader.ReadToEnd();
                result = new TransferProtocol(content, fileName, content.MD5Hex(), bankingAccount);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns the last available banking account linked to the main account, or null if none
        /// is; a matching account of another type makes the cast throw.
        /// </summary>
        private BankingAccountDta GetBankingAccount(IMainAccount account) => 
            (BankingAccountDta)PluginModelFacade.GetAvailable<BankingAccount>().LastOrDefault(a => a.Account == account);

        private BankMovementsTransferResult GetBankMovementsFromCamt053(string fileName, BankingAccount bankingAccount)
        {
            BankMovement[] bankMovements = [];
            TransferProtocol transferProtocol = null;
            XmlReader xmlReader = null;
            var messageTextError = string.Empty;
            var messageCaptionError = string.Empty;

            try
            {
                // CloseInput makes closing the XmlReader also close the file stream it opened.
                var settings = new XmlReaderSettings
                {
                    CloseInput = true,
                    IgnoreWhitespace = true
                };

                xmlReader = XmlReader.Create(fileName, settings);
                // Consumes the root start tag so that ReadXml starts at the statement element
                // inside it.
                xmlReader.ReadStartElement();

                var bankToCustomerStatement = new SepaBankToCustomerStatement("BkToCstmrStmt");

                // The format version is detected from the start of the file through a second,
                // separate read.
                var formatVersion = GetCamt053FormatVersion(fileName);

                // Files whose version is neither 02 nor 08 are rejected with a message and return
                // no movements.
                if (formatVersion == SepaWellKnownMessageInfos.None)
                {
                    messageTextError = Resources.MessageTextUnknownCamt053FormatVersion;
                    messageCaptionError = Resources.MessageCaptionErrorCommon;
                }
                else
                {
                    bankToCustomerStatement.ReadXml(xmlReader, SepaMessageInfo.Create(formatVersion));

                    // Only the first statement is processed; if the Statements list is empty, the
                    // single Statement property is used instead.
                    var processResult = (bankToCustomerStatement.Statements.FirstOrDefault() ?? bankToCustomerStatement.Statement).ProcessSepaCamtStatement(bankingAccount);
                    bankMovements = processResult.BankMovements;

                    // On an account mismatch the movements returned by the processing are still
                    // passed back, together with the error text.
                    if (processResult.BankAccountMissmatchError)
                    {
                        messageTextError = string.Format(Resources.MessageTextAccountMismatchError, processResult.AccountInformation);
                        messageCaptionError = Resources.MessageCaptiontFileMismatchError;
                    }
                }
            }
            catch (Exception e)
            {
                // Any parse or read error becomes a message for the caller instead of an
                // exception.
                messageTextError = Resources.MessageTextErrorReadingText + Environment.NewLine + e.Message;
                messageCaptionError = Resources.MessageCaptionErrorCommon;
            }
            finally
            {
                if (xmlReader != null)
                {
                    // The protocol is created only when the reader was opened; this reads the file
                    // a second time, before the reader is closed.
                    transferProtocol = CreateTransferProtocol(fileName, bankingAccount);

                    xmlReader.Close();
                }
            }

            // Both message strings are empty when nothing went wrong.
            return new(bankMovements, transferProtocol)
            {
                MessageTextError = messageTextError,
                MessageCaptionError = messageCaptionError
            };
        }

        private BankMovementsTransferResult GetBankMovementsFromMt940(string fileName, BankingAccount bankingAccount)
        {
            TransferProtocol result = null;
            var movements = new List<BankMovement>();
            FileStream fileStreamReader = null;
            FileStream fileStreamBlockReader = null;

            try
            {
                fileStreamReader = File.OpenRead(fileName);

                // evt. erstmal prüfen obs sich um  verchachtelten Header/Trailer handelt -> vor {1:
                var firstChars = new byte[10];
                // Only the first byte is checked; if the file is shorter than ten bytes, the rest
                // of the buffer stays zero. The position is reset so the plain reader starts at
                // the beginning.
                fileStreamReader.Read(firstChars, 0, 10);
                fileStreamReader.Position = 0;

                // A leading brace marks SWIFT block framing, so the file is read as a message made
                // of blocks rather than as a bare statement.
                if (firstChars[0] == '{')
                {
                    var message = new SwiftMessage();

                    fileStreamBlockReader = File.OpenRead(fileName);
                    // Message.Read is called until the second stream reaches its end, so all
                    // blocks in the file are loaded.
                    while (fileStreamBlockReader.Position < fileStreamBlockReader.Length)
                    {
                        message.Read(fileStreamBlockReader, 65536);
                    }

                    foreach (var block in message.Blocks)
                    {
                        // Only the SWIFT text block (tag 4) holds statement fields; header and
                        // trailer blocks are ignored.
                        if (block.Tag == "4")
                        {
                            movements.AddRange(GetBankMovementsFromMt940(new SwiftReader(block.Value, (SwiftOptions)0xFFFF), bankingAccount));
                        }
                    }
                }
                else
                {
                    movements.AddRange(GetBankMovementsFromMt940(new SwiftReader(fileStreamReader, (SwiftOptions)0x17F), bankingAccount));
                }
            }
            catch (Exception e)
            {
                // Errors are shown here directly, and the movements already collected from earlier
                // blocks are still returned.
                MessageBox.Show(Resources.MessageTextErrorReadingText + Environment.NewLine + e.Message, Resources.MessageCaptionErrorCommon, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (fileStreamReader != null)
                {
                    // As in the camt path, a protocol is written only when the first stream was
                    // opened.
                    result = CreateTransferProtocol(fileName, bankingAccount);

                    fileStreamReader.Close();
                }

                if (fileStreamBlockReader != null)
                    fileStreamBlockReader.Close();
            }
            return new(movements.ToArray(), result);
        }

        private static IEnumerable<BankMovement> GetBankMovementsFromMt940(SwiftReader swiftReader, BankingAccount bankingAccount)
        {
            var result = new List<BankMovement>();

            // A null reader gives an empty list.
            if (swiftReader != null)
            {
                var reader = new SwiftStatementReader(swiftReader, 940);
                // The flag starts false, so statement lines before the first tag 25 are never
                // taken.
                var isMatching = false;

                while (reader.State != SwiftStatementReaderState.EOF)
                {
                    reader.ReadField();

                    // Tag 25 sets whether the account matches, and every following structured
                    // statement line uses that flag until the next tag 25, so lines for other
                    // accounts in the same file are dropped. The reader is in ReadingTag61 once it has
                    // read a tag 25, its Field then holding the account.
                    if (reader.State == SwiftStatementReaderState.ReadingTag61)
                    {
                        isMatching = IsMatching(reader.Field, bankingAccount);
                    }
                    else if (reader.State == SwiftStatementReaderState.ReadStructuredMessage)
                    {
                        if (isMatching)
                        {
                            var movement = reader.StatementLine.ConvertToBankMovement(bankingAccount);
                            // The balance stored is the reader's running balance at the moment
                            // this statement line is read.
                            movement.Balance = reader.RunningBalance.DecValue;
                            result.Add(movement);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Detects the camt.053 version by looking for its message identifier in the first 200
        /// characters; an identifier beyond that point, or an unreadable file, gives None.
        /// </summary>
        private static SepaWellKnownMessageInfos GetCamt053FormatVersion(string fileName)
        {
            var result = SepaWellKnownMessageInfos.None;

            StreamReader reader = null;
            try
            {
                reader = new(File.OpenRead(fileName));
                // Characters not filled by Read stay '\0', which does not affect the Contains
                // checks.
                var chars = new char[200];
                reader.Read(chars, 0, 200);
                string text = new(chars);
                if (text.Contains("camt.053.001.02"))
                    // Version 2
                    result = SepaWellKnownMessageInfos.Camt053_001_02;
                else if (text.Contains("camt.053.001.08"))
                    // Version 8
                    result = SepaWellKnownMessageInfos.Camt053_001_08;
            }
            catch (Exception e)
            {
                // Errors are only traced; the caller sees None and reports an unknown format
                // version.
                Trace.WriteLine(e);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return result;
        }

        /// <summary>
        /// Maps the account's SEPA data format to a direct debit message version; for example "3.1"
        /// gives Pain0082_002_05, and null or an unlisted value falls back to the same version as
        /// "2.9".
        /// </summary>
        private static SepaWellKnownMessageInfos GetSepaDirectDebitFormatVersion(BankingAccountDta bankingAccount) =>
            bankingAccount.SepaDataFormat switch
            {
                "2.9" => SepaWellKnownMessageInfos.Pain0082_002_02,// SEPA-Last.2.7.pdf
                "3.0" => SepaWellKnownMessageInfos.Pain0082_002_03,// SEPA-Last.3.0.pdf
                "3.1" => SepaWellKnownMessageInfos.Pain0082_002_05,// Datenformate_1_Februar_9_Dez_2023x.pdf
                "3.3" => SepaWellKnownMessageInfos.Pain0082_002_08,
                _ => SepaWellKnownMessageInfos.Pain0082_002_02, // Default SEPA-Last.2.7.pdf
            };

        /// <summary>
        /// The same mapping for credit transfers; "3.3" gives Pain0012_003_08, and anything
        /// unlisted falls back to the "2.9" version.
        /// </summary>
        private static SepaWellKnownMessageInfos GetSepaRemittanceFormatVersion(BankingAccountDta bankingAccount) =>
            bankingAccount.SepaDataFormat switch
            {
                "2.9" => SepaWellKnownMessageInfos.Pain0012_003_02,// SEPA-Credit.2.7.pdf
                "3.0" => SepaWellKnownMessageInfos.Pain0012_003_03,// SEPA-Credit.3.0.pdf
                "3.1" => SepaWellKnownMessageInfos.Pain0012_003_05,// Datenformate_1_Februar_9_Dez_2023
                "3.3" => SepaWellKnownMessageInfos.Pain0012_003_08,
                _ => SepaWellKnownMessageInfos.Pain0012_003_02,// Default SEPA-Credit.2.7.pdf
            };

        /// <summary>
        /// Decides whether a tag 25 account field names the given account by comparing the field
        /// with its bank code or BIC, account number and IBAN.
        /// </summary>
        private static bool IsMatching(SwiftField field, BankingAccount bankingAccount)
        {
            var content = field.Content;

            // A field with hyphens and no slash has them removed; for example "123-456" becomes
            // "123456" and matches account "123456" or "00123456" after leading zeros are trimmed.
            if (field.Content.Contains("-") && !field.Content.Contains("/"))
            {
                // falsches Format
                var joined = field.Content.Split('-').Aggregate((cu, next) => cu + next);
                return joined == bankingAccount.AccountNumber || joined == bankingAccount.Iban || joined.TrimStart('0') == bankingAccount.AccountNumber.TrimStart('0');
            }

            string[] parts = field.Content.Split('/');
            string part0 = parts[0];
            // Without a slash the second part is empty, so such a field can only match through the
            // whole-content IBAN comparison.
            string part1 = parts.AreMultiple() ? parts[1] : string.Empty;
            var bankCode = bankingAccount.BankCodeNumber;
            var accountNumber = bankingAccount.AccountNumber;
            var bic = bankingAccount.Bic;
            var iban = bankingAccount.Iban;

            // Example: with bank code "10020030" and account "1234567", the field
            // "10020030/0001234567" fails the first two checks but matches the third, because both
            // sides become "1234567" once leading zeros are trimmed.
            return (part0 == bankCode && part1 == accountNumber) ||
                   (part0 == bankCode && part1 == accountNumber.TrimStart('0')) ||
                   (part0 == bankCode && part1.TrimStart('0') == accountNumber.TrimStart('0')) ||
                   (part0 == bic && part1 == accountNumber) ||
                   (part0 == bic && part1 == accountNumber.TrimStart('0')) ||
                   (part0 == bic && part1 == iban) ||
                   (content == iban);
        }

        private ExportResult PrepareExportDta(BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory)
        {
            var result = new ExportResult();

            // Instructions are grouped again by source account, and each group's builders are
            // created for the chosen export folder.
            foreach (var group in instructions.ToList().Except(result.GetFailed().Select(i => i.Instruction)).GroupBy(i => i.Source))
            {
                var builders = DtaBuilder.CreateBuildersForGroups(bankingAccount, group, directory).ToList();

                foreach (var builder in builders)
                {
                    // The builders' own results are merged here, so their outcome is part of what
                    // PrepareExport returns and of what becomes prepared.
                    result.Merge(builder.Result);
                }

                // The builders are stored, not run; ExecutePreparedExport runs them and
                // ClearPrepared discards them.
                _dtaBuilders.AddRange(builders);
            }

            return result;
        }

        private ExportResult PrepareExportDtazv(BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory)
        {
            var result = new ExportResult();

            foreach (var group in instructions.ToList().Except(result.GetFailed().Select(i => i.Instruction)).GroupBy(i => i.Source))
            {
                // Same steps as PrepareExportDta, but with DTAZV builders and their extra true
                // argument.
                var builders = DtazvBuilder.CreateBuildersForGroups(bankingAccount, group, directory, true).ToList();

                foreach (var builder in builders)
                {
                    result.Merge(builder.Result);
                }

                _dtazvBuilders.AddRange(builders);
            }

            return result;
        }

        #endregion
    }
}
