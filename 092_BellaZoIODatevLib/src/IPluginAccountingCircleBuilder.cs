/*
 * Plugin that takes an array of booking import rows and an ImportParameter and builds consolidated
 * accounting circles, returned as an AccountingCircleBuilderResult. It reports progress as an int.
 * The plugins it works with (open items, transaction data, auth, model facade and services) are
 * settable properties.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginAccountingCircleBuilder : global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        AccountingCircleBuilderResult CreateAccountingCirclesConsolidated(IIORowDatevBookStack[] importData, ImportParameter importParameter);
        event EventHandler<TypedEventArgs<int>> Progress;

        IPluginServiceCreateOpenItem PluginCreateOpenItem { get; set; }
        IPluginTransactionDataFacade PluginRpTransactionDataFacade { get; set; }
        IPluginAuth PluginAuth { get; set; }
        IPluginModelFacade PluginModelFacade { get; set; }
        IPluginServices PluginServices { get; set; }
    }
}
