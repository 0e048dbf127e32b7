/*
 * Generic base class for import translators. Translate takes the raw file lines and reads an
 * optional header row from the first line. It looks for a field description row among the first
 * five lines, then turns each later data row into a TData through the TranslateCurrentRow hook.
 * Each row is split on the format's separator, and quoted text that contains the separator or a
 * line break is rejoined first. The split row is kept in CurrentRow, so the GetFieldAsString
 * helpers can read fields by their mapped 1-based position. Progress and cancellation are checked
 * once per data row.
 */
namespace BellaZo.IO.Datev.Lib
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;

    using BellaZo.Base.Lib;
    using BellaZo.IO.Datev.Lib.Properties;
    using BellaZo.MelnoFen.Lib;

    public abstract class PluginImportTranslator<TData> : PluginDatevBaseTranslator, IPluginImportTranslator<TData> 
                                                        where TData : IIORowDatev
    {
        #region Protected Fields

        protected const string TAG_YES = "1";

        /// <summary>
        /// Count of the data lines handled so far, starting at 1 and reset by each Translate;
        /// continuation lines of a multi-line text field also count.
        /// </summary>
        protected int RowNumber;
        #endregion

        #region Private Fields

        private int _firstDataRow;
        private IDatevHeader _headerRow;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Fields of the row being translated; each field lookup reads from here, so it is only
        /// valid during TranslateCurrentRow.
        /// </summary>
        protected IEnumerable<string> CurrentRow { get; set; }

        protected bool HasHeaderRow => _headerRow.IsNotNull();

        protected IDatevHeader HeaderRow => _headerRow;
        #endregion

        #region Public Properties

        /// <summary>
        /// False when the file has no header row.
        /// </summary>
        public bool IsImportFromDatev => HeaderRow?.IsImportFromDatev ?? false;

        private IEnumerable<string> RawRows { get; set; }

        /// <summary>
        /// Empty when there is no header row; otherwise the currency tag taken from the header.
        /// </summary>
        public string TagCurrencyHeader
        {
            get
            {
                if (!HasHeaderRow)
                {
                    return string.Empty;
                }
                return HeaderRow.TagCurrency;
            }
        }
        #endregion


        #region Public Methods

        public IEnumerable<IDatevAccount> GetAccountsNotMapped(IEnumerable<string> rawRows)
        {
            // Runs a full Translate, resetting all row state; Distinct uses the default equality
            // of the DATEV account objects.
            return Translate(rawRows).SelectMany(r => r.GetDatevAccountsNotMapped()).Distinct();
        }

        public virtual IEnumerable<TData> Translate(IEnumerable<string> rawRows)
        {
            var translated = new List<TData>();
            // Order matters: RawRows, the header and the first data row are set before the
            // format-specific setup and before GetDataRows reads them.
            Initalize(rawRows);
            InitializeFormatTypeSpecific();

            // A length conflict only produces a warning; the import goes on with the base
            // settings.
            if (HasHeaderRow && HeaderRow.LengthImpersonalAccounts != BaseSettings.LengthImpersonalAccounts)
            {
                MessageBox.Show(
                    string.Format(
                        Resources.MessageTextConflictBaseSettingsHeaderRow,
                        BaseSettings.LengthImpersonalAccounts,
                        HeaderRow.LengthImpersonalAccounts,
                        HeaderRow.LengthImpersonalAccounts),
                    Resources.CaptionReadingImportFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The data rows are made into a list once, so the count and the look-ahead for
            // continuation lines use the same rows.
            var dataRows = GetDataRows().ToList();
            var rowCount = dataRows.Count;
            RowNumber = 0;
            var skipNext = false;
            var endOfTextField = string.Empty;
            foreach (var rawRow in dataRows.TakeWhile(rawRow => !CancellationToken.IsCancellationRequested))
            {
                // Percent of rows done, e.g. row 3 of 12 gives 25; with no rows the loop body
                // never runs, so there is no division by zero.
                OnProgressNextIORow(100 * ++RowNumber / rowCount);

                // These lines were already joined into an earlier field; skipping stops after the
                // line equal to the recorded closing line.
                if (skipNext)
                {
                    if (rawRow == endOfTextField)
                    {
                        skipNext = false;
                    }

                    continue;
                }

                CurrentRow = SplitRawData(rawRow);
                // A last field that opens a quote without closing it means its text continues on
                // the next lines.
                if (IsNewLineInTextField(CurrentRow.LastOrDefault()))
                {
                    var newText = new List<string> { rawRow };
                    // Collects the following lines up to and including the first one that contains
                    // a quote character.
                    foreach (var otherRawRow in dataRows.SkipWhile(r => r != rawRow).Skip(1))
                    {
                        skipNext = true;
                        newText.Add(otherRawRow);
                        if (otherRawRow.Contains('"'))
                        {
                            endOfTextField = otherRawRow;
                            break;
                        }
                    }

                    // The joined rows are split as one row, so the text field stays a single field.
                    CurrentRow = SplitRawData(string.Join(Environment.NewLine, newText));
                }
                var translatedRow = TranslateCurrentRow();
                // The hook sees the new row before it is added, together with all rows translated
                // before it.
                PostProcessRowTemporary(translatedRow, translated);

                translated.Add(translatedRow);
            }
            return translated;
        }
        #endregion

        #region Protected Methods

        protected abstract void InitializeFormatTypeSpecific();

        /// <summary>
        /// The parsed value is left in accountNumber even when the number is rejected.
        /// </summary>
        protected static bool TryGetRawAccountNumber(string value, out int accountNumber)
        {
            if (!int.TryParse(value, out accountNumber))
            {
                return false;
            }
            return DatevAccountNumber.Validate(accountNumber);
        }

        /// <summary>
        /// For each DATEV account in the row, the first matching import mapping is attached, and
        /// SetMappings is called with the account class mappings that cover that account.
        /// </summary>
        protected void AssignAccountClassAccountMappings(IIORowDatev ioRow)
        {
            foreach (var datevAccount in ioRow.GetDatevAccounts())
            {
                var accountMapping =
                    GetAvailableImportAccountMappings().FirstOrDefault(m => m.AccountDatev.Equals(datevAccount));

                if (accountMapping.IsNotNull())
                {
                    ioRow.ImportInformation.Add(accountMapping);
                }
                ioRow.ImportInformation.SetMappings(PluginModelFacade.GetAvailable<IDatevAccountClassMapping>().Where(m => m.VerifyAccountIsMapped(datevAccount)));

            }
        }

        /// <summary>
        /// Mapping positions are 1-based and are turned into a 0-based index; an unmapped field
        /// reads as an empty string.
        /// </summary>
        protected string GetFieldAsString(DatevField datavField)
        {
            if (!Format.GetHasFieldMapping(datavField))
            {
                return string.Empty;
            }
            return GetIOFieldString((byte)(Format
                .GetFieldMapping(datavField).Position - 1));
        }

        protected string GetFieldAsString(string fieldName)
        {
            if (!Format.GetHasFieldMapping(fieldName))
            {
                return string.Empty;
            }
            return GetIOFieldString((byte)(Format
                .GetFieldMapping(fieldName).Position - 1));
        }

        /// <summary>
        /// Same lookup, but the field mapping is searched only within the given position range.
        /// </summary>
        protected string GetFieldAsString(DatevField datavField, byte startPosition, byte maxPosition = byte.MaxValue)
        {
            if (!Format.GetHasFieldMapping(datavField, startPosition, maxPosition))
            {
                return string.Empty;
            }
            return GetIOFieldString((byte)(Format
                .GetFieldMapping(datavField, startPosition, maxPosition).Position - 1));
        }

        protected string GetIOFieldString(byte position)
        {
            try
            {
                // Surrounding spaces and quotes are removed; an index beyond the row's end is
                // caught, traced and read as an empty string.
                return CurrentRow.ElementAt(position).Trim(' ', '"');
            }
            catch (ArgumentOutOfRangeException)
            {
                Trace.WriteLine("Importinformation nicht gefunden: Position " + position.ToString());
                return string.Empty;
            }
        }

        protected int GetRawAccountNumber(DatevField accountNumber = DatevField.AccountNumber)
        {
            // Returns -1 when the field is unmapped, and 0 when the text is not an integer,
            // because TryParse sets its output to 0 when it fails.
            int rawAccount = -1;
            if (!Format.GetHasFieldMapping(accountNumber))
            {
                return rawAccount;
            }

            TryGetRawAccountNumber(GetIOFieldString(
                (byte)(Format.GetFieldMapping(accountNumber).Position - 1)),
                out rawAccount);
            return rawAccount;
        }

        /// <summary>
        /// Hook for derived translators to adjust a row against the rows before it; does nothing by
        /// default.
        /// </summary>
        protected virtual void PostProcessRowTemporary(TData current, List<TData> translated)
        {
        }

        protected string[] SplitRawData(string rawRow)
        {
            string[] tempRow = rawRow.Split(Format.DatevFormatSpecification.SeparatorFields);
            if (tempRow.None())
            {
                return new[] { rawRow };
            }

            // Pieces are merged back into the previous field while that field is an open quote,
            // e.g. 1;"x;y";2 splits into 1, "x, y", 2 and is rebuilt as 1, "x;y", 2.
            var row = new List<string>{tempRow.First()};

            foreach (var item in tempRow.Skip(1))
            {
                var length = item.Length;
                var last = row.Count - 1;
                var concat = row.Last();
                int concatLength = concat.Length;
                // A piece that ends with a quote but does not start with one closes the field
                // before it.
                if (length > 0 && item[0] != '\"' && item[length - 1] == '\"')
                {
                    row[last] = $"{concat}{Format.DatevFormatSpecification.SeparatorFields}{item}";
                }
                else if (length == 1 && item[0] == '\"' && concatLength >= 1 && concat[0] == '\"')
                {
                    row[last] = $"{concat}{Format.DatevFormatSpecification.SeparatorFields}{item}";
                }
                // A piece following a quoted field that is not closed yet belongs to that field.
                else if (concatLength >= 1 && concat[0] == '\"' && (concatLength == 1 || concat[concatLength - 1] != '\"'))
                {
                    row[last] = $"{concat}{Format.DatevFormatSpecification.SeparatorFields}{item}";
                }
                else
                {
                    // Otherwise the piece starts a new field.
                    row.Add(item);
                }
            }

            return row.ToArray();
        }

        /// <summary>
        /// Derived translators override this to build a row from CurrentRow; the base returns the
        /// default value.
        /// </summary>
        protected virtual TData TranslateCurrentRow()
        {
            return default(TData);
        }
        #endregion

        #region Private Methods

        private void AssignFirstDataRow()
        {
            // Without a description row among the first lines, data starts at the first line.
            _firstDataRow = 0;

            var requiredFields
                = Format.DatevFormatSpecification.GetRequiredFieldSpecifications().ToList();

            // Only the first five lines are checked; e.g. a description row at index 1, after the
            // header, makes data start at index 2.
            for (var index = 0; index < 5 && index < RawRows.Count(); index++)
            {
                var values = RawRows.ElementAt(index).Split(Format.DatevFormatSpecification.SeparatorFields);
                if (IsFieldDescriptionRow(values, requiredFields))
                {
                    // This is the row where we have to work with the field specifications
                    // The first index therefore is our first result.
                    _firstDataRow = index + 1;
                    return;
                }
            }
        }

        private void AssignHeaderRow()
        {
            _headerRow = null;
            // An empty input leaves the translator without a header row.
            string firstRow = RawRows.ElementAtOrDefault(0);

            if (!firstRow.IsNotNull())
            {
                return;
            }

            TranslatorHeaderRow translator = new TranslatorHeaderRow(firstRow);
            // The header comes from the first line only, and it may be null when that line does
            // not translate as a header.
            _headerRow = translator.Translate(BaseSettings);
        }

        private IEnumerable<string> GetDataRows()
        {
            var requiredFieldsFieldDescription
                = Format.DatevFormatSpecification.GetRequiredFieldSpecifications().ToList();

            return RawRows

                // skip the header row and the field description row
                .SkipWhile((s, index) => index < _firstDataRow)
                .Where(r => !IsFieldDescriptionRow(r.Split(Format.DatevFormatSpecification.SeparatorFields),
                    requiredFieldsFieldDescription)).ToList();
        }

        private void Initalize(IEnumerable<string> rawRows)
        {
            RawRows = rawRows;
            AssignHeaderRow();
            AssignFirstDataRow();
        }

        private bool IsFieldDescriptionRow(IEnumerable<string> rawRow, IEnumerable<IDatevFieldSpecification> requiredFields)
        {
            // A row counts as a description row when every required field finds a value that
            // IsValidName accepts; with no required fields, every row counts.
            return requiredFields.All(field => rawRow.Any(field.IsValidName));
        }

        private bool IsNewLineInTextField(string lastItem)
        {
            if (string.IsNullOrEmpty(lastItem))
            {
                return false;
            }
            // True for text such as "abc, which opens a quote and does not close it; a lone quote
            // character starts and ends with a quote, so it gives false.
            return lastItem.FirstOrDefault() == '"' && lastItem.LastOrDefault() != '"';
        }

        #endregion
    }
}
