using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Marks a bank data exchange by a method of its own (files).
    /// </summary>
    public interface IPluginBankDataExchangeMethod : IPlugin
    {
    }
}
