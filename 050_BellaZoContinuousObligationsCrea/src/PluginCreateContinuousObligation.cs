/*
 * Opens a child form for creating a continuous obligation, either blank, from an existing
 * obligation used as a template, or from an accounting circle. Each Execute overload wraps its
 * argument in a list and passes it to Call. Prepare then fills the form with the available lookup
 * data, subscribes to its demand events and picks a mode from the first context item. The
 * obligation is saved only when the form raises DemandSaveObligation: Save builds the obligation,
 * its data and template circle, and persists them together. Process is not used by this form and
 * throws.
 */
using System.Collections;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.CreateContinuousObligations.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Book.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.ContinuousObligations.CreateContinuousObligations
{
	/// <summary>
	/// One attribute per context type registers this function for both AccountingCircle and
	/// ContinuousObligation, matching the two Execute overloads.
	/// </summary>
	[ContextFunctionAttribute(typeof(AccountingCircle),   Resources = typeof(BellaZo.ContinuousObligations.CreateContinuousObligations.Properties.Resources), Caption = "MenuCaptionCreateFromTemplate", Category = ContextFunctionCategory.Document, Rank = "continuousobligation-create")]
	[ContextFunctionAttribute(typeof(ContinuousObligation), Resources = typeof(BellaZo.ContinuousObligations.CreateContinuousObligations.Properties.Resources), Caption = "MenuCaptionCreateFromTemplate", Category = ContextFunctionCategory.Controller, Rank = "/b_accounting/continuousObligations")]
	public sealed class PluginCreateContinuousObligation : PluginFunctionChildForm<Lib.IPluginManagement, FormContinuousObligation>
	{
		public PluginCreateContinuousObligation()
		{
			this.Caption = Resources.MenuCaption;

			this.MenuPathBase    = "/menu";
			// Derived from the base, giving "/menu/create".
			this.MenuPath        = this.MenuPathBase + "/create";
			this.MenuCaptionBase = Resources.MenuCaptionBase;

			this.HelpTopic = "456.html";
		}

		[Requirement]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

		[Requirement]
		public IPluginPersistence PluginPersistence { get; set; } = null!;

		/// <summary>
		/// Both conditions must hold, so a cancellation circle yields false even when the access
		/// right is granted.
		/// </summary>
		public bool CanExecute(AccountingCircle accountingCircle)
		{
			return PluginAuth.Access("continuousObligations/management") && !accountingCircle.IsCancelation;
		}

		/// <summary>
		/// Always returns null. A created obligation is passed on through OnDemand in Save, not
		/// through this return value.
		/// </summary>
		public ContinuousObligation? Execute(ContinuousObligation continuousObligation)
		{
			this.Call(new ArrayList { continuousObligation });

			return null;
		}

		public ContinuousObligation? Execute(AccountingCircle accountingCircle)
		{
			this.Call(new ArrayList { accountingCircle });

			return null;
		}

		protected override void Prepare(FormContinuousObligation form, ArrayList? context)
		{
			form.AddRange(this.PluginModelFacade.GetAvailable<IAccountingUnit>().ToArray());
			form.AddRange(this.PluginModelFacade.GetAvailable<IDocumentType    >().ToArray());

			var mandatoryClients = this.PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray();

			form.AddRange(mandatoryClients);
			form.VisibleMandatoryClient = mandatoryClients.AreMultiple();

			var obligations = this.PluginModelFacade.GetAvailable<BellaZo.ContinuousObligations.Lib.ContinuousObligation>().ToArray();

			form.AddRange    (obligations);
			// Tags from all obligations are merged, deduplicated and sorted, so obligations tagged
			// {b, a} and {a} give [a, b].
			form.AddRange    (obligations.SelectMany(c => c.GetTags()).Distinct().OrderBy(t => t).ToArray());

			form.SetAllowManageRules(this.PluginAuth.Access("accounting/accounting/manage-rules"));

			// These handlers carry all further work. The form's edits only reach persistence or
			// deletion through them.
			form.DemandSave             += this.Form_DemandSave;
			form.DemandDelete           += this.Form_DemandDelete;
			form.DemandSaveObligation   += this.Form_DemandSaveObligation;

			form.Text = Resources.FormCaption;
			object? context0 = null;

			// With a null or empty context, context0 stays null and the default branch runs, which
			// only assigns the next free number.
			if (context != null && context.Count > 0)
			{
				context0 = context[0];
			}

			switch(context0)
			{
				// Unlike the other branches, this one does not assign ObligationNumber. The rows
				// come from a circle rebuilt from the template's stored accounting circle.
				case ContinuousObligation obligation:
					form.Details = Resources.FormDetailCreateFromTemplate + " " + Resources.DetailObligation;
					form.Set(obligation);

					var templateAccountingCircle = AccountingCircleCreator.CreateFrom(obligation.TemplateAccountingCircle);

					form.Set(templateAccountingCircle.Rows);
					break;

				case AccountingCircle accountingCircle:
					form.Details = Resources.FormDetailCreateFromTemplate + " " + Resources.DetailAccountingCircle;
					form.Set(accountingCircle);

					// The options take the source circle's UserCreation and exclude existing open
					// items from the template rows.
					var accountingCircleCreationOptions = new AccountingCircleCreationOptions(accountingCircle.UserCreation) { ExcludeExistingOpenItems = true };

					var template = AccountingCircleCreator.CreateTemplateFrom(accountingCircle, accountingCircleCreationOptions);

					form.Set(template.Rows);
					form.ObligationNumber = obligations.NextNumber();
					break;

				default:
					form.ObligationNumber = obligations.NextNumber();
					break;
			}
		}

		protected override void Process(FormContinuousObligation form)
		{
			throw new System.NotSupportedException("Methode wird nur für Formulare vom Typ FormDialog unterstützt.");
		}

		void Form_DemandDelete(object? sender, TypedEventArgs<IUserDeletableObject[]> e)
		{
			this.PluginModelFacade.Delete(e.Argument);
		}

		void Form_DemandSave(object? sender, TypedEventArgs<IIdObject[]> e)
		{
			this.PluginPersistence.Persist(e.Argument);
		}

		void Form_DemandSaveObligation(object? sender, System.EventArgs e)
		{
			// The cast assumes that the form itself raised the event.
			var form = (FormContinuousObligation)sender!;

			this.Save(form);

			form.Close();
		}

		void Save(FormContinuousObligation form)
		{
			var obligationDocumentType   = form.ObligationDocumentType!;
			var obligationNumber         = form.ObligationNumber;
			var obligationName           = form.ObligationName;
			var obligationDescription    = form.ObligationDescription;
			// A missing begin date becomes default(DateTime) rather than null.
			var obligationBegin          = form.ObligationBegin.GetValueOrDefault();
			var obligationEnd            = form.ObligationEnd;
			var obligationRecurringDates = form.ObligationDates;
			var obligationTags           = form.ObligationTags!;
			var obligationText           = form.ObligationText!;
			var obligationMemo           = form.ObligationMemo!;

			var co          = new ContinuousObligation();

			var tacRows     = form.GetTemplateAccountingRows();
			// The template circle uses the resolver's default accounting unit, not a unit selected
			// on the form.
			var tac         = new TemplateAccountingCircle(PluginDefaultAccountingUnitResolver.AccountingUnit!, tacRows.ToList());
			var data        = new ContinuousObligationData(co, obligationDocumentType, tac, obligationNumber, obligationName, obligationDescription, obligationBegin, obligationEnd, obligationRecurringDates, obligationTags, obligationText, obligationMemo);

			// The data is attached to the obligation before all three objects are persisted in one
			// call. OnDemand runs only when that call returns true.
			co.Add(data);

			if (this.PluginPersistence.Persist(co, data, tac))
			{
				base.OnDemand(co);
			}
		}
	}
}
