/*
 * Converts PaymentSetting objects to and from stored rows for the deletable plugin model base.
 * ObjectToInsertParams turns a setting into an ordered insert parameter array, and RowToObject
 * rebuilds a setting by reading row columns 1 to 12. The constructor sets the configuration from
 * embedded resources and enables AutoLoad.
 */
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ModelPaymentSetting
{
    public sealed class PluginModelPaymentSetting : PluginModelDeletable<PaymentSetting>
    {
        public PluginModelPaymentSetting()
        {
            Config = Properties.Resources.Config;
            AutoLoad = true;
        }
        protected override object[] ObjectToInsertParams(PaymentSetting setting)
        {
            // The order of this array must match the column order that RowToObject reads back;
            // swapping two entries would store values in the wrong columns.
            return new object[] {
                setting.MandatoryClient,
                setting.Difference,
                setting.Payment,
                setting.TaxOffice,
                setting.CreditorId,
                setting.Mandates,
                setting.FourEyesPrinciple,
                setting.DialogInstructionAfterBooking,
                setting.DialogPayoutAfterBooking,
                setting.TemplatePayoutReceipt,
                setting.DialogAcceptanceAfterBooking,
                setting.TemplateAcceptanceReceipt
            };
        }
        protected override PaymentSetting RowToObject()
        {
            // Each read's type lines up with the insert array by position, so column 1 maps to
            // MandatoryClient and column 12 to TemplateAcceptanceReceipt. Column 0 is not read
            // here.
            return new PaymentSetting(
                Read<Base.Lib.IMandatoryClient>(1),
                Read<Base.Lib.IMainAccount>(2),
                Read<Base.Lib.IMainAccount>(3),
                Read<Base.Lib.IMainAccount>(4),
                ReadString(5),
                Read<Base.Lib.IInternalAccountType>(6),
                ReadBool(7),
                ReadBool(8),
                ReadBool(9),
                ReadString(10),
                ReadBool(11),
                ReadString(12)
            );
        }
    }
}
