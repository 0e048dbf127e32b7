// Stand-in for ComponentOne C1Excel's CompatibilityMode, written for this project from its
// callers (385 ControlImportAccountSettings): the one value they set.
namespace C1.C1Excel
{
    public enum CompatibilityMode
    {
        Excel2007
    }
}
