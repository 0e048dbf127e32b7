// Stand-in for Word's window, written for this project: nothing is shown here, so every document
// that is made visible is written down in Shown (and the trace) with its fields' texts.
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Office.Interop.Word
{
    public static class WordStandIn
    {
        private static readonly List<string> _Shown = new List<string>();

        /// <summary>
        /// One entry a document shown: its template, then each field's code and text in document
        /// order ("Rechnung.dot: MERGEFIELD Kunde=Muster GmbH; ...").
        /// </summary>
        public static IList<string> Shown
        {
            get
            {
                lock (_Shown)
                {
                    return _Shown.ToArray();
                }
            }
        }

        internal static void Show(DocumentClass document)
        {
            var fields = new List<string>();
            foreach (FieldClass field in document.Fields)
            {
                fields.Add(field.Code.Text.Trim() + "=" + field.Result.Text);
            }

            var entry = document.Name + ": " + string.Join("; ", fields);
            lock (_Shown)
            {
                _Shown.Add(entry);
            }

            Trace.WriteLine("Word: " + entry);
        }
    }
}
