/*
 * Provides a split validation report whose form can be opened several times at once. Prepare loads
 * the date periods into each form and points the shared validator at the transaction data facade
 * for accounting circles and simple balances. When a form raises DemandSplitValidation, the
 * handler reads the form's choices on the UI thread and runs the validator through an asynchronous
 * delegate call. It then moves the results back onto the form with Invoke. Failures are traced,
 * the form's earlier status is restored, and the user is asked whether to report the error.
 */
using System;
using System.Collections.Generic;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;

namespace BellaZo.Base.ValidateSplits
{
	public sealed class PluginValidateSplits: PluginFunctionForm<FormSplitValidation>
	{
		/// <summary>
		/// One validator serves every form this plugin opens, and Prepare reassigns its data
		/// delegates each time a form is prepared.
		/// </summary>
		readonly AccountingCircleSplitValidator _validator = new AccountingCircleSplitValidator();

		public PluginValidateSplits()
		{
			MultipleForms = true;

			Caption = Properties.Resources.Caption;
			AccessPath = "report/splitvalidation";
			AccessCaption = Properties.Resources.AccessCaption;
			AccessDescription = Properties.Resources.Description;
			AccessPathBase = "report";
			AccessCaptionBase = Properties.Resources.CaptionBase;
			AccessDescriptionBase = Properties.Resources.DescriptionBase;
			MenuCaptionBase = Properties.Resources.CaptionBase;
			MenuPathBase = "/c_reports";
			MenuPath = "/c_reports/bellazo-splitvalidation";
			HelpTopic = "280.html";
		}

		[Requirement]
		public IPluginDatePeriods PluginDatePeriods { get; set; }
		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
		[Requirement]
		public IPluginReportException ReportException { get; set; }

		protected override void DefineAccess()
		{
			// Each lambda receives a form and its granted access flag and switches the matching
			// feature; the paths sit under the AccessPath set in the constructor.
			DefineAccess(
				"report/splitvalidation/1execute",
				Properties.Resources.CaptionExecute,
				Properties.Resources.DescriptionExecute,
				(form, access) => form.AllowExecute = access
			);

			DefineAccess(
				"report/splitvalidation/2export",
				Properties.Resources.CaptionExport,
				Properties.Resources.DescriptionExport,
				(form, access) => form.AllowExport = access
			);

			DefineAccess(
				"report/splitvalidation/3print",
				Properties.Resources.CaptionPrint,
				Properties.Resources.DescriptionPrint,
				(form, access) => form.AllowPrint = access
			);
		}

		/// <summary>
		/// The handler attached here relies on the validator delegates assigned just above, so they
		/// are set before the event is wired.
		/// </summary>
		protected override void Prepare(FormSplitValidation form)
		{
			form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
			_validator.ReceiveAccountingCircles = PluginTransactionDataFacade.GetAccountingCircles;
			_validator.ReceiveSimpleBalances = PluginTransactionDataFacade.GetSimpleBalances;

			form.DemandSplitValidation += form_DemandSplitValidation;
		}

		void form_DemandSplitValidation(object sender, EventArgs e)
		{
			FormSplitValidation form = (FormSplitValidation) sender;

			// These values are captured here on the UI thread so the background call never touches
			// the form; an unset Begin or End becomes DateTime.MinValue.
			IMandatoryClient mandatoryClient = form.MandatoryClient;
			Assessment assessment = form.Assessment;
			DateTime begin = form.Begin.GetValueOrDefault();
			DateTime end = form.End.GetValueOrDefault();

			// BeginUpdate is paired with EndUpdate in the inner finally, or at a failed load.
			form.BeginUpdate();

			// The current status is kept so it can be put back after a successful load or after a
			// failure.
			string status = form.Status;
			form.Status = Properties.Resources.StatusReceivingData;

			var splitValidations = new List<SplitValidation>();

			// The lambda replaces the captured list, so after EndInvoke the variable holds the
			// validator's result.
			MethodInvoker caller = new MethodInvoker(
				() =>
					splitValidations = _validator.GetSplitValidations(mandatoryClient, assessment, PluginModelFacade.Default<IAccountingUnit>(), begin, end)
			);

			// The callback runs off the UI thread, which is why every form change below goes
			// through form.Invoke.
			caller.BeginInvoke(
				delegate(IAsyncResult ar)
				{
					try
					{
						// EndInvoke rethrows any exception from the validator, which ends the
						// update and lands in the outer catch to be offered for reporting.
						try
						{
							caller.EndInvoke(ar);
						}
						catch
						{
							// The update started above is ended here so the form is not left
							// suspended when loading fails.
							form.Invoke(new MethodInvoker(form.EndUpdate));
							throw;
						}

						// Invoke blocks until the UI delegate finishes, so the outer catch sees
						// nothing that was thrown inside it.
						form.Invoke(
							new MethodInvoker(
								delegate
								{
									try
									{
										form.Progress = 20;
										form.Status = Properties.Resources.StatusCreatingReport;

										form.Set(splitValidations);

										form.Status = status;
									}
									catch (Exception ex)
									{
										// Errors while filling the form are only traced and never
										// reach the reporting path below.
										Trace.WriteLine(ex);
									}
									finally
									{
										form.EndUpdate();
									}
								}
							)
						);
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex);
						// Restoring the status is skipped if the form was closed while data was
						// loading.
						if (!form.IsDisposed)
							form.Invoke(new MethodInvoker(delegate { form.Status = status; }));
						ReportException.AskThenReport(ex, form);
					}
				}, caller
			);
		}
	}
}
