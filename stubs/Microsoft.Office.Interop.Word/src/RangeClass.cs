// Stand-in for a Word range, written for this project from its caller (266): either the range of
// a bookmark, which holds fields, or the code or the result of one field, which holds text.
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public class RangeClass : Range
    {
        private readonly XmlElement _field;

        private readonly bool _code;

        private readonly CollectionClass _fields;

        internal RangeClass(List<object> fields)
        {
            _fields = new CollectionClass(fields);
        }

        internal RangeClass(XmlElement field, bool code)
        {
            _field = field;
            _code = code;
            _fields = new CollectionClass();
        }

        public string Text
        {
            get
            {
                if (_field == null)
                {
                    return string.Empty;
                }

                return _code ? _field.GetAttribute("instr", DocumentClass.WordMl) : _field.InnerText;
            }

            set
            {
                if (_field == null)
                {
                    return;
                }

                if (_code)
                {
                    _field.SetAttribute("instr", DocumentClass.WordMl, value);
                    return;
                }

                // The field's result becomes one run holding the text.
                var document = _field.OwnerDocument;
                var run = document.CreateElement("w", "r", DocumentClass.WordMl);
                var text = document.CreateElement("w", "t", DocumentClass.WordMl);
                text.InnerText = value;
                run.AppendChild(text);
                _field.InnerXml = string.Empty;
                _field.AppendChild(run);
            }
        }

        public Fields Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Simple fields of a template keep the text they hold: there is nothing to compute here.
        /// </summary>
        public float Calculate()
        {
            Trace.WriteLine("Word: Calculate " + Text);
            return 0;
        }
    }
}
