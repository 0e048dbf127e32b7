/*
 * Copies accounting circles and templates into new templates or circles by cloning each source row
 * and its row-accounts. Every public entry builds the empty target, then CreateRows pairs each
 * source row with a new row and maps each source row-account to its clone. It then rewires split
 * and source links between the clones through that mapping and adds each new row to the target.
 * When the options ask for dynamic open items, open-item main accounts lacking an open-item
 * row-account on their side get one from a shared static cache. Cancellation negates amounts and
 * quantities of circle rows, while template rows keep them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.BookLib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Book.Lib;

public static class AccountingCircleCreator
{
    /// <summary>
    /// Copies a template into a new template, keeping its default accounting unit and mandatory
    /// client; the options carry only the source's creating user.
    /// </summary>
    public static TemplateAccountingCircle CreateFrom(TemplateAccountingCircle source)
    {
        var newTemplate = new TemplateAccountingCircle(source.DefaulAccountingUnit, source.MandatoryClient);
        var options = new AccountingCircleCreationOptions(source.UserCreation);
        CreateRows(newTemplate, source.Rows, options);
        return newTemplate;
    }

    [Obsolete]
    public static TemplateAccountingCircle CreateFrom(AccountingCircle source)
    {
        var newTemplate = new TemplateAccountingCircle(source.DefaultAccountingUnit, source.MandatoryClient);
        // Open-item row-accounts of the source circle are dropped here, so the template holds only
        // the other row-accounts, with rows ordered by id.
        var options = new AccountingCircleCreationOptions(source.UserCreation)
        {
            ExcludeExistingOpenItems = true
        };
        CreateRows(newTemplate, source.GetAccountingRows().OrderById(), options);
        return newTemplate;
    }

    /// <summary>
    /// One cache instance serves every call in the process, so dynamic open items requested with
    /// the same key go through it.
    /// </summary>
    private static readonly DynamicOpenItemCache _Cache = new DynamicOpenItemCache();

    public static AccountingCircle CreateFrom(TemplateAccountingCircle source, AccountingCircleCreationOptions options)
    {
        // Checks the options against the EnforceCreateDynamicOpenItem predicate before anything is
        // created.
        Condition.ArgumentIs<AccountingCircleCreationOptions>(options, o => o.EnforceCreateDynamicOpenItem, nameof(options), "");
        var newAccountingCircle = AccountingCircleCreationOptionsResolver.CreateAccountingCircle(source, options);
        // The key is the template id plus, later, the accounting date, so circles built from the
        // same template on the same date request the same cached open item; number and name come
        // from the new circle.
        var openItemCreationOptions = new OpenItemCreationOptions(source.Id.ToString(), newAccountingCircle.DocumentNumber, newAccountingCircle.Text, newAccountingCircle.AccountingDate, options.UserCreation);
        // This is a lazy query over the source rows, so it is re-run for each open item tested in
        // the filter further down.
        IEnumerable<IOpenItemAccount> existingOpenItems = options.UseOpenItemsFromSource
            ? source.Rows.SelectMany(r => r.GetOpenItemAccountingRowAccounts().Select(ra => ra.Account as IOpenItemAccount))
            : new IOpenItemAccount[0];
        CreateRows(newAccountingCircle, source.Rows, options, openItemCreationOptions);
        // Open items created during row copying carry the document number in place before
        // renumbering; after auto-generation, those whose number differs and that did not come
        // from the source get the new number.
        if (newAccountingCircle.DocumentType.AutoGeneration)
        {
            DocumentNumberBuilder.UpdateDocumentNumber(newAccountingCircle, null);
            UpdateOpenItems(newAccountingCircle.GetOpenItems().Where(oi => oi.Number != newAccountingCircle.DocumentNumber && !existingOpenItems.Contains(oi)), newAccountingCircle.DocumentNumber);
        }

        return newAccountingCircle;
    }

    public static AccountingCircle CreateFrom(AccountingCircle source, AccountingCircleCreationOptions creationOptions)
    {
        var newAccountingCircle = AccountingCircleCreationOptionsResolver.CreateAccountingCircle(source, creationOptions);
        // Unlike the template overload, the cache key here is the new circle's own document
        // number.
        var openItemCreationOptions = new OpenItemCreationOptions(newAccountingCircle.DocumentNumber, newAccountingCircle.DocumentNumber, newAccountingCircle.Text, newAccountingCircle.AccountingDate, newAccountingCircle.UserCreation);
        CreateRows(newAccountingCircle, source.GetAccountingRows(), creationOptions, openItemCreationOptions);
        return newAccountingCircle;
    }

    public static void CreateRows(AccountingCircle newAccountingCircle, IEnumerable<AccountingRow> sourceRows, AccountingCircleCreationOptions creationOptions)
    {
        // Passes no open-item creation options to the shared row copier.
        CreateRows(newAccountingCircle, sourceRows, creationOptions, null);
    }

    public static TemplateAccountingCircle CreateTemplateFrom(AccountingCircle source, AccountingCircleCreationOptions options)
    {
        Condition.ArgumentIsNotNull(source, nameof(source));
        Condition.ArgumentIsNotNull(options, nameof(options));
        var newTemplate = new TemplateAccountingCircle(source.DefaultAccountingUnit, source.MandatoryClient);
        CreateRows(newTemplate, source.GetAccountingRows().OrderById(), options);
        return newTemplate;
    }

    private static IEnumerable<KeyValuePair<AccountingRowAccount, AccountingRowAccount>> CreateAccountingRowAccountsWithMapping(AccountingRow source, AccountingRow newRow, AccountingCircleCreationOptions creationOptions, OpenItemCreationOptions openItemCreationOptions = null)
    {
        // Keyed by the source row-account, each clone takes the account resolved by
        // creationOptions.GetAccount, the same side and the same text; repeated keys make
        // ToDictionary throw.
        var accountingRowAccountMappings = GetAccountingRowAccounts(source, creationOptions).ToDictionary(accountingRowAccount => accountingRowAccount,
            accountingRowAccount => new AccountingRowAccount(newRow, creationOptions.GetAccount(accountingRowAccount.Account), accountingRowAccount.Side) { Text = accountingRowAccount.Text });
        foreach (var accountingRowAccount in accountingRowAccountMappings.Values)
        {
            newRow.Add(accountingRowAccount);
        }

        if (creationOptions.EnforceCreateDynamicOpenItem)
        {
            // A snapshot array is passed because dynamic open items are added to the rows while
            // iterating.
            CreateAndAddMissingDynamicOpenItems(accountingRowAccountMappings.Values.ToArray(), openItemCreationOptions);
        }

        return accountingRowAccountMappings;
    }

    private static void CreateAndAddMissingDynamicOpenItems(AccountingRowAccount[] rowAccounts, OpenItemCreationOptions openItemCreationOptions)
    {
        // Only MainAccount instances with UseOpenItems set are considered.
        foreach (var rowAccount in rowAccounts.Where(ra => ra.Account is MainAccount { UseOpenItems: true }))
        {
            var row = rowAccount.AccountingRow;
            // An open-item row-account already on that side, for example one copied from the
            // source, suppresses creating another.
            if (row.GetOpenItemAccountingRowAccounts(rowAccount.Side).None())
            {
                var dynamicOpenItem = GetDynamicOpenItem((IMainAccount)rowAccount.Account, openItemCreationOptions);
                row.Add(rowAccount.Side, dynamicOpenItem);
            }
        }
    }

    private static void CreateRows(TemplateAccountingCircle newTemplate, IEnumerable<AccountingRow> sourceRows, AccountingCircleCreationOptions creationOptions)
    {
        // All rows' mappings are merged into one dictionary so split and source links that point
        // into other rows can be resolved.
        var accountingRowAccountMappings = sourceRows.Select(sourceRow => new
        {
            sourceRow,
            newRow = new TemplateAccountingRow(newTemplate, sourceRow.Amount, sourceRow.AccountingUnit, sourceRow.Quantity)
        }).Select(t => CreateAccountingRowAccountsWithMapping(t.sourceRow, t.newRow, creationOptions))
            .SelectMany(accountingRowMappings => accountingRowMappings).ToDictionary(accountingRowMapping => accountingRowMapping.Key, accountingRowMapping => accountingRowMapping.Value);
        ResolveMappingsAccountingRowAccounts(accountingRowAccountMappings);
        // Distinct collapses rows that appear once per row-account; a source row left with no
        // row-accounts has no mapping, so its new row is never added.
        foreach (var accountingRow in accountingRowAccountMappings.Select(pair => pair.Value.AccountingRow).Distinct())
        {
            newTemplate.Add((TemplateAccountingRow)accountingRow);
        }
    }

    private static void CreateRows(AccountingCircle newAccountingCircle, IEnumerable<AccountingRow> sourceRows, AccountingCircleCreationOptions creationOptions, OpenItemCreationOptions openItemCreationOptions)
    {
        // Same flow as the template copier, but amounts and quantities pass through GetAmount for
        // cancellation and open-item options are forwarded.
        var accountingRowAccountMappings = sourceRows.Select(sourceRow => new
        {
            sourceRow,
            newRow = new AccountingCircleRow(newAccountingCircle, GetAmount(sourceRow.Amount, creationOptions), sourceRow.AccountingUnit, GetAmount(sourceRow.Quantity, creationOptions))
        }).Select(t => CreateAccountingRowAccountsWithMapping(t.sourceRow, t.newRow, creationOptions, openItemCreationOptions))
            .SelectMany(accountingRowMappings => accountingRowMappings).ToDictionary(accountingRowMapping => accountingRowMapping.Key, accountingRowMapping => accountingRowMapping.Value);
        ResolveMappingsAccountingRowAccounts(accountingRowAccountMappings);
        foreach (var accountingRow in accountingRowAccountMappings.Select(pair => pair.Value.AccountingRow).Distinct())
        {
            newAccountingCircle.Add((AccountingCircleRow)accountingRow);
        }
    }

    private static IEnumerable<AccountingRowAccount> GetAccountingRowAccounts(AccountingRow source, AccountingCircleCreationOptions options)
    {
        IEnumerable<AccountingRowAccount> accounts = source.GetAccountingRowAccounts();
        if (options.ExcludeExistingOpenItems)
        {
            // Removes row-accounts whose degree is OpenItem.
            accounts = accounts.Where(ra => ra.AccountDegree != AccountDegree.OpenItem);
        }

        // Materialized so the caller's mapping works on a fixed set.
        return accounts.ToList();
    }

    private static decimal GetAmount(decimal baseAmount, AccountingCircleCreationOptions options)
    {
        if (!options.EnforceCancellation)
        {
            return baseAmount;
        }

        // With cancellation, 120.50 becomes -120.50 and a quantity of 3 becomes -3.
        return decimal.MinusOne * baseAmount;
    }

    private static IOpenItemAccount GetDynamicOpenItem(IMainAccount mainAccount, OpenItemCreationOptions options)
    {
        // The key is the options key, a dash, then the begin date as eight digits year-month-day.
        var key = options.Key + "-" + options.Begin.ToString("yyyyMMdd");
        return _Cache.GetOrCreateOpenItem(mainAccount, key, options.Number, options.Name, options.Begin.ToShortDateString(), options.Begin, options.UserCreation);
    }

    private static void ResolveMappingsAccountingRowAccounts(IDictionary<AccountingRowAccount, AccountingRowAccount> mappings)
    {
        foreach (var mapping in mappings)
        {
            // Split takes precedence: when a row-account has both links, only Split is copied. The
            // linked row-account must be among the mapped keys, otherwise the indexer throws.
            if (mapping.Key.Split != null)
            {
                mapping.Value.Split = mappings[mapping.Key.Split];
            }
            else if (mapping.Key.Source != null)
            {
                mapping.Value.Source = mappings[mapping.Key.Source];
            }
        }
    }

    /// <summary>
    /// Each open item receives a new AccountData carrying the given document number while keeping
    /// its name, description, terms start and category.
    /// </summary>
    private static void UpdateOpenItems(IEnumerable<IOpenItemAccount> openItems, string documentNumber)
    {
        foreach (var oi in openItems)
        {
            var accountData = new AccountData(oi, documentNumber, oi.Name, oi.Description, oi.TermsStart, oi.Category,
                SubtotalCondition.Normal,
                false, true, true);
            oi.Add(accountData);
        }
    }
}

/// <summary>
/// Immutable values that name and date the dynamic open items created for one new circle.
/// </summary>
internal class OpenItemCreationOptions
{
    public OpenItemCreationOptions(string key, string number, string name, DateTime begin, User userCreation)
    {
        Key = key;
        Number = number;
        Name = name;
        Begin = begin;
        UserCreation = userCreation;
    }

    public DateTime Begin { get; }

    public string Key { get; }

    public string Name { get; }

    public string Number { get; }
    
    public User UserCreation { get; }
}
