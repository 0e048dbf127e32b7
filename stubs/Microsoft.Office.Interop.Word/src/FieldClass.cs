// Stand-in for a Word field, written for this project from its caller (266): a simple field of a
// Word XML document, whose code is its w:instr and whose result is the text inside it.
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public class FieldClass : Field
    {
        internal FieldClass(XmlElement element)
        {
            Code = new RangeClass(element, true);
            Result = new RangeClass(element, false);
        }

        public Range Code { get; set; }

        public Range Result { get; set; }
    }
}
