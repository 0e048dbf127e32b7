/*
 * Adds two navigation commands to an accounting circle's context menu, both leading to its
 * continuous obligation. One opens the obligation in the management list and the other opens its
 * detail report. Both are offered only when the user has the management permission and the circle
 * has a link; the list command also requires an existing, non-deleted obligation.
 */
namespace BellaZo.ContinuousObligations.Plugins
{
	using global::MelnoFen.Kernel.Attributes;
    using BellaZo.Base.Lib;
    using BellaZo.ContinuousObligations.Lib;
    using BellaZo.ContinuousObligations.Properties;
    using BellaZo.MelnoFen.Lib;
    using BellaZo.MelnoFen.Lib.Attributes;
    using System.Windows.Forms;

	/// <summary>
	/// The attributes bind caption, availability check and action by nameof, so renaming a method
	/// here keeps the binding intact.
	/// </summary>
	[ContextFunction(
    typeof(AccountingCircle),
    Resources   = typeof(Resources),
    Caption     = nameof(Resources.CaptionShowInList),
    CanExecute  = nameof(CanExecuteShowInList),
    Execute     = nameof(ExecuteShowInList),
    Category    = ContextFunctionCategory.Navigate,
    Shortcut    = Keys.O | Keys.Control,
    Rank        = "continuousobligation-show")]
    [ContextFunction(
    typeof(AccountingCircle),
    Resources   = typeof(Resources),
    Caption     = nameof(Resources.CaptionShowDetails),
    CanExecute  = nameof(CanExecuteShowDetails),
    Execute     = nameof(ExecuteShowDetails),
    Category    = ContextFunctionCategory.Navigate,
    Rank        = "continuousobligation-show-details")]
    public class PluginShowAccountingCircleObligation : PluginContextFunctionOnAccountingCircle
    {
        public string Caption => Resources.CaptionShowInList;
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }
        [Requirement]
        public Lib.IPluginManagement PluginManagement { get; set; }
        [Requirement]
        public IPluginReportContinuousObligation PluginReportContinuousObligation { get; set; }

		public bool CanExecuteShowDetails(AccountingCircle accountingCircle) => CanExecuteCommon(accountingCircle);
		/// <summary>
		/// If no obligation is found, ?.IsDeleted yields null, ?? true turns it into true, and the
		/// negation gives false, so the command is disabled.
		/// </summary>
		public bool CanExecuteShowInList(AccountingCircle accountingCircle) => CanExecuteCommon(accountingCircle) &&
            !(GetContinuousObligation(accountingCircle)?.IsDeleted ?? true);

        public void ExecuteShowDetails(AccountingCircle accountingCircle) => PluginReportContinuousObligation.Show(GetContinuousObligation(accountingCircle));
        public void ExecuteShowInList(AccountingCircle accountingCircle) => PluginManagement.Show(GetContinuousObligation(accountingCircle));

        /// <summary>
        /// &amp;&amp; short-circuits, so HasLink runs only after the permission check passes.
        /// </summary>
        private bool CanExecuteCommon(AccountingCircle accountingCircle) => PluginAuth.Access("continuousObligations/management") && HasLink(accountingCircle);
	}
}
