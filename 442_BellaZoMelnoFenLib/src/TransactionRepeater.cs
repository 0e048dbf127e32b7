using System;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Runs an action through a copy of the program's <see cref="IPluginTransactionRepeater"/>: in
    /// a transaction, repeated after connection failures.
    /// </summary>
    public sealed class TransactionRepeater
    {
        /// <summary>
        /// False when the action was not done (given up or cancelled).
        /// </summary>
        public bool Start(Action action)
        {
            return MicroKernel.Singleton.GetPlugin<IPluginTransactionRepeater>().Clone().Start(action);
        }
    }
}
