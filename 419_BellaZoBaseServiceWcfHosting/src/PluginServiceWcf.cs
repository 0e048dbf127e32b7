using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.ServiceModel;

namespace BellaZo.Base.ServiceWcfHosting
{
    /// <summary>Bereitstellung der WCF-Dienste für Clients, z. B. Abfragen zu Salden, Bewegungen, Konten, ... 
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class PluginServiceWcf : Plugin, IServiceWcf, IPluginWcfService
    {
        /// <summary>Maximale Verweilzeit im Arbeitsspeicher für jedes Saldoabfrageergebnis</summary>
        private const int _MAX_SECONDS = 60;

        /// <summary>Schnittstellenbeschreibung des Dienstes</summary>
        public Type Contract
        {
            get
            {
                // The host uses this type as the service contract. It must match the contract this
                // class implements.
                return typeof(IServiceWcf);
            }
        }

        /// <summary>Zwischenspeicher für Salden, Bewegungen, ...</summary>
        private static readonly TransactionDataCache _Cache = new TransactionDataCache(_MAX_SECONDS)
        {
            GeneralizeToAccountType = true
        };

        /// <summary>FB-Plugin von den Benutzerrechten zur Beschränkung auf Datensätze, auf Benutzergruppen, auf Mandanten, ...</summary>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>Datenbank-FB-Plugin für FB-Objekte wie Mandanten, Konten, Buchungen, ...</summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>Datenbank-FB-Plugin für die Saldenbildung und Saldoabfageprotokollierung</summary>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Beschreibung für das gegebene Konto
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandantennummer</param>
        /// <param name="accountTypeNumber">Nummer der Kontenart</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <returns>Leerstring, wenn keine Nummer angegeben oder die angegebene Nummer nicht vorhanden ist</returns>
        public string GetAccountDescription(string mandatoryClientNumber, string accountTypeNumber, string accountNumber)
        {
            // The permission is checked before any model lookup.
            AssurePermission();

            // A missing client, account type or account gives an empty string, not null.
            return GetAccount(mandatoryClientNumber, accountTypeNumber, accountNumber).GetIfNotNull(a => a.Description, string.Empty);
        }

        /// <summary>
        /// Alle Einheiten mit nachfogendem Prefix
        /// </summary>
        /// <param name="prefixNumber">optional, Prefix</param>
        /// <returns>Tupel. (Number, Name, Faktor, Abkürzung, Exponent, Beschreibung), </returns>
        public Tuple<string, string, decimal, string, byte, string>[] GetAccountingUnits(string prefixNumber)
        {
            AssurePermission();

            try
            {
                // The units are sorted by number so the result order is the same from call to
                // call.
                var accountsingUnits = ((IPluginModelFacadeBase)PluginModelFacade).GetAvailable<IAccountingUnit>()
                    .OrderBy(u => u.Number).ToList();

                if (!string.IsNullOrEmpty(prefixNumber))
                {
                    // Quotes are removed from the prefix before matching. StartsWith(string)
                    // compares using the current culture.
                    accountsingUnits = accountsingUnits.Where(u => u.Number.StartsWith(prefixNumber.Replace("\"", ""))).ToList();
                }

                return accountsingUnits.Select(
                    au => new Tuple<string, string, decimal, string, byte, string>(
                        au.Number, au.Name, au.Factor, au.Abbreviation, au.Exponent, au.Description)).ToArray();
            }
            catch (Exception ex)
            {
                // Failures are only traced, and the caller receives an empty array.
                // GetNumberOfAccountingUnits then reports 0.
                Trace.WriteLine(ex);
            }

            return new Tuple<string, string, decimal, string, byte, string>[] { };
        }

        /// <summary>
        /// Name für das gegebene Konto
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandantennummer</param>
        /// <param name="accountTypeNumber">Nummer der Kontenart</param>
        /// <param name="accountNumber">Kontonummer</param>
        /// <returns>Leerstring, wenn keine Nummer angegeben oder die angegebene Nummer nicht vorhanden ist</returns>
        public string GetAccountName(string mandatoryClientNumber, string accountTypeNumber, string accountNumber)
        {
            AssurePermission();

            // As with the description, a missing account gives an empty string.
            return GetAccount(mandatoryClientNumber, accountTypeNumber, accountNumber).GetIfNotNull(a => a.Name, string.Empty);
        }

        /// <summary>
        /// Alle Konten, ...
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumbers">Nummern der Kontenarten</param>
        /// <param name="prefixAccountNumber">Prefix der Kontonummer</param>
        /// <param name="skip">n Datensätze </param>
        /// <param name="max">Die maximale Anzahl an Datensätzen</param>
        /// <param name="accountCategory">optional, Kontenfilter (BK, EK, PSK)</param>
        /// <returns>Bei mehreren Kontenarten {Kontenart, Konto, Name}[], sonst {Konto, Name}[]</returns>
        public string[][] GetAccounts(string mandatoryClientNumber, string[] accountTypeNumbers, string prefixAccountNumber, int skip, int max, string accountCategory)
        {
            AssurePermission();
            try
            {
                List<IAccount> accounts = new List<IAccount>();
                // Any category other than BK, EK or PSK, including null, keeps every account.
                Predicate<IAccount> predicate = delegate { return true; };

                if (accountCategory == "BK")
                {
                    predicate = a => a.Category == AccountCategory.Asset;
                }
                else if (accountCategory == "EK")
                {
                    predicate = a => a.Category == AccountCategory.Nominal;
                }
                else if (accountCategory == "PSK")
                {
                    // The && makes sure the cast to IMainAccount runs only for accounts whose type
                    // is a main type.
                    predicate = a => a.Type.IsMainType() && ((IMainAccount)a).Split;
                }

                // Accounts are gathered per requested type. A type number given twice adds its
                // accounts twice, and unknown type numbers are skipped silently.
                foreach (string accountTypeNumber in accountTypeNumbers)
                {
                    var accountType = GetAccountType(mandatoryClientNumber, accountTypeNumber);

                    if (accountType.IsNotNull())
                    {
                        accounts.AddRange(accountType.GetAvailableAccounts().ToArray());
                    }
                }

                // The category filter runs before the prefix filter and before paging, so skip and
                // max count filtered accounts only.
                accounts = accounts.Where(a => predicate(a)).ToList();

                if (!string.IsNullOrEmpty(prefixAccountNumber))
                {
                    accounts = accounts.Where(a => a.Number.StartsWith(prefixAccountNumber.Replace("\"", ""))).ToList();
                }

                // Sorting by number before Skip and Take keeps pages consistent between calls.
                accounts = accounts.OrderBy(a => a.Number).ToList();

                // A value of 0 or less means no paging. GetNumberOfAccounts relies on this by
                // passing 0 and 0 to get the full count.
                if (skip > 0)
                {
                    accounts = accounts.Skip(skip).ToList();
                }

                if (max > 0)
                {
                    accounts = accounts.Take(max).ToList();
                }

                string[][] result = new string[accounts.Count][];
                // The shape of each row depends on how many type numbers were requested, not on
                // how many types were found. With two requested types, each row is {type, account,
                // name}. With one, each row is {account, name}.
                bool resultWithIndex = accountTypeNumbers.Length > 1;

                for (int i = 0; i < accounts.Count; i++)
                {
                    if (resultWithIndex)
                    {
                        result[i] = new string[]
                {
                accounts[i].Type.Number.RemoveNotSupportedChars(),
                accounts[i].Number.RemoveNotSupportedChars(),
                accounts[i].Name.RemoveNotSupportedChars()
                };
                    }
                    else
                    {
                        result[i] = new string[]
                        {
                            accounts[i].Number.RemoveNotSupportedChars(),
                            accounts[i].Name.RemoveNotSupportedChars()
                        };
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, for example a null accountTypeNumbers array, is only traced, and
                // the caller receives an empty array.
                Trace.WriteLine(ex);
            }

            return new string[][] { };
        }

        /// <summary>
        /// Name der Kontenart mit der gegebenen Nummer
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandantennummer</param>
        /// <param name="accountTypeNumber">Nummer der Kontenart</param>
        /// <returns>Leerstring, wenn keine Nummer angegeben oder die angegebene Nummer nicht vorhanden ist</returns>
        public string GetAccountTypeName(string mandatoryClientNumber, string accountTypeNumber)
        {
            AssurePermission();

            // A missing client or account type gives an empty string.
            return GetAccountType(mandatoryClientNumber, accountTypeNumber).GetIfNotNull(c => c.Name, string.Empty);
        }

        /// <summary>
        /// Restsumme, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="end">Datum dessen Stand die Restsumme zugrunde liegt</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Restsumme. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetAmount(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime end, bool includeDynamic)
        {
            AssurePermission();

            var arguments = Validate(assessmentNumber, mandatoryClientNumber, accountTypeNumber, accountNumbers,
                accountingUnitNumber, quantified);

            if (arguments.AnyError)
            {
                // decimal.MinValue is the error value shared by all amount queries. Callers must
                // test for it before using the result as a number.
                return decimal.MinValue;
            }

            // The period starts at DateTime.MinValue.Date, so the amount covers everything up to
            // end. Only simple balances are fetched, not full ones.
            var query = CreateQuery(arguments, DateTime.MinValue.Date, end, includeDynamic);
            var balances = _Cache.GetSimpleBalances(query);

            // As in GetBalance, the unit filter is applied after the result is taken from the
            // cache.
            balances.SetFilter(arguments.AccountingUnit, quantified);

            return balances.Sum(b => b.Amount);
        }

        /// <summary>
        /// Haben-Vortrag, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Haben-Vortrag. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetCreditForward(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.CreditForward), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Haben-Nachbestand, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Haben-Nachbestand. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetCreditPostBalance(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.CreditPostBalance), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }


        /// <summary>
        /// Haben-Verlauf, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Verlauf. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetCreditProgression(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.CreditProgression), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Summe zwischen zwei Konten, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber1">FB-Kontenart des ersten Kontos</param>
        /// <param name="accountNumber1">FB-Konto, erstes Konto</param>
        /// <param name="accountTypeNumber2">FB-Kontenart des zweiten Kontos</param>
        /// <param name="accountNumber2">FB-Konto, zweites Konto</param>
        /// <param name="filterAccountTypeNumber">FB-Kontenart, optional, zusätzlicher Filter</param>
        /// <param name="filterAccountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Filter-Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Summe. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetCrossAmount(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber1,
            string accountNumber1, string accountTypeNumber2, string accountNumber2,
            string filterAccountTypeNumber, string[] filterAccountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            AssurePermission();

            // An empty array is passed so that Validate skips the account-number step. The first
            // account is looked up below by its exact number instead of through the pattern
            // matcher.
            var arguments = Validate(assessmentNumber, mandatoryClientNumber, accountTypeNumber1,
                new string[0], accountingUnitNumber, quantified);

            if (arguments.AnyError)
            {
                return decimal.MinValue;
            }

            // The second account type is resolved from the raw client number in the same way
            // Validate resolves the first one. An empty client number therefore points both
            // account types at the same first client.
            var accountType2 = GetAccountType(mandatoryClientNumber, accountTypeNumber2);

            var account1 = arguments.AccountType.GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumber1));
            var account2 = accountType2.GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumber2));

            // The filter account type is looked up in the client already resolved by Validate.
            var filterAccountType = GetAccountType(arguments.MandatoryClient, filterAccountTypeNumber);
            var filterAccounts = GetAccounts(filterAccountType, filterAccountNumbers).ToArray();

            // The check begin <= end happens only here. If the period is reversed or either
            // account is not found, the method returns the error value decimal.MinValue and no
            // query is built.
            if (account1 != null && accountType2 != null && account2 != null && begin <= end)
            {
                var query = CreateQuery(arguments.Assessment, arguments.MandatoryClient, begin, end, includeDynamic);

                query.Add(new AccountFilter(account1));
                query.Add(new AccountFilter(account2));

                if (filterAccountType != null)
                {
                    // Here an empty or non-matching filter list falls back to every available
                    // account of the filter type. This is unlike Validate, which reports the same
                    // case as an error.
                    query.Add(new AccountFilter(filterAccountType, filterAccounts.Any() ? filterAccounts : filterAccountType.GetAvailableAccounts(), false));
                }

                var balances = _Cache.GetSimpleBalances(query);

                balances.SetFilter(arguments.AccountingUnit, quantified);

                return balances.Sum(b => b.Amount);
            }

            return decimal.MinValue;
        }


        /// <summary>
        /// Soll-Vortrag, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Soll-Vortrag. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetDebitForward(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.DebitForward), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Soll-Nachbestand, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Soll-Nachbestand. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetDebitPostBalance(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.DebitPostBalance), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Soll-Verlauf, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Verlauf. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetDebitProgression(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.DebitProgression), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Vortrag, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Vortrag. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetForward(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            AssurePermission();

            var arguments = Validate(assessmentNumber, mandatoryClientNumber, accountTypeNumber, accountNumbers,
                accountingUnitNumber, quantified);

            if (arguments.AnyError)
            {
                return decimal.MinValue;
            }

            var query = CreateQuery(arguments, begin, end, includeDynamic);
            // These are the same steps as in GetBalance, but written out, and the sum is taken
            // over Forward.
            var balances = _Cache.GetFullBalances(query);

            balances.SetFilter(arguments.AccountingUnit, quantified);

            return balances.Sum(b => b.Forward);
        }


        /// <summary>
        /// Ist es ein Aktivkonto, ...
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandant</param>
        /// <param name="accountTypeNumber">Kontenart</param>
        /// <param name="accountNumber">Konto</param>
        /// <returns>Ist es ein Aktivkonto</returns>
        public bool GetIsAsset(string mandatoryClientNumber, string accountTypeNumber, string accountNumber)
        {
            AssurePermission();

            var account = GetAccount(mandatoryClientNumber, accountTypeNumber, accountNumber);

            // An account that cannot be resolved is reported as not being an asset account.
            return account != null && account.Category == AccountCategory.Asset;
        }

        /// <summary>
        /// Ist es ein Wertungskonto, ...
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandant</param>
        /// <param name="accountTypeNumber">Kontenart</param>
        /// <param name="accountNumber">Konto</param>
        /// <returns>Ist es ein Wertungskonto</returns>
        public bool GetIsNominal(string mandatoryClientNumber, string accountTypeNumber, string accountNumber)
        {
            AssurePermission();

            var account = GetAccount(mandatoryClientNumber, accountTypeNumber, accountNumber);

            // An account that cannot be resolved is reported as not being a nominal account.
            return account != null && account.Category == AccountCategory.Nominal;
        }

        /// <summary>
        /// Name für den gegebenen Mandant
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandantennummer</param>
        /// <returns>Leerstring, wenn keine Nummer angegeben oder die angegebene Nummer nicht vorhanden ist</returns>
        public string GetMandatoryClientName(string mandatoryClientNumber)
        {
            AssurePermission();

            // An empty client number resolves to the first client by number, so it returns that
            // client's name rather than an empty string.
            return GetMandatoryClient(mandatoryClientNumber).GetIfNotNull(c => c.Name, string.Empty);
        }

        /// <summary>
        /// Anzahl Datensätze
        /// </summary>
        /// <param name="prefixNumber">Präfix der Mengeneinheitennummer</param>
        /// <returns>Anzahl Datensätze</returns>
        public int GetNumberOfAccountingUnits(string prefixNumber)
        {
            AssurePermission();

            // The count is taken from the full unit listing, so it follows the same prefix and
            // quote rules.
            return GetAccountingUnits(prefixNumber).Length;
        }

        /// <summary>
        /// Anzahl Datensätze ...
        /// </summary>
        /// <param name="mandatoryClientNumber">Mandantennummer</param>
        /// <param name="accountTypeNumbers">Nummern der Kontenarten</param>
        /// <param name="prefixAccountNumber">Prefix der Kontonummer</param>
        /// <param name="accountCategory">optional, Kontenfilter (BK, EK, PSK)</param>
        /// <returns>Anzahl Datensätze</returns>
        public int GetNumberOfAccounts(string mandatoryClientNumber, string[] accountTypeNumbers, string prefixAccountNumber, string accountCategory)
        {
            AssurePermission();

            // Passing 0 and 0 for skip and max turns paging off, so the count covers every
            // matching account.
            return GetAccounts(mandatoryClientNumber, accountTypeNumbers, prefixAccountNumber, 0, 0, accountCategory).Length;
        }

        /// <summary>Nachbestand</summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Nachbestand. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetPostBalance(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.PostBalance), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Vorbestand, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Vorbestand. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetPreBalance(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.PreBalance), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Verlauf, ...
        /// </summary>
        /// <param name="assessmentNumber">FB-Wertung, optional, wenn Wertung nicht angegeben dann erste zur Verwendung verfügbare Wertung</param>
        /// <param name="mandatoryClientNumber">FB-Mandant, optional, wenn Mandant nicht angegeben dann erster zur Verwendung verfügbarer Mandant</param>
        /// <param name="accountTypeNumber">FB-Kontenart, optional, wenn Kontenart nicht angegeben dann alle zur Verwendung verfügbaren Konten,<br />
        /// bei nicht Verwendung einer einzelnen Kontenart kann kein Prefix für die Kontonummer verwendet werden</param>
        /// <param name="accountNumbers">FB-Konten, optional, wenn Konten nicht angegeben dann alle zur Verwendung verfügbaren Konten der Kontenart</param>
        /// <param name="accountingUnitNumber">FB-Mengeneinheit, optional</param>
        /// <param name="quantified">Mengenbezogene Abfrage, erfordert eine gültige Mengeneinheit</param>
        /// <param name="begin">Beginnt der Zeitraum</param>
        /// <param name="end">Endet der Zeitraum</param>
        /// <param name="includeDynamic">Dynamische Szenariobuchungen einbeziehen</param>
        /// <returns>Verlauf. Im Fehlerfall: decimal.MinValue</returns>
        public decimal GetProgression(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            return GetBalance(fbr => fbr.Sum(fb => fb.Progression), assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified, begin, end, includeDynamic);
        }

        /// <summary>
        /// Ist der angemeldete Nutzer berechtigt diese Komponente über das Netzwerk anzusprechen
        /// </summary>
        /// <returns>Berechtigung des angemeldeten Nutzers, kein Fehlerfall</returns>
        public bool IsAllowed()
        {
            // Access to every operation depends on the right "report/WCF" of the logged-in user.
            return PluginAuth.Access("report/WCF");
        } 

        /// <summary>
        /// The cache is static, so it fetches what it misses through this plugin's data facade,
        /// which is set once the plugin starts.
        /// </summary>
        public override void Start()
        {
            _Cache.ReceiveCurrentSimpleBalances = PluginTransactionDataFacade.GetSimpleBalances;
            _Cache.ReceiveCurrentFullBalances = PluginTransactionDataFacade.GetFullBalances;
        }

        #region private

        private void AssurePermission()
        {
            if (!IsAllowed())
            {
                // Each public operation calls this first, so no lookup or query runs for a user
                // without the right.
                throw new SecurityException(Properties.Resources.ExceptionMessage);
            }
        }

        private QueryByDateParameter CreateQuery(ArgumentsValidationResult arguments, DateTime begin, DateTime end, bool includeDynamic)
        {
            var query = CreateQuery(arguments.Assessment, arguments.MandatoryClient, begin, end, includeDynamic);

            // Without an account type no account filter is added, so the query covers the whole
            // client. This is the case when no account type number was given.
            if (arguments.AccountType != null)
            {
                // An empty Accounts array is passed on unchanged when no account numbers were
                // requested.
                query.Add(new AccountFilter(arguments.AccountType, arguments.Accounts, false));
            }

            return query;
        }

        private QueryByDateParameter CreateQuery(Assessment assessment, IMandatoryClient mandatoryClient, DateTime begin, DateTime end, bool includeDynamic)
        {
            // includeDynamic=false selects only Sched transaction data. true selects All.
            var transactionData = GetTransactionData(includeDynamic);

            return new QueryByDateParameter(mandatoryClient, assessment, transactionData, begin, end);
        }

        private IAccount GetAccount(string mandatoryClientNumber, string accountTypeNumber, string accountNumber)
        {
            // Every double quote is removed before the lookup, so "\"4000\"" is looked up as 4000.
            // The same stripping is done for all the other numbers in this class.
            return GetAccountType(mandatoryClientNumber, accountTypeNumber)
                .GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumber.Replace("\"", "")));
        }

        private IAccountingUnit GetAccountingUnit(string accountingUnitNumber)
        {
            // A null, empty or whitespace unit number means no unit.
            if (string.IsNullOrWhiteSpace(accountingUnitNumber))
            {
                return null;
            }

            return ((IPluginModelFacadeBase)PluginModelFacade).GetAvailable<IAccountingUnit>()
                .ByNumber(accountingUnitNumber.Replace("\"", ""));
        }

        private static IEnumerable<IAccount> GetAccounts(IAccountType accountType, string[] accountNumbers)
        {
            IEnumerable<IAccount> result = new List<IAccount>();

            // No account numbers or no account type give an empty list. The numbers are matched as
            // patterns by SimpleNumberPatternMatcher, not compared for exact equality.
            if (accountType != null && accountNumbers.Any())
            {
                var matcher = new SimpleNumberPatternMatcher(accountNumbers.Select(n => n.Replace("\"", "")).ToArray());
                result = accountType.GetIfNotNull(t =>
                    t.GetAvailableAccounts().Where(a => matcher.Match(a.Number)));
            }

            // The list is materialised so that later Any() or ToArray() calls do not query the
            // account type again.
            return result.ToList();
        }

        private IAccountType GetAccountType(string mandatoryClientNumber, string accountTypeNumber)
        {
            return GetMandatoryClient(mandatoryClientNumber)
                .GetIfNotNull(c => c.GetAvailableAccountTypeByNumber(accountTypeNumber.Replace("\"", "")));
        }

        private IAccountType GetAccountType(IMandatoryClient mandatoryClient, string accountTypeNumber)
        {
            return mandatoryClient
                .GetIfNotNull(c => c.GetAvailableAccountTypeByNumber(accountTypeNumber.Replace("\"", "")));
        }

        private Assessment GetAssessment(string assessmentNumber)
        {
            // A null, empty or whitespace assessment number means no assessment.
            if (string.IsNullOrWhiteSpace(assessmentNumber))
            {
                return null;
            }

            return ((IPluginModelFacadeBase)PluginModelFacade)
                .GetAvailable<Assessment>().ByNumber(assessmentNumber.Replace("\"", ""));
        }

        /// <summary>
        /// This is the shared path for every full-balance figure. The getBalance delegate picks
        /// which field is summed, for example PostBalance or DebitForward.
        /// </summary>
        private decimal GetBalance(Func<FullBalanceResult, decimal> getBalance,
            string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified, DateTime begin, DateTime end, bool includeDynamic)
        {
            AssurePermission();

            var arguments = Validate(assessmentNumber, mandatoryClientNumber, accountTypeNumber,
                accountNumbers, accountingUnitNumber, quantified);

            if (arguments.AnyError)
            {
                return decimal.MinValue;
            }

            var query = CreateQuery(arguments, begin, end, includeDynamic);
            var balances = _Cache.GetFullBalances(query);

            // The unit filter is applied to the cached result after it is fetched. The cache key
            // therefore does not depend on the unit or on quantified.
            balances.SetFilter(arguments.AccountingUnit, quantified);

            return getBalance(balances);
        }

        private IMandatoryClient GetMandatoryClient(string mandatoryClientNumber)
        {
            if (string.IsNullOrWhiteSpace(mandatoryClientNumber))
            {
                // The first client is taken by number order, so the default does not depend on
                // storage order. This gives null when no client is available.
                return ((IPluginModelFacadeBase)PluginModelFacade)
                    .GetAvailable<IMandatoryClient>()
                    .OrderByNumber()
                    .FirstOrDefault();
            }
            else
            {
                return ((IPluginModelFacadeBase)PluginModelFacade)
                    .GetAvailable<IMandatoryClient>()
                    .ByNumber(mandatoryClientNumber.Replace("\"", ""));
            }
        }

        /// <summary>
        /// This maps the flag to the transaction data set: false gives Sched, true gives All.
        /// </summary>
        private static TransactionDataEnum GetTransactionData(bool includeDynamic)
        {
            var RESULT = TransactionDataEnum.RealData;

            if (!includeDynamic)
            {
                return RESULT;
            }

            return TransactionDataEnum.Both;
        }

        private ArgumentsValidationResult Validate(string assessmentNumber, string mandatoryClientNumber, string accountTypeNumber,
            string[] accountNumbers, string accountingUnitNumber, bool quantified)
        {
            var RESULT = new ArgumentsValidationResult();

            ValidateAssessmentNumber(assessmentNumber, RESULT);

            ValidateMandatoryClientNumber(mandatoryClientNumber, RESULT);

            // The account type is looked up within the resolved client, and the account numbers
            // within the resolved account type. That is why each step runs only when the one
            // before it did not fail. An unknown client number therefore leaves AccountType and
            // Accounts at their defaults.
            if (!RESULT.InvalidMandatoryClientNumber)
            {
                ValidateAccountTypeNumber(accountTypeNumber, RESULT);

                if (!RESULT.InvalidAccountTypeNumber)
                {
                    ValidateAccountNumbers(accountNumbers, RESULT);
                }
            }

            // The unit is checked even when the client or the account type failed. All error flags
            // are set in one pass, and AnyError combines them.
            ValidateAccountingUnitArguments(accountingUnitNumber, quantified, RESULT);

            return RESULT;
        }

        private void ValidateAccountingUnitArguments(string accountingUnitNumber, bool quantified, ArgumentsValidationResult result)
        {
            var accountingUnit = GetAccountingUnit(accountingUnitNumber);

            // An empty unit number is not an error, and the unit simply stays null. A
            // whitespace-only number such as "  " is non-empty but resolves to null in
            // GetAccountingUnit, so it is flagged as invalid.
            if (!string.IsNullOrEmpty(accountingUnitNumber) && accountingUnit == null)
            {
                result.InvalidAccountingUnitNumber = true;
            }

            // A quantified query needs a resolved unit. This holds when no unit number is given at
            // all: quantified=true with an empty unit number is an error, while quantified=false
            // with an empty unit number is not.
            if (quantified && accountingUnit == null)
            {
                result.InvalidQuantified = true;
            }

            result.AccountingUnit = accountingUnit;
        }

        private void ValidateAccountNumbers(string[] accountNumbers, ArgumentsValidationResult result)
        {
            // With no account numbers given, Accounts keeps its default empty array and no error
            // is raised.
            if (accountNumbers.Any())
            {
                var accounts = GetAccounts(result.AccountType, accountNumbers).ToArray();

                result.Accounts = accounts;
                // If account numbers were given but none of them matched, the request counts as an
                // error. Without this flag the query would go out with an empty account list for
                // an explicit but unknown selection.
                result.AnyAccountRequestedAndNotExistAnyAccount = accounts.None();
            }
        }

        private void ValidateAccountTypeNumber(string accountTypeNumber, ArgumentsValidationResult result)
        {
            var accountType = GetAccountType(result.MandatoryClient, accountTypeNumber);
            // Only a non-empty number that cannot be found is an error. The account type found by
            // the lookup is stored either way.
            if (!string.IsNullOrEmpty(accountTypeNumber) && accountType == null)
            {
                result.InvalidAccountTypeNumber = true;
            }

            result.AccountType = accountType;
        }

        private void ValidateAssessmentNumber(string assessmentNumber, ArgumentsValidationResult result)
        {
            var assessment = GetAssessment(assessmentNumber);
            // A missing assessment number is not an error. Assessment then stays null and is
            // passed to the query as null.
            if (!string.IsNullOrEmpty(assessmentNumber) && assessment == null)
            {
                result.InvalidAssessmentNumber = true;
            }

            result.Assessment = assessment;
        }

        private void ValidateMandatoryClientNumber(string mandatoryClientNumber, ArgumentsValidationResult result)
        {
            var mandatoryClient = GetMandatoryClient(mandatoryClientNumber);
            // An empty or whitespace client number resolves to the first available client by
            // number. It becomes an error only when a number was given and does not exist.
            if (!string.IsNullOrEmpty(mandatoryClientNumber) && mandatoryClient == null)
            {
                result.InvalidMandatoryClientNumber = true;
            }

            result.MandatoryClient = mandatoryClient;
        }

        private class ArgumentsValidationResult
        {
            public IAccountingUnit AccountingUnit;
            public IAccountType AccountType;
            /// <summary>
            /// The default is an empty array, not null, so AccountFilter always receives an array.
            /// </summary>
            public IAccount[] Accounts = new IAccount[0];
            public bool AnyAccountRequestedAndNotExistAnyAccount;
            public Assessment Assessment;
            public bool InvalidAccountingUnitNumber;
            public bool InvalidAccountTypeNumber;
            public bool InvalidAssessmentNumber;
            public bool InvalidMandatoryClientNumber;
            public bool InvalidQuantified;
            public IMandatoryClient MandatoryClient;

            /// <summary>
            /// Any flag fails the whole request. Every public amount method then returns
            /// decimal.MinValue without querying.
            /// </summary>
            public bool AnyError
            {
                get
                {
                    return
                        InvalidAssessmentNumber ||
                        InvalidMandatoryClientNumber ||
                        InvalidAccountTypeNumber ||
                        AnyAccountRequestedAndNotExistAnyAccount ||
                        InvalidAccountingUnitNumber ||
                        InvalidQuantified;
                }
            }
        }

        #endregion private
    }
}
