using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib.Properties;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Summenliste
    /// </summary>
    public sealed class ReportCreatorSubtotals : ReportCreatorStandardReport
    {
        /// <summary>
        /// Zeilenrümpfe der Summenliste
        /// </summary>
        private IEnumerable<SubtotalRow> _rows;

        /// <summary>
        /// Bereichsbezeichnung in der Kopfzeile.
        /// </summary>
        private readonly HashGrid<int, int, string> _header = new HashGrid<int, int, string>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ReportCreatorSubtotals(IAccountingUnit defaultAccountingUnit, Assessment assessment, DateTime begin, DateTime end, IMandatoryClient mandatoryClient, TransactionDataEnum transactionData)
        : 
        base(defaultAccountingUnit, assessment, begin, end, mandatoryClient, transactionData)
        {
            // The report layout is loaded from the resources once in the constructor; data and
            // parameters are only added later through the overrides.
            InitReport(Resources.ReportSubtotals);
        }

        /// <summary>
        /// Anzahl der Spalten desr Berichts
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// Anzahl der Kopfzeilen des Berichts.
        /// </summary>
        public int HeaderCount { get; set; }

        /// <summary>
        /// Der Anzeigename des Buchungskreises
        /// </summary>
        public string this[int column, int header]
        {
            // Reads a single header text for a column and header line.
            get { return _header[column, header]; }
            // Stored texts are kept by column and header line; positions outside ColumnCount or
            // HeaderCount are kept but never printed by SetHeaders.
            set { _header[column, header] = value; }
        }

        /// <summary>
        /// Bemerkungen anzeigen?
        /// </summary>
        public bool VisibleRemarks { get; set; }

        /// <summary>
        /// Registriert die anzuzeigenden Daten auf dem Report.
        /// </summary>
        protected override void RegisterData()
        {
            // Set must be called before the report registers its data, otherwise _rows is null and
            // this Select throws.
            var data = _rows.Select(
                r => new {
                    Number = r.Number,
                    Name = r.Name,
                    Space = 0,
                    Level = r.Level,
                    Data = r.Values != null ? r.Values.OrderBy(p => p.Key).Select(p => p.Value).ToArray() : new decimal[ColumnCount],
                    HeadRow = r.IsHeadRow,
                    SumRow = r.IsSumRow,
                    DetailRow = r.IsDetailRow
                }
            ).ToList();
            // The name "Rows" is the data source name the report layout refers to.
            RegisterData(data, "Rows");
        }

        /// <summary>
        /// Setzt die Berichtsparameter.
        /// </summary>
        protected override void SetParameter()
        {
            // The base parameters are set first; the parameters below are added to them.
            base.SetParameter();
            SetParameter("Setting.CountHeader", HeaderCount);
            SetParameter("Setting.CountDataColumns", ColumnCount);
            // This parameter name uses the prefix "Settings." while the two above use "Setting.";
            // each name must match the one used in the report layout.
            SetParameter("Settings.VisibleRemarks", VisibleRemarks);
            SetParameter("Report", Title);
            // The headers are built from ColumnCount and HeaderCount, so both must be set before
            // the parameters are applied.
            SetHeaders();
        }

        /// <summary>
        /// Setzt den anzuzeigenden Bericht.
        /// </summary>
        public void Set(IEnumerable<SubtotalRow> subtotalRows)
        {
            // Only the reference is stored; the rows are enumerated when the report registers its
            // data.
            _rows = subtotalRows;
        }

        /// <summary>
        /// Setzt die Bereichsbezeichnungen in den Kopfzeilen.
        /// </summary>
        void SetHeaders()
        {
            // Builds one array of header texts per column, each HeaderCount long; e.g. 2 columns
            // and 3 header lines give a 2 by 3 array.
            var list = new List<List<string>>();
            for (int c = 0; c < ColumnCount; c++)
            {
                var header = new List<string>();
                for (int h = 0; h < HeaderCount; h++)
                {
                    // Unset cells become empty strings, so every column has the same number of
                    // header lines.
                    header.Add(_header.ContainsKey(c, h) ? _header[c, h] : string.Empty);
                }
                list.Add(header);
            }
            SetParameter("Report.Headers", list.Select(h => h.ToArray()).ToArray());
        }
    }
}
