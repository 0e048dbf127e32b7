/*
 * Configures the generic delete template for IDatevAccountMapping items by filling in its caption,
 * access entry and confirmation and error texts from resources.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.DeleteAccountMapping
{
	public sealed class PluginContextFunctionDeleteAccountMapping : TemplatePluginContextFunctionDelete<IDatevAccountMapping>
	{
		public PluginContextFunctionDeleteAccountMapping()
		{
			CaptionSingular = Properties.Resources.MenuCaption;

			// The access caption and description reuse the shared library's edit-account-mappings
			// texts.
			AccessPath = "io/execute_io_form/datev/a-settings/b-edit_account_mappings";
			AccessCaption = Lib.Properties.Resources.AccessCaptionEditAccountMappings;
			AccessDescription = Lib.Properties.Resources.AccessDescriptionEditAccountMappings;

			// These texts come from this assembly's own resources.
			QuestionText = Properties.Resources.QuestionText;
			QuestionCaption = Properties.Resources.QuestionCaption;
			ErrorCaption = Properties.Resources.ErrorCaption;
			ErrorText = Properties.Resources.ErrorText;
		} // constructor
	} // PluginContextFunctionDeleteAccountMapping
} // BellaZo.IO.Datev.DeleteAccountMapping
