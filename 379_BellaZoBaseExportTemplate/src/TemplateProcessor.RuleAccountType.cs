using BellaZo.Base.Lib;

namespace BellaZo.Base.ExportTemplate
{
	internal partial class TemplateProcessor
	{
		/// <summary>
		/// The number of the main account type an internal type belongs to (the rule account type
		/// the template parser creates it under); empty for every other type.
		/// </summary>
		static string GetRuleAccountTypeNumber(IAccountType type)
		{
			return type is IInternalAccountType && type.Main != null ? type.Main.Number : string.Empty;
		}
	}
}
