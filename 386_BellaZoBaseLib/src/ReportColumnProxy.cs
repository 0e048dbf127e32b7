using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Eine zusätzliche Spalte der Buchungssatzberichte, die ein Plugin mit
    /// ReportAccountingCircleColumnAttribute anbietet: GetValue liefert den Wert je Buchungssatz,
    /// DocumentExporter exportiert auf Wunsch die Dokumente der Buchungssätze.
    /// </summary>
    public sealed class ReportColumnProxy
    {
        public ReportColumnProxy(string caption, Delegate getValue, Type type, string format, int width, uint rank,
            string defaultContextFunctionRank, int widthExcelExport)
        {
            Condition.ArgumentIsNotNull(getValue, nameof(getValue));

            Caption = caption;
            GetValue = getValue;
            Type = type;
            Format = format;
            Width = width;
            Rank = rank;
            DefaultContextFunctionRank = defaultContextFunctionRank;
            WidthExcelExport = widthExcelExport;
        }

        public string Caption { get; }

        public string DefaultContextFunctionRank { get; }

        /// <summary>
        /// Func&lt;AccountingCircle[], string, Form, DocumentExportResult&gt;, wenn die Spalte
        /// Dokumente exportiert.
        /// </summary>
        public Delegate DocumentExporter { get; set; }

        public string Format { get; }

        /// <summary>
        /// Func&lt;AccountingCircle, object&gt;.
        /// </summary>
        public Delegate GetValue { get; }

        public uint Rank { get; }

        public bool SupportDocumentExport => DocumentExporter != null;

        public Type Type { get; }

        public int Width { get; }

        public int WidthExcelExport { get; }
    }
}
