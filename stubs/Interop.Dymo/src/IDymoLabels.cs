// Stand-in for the DYMO Label software's COM interface, written for this project from its caller
// (286 PluginServicePrintDymoLabel.SetFields): the text of a field on the open label.
namespace Dymo
{
    public interface IDymoLabels
    {
        void SetField(string name, string text);
    }
}
