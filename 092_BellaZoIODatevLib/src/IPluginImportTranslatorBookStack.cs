/*
 * Booking import translator with the ReplaceAccountingKey40_80 switch, switches for ignoring cost
 * center or cost object data, and a CareDataSupporter setting.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginImportTranslatorBookStack : IPluginImportTranslator<IIORowDatevBookStack>
    {
        bool ReplaceAccountingKey40_80 { get; set; }
        CareDataSupporter CareDataSupporter { get; set; }
        bool IgnoreInformationCostCenter { get; set; }
        bool IgnoreInformationCostObject { get; set; }
    }
}
