/*
 * Deletes a continuous obligation through the base delete template, but declines while an open
 * obligation form still holds that same obligation. The constructor sets the captions, access path
 * and confirmation question the template uses.
 */
using System.Linq;
using MelnoFen.Kernel;
using MelnoFen.Kernel.Attributes;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Plugins
{
	public sealed class PluginDeleteContinuousObligation : TemplatePluginContextFunctionDelete<ContinuousObligation>
	{
		[Requirement]
		public IPluginMdiChildFormsManagement PluginMdiChildFormsManagement{get;set;}
		public PluginDeleteContinuousObligation()
		{
			CaptionSingular = Resources.MenuSingularCaption;
			AccessPath = "continuousObligations/management/deleteContinuousObligation";
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.AccessDescription;
			QuestionText = Resources.QuestionText;
			QuestionCaption = Resources.QuestionCaption;
		}

		protected override bool Handle(ContinuousObligation obligation)
		{
			// Compares with == against each open form's ObligationOriginal, so only an obligation
			// not shown in any such form reaches base.Handle.
			if (PluginMdiChildFormsManagement.GetAll<FormContinuousObligation>().Any(f=>f.ObligationOriginal == obligation))
				return false;
			return base.Handle(obligation);
		}
	}
}
