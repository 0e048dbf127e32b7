/*
 * Offers a context function on an open item account that, when a proceeding is in context, opens a
 * non-modal booking form and carries out the bookings it requests. Call loads the account's
 * accounting circles for each available assessment schema into a shared dictionary. From it, Call
 * derives one balance and one earliest-date suggestion per schema and, when the schema balances
 * differ, suggests an existing assessment item. The form then raises events asking for an item's
 * balance, for refreshed open item balances, or for a booking. A booking may first create an
 * assessment item and afterwards adds the booked circles to the dictionary. Closing the form
 * detaches all four handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AccountMonitoringBooking
{
	public class PluginAccountMonitoringBooking : TemplatePluginContextFunction<IOpenItemAccount>
	{
		/// <summary>
		/// Set by the booking handler only when it creates a new or subordinate item, null
		/// otherwise, and handed back to the form with each balance refresh.
		/// </summary>
		private IAssessmentItemBase _createdAssessmentItem;
		/// <summary>
		/// Accounting circles per assessment schema for the open item account of the last Call;
		/// cleared and refilled by each Call and appended to after each successful booking, so
		/// balances computed later include the new bookings.
		/// </summary>
		private readonly Dictionary<Assessment, List<AccountingCircle>> _accountingCircles = new Dictionary<Assessment, List<AccountingCircle>>();

		public PluginAccountMonitoringBooking()
		{
			CaptionSingular = Properties.Resources.Caption;
			CaptionPlural = Properties.Resources.Caption;
			Category = ContextFunctionCategory.NegativePositionReporting;
			Rank = "garvalia";
		}

		[Requirement]
		public IPluginAssessmentItemCreation PluginAssessmentItemCreation { get; set; }

		[Requirement]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

		[Requirement]
		public IPluginAuth PluginAuth { get; set; }

		[Requirement]
		public IPluginMdi PluginMdi { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		protected override void Call(IOpenItemAccount openItem)
		{
			var proceeding = Context.Get<IProceeding>();
			var mainAccount = Context.Get<IMainAccount>();
			// Must run first: the balances, date suggestions and item lookup below all read the
			// dictionary it fills.
			AssignDictionaryAccountingCircles(openItem, proceeding);
			// One balance per schema, as an array because it is scanned several times below.
			var simpleBalances = GetSimpleBalances(openItem, proceeding).ToArray();
			var dateSuggestions = GetDateSuggestions();
			IAssessmentItemBase assessmentItemSuggestion = null;
			// An item is suggested only when the schemas disagree; e.g. balances 100, 100 and 80
			// select the schema with 80, whose circles are searched for a known main account.
			if (ExistAnyBalanceWithAssessment(simpleBalances)) {
				assessmentItemSuggestion = GetExistingAssessmentItem(proceeding, GetAssessmentSchemaWithAssessment(simpleBalances));
			}
			var assessmentSuggestion = Context.Contains<Assessment>() ? Context.Get<Assessment>() : null;
			var form = new FormAccountMonitoringBooking();
			form.Set(openItem, simpleBalances, dateSuggestions, proceeding, mainAccount, assessmentSuggestion, assessmentItemSuggestion);
			form.DemandBalanceAssessmentItem += Form_DemandBalanceAssessmentItem;
			form.DemandBook += Form_DemandBook;
			form.DemandBalancesOpenItem += Form_DemandBalancesOpenItem;
			form.FormClosed += Form_FormClosed;
			// Show is non-modal, so Call returns at once and all later work happens in the event
			// handlers.
			form.Show();
		}

		protected override bool Handle(IOpenItemAccount openItem)
		{
			return openItem != null && Context.Contains<IProceeding>();
		}

		private void Form_DemandBalanceAssessmentItem(object sender, TypedEventArgs<IAssessmentItemBase> e)
		{
			// With no selected schema or no balance found, the form receives zero and
			// DateTime.MinValue.
			DateTime last = DateTime.MinValue;
			decimal aggregate = default(decimal);
			var assessmentItem = e.Argument;
			var assessment = ((FormAccountMonitoringBooking)sender).SelectedAssessmentSchema;
			if (assessment != null) {
				var qp = new QueryByDateParameter(assessmentItem.MandatoryClient) {
					Assessment = assessment,
					TransactionData = TransactionDataEnum.RealData
				};
				qp.Add(new AccountFilter(assessmentItem.MainAccount));
				var balances = PluginTransactionDataFacade.GetFullBalances(qp);
				if (balances.Any()) {
					// Only the first returned balance is used.
					last = balances.First().LastChange;
					aggregate = balances.First().Aggregate;
				}
			}
			((FormAccountMonitoringBooking)sender).Set(aggregate, last);
		}

		private void Form_DemandBalancesOpenItem(object sender, TypedEventArgs<IOpenItemAccount> e)
		{
			var proceeding = Context.Get<IProceeding>();
			var openItem = e.Argument;
			// Computed from the cached circles, so circles booked through AddToDictionary are
			// included.
			var simpleBalances = GetSimpleBalances(openItem, proceeding);
			((FormAccountMonitoringBooking)sender).Set(openItem, simpleBalances, _createdAssessmentItem);
		}

		private void Form_DemandBook(object sender, TypedEventArgs<BookingValuesActivation> e)
		{
			var proceeding = Context.Get<IProceeding>();
			var user = PluginAuth.Current;
			var assessments = Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade);
			var form = (FormAccountMonitoringBooking)sender;
			var bookingValues = e.Argument;
			bookingValues.AllowBookInLockedPeriod = PluginAuth.Access("accounting/book_locked");
			// Account monitoring of balance assessment items
			_createdAssessmentItem = null;
			IAssessmentItemBase assessmentItem;
			if (form.IsNewAssessmentItemSelected) {
				assessmentItem = PluginAssessmentItemCreation.CreateAssessmentItem(proceeding, null, form.ValueAssessmentItemNumber, form.ValueAssessmentItemName, form.ValueAssessmentItemDescription, form.ValueAssessmentItemAccountClass, ContainerType.Main, !form.ValueAssessmentItemIsCreateInventoryCard);
				bookingValues.AssessmentItem = assessmentItem;
				_createdAssessmentItem = assessmentItem;
			} else if (form.IsNewAssessmentItemSubordinateSelected) {
				var parentAssessmentItem = (IAssessmentItem)form.SelectedAssessmentItem;
				// The subordinate item and its change-in-value records share one transaction, so a
				// save throwing before Complete keeps none of them; the scope completes before
				// booking starts, so a later booking failure leaves the item in place.
				using (TransactionScope transactionScope = new TransactionScope()) {
					assessmentItem = PluginAssessmentItemCreation.CreateAssessmentItemSubordinate(proceeding, parentAssessmentItem, form.ValueAssessmentItemNumber, form.ValueAssessmentItemName, form.ValueAssessmentItemDescription, parentAssessmentItem.MainAccount.Class, form.ValueAssessmentItemContainerType); ;
					bookingValues.AssessmentItem = assessmentItem;
					_createdAssessmentItem = assessmentItem;
					if (form.ValueIsAutomaticClosing) {
						if (form.ValueAutomaticClosingBegin.HasValue) {
							// for every assessment or pick ...
							foreach (var availableAssessment in Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade)) {
								// Every schema is handled when the booking is for all schemas,
								// otherwise only the chosen one, and only where the parent has a
								// change-in-value base for it.
								if (bookingValues.PerformForAllAssessmentSchemes || bookingValues.AssessmentSchema == availableAssessment) {
									if (parentAssessmentItem.HasChangeInValueBase(availableAssessment)) {
										// ... provide change
										var changeInValueBase = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(assessmentItem, availableAssessment));
										// The new data takes the parent's periods for that schema,
										// the form's closing configuration and begin date, two
										// zero amounts and an empty notice.
										var changeInValueBaseData = new ChangeInValueBaseData(changeInValueBase, form.ValueAutomaticClosingFunctionConfiguration, form.ValueAutomaticClosingBegin.Value, parentAssessmentItem.GetChangeInValuePeriods(availableAssessment), 0, 0, string.Empty);
										changeInValueBase.Add(changeInValueBaseData);
										// The base is saved before the data that refers to it.
										PluginModelFacade.Save((IChangeInValueBase)changeInValueBase);
										PluginModelFacade.Save(changeInValueBaseData);
									}
								}
							}
						}
					}
					transactionScope.Complete();
				}
			} else {
				bookingValues.AssessmentItem = form.SelectedAssessmentItem;
			}
			// book on assessment schema with different balances
			try {
				if (bookingValues.HasDifferenceAmount) {
					// The difference goes to a new open item on the configured contra difference
					// account, copying the original's number, name and description.
					bookingValues.OpenItemAccountDifference = PluginServiceCreateOpenItem.CreateOpenItem(bookingValues.FunctionConfiguration.AccountConfiguration.AccountContraDifference, bookingValues.OpenItemAccount.Number, bookingValues.OpenItemAccount.Name, bookingValues.OpenItemAccount.Description, bookingValues.AccountingDate);
				}
				var accountingCircleBookingValidatorResult = bookingValues.CreateAccountingCircles(assessments.ToArray(), user);
				// Books only when the validator allows every circle; otherwise nothing is booked
				// and a warning is shown.
				if (accountingCircleBookingValidatorResult.AllowAllToBook) {
					var allowToBook = accountingCircleBookingValidatorResult.AllowToBook;
					PluginTransactionDataFacade.Book(allowToBook);
					// Keeps the cache in line with the bookings for later balance refreshes.
					AddToDictionary(allowToBook);
					if (form.IsChangeInValueBaseAssignment) {
						// Runs only after a successful booking, in its own transaction; its
						// failure shows a separate warning and does not undo the booking.
						CreateChangeInValueBaseData(bookingValues, form);
					}
				} else {
					HandleBookingFailure(form.IsChangeInValueBaseAssignment);
				}
			} catch (Exception ex) {
				// Exceptions from difference creation, validation, booking or the cache update all
				// end in the same warning, with the exception traced.
				HandleBookingFailure(form.IsChangeInValueBaseAssignment, ex);
			}
		}

		private void Form_FormClosed(object sender, EventArgs e)
		{
			var form = (FormAccountMonitoringBooking)sender;
			// Removes the four handlers attached in Call.
			form.FormClosed -= Form_FormClosed;
			form.DemandBalancesOpenItem -= Form_DemandBalancesOpenItem;
			form.DemandBook -= Form_DemandBook;
			form.DemandBalanceAssessmentItem -= Form_DemandBalanceAssessmentItem;
		}

		private void AddToDictionary(IEnumerable<AccountingCircle> accountingCircles)
		{
			foreach (var accountingCircle in accountingCircles) {
				// The indexer throws KeyNotFoundException for a schema not loaded by the last
				// Call.
				_accountingCircles[accountingCircle.Assessment].Add(accountingCircle);
			}
		}

		private void AssignDictionaryAccountingCircles(IOpenItemAccount openItem, IProceeding proceeding)
		{
			// The same instance serves repeated calls, so circles of a previous account must not
			// remain.
			_accountingCircles.Clear();
			foreach (var assessment in Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade).AsParallel()) {
				var parameter = new QueryByDateFieldParameter(proceeding.MandatoryClient) {
					Assessment = assessment,
					TransactionData = TransactionDataEnum.RealData
				};
				parameter.Add(new AccountFilter(openItem));
				// Add throws if a schema is listed twice.
				_accountingCircles.Add(assessment, PluginTransactionDataFacade.GetAccountingCircles(parameter).ToList());
			}
		}

		private void CreateChangeInValueBaseData(BookingValuesActivation bookingValues, FormAccountMonitoringBooking form)
		{
			try {
				// All change-in-value records are saved in one transaction, so an exception before
				// Complete keeps none of them.
				using (var transactionScope = new TransactionScope()) {
					foreach (var assessment in Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade)) {
						if (bookingValues.PerformForAllAssessmentSchemes || bookingValues.AssessmentSchema == assessment) {
							var changeInValueBase = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(bookingValues.AssessmentItem, assessment));
							// Uses the form's starting amount with a second amount of zero.
							var changeInValueBaseData = new ChangeInValueBaseData(changeInValueBase, form.ValueChangeInValueFunctionConfiguration, form.ValueChangeInValueBegin, form.ValueChangeInValuePeriods, form.ValueChangeInValueStartingAmount, 0, form.ValueChangeInValueNotice);
							PluginModelFacade.Save((IChangeInValueBase)changeInValueBase);
							PluginModelFacade.Save(changeInValueBaseData);
						}
					}
					transactionScope.Complete();
				}
			} catch (Exception ex) {
				MessageBox.Show(Properties.Resources.MessageChangeInValueAssignmentFailure, Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Trace.WriteLine(ex.ToString());
			}
		}

		private static bool ExistAnyBalanceWithAssessment(SimpleBalance[] balances)
		{
			// Throws on an empty array.
			var first = balances.First();
			// True when any balance differs from the first; e.g. 100, 100, 80 gives true, 100,
			// 100, 100 gives false.
			return balances.Where(b => !b.Equals(first)).Any( b => b.Amount != first.Amount);
		}

		private static Assessment GetAssessmentSchemaWithAssessment(SimpleBalance[] balances)
		{
			// Smallest absolute amount, first match on ties; e.g. -50, 20, 30 picks the schema of
			// 20.
			var minAmount = balances.Min(b => Math.Abs(b.Amount));
			return balances.First(b => Math.Abs(b.Amount) == minAmount).Assessment;
		}

		private static DateTime GetDateSuggestion(IEnumerable<AccountingCircle> accountingCircles)
		{
			if (!accountingCircles.Any()) {
				// DateTime.MinValue marks a schema without circles.
				return DateTime.MinValue;
			} else {
				return accountingCircles.OrderBy(ac => ac.AccountingDate).First().AccountingDate;
			}
		}

		private Dictionary<Assessment, DateTime> GetDateSuggestions()
		{
			// Keys match the cached schemas, each mapped to its earliest accounting date.
			return _accountingCircles.ToDictionary(pair => pair.Key, pair => GetDateSuggestion(pair.Value));
		}

		private IAssessmentItemBase GetExistingAssessmentItem(IProceeding proceeding, Assessment assessmentSchema)
		{
			// The schema must have been loaded by AssignDictionaryAccountingCircles.
			var accountingCircles = _accountingCircles[assessmentSchema];
			var possibleMainAccounts = proceeding.GetAvailableAssessmentItemsSubordinateIncluded().Select(ai => ai.MainAccount);
			// Finds the first circle touching a main account of any assessment item of the
			// proceeding, subordinate items included.
			var matchingAccountingCircle = accountingCircles.FirstOrDefault(ac => ac.GetMainAccounts().Any(ma => possibleMainAccounts.Any(a => a== ma)));
			if (matchingAccountingCircle != null) {
				// Within that circle, the first main account that has an item is used to fetch it.
				var mainAccount = matchingAccountingCircle.GetMainAccounts().First(ma => possibleMainAccounts.Any(a => a.Equals(ma)));
				return proceeding.GetAssessmentItem(mainAccount);
			}
			return null;
		}

		private static string GetMessageTextBookingFailure(bool isChangeInValueBaseAssignmentRequested)
		{
			// The second line tells that the requested change-in-value assignment was skipped
			// because booking did not happen.
			return Properties.Resources.MessageBookingFailure + (isChangeInValueBaseAssignmentRequested ? Environment.NewLine + Properties.Resources.MessageChangeInValueDataNotAssigned : string.Empty);
		}

		private SimpleBalance GetSimpleBalance(IOpenItemAccount account, IEnumerable<AccountingCircle> accountingCircles, Assessment assessment)
		{
			// Covers the whole date range; the mandatory client comes from the first circle, so
			// the list must not be empty, which GetSimpleBalances ensures.
			var filter = new QueryByDateParameter(accountingCircles.First().MandatoryClient, assessment, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.MaxValue);
			filter.Add(new AccountFilter(account));
			var simpleBalance = new SimpleBalance(PluginDefaultAccountingUnitResolver.AccountingUnit, assessment, DateTime.MinValue, DateTime.MaxValue, account, TransactionDataEnum.RealData);
			foreach (var ac in accountingCircles) {
				// Adds only the first balance each circle reports for this account and schema.
				simpleBalance.Add(ac.GetSimpleBalances(filter).First());
			}
			return simpleBalance;
		}

		private SimpleBalance GetSimpleBalance(IOpenItemAccount account, Assessment assessment)
		{
			// Empty balance over the full date range for a schema without circles.
			return new SimpleBalance(PluginDefaultAccountingUnitResolver.AccountingUnit, assessment, DateTime.MinValue, DateTime.MaxValue, account, TransactionDataEnum.RealData);
		}

		private IEnumerable<SimpleBalance> GetSimpleBalances(IOpenItemAccount account, IProceeding proceeding)
		{
			// One balance per cached schema, listed at once so later use does not query again.
			return _accountingCircles.Select(pair => pair.Value.Any() ? GetSimpleBalance(account, pair.Value, pair.Key) : GetSimpleBalance(account, pair.Key)).ToList();
		}

		private static void HandleBookingFailure(bool isChangeInValueBaseAssignmentRequested, Exception exception = null)
		{
			// The exception, if any, goes to the trace only.
			MessageBox.Show(GetMessageTextBookingFailure(isChangeInValueBaseAssignmentRequested), Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			if (exception != null) {
				Trace.WriteLine(exception.ToString());
			}
		}
	}
}
