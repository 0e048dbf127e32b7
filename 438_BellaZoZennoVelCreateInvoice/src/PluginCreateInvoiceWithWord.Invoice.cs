using BellaZo.Base.Lib;
using BellaZo.ZennoVel.Lib;

namespace BellaZo.ZennoVel.CreateInvoice
{
	/// <summary>
	/// The Word invoice is the program's invoice (IPluginCreateInvoice), e.g. for the voucher of a
	/// commitment (027): an invoice for each circle.
	/// </summary>
	public sealed partial class PluginCreateInvoiceWithWord : IPluginCreateInvoice
	{
		bool IPluginCreateInvoice.Handle(AccountingCircle accountingCircle)
		{
			return Handle(accountingCircle);
		}

		public void CreateInvoice(AccountingCircle[] accountingCircles)
		{
			foreach (AccountingCircle accountingCircle in accountingCircles)
			{
				CreateInvoice(accountingCircle);
			}
		}
	}
}
