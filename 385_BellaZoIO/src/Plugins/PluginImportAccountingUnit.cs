/*
 * Imports accounting units from a semicolon-separated CSV file chosen in the settings control.
 * Prepare wires the control's events; once an existing file is selected the control becomes ready,
 * and its Execute event runs StartImport. That reads the non-empty lines, checks the header
 * against a fixed six-column description, translates each data line into a new unit or an update
 * of an existing one while collecting per-line errors, asks the user to confirm, and saves through
 * a transaction repeater. Lines with errors are skipped rather than failing the whole file, and
 * existing units change only when the control requests updates, and only in the fields it selects.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Controls;
using BellaZo.IO.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.IO.Plugins
{
    public sealed class PluginImportAccountingUnit : TemplatePluginControl<ControlImportAccountingUnitSettings>,
        IPluginControlImportExport
    {
        /// <summary>
        /// Rejoins split fields with the delimiter for messages. Split always returns at least one
        /// element, so the seedless Aggregate never receives an empty array.
        /// </summary>
        private string Aggregate(string[] line)
        {
            return line.Aggregate((current, next) => current + _DELIMITER + next);
        }

        /// <summary>
        /// With no errors, asks a plain question showing the create and update counts. Otherwise
        /// the third item of every error is joined with newlines and shown in a scrollable box
        /// together with how many of the data lines will be imported; for example 10 data lines
        /// with 5 new units, 2 updates and 3 failing lines give 7 of 10.
        /// </summary>
        private bool AskForImport(TranslationResult result)
        {
            if (result.Errors.None())
            {
                return MessageBox.Show(string.Format(Resources.QuestionTextAskImportAccountingUnitsComplete, result.ToCreate, result.ToUpdate), this.Caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
            }

            var combinedErrorMessage = result.Errors.Select(e => e.Item3).Aggregate(
                (current, next) => current + Environment.NewLine + next);

            return MessageBoxScrollable.Show(string.Format(Resources.QuestionsTextAskImportAccountingUnitsNotComplete,
                    result.ToCreate + result.ToUpdate, result.DataLines, combinedErrorMessage, result.ToCreate, result.ToUpdate), this.Caption, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes;
        }
        
        /// <summary>
        /// Detaches the same three handlers as UnPrepare, so a cancelled dialog stops reacting to
        /// file changes and Execute.
        /// </summary>
        private void ControlSettings_Cancel(object sender, EventArgs e)
        {
            this.BaseControl.FileNameChanged -= this.ControlSettings_Changed;
            this.BaseControl.Execute -= this.ControlSettings_Execute;
            this.BaseControl.Cancel -= this.ControlSettings_Cancel;
        }

        private void ControlSettings_Changed(object sender, EventArgs e)
        {
            this.BaseControl.Ready = this.IsReady();
        }

        private void ControlSettings_Execute(object sender, TypedEventArgs<FileInfo> e)
        {
            this.StartImport(e.Argument);
        }

        /// <summary>
        /// Requires a non-blank path to an existing file; a path naming a directory makes
        /// FileInfo.Exists false and keeps the control not ready.
        /// </summary>
        private bool IsReady()
        {
            return this.BaseControl.FileName != null && this.BaseControl.FileName.Trim().Length > 0 &&
                   new FileInfo(this.BaseControl.FileName).Exists;
        }

        /// <summary>
        /// Empty lines are dropped before any index is assigned, so the line numbers later used in
        /// messages count non-empty lines, not physical file lines. A line of only spaces is kept;
        /// after Trim it splits into one empty field and fails the column count check. Fields are
        /// split on every delimiter, with no handling of quotes.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string[]> ReadFile(FileInfo fileInfo)
        {
            var result = new System.Collections.Generic.List<string[]>();

            using (var stream = new StreamReader(fileInfo.OpenRead()))
            {
                var reader = TextReader.Synchronized(stream);

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        result.Add(line.Trim().Split(_DELIMITER.ToCharArray()));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The cloned repeater runs the save without a time limit. If Start reports false, only the
        /// failure message is shown and the success counts are not reported.
        /// </summary>
        private void Save(TranslationResult result)
        {
            var repeater = this.PluginTransactionRepeater.Clone(this.Caption);
            repeater.UnlimitedTime = true;

            if (!repeater.Start(() => { this.Save(result.AccountingUnitsToCreate, result.AccountingUnitData); }))
            {
                MessageBox.Show(Resources.MessageTextImportAccountingUnitsFailure, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show(string.Format(Resources.MessageTextImportAccountingUnitsSuccessfulyDone,
                    result.ToCreate + result.ToUpdate, result.DataLines, result.ToCreate, result.ToUpdate), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// New units are stored first, and only when there are any; the unit data array is saved
        /// afterwards in every case.
        /// </summary>
        private void Save(IAccountingUnit[] accountingUnits, AccountingUnitData[] accountingUnitData)
        {
            if (accountingUnits.Any())
            {
                this.PluginModelFacade.Save(accountingUnits);
            }

            this.PluginModelFacade.Save(accountingUnitData);
        }

        /// <summary>
        /// Each step can end the import: ValidateSimple has already shown its own message when it
        /// returns false, the nothing-to-import message appears when no line produced a creation or
        /// update, and a No in the confirmation dialog stops before saving.
        /// </summary>
        private void StartImport(FileInfo fileInfo)
        {
            var sourceData = this.ReadFile(fileInfo).ToArray();

            if (!this.ValidateSimple(sourceData))
            {
                return;
            }

            var result = this.Translate(sourceData);

            // Both counts are zero, for example when every line failed, or when every number
            // already exists and updates were not requested.
            if (result.ToCreate <= 0 && result.ToUpdate <= 0)
            {
                MessageBox.Show(Resources.MessageTextImportAccountingUnitsNothingToImport, this.Caption,
                    MessageBoxButtons.OK);
                return;
            }

            if (!this.AskForImport(result))
            {
                return;
            }

            this.Save(result);
        }

        /// <summary>
        /// The result is sized for the data lines only, leaving out the header row.
        /// </summary>
        private TranslationResult Translate(string[][] rawData)
        {
            var result = new TranslationResult(rawData.Length - 1);

            var counter = 1;
            foreach (var line in rawData.Skip(1))
            {
                this.Translate(line, result, ++counter);
            }

            return result;
        }

        /// <summary>
        /// A line shorter than the header stops with one error; otherwise every field check runs,
        /// so one line can report several errors before being skipped. Fields beyond the sixth are
        /// ignored, and the description may be empty.
        /// </summary>
        private void Translate(string[] line, TranslationResult translationResult, int lineCounter)
        {
            var validFormat = _LINE_FORMAT_FORMAT_DESCRIPTION.Split(_DELIMITER.ToCharArray());

            // The required count comes from splitting the header description constant, which
            // currently gives six.
            if (line.Length < validFormat.Length)
            {
                translationResult.AddError(lineCounter, line.Aggregate((current, next) => current + _DELIMITER + next),
                    string.Format(Resources.TextTranslationErrorAccountingUnitNumberOfRowElements, lineCounter,
                        validFormat.Length, line.Length));
                return;
            }

            var ok = true;

            if (string.IsNullOrEmpty(line[_INDEX_NUMBER]))
            {
                ok = false;
                translationResult.AddError(lineCounter, Aggregate(line),
                    string.Format(Resources.TextMissingNumberAccountingUnit, lineCounter));
            }

            if (String.IsNullOrEmpty(line[_INDEX_NAME]))
            {
                ok = false;
                translationResult.AddError(lineCounter, Aggregate(line),
                    string.Format(Resources.TextMissingNameAccountingUnit, lineCounter));
            }

            if (string.IsNullOrEmpty(line[_INDEX_ABBREVIATION]))
            {
                ok = false;
                translationResult.AddError(lineCounter, Aggregate(line),
                    string.Format(Resources.TextMissingAbbreviationAccountingUnit, lineCounter));
            }

            decimal factor;
            // Parsed with the current culture, so the decimal separator in the file must match the
            // user's settings.
            if (!decimal.TryParse(line[_INDEX_FACTOR], out factor))
            {
                ok = false;
                translationResult.AddError(lineCounter, Aggregate(line),
                    string.Format(Resources.TextTranslationErrorAccountingUnitFactor, lineCounter, line[_INDEX_FACTOR]));
            }
            else if (factor == 0)
            {
                // A factor of zero is stored as 1, so "0" in the file imports as factor 1.
                factor = 1m;
            }

            byte exponent;
            // The exponent must fit a byte, 0 to 255; "-1" or "300" are reported as errors.
            if (!byte.TryParse(line[_INDEX_EXPONENT], out exponent))
            {
                ok = false;
                translationResult.AddError(lineCounter, Aggregate(line),
                    string.Format(Resources.TextTranslationErrorAccountingUnitExponent, lineCounter, line[_INDEX_EXPONENT]));
            }

            if (!ok)
            {
                return;
            }

            var accountingUnit = new AccountingUnit(exponent);

            // The lookup uses the raw number column, which is not trimmed per field; only whole
            // lines are trimmed.
            var accountingUnitFound = this.PluginModelFacade.GetAvailable<IAccountingUnit>().ByNumber(line[_INDEX_NUMBER]);

            if (accountingUnitFound == null)
            {
                accountingUnit.Add(new AccountingUnitData(accountingUnit, line[_INDEX_NUMBER], line[_INDEX_NAME],
                    line[_INDEX_DESCRIPTION], factor, line[_INDEX_ABBREVIATION]));

                translationResult.Add(accountingUnit);
            }
            else if (this.BaseControl.UpdateRequested)
            {
                // The number is kept from the existing unit and each other field comes from the
                // file only when its flag is set. With only UpdateName set, the name changes while
                // description, factor and abbreviation stay as stored. The exponent of an existing
                // unit is never changed.
                var accountingUnitData = new AccountingUnitData(accountingUnitFound, accountingUnitFound.Number,
                    this.BaseControl.UpdateName ? line[_INDEX_NAME] : accountingUnitFound.Name,
                    this.BaseControl.UpdateDescription
                        ? line[_INDEX_DESCRIPTION]
                        : accountingUnitFound.Description,
                    this.BaseControl.UpdateFactor ? factor : accountingUnitFound.Factor,
                    this.BaseControl.UpdateAbbreviation
                        ? line[_INDEX_ABBREVIATION]
                        : accountingUnitFound.Abbreviation);

                translationResult.Add(accountingUnitData);
            }
        }

        /// <summary>
        /// Prüft, ob die Zeile mit der Formatbeschreibung dem gewünschten Format entspricht.
        /// </summary>
        private bool ValidateLine0FormatDescription(string[] lineFormatDescription)
        {
            // Compares the first six header cells case-insensitively, so "nummer;NAME;..." passes
            // and extra trailing columns are allowed. The length test comes first so the index
            // accesses cannot go out of range.
            var validFormat = _LINE_FORMAT_FORMAT_DESCRIPTION.Split(_DELIMITER.ToCharArray());
            return lineFormatDescription.Length >= validFormat.Length &&
                   lineFormatDescription[0].ToLower() == validFormat[0].ToLower() &&
                   lineFormatDescription[1].ToLower() == validFormat[1].ToLower() &&
                   lineFormatDescription[2].ToLower() == validFormat[2].ToLower() &&
                   lineFormatDescription[3].ToLower() == validFormat[3].ToLower() &&
                   lineFormatDescription[4].ToLower() == validFormat[4].ToLower() &&
                   lineFormatDescription[5].ToLower() == validFormat[5].ToLower();
        }

        private bool ValidateSimple(string[][] rawData)
        {
            // Fewer than two lines means an empty file or a header alone, with nothing to import.
            if (rawData.Length < 2)
            {
                MessageBox.Show(Resources.TextValidationErrorNoDataImportAccountingUnits, this.Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!this.ValidateLine0FormatDescription(rawData[0]))
            {
                MessageBox.Show(string.Format(Resources.TextValidationErrorLineFormatDescriptionImportAccountingUnits,
                    _LINE_FORMAT_FORMAT_DESCRIPTION,
                    this.Aggregate(rawData[0])), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        #region Konstruktoren

        public PluginImportAccountingUnit()
        {
            this.Group = "BellaZo";
            this.Caption = Resources.CaptionImportAccountingUnits;
            this.Description = Resources.DescriptionImportAccountingUnits;
        }

        #endregion

        #region private Konstanten

        /// <summary>
        /// The indices follow the column order of the header description, which is both the
        /// expected header text and the source of the required field count.
        /// </summary>
        private const string _DELIMITER = ";";
        private const int _INDEX_NUMBER = 0;
        private const int _INDEX_NAME = 1;
        private const int _INDEX_FACTOR = 2;
        private const int _INDEX_ABBREVIATION = 3;
        private const int _INDEX_EXPONENT = 4;
        private const int _INDEX_DESCRIPTION = 5;
        private const string _LINE_FORMAT_FORMAT_DESCRIPTION = "Nummer;Name;Faktor;Kurzzeichen;Genauigkeit;Beschreibung";
        
        #endregion

        #region IPluginControl Member

        /// <returns>
        /// true, wenn das Plugin zur Benutzung zur Verfügung steht
        /// </returns>
        public bool Available => true;

        #region IPluginTransactionRepeater-Member

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion

        #region IPluginModelFacade-Member

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }
        #endregion

        /// <summary>
        /// Starts not ready so Execute cannot run before a file is chosen; ControlSettings_Changed
        /// sets readiness on each file name change.
        /// </summary>
        protected override void Prepare()
        {
            this.BaseControl.Ready = false;

            this.BaseControl.FileNameChanged += this.ControlSettings_Changed;
            this.BaseControl.Execute += this.ControlSettings_Execute;
            this.BaseControl.Cancel += this.ControlSettings_Cancel;

            this.BaseControl.FileFilter = "Tabellen (*.csv)|*.csv";
        }

        protected override void UnPrepare()
        {
            this.BaseControl.FileNameChanged -= this.ControlSettings_Changed;
            this.BaseControl.Execute -= this.ControlSettings_Execute;
            this.BaseControl.Cancel -= this.ControlSettings_Cancel;
        }

        #endregion
    }
}
