using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// A side panel of the budget window for the selected plan, row or position.
    /// </summary>
    public interface IPluginControl : IPluginControl<IExtensionContext>
    {
    }
}
