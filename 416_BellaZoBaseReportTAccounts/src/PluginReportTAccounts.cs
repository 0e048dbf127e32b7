/*
 * Opens a window with the T accounts of one accounting circle as a child of the main MDI window.
 * The form first receives all available document types, mandatory clients and assessments, then
 * the circle itself. It is shown without a dialog, so Execute returns at once.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportTAccounts.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.ReportTAccounts
{
	/// <summary>
	/// Context function on a circle: shows its postings as T accounts in a window of the main
	/// window.
	/// </summary>
	[ContextFunction(typeof(AccountingCircle), Resources = typeof(Resources), Caption = nameof(Resources.Caption), Category = ContextFunctionCategory.Report, Rank = "base-10_report_60_t_accounts")]
	public sealed class PluginReportTAccounts : Plugin
	{
		[Requirement]
		public IPluginMdi PluginMdi { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		public void Execute(AccountingCircle accountingCircle)
		{
			// The caption joins the resource text and the circle's document number with a space.
			var form = new FormTAccounts
			{
				MdiParent = PluginMdi.MdiParent,
				Text = Resources.CaptionText + " " + accountingCircle.DocumentNumber
			};
			form.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
			form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
			form.AddRange(PluginModelFacade.GetAvailable<Assessment>());
			form.Add(accountingCircle);
			form.Show();
		}
	}
}
