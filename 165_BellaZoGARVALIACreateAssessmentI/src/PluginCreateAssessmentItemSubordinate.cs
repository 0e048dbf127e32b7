/*
 * Lets a user create a subordinate under an assessment item from a dialog. Handle offers the
 * function only when the context holds an Assessment and the item's proceeding has a
 * break-condition, preliminary or parallel-closing container. Call shows the form and, on OK,
 * opens a TransactionScope around TrySave. TrySave copies the form values into locals and runs
 * Save through a cloned transaction repeater. Save creates the subordinate and, when asked, a
 * change-in-value base for it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.CreateAssessmentItemSubordinate.Properties;
using BellaZo.MelnoFen.Lib;
using ResourceManager = BellaZo.GARVALIA.CreateAssessmentItemSubordinate.Properties.Resources;
using System.Transactions;
using System;

namespace BellaZo.GARVALIA.CreateAssessmentItemSubordinate
{
	/// <summary>
	/// Definition of createAssessmentItemSubordinate context function.
	/// </summary>
	public sealed class PluginCreateAssessmentItemSubordinate : TemplatePluginContextFunctionAccess<IAssessmentItemBase>
	{
		/// <summary>
		/// Initializes a new instance of the PluginCreateAssessmentItemSubordinate class.
		/// </summary>
		public PluginCreateAssessmentItemSubordinate()
			: base()
		{
			CaptionSingular = Resources.Caption;
			CaptionPlural = CaptionSingular;
			Category = ContextFunctionCategory.File;
			AccessCaption = ResourceManager.AccessCaption;
			AccessPath = "accounting/garvalia/b-management/b-assessment_item/s-create_subordinate";
			AccessDescription = ResourceManager.AccessDescription;
			Rank = "garvalia-1create-assessment_item_subordinate";
		}

		/// <summary>
		/// Gets and sets the available IPluginAssessmentItemCreation.
		/// </summary>
		[Requirement]
		public IPluginAssessmentItemCreation PluginAssessmentItemCreation { get; set; }

		/// <summary>
		/// Gets and sets the available IPluginModelFacade exposing the IModelFacade interface.
		/// </summary>
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		/// <summary>
		/// Gets and sets the available IPluginTransactionRepeater exposing the ITransactionRepater interface.
		/// </summary>
		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		/// <summary>
		/// Handles function call.
		/// Opens the subordinate creation form. 
		/// </summary>
		protected override void Call(IAssessmentItemBase assessmentItemBase)
		{
			using (FormCreateAssessmentItemSubordinate formCreateAssessmentItemSubordinate = new FormCreateAssessmentItemSubordinate())
			{
				// Handle only returns true when the context contains an Assessment, so this lookup
				// relies on that check.
				Assessment assessmentSchema = Context.Get<Assessment>();
				// The cast relies on Handle having required IsAssessmentItem.
				IAssessmentItem assessmentItem = (IAssessmentItem)assessmentItemBase;
				formCreateAssessmentItemSubordinate.Set(assessmentItem, assessmentSchema);
				// Any result other than OK, such as Cancel, skips saving; the using block still
				// disposes the form.
				if (formCreateAssessmentItemSubordinate.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// If TrySave throws, Complete is never reached and disposing the scope
						// rolls the transaction back.
						using (TransactionScope transactionScope = new TransactionScope())
						{
							TrySave(formCreateAssessmentItemSubordinate, assessmentItem, assessmentSchema);
							transactionScope.Complete();
						}
					}
					catch (Exception ex)
					{
						// The exception is traced and a generic failure message shown, but it is
						// not rethrown, so the caller sees no error.
						Trace.WriteLine(ex);
						_ = MessageBox.Show(ResourceManager.MessageCreationFailure);
					}
				}
			}
		}

		/// <summary>
		/// Returns whether the function can handle the selecteded objects in the context.
		/// </summary>
		protected override bool Handle(IAssessmentItemBase assessmentItemBase)
		{
			// The context check runs first and short-circuits, so the proceeding's container flags
			// are read only for assessment items in an assessment context.
			return Context.Contains<Assessment>() && 
				assessmentItemBase.IsAssessmentItem &&
				(assessmentItemBase.Proceeding.HasContainerBreakCondition || 
				assessmentItemBase.Proceeding.HasContainerPreliminary || 
				assessmentItemBase.Proceeding.HasContainerParallelClosing);
		}

		/// <summary>
		/// Saves the object.
		/// </summary>
		private void Save(IAssessmentItem assessmentItem, string valueNumber, string valueName, string valueDescription, ContainerType valueContainerType,
			bool valueIsAutomaticClosing, Assessment assessmentSchema, IFunctionConfiguration valueFunctionConfiguration, DateTime valueBegin)
		{
			// The subordinate takes the parent's proceeding and the class of the parent's main
			// account, so only number, name, description and container type come from the form.
			IAssessmentItemSubordinate assessmentItemSubordinate = PluginAssessmentItemCreation.CreateAssessmentItemSubordinate(assessmentItem.Proceeding, assessmentItem, valueNumber, valueName, valueDescription, 
				assessmentItem.MainAccount.Class, valueContainerType);
			// Change-in-value data is created only when automatic closing was chosen and the
			// parent already has a change-in-value base for this schema.
			if (valueIsAutomaticClosing && assessmentItem.HasChangeInValueBase(assessmentSchema))
			{
				ChangeInValueBase changeInValueBase = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(assessmentItemSubordinate, assessmentSchema));
				// The new record starts with zero amounts and an empty text, and copies the
				// parent's change-in-value periods for the schema.
				ChangeInValueBaseData changeInValueBaseData = new ChangeInValueBaseData(changeInValueBase, valueFunctionConfiguration, valueBegin, assessmentItem.GetChangeInValuePeriods(assessmentSchema), 0m, 0, string.Empty);
				changeInValueBase.Add(changeInValueBaseData);
				// The base is saved before its data record.
				PluginModelFacade.Save<IChangeInValueBase>(changeInValueBase);
				PluginModelFacade.Save(changeInValueBaseData);
			}
		}

		/// <summary>
		/// Tries to save the object.
		/// </summary>
		private void TrySave(FormCreateAssessmentItemSubordinate form, IAssessmentItem assessmentItem, Assessment assessmentSchema)
		{
			// The values are read from the form here, so the delegate below captures these locals
			// rather than the form.
			string valueNumber = form.ValueNumber;
			string valueName = form.ValueName;
			string valueDescription = form.ValueDescription;
			ContainerType valueContainerType = form.ValueContainerType;
			bool valueIsAutomaticClosing = form.ValueIsAutomaticClosing;
			IFunctionConfiguration valueFunctionConfiguration = form.ValueFunctionConfiguration;
			// An empty begin date becomes default(DateTime), that is DateTime.MinValue.
			DateTime valueBegin = form.ValueBegin.GetValueOrDefault();
			PluginTransactionRepeater.Clone(Resources.MessageCreationFailure, string.Empty).Start(() =>
			{
				Save(assessmentItem, valueNumber, valueName, valueDescription, valueContainerType, valueIsAutomaticClosing, assessmentSchema, valueFunctionConfiguration, valueBegin);
			});
		}
	}
}
