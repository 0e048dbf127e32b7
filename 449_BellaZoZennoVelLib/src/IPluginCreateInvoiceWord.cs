using System.Collections.Specialized;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.ZennoVel.Lib
{
    /// <summary>
    /// Creates an invoice for an accounting circle from a Word template, its fields filled from
    /// the circle, its accounts and their contacts (and from the parameters handed in).
    /// </summary>
    public interface IPluginCreateInvoiceWord : IPlugin
    {
        bool Handle(AccountingCircle accountingCircle);

        void CreateInvoice(AccountingCircle accountingCircle);

        void CreateInvoice(AccountingCircle accountingCircle, StringDictionary parameter);
    }
}
