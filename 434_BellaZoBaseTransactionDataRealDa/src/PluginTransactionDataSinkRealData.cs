/*
 * Books accounting circles into the persistent store and adds completion notes and tags to row
 * accounts. Book, BookCompletion and BookModifications each check their input, do their writes
 * inside one TransactionScope and complete it only after every step succeeds. Book and
 * BookModifications share Process, which numbers journals and documents, updates open items and
 * saves, in that order. BookModifications first turns each modification into a reversal of the
 * existing circle and/or the new circle. CreateData and CreateText write single records through
 * PluginDirectData, stamped with the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

using MelnoFen.Kernel.Attributes;

namespace BellaZo.Base.TransactionDataRealData
{
    public sealed class PluginTransactionDataSinkRealData : PluginTransactionDataSink, IPluginTransactionDataSinkRealData
    {
        /// <summary>
        /// Identifies this plugin as the source that SetSourceInformation stamps on booked circles.
        /// </summary>
        private const string PlugInGuid = "8515856B-5F83-436B-980C-D63FE9B15AE6";

        public PluginTransactionDataSinkRealData()
            : base()
        {
            this.Config = BellaZo.Base.TransactionDataRealData.Properties.Resources.Config;
        }

        [Requirement()]
        public IPluginAuth Auth
        {
            get;
            set;
        }

        [Requirement()]
        public IPluginBookPipeInvoker PluginBookPipeInvoker
        {
            get;
            set;
        }

        [Requirement()]
        public IPluginTagging<AccountingCircle> PluginTagging
        {
            get;
            set;
        }

        [Requirement()]
        public IPluginTransactionDataDocumentNumberBuilder PluginTransactionDataDocumentNumberBuilder
        {
            get;
            set;
        }

        [Requirement()]
        public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData
        {
            get;
            set;
        }

        public override void Book(List<AccountingCircle> accountingCircles)
        {
            // Validation runs before the scope opens, so invalid input throws without touching the
            // store.
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");

            this.TestAreValid(accountingCircles);

            // Required joins an ambient transaction if one exists. TimeSpan.Zero sets no
            // scope-specific timeout, leaving only the system maximum.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.Zero))
            {
                this.Process(accountingCircles);

                scope.Complete();
            }

            // Runs only after the scope completed; an exception inside the scope skips it.
            accountingCircles.SetSourceInformation(
                PlugInGuid,
                BellaZo.Base.TransactionDataRealData.Properties.Resources.Caption);
        }

		public void BookCompletion(AccountingRowAccount[] accountingRowAccounts)
		{
			Condition.ArgumentIsNotNull(accountingRowAccounts, "accountingRowAccounts");
			// Rows must belong to accounting circles, must not be persisted yet and must post to
			// internal account types.
			Condition.ArgumentsAreNotEmpty(accountingRowAccounts, "accountingRowAccounts");
			Condition.ArgumentsAre(accountingRowAccounts, ra => ra.AccountingRow is AccountingCircleRow, "accountingRowAccounts");
			Condition.ArgumentsAre(accountingRowAccounts, ra => !ra.IsPersisted, "accountingRowAccounts");
			Condition.ArgumentsAre(accountingRowAccounts, ra => ra.Account.Type.IsInternalType(), "accountingRowAccounts");

			// Several rows of one circle collapse to a single circle here, so each circle is
			// checked and tagged once.
			var accountingCircles = accountingRowAccounts
                .Select(ra => ra.AccountingRow)
                .OfType<AccountingCircleRow>()
                .Select(r => r.AccountingCircle)
                .Distinct()
                .ToArray();
		    TestAreWellFormed(accountingCircles, false);

            // Changes the row texts in memory before the scope, so the saves below write the
            // extended texts.
            this.CreateAccountingRowAccountTexts(accountingRowAccounts);

            using (var scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.Zero))
			{
			    SaveAccountingRowAccounts(accountingRowAccounts);
                SaveTexts(accountingRowAccounts);
			    // The Select is lazy and is enumerated by ToArray on the next line, inside the
			    // transaction.
			    var tagsForCompletion = CreateTagsForCompletion(accountingCircles, accountingRowAccounts);
                this.PluginTagging.Set(tagsForCompletion.ToArray());

				scope.Complete();
			}
		}

        public IEnumerable<AccountingCircle> BookModifications(List<AccountingCircleModification> modifications)
        {
            Condition.ArgumentIsNotNull(modifications, "modifications");

		    var accountingCircles = new List<AccountingCircle>();

            foreach (var modification in modifications)
            {
                if (modification.Existing != null)
                {
                    // EnforceCancellation makes the copy a cancellation of the existing circle,
                    // not a duplicate of it.
                    var copyOptions =
                        new AccountingCircleCreationOptions(this.PluginAuth.Current) { EnforceCancellation = true };

                    var reversal = BellaZo.Book.Lib.AccountingCircleCreator.CreateFrom(modification.Existing, copyOptions);

                    // The reversal is added before the replacement, so for a modification with
                    // both, the list holds the reversal first and then the new circle.
                    accountingCircles.Add(reversal);
                }

                if (modification.Created != null)
                {
                    accountingCircles.Add(modification.Created);
                }
            }

            using (var scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.Zero))
			{
				this.Process(accountingCircles);

                // Pipes run in the same scope, so a failing pipe also rolls back the saved
                // circles.
                this.PluginBookPipeInvoker.InvokePipes(modifications);

				scope.Complete();
			}

            accountingCircles.SetSourceInformation(
                PlugInGuid,
                BellaZo.Base.TransactionDataRealData.Properties.Resources.Caption);

		    // Returns reversals and created circles together; an empty modification list gives an
		    // empty result.
		    return accountingCircles;
        }

	    public override AccountingCircleData CreateData(
			AccountingCircle accountingCircle,
			DateTime accountingDate,
			DateTime documentDate,
			string documentNumber,
			string text,
			string memo)
		{
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

			var user = this.PluginAuth.Current;

            // Only the stored values are cut to the column lengths 32, 100 and 600; the returned
            // object is built from the arguments as passed.
            var id = this.PluginDirectData.ExecuteNonQuery(
                Namespace,
				"insert_accounting_circle_data",
                accountingCircle,
				accountingDate,
				documentDate,
				documentNumber.LeftMax(32),
				text.LeftMax(100),
				memo.LeftMax(600),
				user);

            // The id returned by the insert is set on the new data object, which is then attached
            // to the circle.
            var circleData = new AccountingCircleData(accountingDate, documentDate, documentNumber, text, memo, user) { Id = id };

            accountingCircle.Add(circleData);

            return circleData;
        }

		public override void CreateText(AccountingRowAccount accountingRowAccount, string text)
		{
			Condition.ArgumentIsNotNull(accountingRowAccount, "accountingRowAccount");

            this.PluginDirectData.ExecuteNonQuery(
                Namespace,
                "insert_accounting_row_account_text",
                accountingRowAccount,
                text,
                this.PluginAuth.Current);
        }

        public override void Init()
        {
            base.Init();

            // Registers the access right for booking into locked data after the base
            // initialization.
            this.PluginAuth.Define("accounting/book_locked", Properties.Resources.AccessBookLockedName, Properties.Resources.AccessBookLockedDescription);
        }

        private void CreateAccountingRowAccountTexts(AccountingRowAccount[] accountingRowAccounts)
        {
            var modifier = this.PluginAuth.Current;

            foreach (var accountingRowAccount in accountingRowAccounts)
            {
                // Appends " / " and a completion note with the current time in the full date/time
                // pattern "F" and the current user's name, then cuts the whole text to 600
                // characters.
                accountingRowAccount.Text =
                    (accountingRowAccount.Text + " / " + String.Format(
                        BellaZo.Base.Lib.Properties.Resources.DisplayNameCompleted, 
                        DateTime.Now.ToString("F"),
                        modifier.Name)).LeftMax(600);
            }
        }

        private static TagParams<AccountingCircle> CreateTagForCompletion(AccountingCircle accountingCircle, AccountingRowAccount[] accountingRowAccounts)
        {
            // Joins the row account ids with '#': ids 5 and 7 give "5#7#", trimmed to "5#7", then
            // capped at 300 characters. An empty array gives an empty value.
            var value =
                accountingRowAccounts
                    .Aggregate(String.Empty, (result, next) => result + next.Id + "#")
                    .TrimEnd("#".ToCharArray()).LeftMax(300);

            return new TagParams<AccountingCircle>()
                                {
                                    Target = accountingCircle,
                                    Kind = "Tag.AccountingRowAccount.Completion",
                                    Value = value
                                };
        }

        private static IEnumerable<TagParams<AccountingCircle>> CreateTagsForCompletion(
            IEnumerable<AccountingCircle> accountingCircles, AccountingRowAccount[] accountingRowAccounts)
        {
            return
                accountingCircles.Select(
                    accountingCircle =>
                    CreateTagForCompletion(
                        accountingCircle, 
                        accountingRowAccounts.Where(ra => ((AccountingCircleRow)ra.AccountingRow).AccountingCircle == accountingCircle).ToArray()));
        }

	    /// <summary>
	    /// Numbers must be assigned before anything is saved, and open items are updated before
	    /// they and the circles are written.
	    /// </summary>
	    private void Process(List<AccountingCircle> accountingCircles)
		{
            this.SetJournalNumbers(accountingCircles);
		    this.SetAutoGeneratedDocumentNumbers(accountingCircles);
            UpdateOpenItems(accountingCircles);

			SaveOpenItems(accountingCircles);
			Save(accountingCircles);
		}

	    private void SetAutoGeneratedDocumentNumbers(List<AccountingCircle> accountingCircles)
	    {
	        // The builder is called only when at least one circle's document type uses
	        // auto-generation, and it gets only those circles.
	        if (accountingCircles.Any(c => c.DocumentType.AutoGeneration))
	        {
	            this.PluginTransactionDataDocumentNumberBuilder.SetDocumentNumbersForRealData(
                    accountingCircles.Where(c => c.DocumentType.AutoGeneration).ToArray());
	        }
	    }

	    private void SetJournalNumbers(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Caches the last journal number per client, so the source is asked once per client
            // per call.
            var lastJournalByClient = new Dictionary<IMandatoryClient, int>();

            foreach (var accountingCircle in accountingCircles)
            {
                var client = accountingCircle.MandatoryClient;

                if (!lastJournalByClient.ContainsKey(client))
                {
                    var lastJournal = this.PluginTransactionDataSourceRealData.GetLastJournal(client);
                    lastJournalByClient[client] = lastJournal;
                }

                // The foreach cast throws if a row is not an AccountingCircleRow.
                foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows())
                {
					// Numbers continue across circles of the same client: with last journal 41, a
					// circle with two rows gets 42 and 43, and a following circle of that client
					// with three rows gets 44 to 46.
					accountingRow.Journal = ++lastJournalByClient[client];
                }
            }
        }
	}
}
