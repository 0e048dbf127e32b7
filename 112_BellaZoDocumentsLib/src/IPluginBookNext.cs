using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// "Book next": offers the next document not yet booked to the booking form.
	/// </summary>
	public interface IPluginBookNext : IPlugin
	{
		void Execute();

		/// <summary>
		/// Opens the booking form with the circle made for the document and expects the document
		/// for it.
		/// </summary>
		void ToBookUseTemplate(DocumentInfo documentInfo, AccountingCircle accountingCircle);

		/// <summary>
		/// As above; the draft (if any) is resolved by the booking.
		/// </summary>
		void ToBookUseTemplate(DocumentInfo documentInfo, AccountingCircle accountingCircle, AccountingCircle draftToResolve);
	}
}
