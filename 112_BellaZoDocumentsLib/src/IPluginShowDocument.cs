using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Documents.Lib
{
	/// <summary>
	/// Shows the document linked to an accounting circle.
	/// </summary>
	public interface IPluginShowDocument : IPlugin
	{
		string Caption { get; }

		bool HasLinkedDocument(AccountingCircle accountingCircle);

		void ShowDocument(AccountingCircle accountingCircle);
	}
}
