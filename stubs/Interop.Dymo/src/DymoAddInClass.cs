// Stand-in for the DYMO Label software's add-in object, written for this project from its caller
// (286): it opens label files that exist and hands what is shown or printed to the stand-in
// printer (DymoLabelSoftware), which records it.
using System.IO;

namespace Dymo
{
    public class DymoAddInClass : IDymoAddIn, IDymoAddIn5
    {
        private int _copies;

        public string[] GetDymoPrinters()
        {
            return new[] { DymoLabelSoftware.PrinterName };
        }

        public bool Open(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            DymoLabelSoftware.Open(fileName);
            return true;
        }

        public void Show()
        {
            DymoLabelSoftware.Record("Vorschau");
        }

        public void StartPrintJob()
        {
            _copies = 0;
        }

        public void Print(int copies, bool showDialog)
        {
            _copies += copies;
        }

        public void EndPrintJob()
        {
            DymoLabelSoftware.Record("Druck " + _copies + "x");
        }
    }
}
