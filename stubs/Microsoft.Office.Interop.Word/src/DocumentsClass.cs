// Stand-in for Word's document collection, written for this project from its caller (266): a new
// document is made from the template file it is given.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class DocumentsClass : Documents
    {
        internal readonly List<DocumentClass> Open = new List<DocumentClass>();

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new DocumentClass((string)Template);
            Open.Add(document);
            return document;
        }

        public IEnumerator GetEnumerator()
        {
            return Open.GetEnumerator();
        }
    }
}
