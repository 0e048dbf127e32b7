using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Shows the details of balances (the circles behind them, one row each) in a window.
    /// </summary>
    public interface IPluginDetails : IPlugin
    {
        void Show(Details details);
    }
}
