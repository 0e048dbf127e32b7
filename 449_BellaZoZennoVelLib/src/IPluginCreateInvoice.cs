using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.ZennoVel.Lib
{
    /// <summary>
    /// Creates invoices (vouchers) for accounting circles, e.g. the preview circle of a
    /// commitment; Handle tells whether it can for the circle.
    /// </summary>
    public interface IPluginCreateInvoice : IPlugin
    {
        bool Handle(AccountingCircle accountingCircle);

        void CreateInvoice(AccountingCircle[] accountingCircles);
    }
}
