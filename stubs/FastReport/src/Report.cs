// Stand-in for FastReport's Report, written for this project from its one caller
// (415 BellaZo.Base.Lib.ReportCreator). A renderer is not rebuilt: the report keeps the layout
// string, the registered data and the parameter values it is given; Prepare raises StartReport
// (where the caller registers its data) and reads each data source through once, as preparing
// pages would. No page is drawn: ShowPrepared shows nothing, Design opens no designer and reports
// no change, and Export writes nothing into the stream. The reports prepared in the process are
// kept in order (Prepared), with their layout, rows and parameters, in place of printed pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FastReport.Export.Pdf;

namespace FastReport
{
    public class Report
    {
        private readonly Dictionary<string, IEnumerable> _data = new Dictionary<string, IEnumerable>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly Dictionary<string, List<object>> _preparedRows = new Dictionary<string, List<object>>();
        private string _layout;

        /// <summary>
        /// The reports prepared in this process, in order.
        /// </summary>
        public static readonly List<Report> Prepared = new List<Report>();

        /// <summary>
        /// The rows of each data source as the last <see cref="Prepare"/> read them.
        /// </summary>
        public IDictionary<string, List<object>> PreparedRows => _preparedRows;

        /// <summary>
        /// The value set for the parameter; null if none.
        /// </summary>
        public object GetParameterValue(string name)
        {
            return _parameters.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>
        /// Raised by <see cref="Prepare"/> before the data is read.
        /// </summary>
        public event EventHandler StartReport;

        /// <summary>
        /// Replaces the layout (the report definition) by the given text.
        /// </summary>
        public void LoadFromString(string layout)
        {
            _layout = layout;
        }

        /// <summary>
        /// The layout as last loaded.
        /// </summary>
        public string SaveToString()
        {
            return _layout;
        }

        /// <summary>
        /// Keeps the data under the name; a second registration under the same name replaces it.
        /// </summary>
        public void RegisterData(IEnumerable data, string name)
        {
            _data[name] = data;
        }

        /// <summary>
        /// Keeps the value under the parameter's name.
        /// </summary>
        public void SetParameterValue(string name, object value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// Raises <see cref="StartReport"/> and reads every registered data source through into
        /// the prepared rows, which replace those of an earlier run (the flag is taken as the
        /// caller passes it). True when a layout is loaded.
        /// </summary>
        public bool Prepare(bool append)
        {
            StartReport?.Invoke(this, EventArgs.Empty);
            _preparedRows.Clear();
            foreach (var source in _data)
            {
                var rows = new List<object>();
                if (source.Value != null)
                {
                    foreach (var row in source.Value)
                    {
                        rows.Add(row);
                    }
                }
                _preparedRows[source.Key] = rows;
            }
            lock (Prepared)
            {
                Prepared.Add(this);
            }
            return _layout != null;
        }

        /// <summary>
        /// No designer here: the layout stays as it is, so false (not changed).
        /// </summary>
        public bool Design()
        {
            return false;
        }

        /// <summary>
        /// No preview here: shows nothing.
        /// </summary>
        public void ShowPrepared(bool modal)
        {
        }

        /// <summary>
        /// No renderer here: writes nothing into the stream.
        /// </summary>
        public void Export(PDFExport export, Stream stream)
        {
        }
    }
}
