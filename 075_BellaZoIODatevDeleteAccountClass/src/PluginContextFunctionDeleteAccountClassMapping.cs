/*
 * Configures a generic delete plugin function for account class mapping items, setting its menu
 * caption, access right, confirmation question and error texts from resources.
 */
using Lib = BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.DeleteAccountClassMapping
{
	public sealed class PluginContextFunctionDeleteAccountClassMapping : BellaZo.MelnoFen.Lib.TemplatePluginContextFunctionDelete<BellaZo.IO.Datev.Lib.IDatevAccountClassMapping>
	{
		public PluginContextFunctionDeleteAccountClassMapping()
		{
			CaptionSingular = Properties.Resources.MenuCaption;
			// Deletion is guarded by the edit-mappings access path, and its caption and
			// description come from the shared Lib resources rather than this plugin's own.
			AccessPath = "io/execute_io_form/datev/a-settings/c-edit_account_class_mappings";
			AccessCaption = Lib.Properties.Resources.AccessCaptionEditAccountClassMappings;
			AccessDescription = Lib.Properties.Resources.AccessDescriptionEditAccountClassMappings;
			QuestionText = Properties.Resources.QuestionText;
			QuestionCaption = Properties.Resources.QuestionCaption;
			ErrorCaption = Properties.Resources.ErrorCaption;
			ErrorText = Properties.Resources.ErrorText;
		}
	}
}
