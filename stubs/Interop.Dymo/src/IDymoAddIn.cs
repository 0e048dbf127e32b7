// Stand-in for the DYMO Label software's COM interface, written for this project from its caller
// (286 PluginServicePrintDymoLabel.Init): the printers it can print on.
namespace Dymo
{
    public interface IDymoAddIn
    {
        string[] GetDymoPrinters();
    }
}
