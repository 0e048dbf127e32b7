// Stand-in for the DYMO Label software, written for this project: it is a COM program with a
// printer behind it, neither of which is here. Its one stand-in printer takes every print job and
// writes it down in Jobs (and the trace) instead of printing it, so that a job can be followed to
// its end.
using System.Collections.Generic;
using System.Diagnostics;

namespace Dymo
{
    public static class DymoLabelSoftware
    {
        public const string PrinterName = "DYMO LabelWriter (Stand-in)";

        private static readonly List<string> _Jobs = new List<string>();

        private static readonly Dictionary<string, string> _Fields = new Dictionary<string, string>();

        private static string _label;

        /// <summary>
        /// What was printed or shown, one entry a label: the label file and its fields.
        /// </summary>
        public static IList<string> Jobs
        {
            get
            {
                lock (_Jobs)
                {
                    return _Jobs.ToArray();
                }
            }
        }

        internal static void Open(string fileName)
        {
            lock (_Jobs)
            {
                _label = fileName;
                _Fields.Clear();
            }
        }

        internal static void SetField(string name, string text)
        {
            lock (_Jobs)
            {
                _Fields[name] = text;
            }
        }

        internal static void Record(string action)
        {
            lock (_Jobs)
            {
                var fields = new List<string>();
                foreach (var field in _Fields)
                {
                    fields.Add(field.Key + "=" + field.Value);
                }

                var job = action + " " + _label + ": " + string.Join("; ", fields);
                _Jobs.Add(job);
                Trace.WriteLine("Dymo: " + job);
            }
        }
    }
}
