// Stand-in for the DYMO Label software's COM interface, written for this project from its caller
// (286 PluginServicePrintDymoLabel.Print): open a label file, show it, print it.
namespace Dymo
{
    public interface IDymoAddIn5
    {
        bool Open(string fileName);

        void Show();

        void StartPrintJob();

        void Print(int copies, bool showDialog);

        void EndPrintJob();
    }
}
