// Stand-in for Word's application object, written for this project from its caller (266): its
// documents, and its visibility, which shows every open document (WordStandIn records them).
namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass : Application
    {
        private readonly DocumentsClass _documents = new DocumentsClass();

        private bool _visible;

        public Documents Documents
        {
            get { return _documents; }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                if (value && !_visible)
                {
                    foreach (var document in _documents.Open)
                    {
                        WordStandIn.Show(document);
                    }
                }

                _visible = value;
            }
        }
    }
}
