/*
 * Lets the user assign a change-in-value base to an assessment item from its context menu. Handle
 * enables the function, and Call shows a modal form for it. While the form is open, it can ask for
 * a starting amount, which is calculated on a background delegate from the item's full balances
 * and then pushed back to the form on its UI thread. When the dialog is confirmed, TrySave reads
 * the form values and, inside a transaction repeater, saves a new base with its data for the
 * selected assessment schema or for every available one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;

using BellaZo.GARVALIA.ChangeInValueBaseAssignment.Properties;
using BellaZo.GARVALIA.Lib;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ChangeInValueBaseAssignment
{
	public class PluginChangeInValueBaseAssignment : TemplatePluginContextFunctionAccess<IAssessmentItemBase>
	{
		public PluginChangeInValueBaseAssignment()
		{
			CaptionSingular = Resources.AccessCaption;
			CaptionPlural = CaptionSingular;
			Category = ContextFunctionCategory.BasicData;
			AccessCaption = Resources.AccessCaption;
			AccessPath = "accounting/garvalia/b-management/b-assessment_item/c-changeinvaluebase";
			AccessDescription = Resources.AccessDescription;
			Rank = "garvalia-1create";
		}

		/// <summary>
		/// These three dependencies are set from outside through the Requirement attribute; this
		/// class only reads them.
		/// </summary>
		[Requirement]
		public IPluginBalancesSupplier PluginBalancesSupplier
		{
			get;
			set;
		}

		[Requirement]
		public IPluginModelFacade PluginModelFacade
		{
			get;
			set;
		}

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater
		{
			get;
			set;
		}

		protected override void Call(IAssessmentItemBase assessmentItem)
		{
			using (var form = new FormChangeInValueBaseAssignment())
			{
				var assessmentSchema = Context.Get<Assessment>();

				form.Set(new AssessmentItemAssessmentSchemaLink(assessmentItem, assessmentSchema));
				// The handler is attached only while the dialog is open and is detached
				// afterwards; OnDemand runs whatever the dialog result was.
				form.DemandChangeInValueStartingAmount += Form_DemandChangeInValueStartingAmount;
				if (form.ShowDialog() == DialogResult.OK)
				{
					TrySave(
						form,
						assessmentItem);
				}
				form.DemandChangeInValueStartingAmount -= Form_DemandChangeInValueStartingAmount;
				OnDemand(assessmentItem);
			}
		}

		protected override bool Handle(IAssessmentItemBase assessmentItem)
		{
			// The function is offered only when the context holds an Assessment, the item is an
			// assessment item, it has no base for that schema yet, and it has at least one
			// balance.
			if (!Context.Contains<Assessment>())
			{
				return false;
			}
			var assessmentSchema = Context.Get<Assessment>();

			if (!assessmentItem.IsAssessmentItem)
			{
				return false;
			}

			if (assessmentItem.HasChangeInValueBase(assessmentSchema))
			{
				return false;
			}

			return assessmentItem.HasAnyBalance(assessmentSchema);
		}

		private void Form_DemandChangeInValueStartingAmount(
			object sender,
			EventArgs e)
		{
			var form = (FormChangeInValueBaseAssignment)sender;
			var status = form.Status;
			// The previous status is restored right after the calculation is queued, not when it
			// finishes.
			form.Status = Resources.StatusCalculatingStartingAmount;
			var begin = DateTime.MinValue;
			var end = form.ChangeInValueStartingDate;
			var assessmentItem = form.SelectedAssessmentItem;
			var assessmentSchemes = Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade);

			var selectedAssessmentSchema = form.SelectedAssessmentSchema;
			// Starts true and is cleared if any other schema already has a base, has no balances,
			// or gives a different starting amount; the first such schema ends the lambda through
			// return.
			var allowAllAssessmentSchemes = true;
			decimal startingAmount = default;
			var caller = new MethodInvoker(() =>
			{
				// If this call returns a date after MinValue, balances are taken with no upper
				// bound instead of up to the chosen starting date.
				if (PluginBalancesSupplier.SetChangeInValueLastDate(
					(IAssessmentItem)assessmentItem,
					selectedAssessmentSchema) > DateTime.MinValue)
				{
					end = DateTime.MaxValue;
				}
				var balances = PluginBalancesSupplier.GetFullBalances(
					assessmentItem,
					selectedAssessmentSchema,
					begin,
					end)
					.ToList();
				if (balances.Any())
				{
					// Internal accounts for the proceeding's periodical commitment are left out of
					// every starting-amount sum.
					var accountsToIgnore = assessmentItem
						.Proceeding
						.GetInternalAccountsPeriodicalCommitment()
						.ToList();
					startingAmount = GetStartingAmount(
						balances,
						accountsToIgnore);
					// For example, if the selected schema gives 1000 and every other schema also
					// gives 1000, all schemas stay allowed; one schema giving 950 clears the flag.
					foreach (var assessmentSchema in assessmentSchemes
						.Where(a => !a.Equals(selectedAssessmentSchema)))
					{
						if (assessmentItem.HasChangeInValueBase(assessmentSchema))
						{
							allowAllAssessmentSchemes = false;
							return;
						}
						balances = PluginBalancesSupplier
							.GetFullBalances(
								assessmentItem,
								assessmentSchema,
								begin,
								end)
							.ToList();
						if (!balances.Any())
						{
							allowAllAssessmentSchemes = false;
							return;
						}

						var otherStartingAmount = GetStartingAmount(
							balances,
							accountsToIgnore);

						if (startingAmount.CompareTo(otherStartingAmount) != 0)
						{
							allowAllAssessmentSchemes = false;
							return;
						}
					}
				}
				else
				{
					allowAllAssessmentSchemes = false;
					startingAmount = default;
				}
			});
			// BeginInvoke runs the calculation off the UI thread, and the callback also runs off
			// it, so the form is updated through form.Invoke; the captured locals are read only
			// after EndInvoke returns.
			caller.BeginInvoke(
				new AsyncCallback(ar =>
				{
					try
					{
						// EndInvoke rethrows any exception from the calculation here, before the
						// form is updated; it is traced below and the form keeps its values.
						caller.EndInvoke(ar);
						form.Invoke(new MethodInvoker(() =>
						{
							try
							{
								var nextBegin = DateTime.MinValue;
								// With no earlier last date, nextBegin stays MinValue; otherwise
								// the next period starts at a month end derived from it.
								var lastDate = assessmentItem.GetChangeInValueLastDate(selectedAssessmentSchema);
								if (lastDate > DateTime.MinValue)
								{
									nextBegin = GetNextPeriod(lastDate);
								}

								form.Set(
									startingAmount,
									nextBegin,
									allowAllAssessmentSchemes);
							}
							catch (Exception ex)
							{
								Trace.WriteLine(ex);
							}
						}));
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex);
					}
				}),
				caller);
			form.Status = status;
		}

		private static DateTime GetNextPeriod(DateTime date)
		{
			// A date for which IsLastDayOfMonth holds moves on through LastDayOfNextMonth; any
			// other date goes through LastDayOfMonth.
			if (date.IsLastDayOfMonth())
			{
				return date.LastDayOfNextMonth();
			}
			return date.LastDayOfMonth();
		}

		private decimal GetStartingAmount(
			IEnumerable<FullBalance> balances,
			IEnumerable<IInternalAccount> accountsToIgnore)
		{
			decimal result;
			// Adds up Aggregate for the balances whose account is not ignored, and gives 0 when
			// none are left; for example, 500 on account A plus 300 on an ignored account B gives
			// 500.
			result = balances
				.Where(b => !accountsToIgnore.Contains(b.InternalAccount))
				.Sum(b => b.Aggregate);

			return result;
		}

		private void Save(
			IEnumerable<Assessment> assessmentSchemes,
			IAssessmentItemBase assessmentItem,
			IFunctionConfiguration valueFunctionConfiguration,
			DateTime valueBegin,
			short valuePeriods,
			decimal valueStartingAmount,
			short valueRatePercentage,
			string valueNotice)
		{
			// Each schema gets its own new base and data record, all filled with the same values.
			foreach (var assessmentSchema in assessmentSchemes)
			{
				var changeInValueBase = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(assessmentItem, assessmentSchema));
				var changeInValueBaseData = new ChangeInValueBaseData(
					changeInValueBase,
					valueFunctionConfiguration,
					valueBegin,
					valuePeriods,
					valueStartingAmount,
					valueRatePercentage,
					valueNotice);
				changeInValueBase.Add(changeInValueBaseData);
				Save(
					changeInValueBase,
					changeInValueBaseData);
			}
		}

		private void Save(
			ChangeInValueBase changeInValueBase,
			ChangeInValueBaseData changeInValueBaseData)
		{
			// The base is saved before its data record.
			PluginModelFacade.Save<IChangeInValueBase>(new IChangeInValueBase[] { changeInValueBase });
			PluginModelFacade.Save<ChangeInValueBaseData>(new[] { changeInValueBaseData });
		}

		private void TrySave(
			FormChangeInValueBaseAssignment form,
			IAssessmentItemBase assessmentItem)
		{
			// Uses every available schema when the form asks for all of them, otherwise only the
			// selected one.
			var assessmentSchemes = form.ProcessForAllAssessmentSchemes
				? Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade).ToArray()
				: new[] { form.SelectedAssessmentSchema };
			if (!assessmentSchemes.Any())
			{
				// With no schema there is nothing to save, and no transaction is started.
				return;
			}
			// The form values are copied before the transaction, so the lambda passed to the
			// repeater works on these copies rather than reading the form.
			var valueFunctionConfiguration = form.ValueFunctionConfiguration;
			var valueBegin = form.ValueBegin;
			var valuePeriods = form.ValuePeriods;
			var valueStartingAmount = form.ValueStartingAmount;
			var valueRatePercentage = form.ValueRatePercentage;
			var valueNotice = form.ValueNotice;

			// A clone of the repeater is configured with the save action name and with the failure
			// message as its retry question.
			var transactionRepeater = PluginTransactionRepeater
				.Clone(Resources.ActionNameSave);
			transactionRepeater.QuestionRetryText = Resources.MessageChangeInValueAssignmentFailure;
			transactionRepeater.Start(() =>
				Save(
					assessmentSchemes,
					assessmentItem,
					valueFunctionConfiguration,
					valueBegin,
					valuePeriods,
					valueStartingAmount,
					valueRatePercentage,
					valueNotice));
		}
	}
}
