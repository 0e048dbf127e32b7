// Stand-in for the DYMO Label software's labels object, written for this project from its caller
// (286): sets the field texts of the label that is open.
namespace Dymo
{
    public class DymoLabelsClass : IDymoLabels
    {
        public void SetField(string name, string text)
        {
            DymoLabelSoftware.SetField(name, text);
        }
    }
}
