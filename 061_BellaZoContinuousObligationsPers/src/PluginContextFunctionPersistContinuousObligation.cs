/*
 * Books accounting circles for continuous obligations. A single selected obligation is wrapped
 * into a one-element array, so both Call overloads share one path. A FormPersist dialog lists the
 * obligations, and on OK its end, accounting and document dates become creation options passed to
 * PluginPersistence. Handle offers the function only when persistence is not processing, the
 * obligation yields at least one date and its document type auto-generates numbers. Prepare and
 * Unprepare add and remove the ProcessingChanged handler that calls Update.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.PersistAccountingCircles.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;

namespace BellaZo.ContinuousObligations.PersistAccountingCircles
{
	public sealed class PluginContextFunctionPersistContinuousObligation : 
		TemplatePluginContextFunctionAccess<ContinuousObligation>
	{
		public PluginContextFunctionPersistContinuousObligation()
		{
			CaptionSingular = Resources.CaptionSingular;
			CaptionPlural = Resources.CaptionPlural;

			AccessPath = "continuousObligations/management/persistCircles";
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.AccessDescription;
			VisibleWhenUnauthorized = true;
		}

		[Requirement]
		public IPluginHelpFile PluginHelpFile { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginPersistence PluginPersistence { get; set; }

		protected override void Call(
			ContinuousObligation continuousObligation)
		{
			Call(new[] { continuousObligation });
		}

		/// <summary>
		/// Shows the circles of the obligations up to an end date (FormPersist) and books them
		/// once the dialog is confirmed, with the fixed accounting and document dates it may set.
		/// </summary>
		protected override void Call(
			IEnumerable<ContinuousObligation> continuousObligations)
		{
			// The sequence is materialized once so that the form and Persist receive the same
			// list, and a lazy source is not enumerated twice.
			var obligations = continuousObligations.ToList();
			using (var form = new FormPersist(PluginModelFacade.Default<IAccountingUnit>()))
			{
				form.AddRange(obligations);
				if (form.ShowDialog() == DialogResult.OK)
				{
					// The start is DateTime.MinValue, so the range has no lower bound and only the
					// end comes from the dialog.
					var options = new AccountingCirclesCreationOptions(DateTime.MinValue, form.End, PluginAuth.Current)
					{
						AccountingDate = form.AccountingDate,
						DocumentDate = form.DocumentDate
					};
					PluginPersistence.Persist(obligations, options);
				}
			}
		}

		protected override bool Handle(ContinuousObligation continuousObligation)
		{
			return
				PluginPersistence.Processing == false &&
					HasDates(continuousObligation) &&
					CanGenerateDocumentNumber(continuousObligation);
		}

		protected override void Prepare()
		{
			PluginPersistence.ProcessingChanged += PluginContextFunctionPersistContinuousObligation_ProcessingChanged;
		}

		protected override void Unprepare()
		{
			// This must remove the same handler that Prepare added, or the event keeps calling
			// Update on this instance.
			PluginPersistence.ProcessingChanged -= PluginContextFunctionPersistContinuousObligation_ProcessingChanged;
		}

		private static bool CanGenerateDocumentNumber(
			ContinuousObligation continuousObligation)
		{
			return continuousObligation.DocumentType.AutoGeneration;
		}

		private static bool HasDates(
			ContinuousObligation continuousObligation)
		{
			// Any stops at the first date found; an obligation with no dates over the whole
			// DateTime range cannot be persisted.
			return continuousObligation.GetDatesBetween(DateTime.MinValue, DateTime.MaxValue).Any();
		}

		private void PluginContextFunctionPersistContinuousObligation_ProcessingChanged(
			Object sender,
			EventArgs e)
		{
			Update();
		}
	}
}
