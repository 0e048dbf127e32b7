/*
 * Opens an editing form for a continuous obligation, or brings forward a form already open for
 * that same instance. Before showing a new form, Prepare loads it with the accounting units,
 * document types, mandatory clients, obligations and tags it offers, and subscribes to its save
 * and delete events. When the form asks to save the obligation, Save reads its fields, builds a
 * ContinuousObligationData from the original obligation and these values, persists it, and then
 * closes the form. Other save and delete requests go straight to the persistence and model facade
 * plugins.
 */
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.EditContinuousObligation.Properties;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.ContinuousObligations.EditContinuousObligation
{
	[ContextFunction(typeof(ContinuousObligation), Resources = typeof(Resources), Caption = @"CaptionMenu", Category = ContextFunctionCategory.Edit, Rank = @"/b_accounting/continuousObligations")]
	public sealed class PluginEditContinuousObligation : PluginFunction, IPluginReportContinuousObligation
	{
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginAuth PluginAuth { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginMdiChildFormsManagement PluginMdiChildFormsManagement { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginPersistence PluginPersistence { get; set; }

		public bool CanExecute(ContinuousObligation continuousObligation)
		{
			return PluginAuth.Access(@"continuousObligations/management", false);
		}

		public void Execute(ContinuousObligation obligation)
		{
			// An empty caption makes Prepare fall back to Resources.CaptionForm.
			Execute(obligation, string.Empty);
		}

		private void Execute(ContinuousObligation obligation, string formCaption)
		{
			// A second request for the same obligation activates the existing form instead of
			// opening a duplicate.
			if (IsOpen(obligation))
			{
				ShowOpenForm(obligation);
			}
			else
			{
				FormContinuousObligation form = new FormContinuousObligation();
				// Prepare runs before Show, so the form's handlers and data are in place when it
				// first appears.
				Prepare(form, obligation, formCaption);
				form.Show();
			}
		}

		private void Form_DemandDelete(object sender, TypedEventArgs<IUserDeletableObject[]> e)
		{
			PluginModelFacade.Delete(e.Argument);
		}

		private void Form_DemandSave(object sender, TypedEventArgs<IIdObject[]> e)
		{
			PluginPersistence.Persist((IEnumerable<IIdObject>)e.Argument);
		}

		private static bool CanAccess(FormContinuousObligation form, ContinuousObligation obligation)
		{
			// The handle and disposal checks skip forms that are still listed but closed.
			// Reference equality means an equal but distinct obligation instance gets its own
			// form.
			return form.IsHandleCreated 
				&& !form.IsDisposed
				&& ReferenceEquals(form.ObligationOriginal, obligation);
		}

		private void Form_DemandSaveObligation(object sender, EventArgs e)
		{
			FormContinuousObligation form = (FormContinuousObligation)sender;
			Save(form, form.ObligationOriginal);
			// Close runs only after Save returns, so if persisting throws, the form stays open
			// with the user's input.
			form.Close();
		}

		private bool IsOpen(ContinuousObligation obligation)
		{
			return PluginMdiChildFormsManagement.GetAll<FormContinuousObligation>().Any(f => { return CanAccess(f, obligation); });
		}

		private void Prepare(FormContinuousObligation form, ContinuousObligation obligation, string formCaption)
		{
			form.AddRange(PluginModelFacade.GetAvailable<IAccountingUnit>().ToArray());
			form.AddRange(PluginModelFacade.GetAvailable<IDocumentType>().ToArray());
			IMandatoryClient[] mandatoryClients = PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray();
			form.AddRange(mandatoryClients.ToArray());
			form.VisibleMandatoryClient = mandatoryClients.AreMultiple();
			ContinuousObligation[] obligations = PluginModelFacade.GetAvailable<ContinuousObligation>().ToArray();
			form.AddRange(obligations);
			// Tags from every available obligation are merged, duplicates are dropped and the
			// result is sorted. For example, tags {b, a} and {a} become [a, b].
			form.AddRange(obligations.SelectMany(c => { return c.GetTags(); }).Distinct().OrderBy(t => { return t; }).ToArray());
			form.SetAllowManageRules(PluginAuth.Access(@"accounting/accounting/manage-rules"));
			form.DemandSave += Form_DemandSave;
			form.DemandDelete += Form_DemandDelete;
			form.DemandSaveObligation += Form_DemandSaveObligation;
			// Show passes Resources.CaptionContinuousObligationDetails here, while Execute passes
			// an empty string and gets the default caption.
			form.Text = (formCaption.IsNullOrWhiteSpace() ? Resources.CaptionForm : formCaption);
			form.Details = obligation.ToString();
			form.Set(obligation, PluginDefaultAccountingUnitResolver.AccountingUnit);
		}

		private void Save(FormContinuousObligation form, ContinuousObligation obligationBefore)
		{
			IDocumentType documentType = form.ObligationDocumentType;
			string number = form.ObligationNumber;
			string name = form.ObligationName;
			string description = form.ObligationDescription;
			string tags = form.ObligationTags;
			// If no begin date is entered, it becomes default(DateTime), which is
			// DateTime.MinValue.
			DateTime begin = form.ObligationBegin.GetValueOrDefault();
			DateTime? end = form.ObligationEnd;
			RecurringDates dates = form.ObligationDates;
			string text = form.ObligationText;
			string memo = form.ObligationMemo;
			TemplateAccountingCircle templateAccountingCircle = form.CreateTemplateAccountingCircle(PluginDefaultAccountingUnitResolver.AccountingUnit);
			// When the rebuilt template equals the stored one, the stored instance is reused so
			// that it keeps its existing Id.
			if (obligationBefore.TemplateAccountingCircle.Equals(templateAccountingCircle))
			{
				templateAccountingCircle = obligationBefore.TemplateAccountingCircle;
			}
			ContinuousObligationData newObligation = new ContinuousObligationData(obligationBefore, documentType, templateAccountingCircle, number, name, description, begin, end, dates, tags, text, memo);
			// The template is passed for separate persisting only while its Id is zero or
			// negative; otherwise null is passed.
			PluginPersistence.Persist(newObligation, templateAccountingCircle.Id <= 0 ? templateAccountingCircle : null);
		}

		private void ShowOpenForm(ContinuousObligation obligation)
		{
			// If the form closed after IsOpen checked, FirstOrDefault returns null and nothing is
			// activated.
			FormContinuousObligation openForm = PluginMdiChildFormsManagement.GetAll<FormContinuousObligation>().FirstOrDefault(f => { return CanAccess(f, obligation); });
			openForm?.Activate();
		}

		public void Show(ContinuousObligation continuousObligation)
		{
			Execute(continuousObligation, Resources.CaptionContinuousObligationDetails);
		}
	}
}
