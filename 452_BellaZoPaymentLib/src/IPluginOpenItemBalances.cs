using System.Collections.Generic;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The balances of a client's open items that are not cleared.
    /// </summary>
    public interface IPluginOpenItemBalances : IPlugin
    {
        /// <summary>
        /// Of booked and dynamic circles.
        /// </summary>
        IEnumerable<SimpleBalance> GetOpenItemBalances(IMandatoryClient mandatoryClient);

        /// <summary>
        /// Of booked circles only; the open items of the mandates' accounts among them.
        /// </summary>
        IEnumerable<SimpleBalance> GetRealOpenItemBalances(IMandatoryClient mandatoryClient, IInternalAccountType mandates);
    }
}
