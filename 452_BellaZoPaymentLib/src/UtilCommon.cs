/*
 * Forwards an array of transfer protocols to the WriteTransferProtocolsAsync extension, which
 * saves them in the background.
 */
using System.Threading.Tasks;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    public static class UtilCommon
    {
        public static Task WriteTransferProtocolsAsync(TransferProtocol[] transferProtocols, IPluginModelFacade pluginModelFacade)
        {
            return transferProtocols.WriteTransferProtocolsAsync(pluginModelFacade);
        }
    }
}
