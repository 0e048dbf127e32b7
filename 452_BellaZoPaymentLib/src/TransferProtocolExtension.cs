/*
 * Saves transfer protocols on a thread-pool task so the caller is not held up, and traces any
 * failure instead of passing it on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    public static class TransferProtocolExtension
    {
        /// <summary>
        /// Stores the protocols (null ones left out) on a worker thread; a failure is traced.
        /// </summary>
        public static Task WriteTransferProtocolsAsync(this IEnumerable<TransferProtocol> transferProtocols, IPluginModelFacade pluginModelFacade)
        {
            // The protocols are collected before Task.Run, so the source is enumerated on the
            // calling thread. With no protocols, an already completed task is returned.
            var protocols = transferProtocols.Where(p => p != null).ToArray();
            if (protocols.Length == 0)
            {
                return Task.FromResult(0);
            }
            return Task.Run(() =>
            {
                try
                {
                    pluginModelFacade.Save(protocols);
                }
                catch (Exception exception)
                {
                    // The exception is not rethrown, so the returned task never faults.
                    Trace.WriteLine(exception);
                }
            });
        }
    }
}
