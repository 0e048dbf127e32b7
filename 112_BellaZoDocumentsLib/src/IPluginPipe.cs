using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// The document expected to be booked next: the circle booked while it is expected gets the
	/// link to it.
	/// </summary>
	public interface IPluginPipe : IPlugin
	{
		event EventHandler ExpectedChanged;

		/// <summary>
		/// Expects the document for the circle offered to the booking (its template); the process
		/// shows the document meanwhile (null for none).
		/// </summary>
		void Expect(DocumentInfo documentInfo, AccountingCircle accountingCircle, Task<Process> process);

		DocumentInfo GetExpectedDocument();

		bool HasExpectedDocument();

		void ResetExpectedDocumentData();
	}
}
