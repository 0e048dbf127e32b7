/*
 * Base for plugins that write accounting circles to storage through named statements. Init must
 * run first: it sets Namespace, registers any XML Config under that name with PluginDirectData,
 * and prepares a lazily resolved default accounting unit. Subclasses implement Book and can use
 * TestAreWellFormed and TestAreValid to reject input, then call Save. Save inserts circles, their
 * latest data, cancelations, rows, row accounts, texts and split links in an order where each step
 * reads ids assigned by earlier ones. UpdateOpenItems fills in open item accounts and
 * SaveOpenItems persists them through PluginModelFacade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public abstract class PluginTransactionDataSink : Plugin, IPluginTransactionDataSink
    {
        private bool CurrentUserHasRightToBookInLockedPeriod()
        {
            // The result goes to AccountingCircleBookingValidator in TestAreValid.
            return PluginAuth.Access(@"accounting/book_locked");
        }

        /// <summary>
        /// Optional XML text. Init parses it only when it is not blank, and malformed XML makes
        /// LoadXml throw during Init.
        /// </summary>
        protected string Config;
        /// <summary>
        /// The facade is asked for the default unit only on the first read of Value, and later
        /// reads reuse that result.
        /// </summary>
        protected Lazy<IAccountingUnit> DefAccountingUnit;
        /// <summary>
        /// Set in Init to the concrete runtime type's full name. Every statement and the config go
        /// through PluginDirectData under this name.
        /// </summary>
        protected string Namespace;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public abstract void Book(List<AccountingCircle> accountingCircles);

        /// <summary>
        /// Wraps the single circle in a one-element list, so all booking goes through the abstract
        /// list overload.
        /// </summary>
        public void Book(AccountingCircle accountingCircle)
        {
            Book(new List<AccountingCircle> {accountingCircle});
        }

        public override void Init()
        {
            // Must be set before AddConfig below, which registers the config under this name.
            Namespace = GetType().FullName;

            if (!string.IsNullOrWhiteSpace(Config))
            {
                var xml = new XmlDocument();
                xml.LoadXml(Config);
                PluginDirectData.AddConfig(Namespace, xml);
            }

            DefAccountingUnit = new Lazy<IAccountingUnit>(() => PluginModelFacade.Default<IAccountingUnit>());
        }

        protected static void SetId(IIdObject idObject, int id)
        {
            idObject.Id = id;
        }

        /// <summary>
        /// Writes the id onto the circle's latest data entry, the same GetLast entry whose fields
        /// ToParameterData sends.
        /// </summary>
        protected static void SetIdData(AccountingCircle accountingCircle, int id)
        {
            accountingCircle.GetLast().Id = id;
        }

        /// <summary>
        /// For each circle, visits its distinct open item accounts. Each account that has no data
        /// yet, or whose Number is "*", gets a new AccountData built from the circle's document
        /// number, text and document date with Asset category and Normal subtotal condition.
        /// </summary>
        protected static void UpdateOpenItems(IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var accountingCircle in accountingCircles)
            {
                // ToList materialises the distinct set before the loop calls Add on the accounts.
                foreach (var openItemAccount in accountingCircle.GetOpenItems().Distinct().ToList())
                {
                    if (!openItemAccount.HasData || openItemAccount.Number == @"*")
                    {
                        var data = new AccountData(openItemAccount, accountingCircle.DocumentNumber,
                            accountingCircle.Text, string.Empty, accountingCircle.DocumentDate,
                            AccountCategory.Asset, SubtotalCondition.Normal, false, true,
                            true);
                        openItemAccount.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters. Circles are inserted first so that the circle data, cancelation and row
        /// parameters can read AccountingCircle.Id. Rows come before row accounts, which send
        /// AccountingRow.Id. Row accounts get their ids before the text and split links, which send
        /// rowAccount.Id.
        /// </summary>
        protected void Save(List<AccountingCircle> accountingCircles)
        {
            SaveAccountingCircles(accountingCircles);
            SaveAccountingCircleDatas(accountingCircles);
            SaveCancelationIfCanceled(accountingCircles);
            SaveAccountingRows(accountingCircles);
            SaveAccountingRowAccounts(accountingCircles);
            SaveTextIfExists(accountingCircles);
            SaveSplits(accountingCircles);
        }

        protected void Save<T>(string statement, Func<T, IEnumerable<object>> toParameter, Action<T, int> setId,
            params T[] objects)
            where T : class, IIdObject
        {
            // Flattens the parameters of all objects into one array for a single call. For
            // example, three row accounts with three values each give nine parameters.
            var parameter = objects.SelectMany(toParameter).ToArray();
            // The returned value is used as the first object's id, and the loop below hands out
            // consecutive ids in array order. For example, 100 for three objects gives 100, 101
            // and 102.
            var id = PluginDirectData.ExecuteNonQuery(Namespace, statement, parameter);

            // When setId is null no ids are assigned. This is the case for the cancelation, text
            // and split link inserts.
            if (setId != null)
            {
                foreach (var idObject in objects)
                {
                    setId(idObject, id++);
                }
            }
        }

        protected void Save<T>(string statement, List<T> idObjects, Func<T, IEnumerable<object>> toParameter,
            Action<T, int> setId)
            where T : class, IIdObject
        {
            // An empty list skips the statement entirely, so no statement runs without parameters.
            if (idObjects.Any())
                Save(statement, toParameter, setId, idObjects.ToArray());
        }

        protected void SaveAccountingCircleDatas(IEnumerable<AccountingCircle> accountingCircles)
        {
            var circles = accountingCircles.ToList();


            Save(@"insert_accounting_circle_data", circles, ToParameterData, SetIdData);
        }

        protected void SaveAccountingCircles(List<AccountingCircle> accountingCircles)
        {
            Save(@"insert_accounting_circle", accountingCircles, ToParameter, SetId);
        }

        protected void SaveAccountingRowAccounts(IEnumerable<AccountingRowAccount> accountingRowAccounts)
        {
            // Each package from Packages is inserted by its own statement call, so ids count up
            // from each call's own returned value.
            foreach (var package in accountingRowAccounts.Packages(Constants.MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_ROW_ACCOUNTS))
            {
                Save(@"insert_accounting_row_account", package.ToList(), ToParameter, SetId);
            }
        }

        protected void SaveAccountingRowAccounts(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Row accounts from all circles are combined before packaging, so one package can hold
            // rows of several circles.
            foreach (var package in accountingCircles.SelectMany(c => c.GetAccountingRowAccounts()).Packages(Constants.MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_ROW_ACCOUNTS))
            {
                Save(@"insert_accounting_row_account", package.ToList(), ToParameter, SetId);
            }
        }

        protected void SaveAccountingRows(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Rows are packaged with the general MAX_SAVE_PACKAGE_SIZE, not the row-account limit.
            foreach (var package in accountingCircles.SelectMany(c => c.GetAccountingRows()).Packages(Constants.MAX_SAVE_PACKAGE_SIZE))
            {
                Save(@"insert_accounting_row", package.ToList(), ToParameter, SetId);
            }
        }

        protected void SaveCancelationIfCanceled(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Only circles with IdCanceled set. Each sends the canceled circle's id and then its
            // own id.
            var canceled = accountingCircles.Where(c => c.IdCanceled.HasValue).ToList();

            Save(@"insert_accounting_circle_cancelation", canceled, ToCancelationParameter, null);
        }

        protected void SaveOpenItems(IEnumerable<AccountingCircle> accountingCircles)
        {
            // get all open item accounts
            var openItems = accountingCircles.SelectMany(c => c.GetOpenItems()).Distinct().ToList();

            // prepare data
            var data = openItems.Select(op => op.GetLast()).Dynamic().ToArray();
            var toSave = openItems.Dynamic().ToList();
            // Distinct keeps one copy of a class that several accounts share.
            var accountClasses = toSave.Select(op => op.Class).Dynamic().Distinct().ToArray();
            // Rules and terms are collected from every account, with no deduplication.
            var rules = toSave.SelectMany(op => op.GetAvailableRules().Dynamic()).ToArray();
            var terms = toSave.SelectMany(op => op.GetAvailableTerms().Dynamic()).ToArray();

            // save data
            if (accountClasses.Any())
                PluginModelFacade.Save(accountClasses);

            if (toSave.Any())
                PluginModelFacade.Save(toSave.ToArray());

            if (data.Any())
                PluginModelFacade.Save(data);

            if (rules.Any())
                PluginModelFacade.Save(rules);

            if (terms.Any())
                PluginModelFacade.Save(terms);
        }

        protected void SaveSplits(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Only row accounts with a Split. Both the row account and its split must already have
            // ids for ToParameterSplit.
            var rowAccounts =
                accountingCircles.SelectMany(c => c.GetAccountingRowAccounts().Where(a => a.Split != null)).ToList();

            Save(@"insert_accounting_row_account_link", rowAccounts, ToParameterSplit, null);
        }

        protected void SaveTextIfExists(IEnumerable<AccountingCircle> accountingCircles)
        {
            var rowAccounts =
                accountingCircles.SelectMany(c => c.GetAccountingRowAccounts().Where(a => !string.IsNullOrWhiteSpace(a.Text)));

            SaveTexts(rowAccounts);
        }

        protected void SaveTexts(IEnumerable<AccountingRowAccount> rowAccounts)
        {
            Save(@"insert_accounting_row_account_text", rowAccounts.ToList(), ToParameterText, null);
        }

        protected void TestAreValid(IEnumerable<AccountingCircle> accountingCircles)
        {
            // The first argument is always true, and the second reflects the current user's right
            // to book in a locked period.
            var validator = new AccountingCircleBookingValidator(true, CurrentUserHasRightToBookInLockedPeriod());
            // Any validation error aborts with an ArgumentException whose message is the checked
            // expression's source text.
            if (validator.Validate(accountingCircles.ToList()).IsAnyError)
                throw new ArgumentException(
                    @"validator.Validate(accountingCircles.ToList()).IsAnyError");
        }

        protected void TestAreWellFormed(IEnumerable<AccountingCircle> accountingCircles, bool allowDynamicOpenItems)
        {
            var verifier = new AccountingCircleVerifier {AllowDynamicOpenItems = allowDynamicOpenItems};

            // Any stops at the first circle the verifier rejects and throws for the whole batch.
            if (accountingCircles.Any(circle => !verifier.IsWellFormed(circle)))
                throw new ArgumentException(@"Any accountingCircle is not wellformed");
        }

        protected virtual IEnumerable<object> ToCancelationParameter(AccountingCircle accountingCircle)
        {
            yield return accountingCircle.IdCanceled;
            yield return accountingCircle.Id;
        }

        protected virtual IEnumerable<object> ToParameter(AccountingRowAccount rowAccount)
        {
            yield return rowAccount.AccountingRow.Id;
            // The side enum is sent as lowercase text.
            yield return rowAccount.Side.ToString().ToLower();
            yield return rowAccount.Account.Id;
        }

        protected virtual IEnumerable<object> ToParameter(AccountingCircle accountingCircle)
        {
            // Passes the Assessment value itself, unlike the other members, which send Ids.
            yield return accountingCircle.Assessment;
            yield return accountingCircle.MandatoryClient.Id;
            yield return accountingCircle.DocumentType.Id;
            yield return accountingCircle.UserCreation.Id;
        }

        protected virtual IEnumerable<object> ToParameter(AccountingCircleRow accountingRow)
        {
            yield return accountingRow.AccountingCircle.Id;
            // The amount is converted by the circle's default unit and the quantity by the row's
            // own unit.
            yield return accountingRow.AccountingCircle.DefaultAccountingUnit.Convert(accountingRow.Amount);
            yield return accountingRow.AccountingUnit.Id;
            yield return accountingRow.AccountingUnit.Convert(accountingRow.Quantity);
            yield return accountingRow.Journal;
        }

        protected virtual IEnumerable<object> ToParameterData(AccountingCircle accountingCircle)
        {
            yield return accountingCircle.Id;
            var data = accountingCircle.GetLast();
            yield return data.AccountingDate;
            yield return data.DocumentDate;
            // Each text is truncated to its maximum length, and the document number also has its
            // line feeds removed after truncation.
            yield return data.DocumentNumber.LeftMax(Constants.MAX_LENGTH_DOCUMENT_NUMBER).RemoveLineFeeds();
            yield return data.Text.LeftMax(Constants.MAX_LENGTH_BOOKING_TEXT);
            yield return data.Memo.LeftMax(Constants.MAX_LENGTH_BOOKING_MEMO);
            // Sends the UserCreation object, not its Id as in the circle parameters.
            yield return data.UserCreation;
        }

        protected virtual IEnumerable<object> ToParameterSplit(AccountingRowAccount rowAccount)
        {
            yield return rowAccount.Id;
            yield return rowAccount.Split.Id;
        }

        protected virtual IEnumerable<object> ToParameterText(AccountingRowAccount accountingRowAccount)
        {
            yield return accountingRowAccount.Id;
            yield return accountingRowAccount.Text.LeftMax(Constants.MAX_LENGTH_ACCOUNTING_ROW_ACCOUNT_TEXT);
            // Text rows carry the current user's id, not the circle's creating user.
            yield return PluginAuth.Current.Id;
        }

        public abstract AccountingCircleData CreateData(AccountingCircle accountingCircle, DateTime accountingDate,
            DateTime documentDate,
            string documentNumber, string text, string memo);

        public abstract void CreateText(AccountingRowAccount accountingRowAccount, string text);
    }
}
