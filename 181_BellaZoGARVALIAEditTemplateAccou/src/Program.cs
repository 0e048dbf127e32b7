/*
 * Provides an editing plugin for the internal accounting degree template of an assessment item.
 * FillControl loads the current link's assessment item into the control, which tracks modified and
 * savable state and collects items to add, data to add and items to delete. Save copies those
 * three collections and writes them through a transaction repeater set up with a retry question.
 * When the repeater returns true, the control is reloaded from the same item.
 */
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal
{
	#region class PluginEditTemplateAccountingDegreeInternal

	public sealed class PluginEditTemplateAccountingDegreeInternal : TemplatePluginControlContext<
		BellaZo.GARVALIA.Lib.AssessmentItemAssessmentSchemaLink, ControlTemplateAccountingDegreeInternal>,
		BellaZo.GARVALIA.Lib.IAssessmentItemControlExtension
	{
		#region class properties

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		#endregion

		#region constructors / destructor

		public PluginEditTemplateAccountingDegreeInternal()
		{
			Caption = BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.Properties.Resources.Caption;
			Rank = 7;
		}

		#endregion

		#region Abstract methods

		protected override void ClearControl()
		{
			BaseControl.Clear();
		}

		/// <summary>
		/// Registers the parent access path, with an empty description, before the template-edit
		/// path nested under it.
		/// </summary>
		protected override void DefineAccess()
		{
			DefineAccess(
				"accounting/garvalia/b-management/b-assessment_item",
				BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.Properties.Resources.AccessCaptionBase,
				"");
			DefineAccess(
				"accounting/garvalia/b-management/b-assessment_item/t-template_degree_internal_edit",
				BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.Properties.Resources.AccessCaption,
				BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.Properties.Resources.AccessDescription);
		}

		protected override void FillControl()
		{
			// Formular füllen
			BaseControl.Clear();
			// Clear runs first, so a null Current leaves the form empty instead of showing the
			// previous item.
			if (Current != null)
				BaseControl.Set(Current.AssessmentItem);
		}

		protected override bool IsModified()
		{
			return (BaseControl.Modified);
		}

		protected override bool IsSavable()
		{
			return (BaseControl.Savable);
		}

		protected override void Save()
		{
			Lib.IAssessmentItemBase template = Current.AssessmentItem;
			// ToArray fixes the lists before the repeater starts, so every retry saves the same
			// items.
			var templateItemsToAdd = BaseControl.TemplateItemsToAdd.ToArray();
			var templateDataItemsToAdd = BaseControl.TemplateItemsDataToAdd.ToArray();
			var templateItemsToDelete = BaseControl.TemplateItemsToDelete.ToArray();

			if (PluginTransactionRepeater.
				Clone(BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.Properties.Resources.QuestionTextSaveErrorRetry, string.Empty).
				Start(() => Save(templateItemsToAdd, templateDataItemsToAdd, templateItemsToDelete)))
			{
				// Reloads from the item read before saving; this is skipped when that item is null
				// or the repeater returns false.
				if (template != null) BaseControl.Set(template);
			}
		}

		protected override void UpdateAccess()
		{
			OnChanged();
		}

		#endregion

		void Save(Lib.ITemplateAccountingDegreeInternalItem[] templateItemsToAdd,
			Lib.TemplateAccountingDegreeInternalItemData[] templateDataItemsToAdd,
			Lib.ITemplateAccountingDegreeInternalItem[] templateItemsToDelete)
		{
			// Empty arrays are skipped, so the facade is called only for non-empty sets, and
			// additions are written before deletions.
			if (templateItemsToAdd.Any())
				PluginModelFacade.Save(templateItemsToAdd);
			if (templateDataItemsToAdd.Any())
				PluginModelFacade.Save(templateDataItemsToAdd);
			if (templateItemsToDelete.Any())
				PluginModelFacade.Delete(templateItemsToDelete);
		}
	}

	#endregion
}
