/*
 * Reads one spreadsheet row describing an account and resolves it against the client's existing
 * account hierarchy. The constructor reads eleven fixed columns by index and checks that the
 * filled columns agree with each other. It then looks up the main account type, the internal
 * account type, the account class and the account, in that order, each lookup narrowing by the
 * result of the one before. A lookup with no match leaves its property null, and every later
 * lookup depending on it then also stays null; a lookup with several matches throws. Last, the
 * row's percentage is compared against the resolved main account.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using C1.C1Excel;

namespace BellaZo.IO.Classes
{
    internal class RowImportTabularAccount
    {
        /// <summary>
        /// Column layout: 0 and 1 are the main type number and name, 2 is the open-items flag, 3
        /// and 4 the internal type, 5 and 6 the class, 7 and 8 the account, 9 the percentage and 10
        /// the description. GetBoolean and GetPercent can throw a FormatException while reading,
        /// before any validation runs. The name columns are read but no lookup matches on them.
        /// </summary>
        internal RowImportTabularAccount(IMandatoryClient client, XLSheet sheet, int rowIndex)
        {
            Condition.ArgumentIsNotNull(client, "client");
            Client = client;

            MainAccountTypeNumber = GetString(sheet[rowIndex, 0]);
            MainAccountTypeName = GetString(sheet[rowIndex, 1]);
            MainAccountTypeUseOpenItems = GetBoolean(sheet[rowIndex, 2]);
            InternalAccountTypeNumber = GetString(sheet[rowIndex, 3]);
            InternalAccountTypeName = GetString(sheet[rowIndex, 4]);
            AccountClassNumber = GetString(sheet[rowIndex, 5]);
            AccountClassName = GetString(sheet[rowIndex, 6]);
            AccountNumber = GetString(sheet[rowIndex, 7]);
            AccountName = GetString(sheet[rowIndex, 8]);
            AccountPercent = GetPercent(sheet[rowIndex, 9]);
            Description = GetString(sheet[rowIndex, 10]);

            // Validation runs before any lookup, so a row with inconsistent columns fails with a
            // FormatException and never reaches the account model.
            this.CheckValidity();

            // The order is required: internal type lookup reads MainAccountType, class lookup
            // reads one of the two types, and account lookup reads AccountClass; reordering would
            // make later lookups see null and silently find nothing.
            this.TryFindMainAccountType();
            this.TryFindInternalAccountType();
            this.TryFindAccountClass();
            this.TryFindAccount();

            // Needs Account to be resolved already, so it runs last.
            this.CheckPercent();
        }

        /// <summary>
        /// The resolved objects below stay null when no unique match exists; the string properties
        /// hold the trimmed cell texts.
        /// </summary>
        internal IAccount Account { get; set; }

        internal AccountClass AccountClass { get; set; }

        internal string AccountClassName { get; }

        internal string AccountClassNumber { get; }

        internal string AccountName { get; }

        internal string AccountNumber { get; }

        internal decimal? AccountPercent { get; }

        internal IMandatoryClient Client { get; }

        internal string Description { get; }

        internal IInternalAccountType InternalAccountType { get; set; }

        internal string InternalAccountTypeName { get; }

        internal string InternalAccountTypeNumber { get; set; }

        internal IMainAccountType MainAccountType { get; set; }

        internal string MainAccountTypeName { get; }

        internal string MainAccountTypeNumber { get; }

        internal bool MainAccountTypeUseOpenItems { get; }

        /// <summary>
        /// Only a resolved main account is checked; an unresolved account or any other kind returns
        /// without error. A split account needs exactly its booked percentage: with PercentBook 50,
        /// a row value of 50 or 50.0 passes because decimal comparison ignores scale, while 50.5 or
        /// an empty cell throws. A non-split account requires the percentage cell to be empty.
        /// </summary>
        private void CheckPercent()
        {
            if (!(this.Account is IMainAccount account))
            {
                return;
            }

            if (account.Split)
            {
                if (!this.AccountPercent.HasValue)
                {
                    throw new ArgumentException(
                        "Das gefundene Hauptkonto ist ein Prozentsatzkonto, in der Zeile ist aber kein Prozentsatz angegeben.");
                }

                if (this.AccountPercent.Value != account.PercentBook)
                {
                    throw new ArgumentException(
                        "Das gefundene Hauptkonto ist ein Prozentsatzkonto, in der Zeile ist aber ein anderer Prozentsatz angegeben.");
                }
            }
            else
            {
                if (this.AccountPercent.HasValue)
                {
                    throw new ArgumentException(
                        "Das gefundene Hauptkonto ist kein Prozentsatzkonto, in der Zeile ist aber ein Prozentsatz angegeben.");
                }
            }
        }

        /// <summary>
        /// Enforces column dependencies: a percentage needs an account number and forbids an
        /// internal type number, an account name needs an account number, an account number needs a
        /// class number, class and internal type names need their numbers, and the main type number
        /// is always required. Example: class "4" and account "4000" without a main type number
        /// pass every check but the last, which throws.
        /// </summary>
        private void CheckValidity()
        {
            if (this.AccountPercent.HasValue)
            {
                if (string.IsNullOrEmpty(this.AccountNumber))
                {
                    throw new FormatException(
                        "Wenn der Prozentsatz angegeben ist, muss auch die Kontonummer angegeben sein.");
                }

                if (!string.IsNullOrEmpty(this.InternalAccountTypeNumber))
                {
                    throw new FormatException("Für Nebenkonten ist die Angabe des Prozentsatzes unzulässig.");
                }
            }

            if (!string.IsNullOrEmpty(this.AccountName) && string.IsNullOrEmpty(this.AccountNumber))
            {
                throw new FormatException("Wenn der Name des Kontos angegeben ist, muss auch die Nummer des Kontos angegeben sein.");
            }

            if (!string.IsNullOrEmpty(this.AccountNumber) && string.IsNullOrEmpty(this.AccountClassNumber))
            {
                throw new FormatException("Wenn die Kontonummer angegeben ist, muss auch die Kontenklassennummer angegeben sein.");
            }

            if (!string.IsNullOrEmpty(this.AccountClassName) && string.IsNullOrEmpty(this.AccountClassNumber))
            {
                throw new FormatException(
                    "Wenn der Name der Kontenklasse angegeben ist, muss auch die Nummer der Kontenklasse angeben sein.");
            }

            if (!string.IsNullOrEmpty(this.InternalAccountTypeName) && string.IsNullOrEmpty(this.InternalAccountTypeNumber))
            {
                throw new FormatException(
                    "Wenn der Name der Nebenkontenart angeben ist, muss auch die Nummer der Nebenkontenart angegeben sein.");
            }

            if (string.IsNullOrEmpty(this.MainAccountTypeNumber))
            {
                throw new FormatException("Die Nummer der Hauptkontenart muss angegeben werden.");
            }
        }

        /// <summary>
        /// A missing cell or value is an error, since every row must state the open-items flag. A
        /// native boolean cell is returned directly; any other value goes through its text and
        /// bool.Parse, which accepts only "true" or "false" in any case, so a numeric cell 1 or the
        /// text "ja" throws.
        /// </summary>
        private static bool GetBoolean(XLCell cell)
        {
            if (cell == null || cell.Value == null)
            {
                throw new FormatException("Es muss angegeben werden, ob die Hauptkontenart OP führt");
            }

            if (cell.Value is bool value)
            {
                return value;
            }

            var text = cell.Value?.ToString() ?? "";

            if (string.IsNullOrEmpty(text))
            {
                throw new FormatException("Es muss angegeben werden, ob die Hauptkontenart OP führt");
            }

            return bool.Parse(text);
        }

        /// <summary>
        /// A missing cell or an empty string means no percentage and yields null. Text is parsed
        /// with decimal.Parse under the current culture; a non-string value, such as a numeric
        /// cell, is converted with Convert.ToDecimal. Zero is accepted and negative values are
        /// rejected.
        /// </summary>
        private static decimal? GetPercent(XLCell cell)
        {
            if (cell?.Value == null)
            {
                return null;
            }

            decimal result;

            // A text of only spaces is not empty here, so decimal.Parse rejects it and the rethrow
            // wraps that as a percentage format error.
            if (cell.Value is string item)
            {
                if (string.IsNullOrEmpty(item))
                {
                    return null;
                }

                try
                {
                    result = decimal.Parse(item);
                }
                catch (FormatException exception)
                {
                    throw new FormatException("Der Prozentsatz muss eine Dezimalzahl sein.", exception);
                }
            }
            else
            {
                result = Convert.ToDecimal(cell.Value);
            }

            if (Math.Sign(result) < 0)
            {
                throw new FormatException("Prozentsatz darf nicht negativ sein.");
            }

            return result;
        }

        /// <summary>
        /// Trimming makes a cell holding only spaces count as empty in CheckValidity and the
        /// lookups.
        /// </summary>
        private static string GetString(XLCell cell)
        {
            return cell == null || cell.Value == null ? string.Empty : cell.Value.ToString().Trim();
        }

        /// <summary>
        /// Searches only the accounts of the resolved class and compares numbers as exact strings,
        /// so "4000" and "04000" do not match; no match leaves Account null, and several matches
        /// throw.
        /// </summary>
        private void TryFindAccount()
        {
            if (this.AccountClass == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(this.AccountNumber))
            {
                return;
            }

            var accounts = this.AccountClass.GetAvailableAccounts()
                .Where(a => a.Number == this.AccountNumber)
                .ToArray();

            if (accounts.None())
            {
                return;
            }

            if (accounts.AreMultiple())
            {
                throw new ArgumentException("Das Konto konnte nicht eindeutig bestimmt werden. Es kommen mehrere Konten in Frage.");
            }

            this.Account = accounts.Single();
        }

        private void TryFindAccountClass()
        {
            if (string.IsNullOrEmpty(this.AccountClassNumber))
            {
                return;
            }

            // A filled internal type number selects the internal type even when that lookup found
            // nothing; it then stays null and the method returns, never falling back to the main
            // type.
            var accountType = !string.IsNullOrEmpty(this.InternalAccountTypeNumber)
                ? (IAccountType)this.InternalAccountType
                : this.MainAccountType;

            if (accountType is null)
            {
                return;
            }

            var accountClasses = accountType.GetAvailableAccountClasses()
                .Where(c => c.Number == this.AccountClassNumber)
                .ToArray();

            if (accountClasses.None())
            {
                // OK, es kommt keine in Frage
                return;
            }

            if (accountClasses.AreMultiple())
            {
                throw new ArgumentException("Die Kontenklasse konnte nicht eindeutig bestimmt werden. Es kommen mehrere Kontenklassen in Frage.");
            }

            this.AccountClass = accountClasses.Single();
        }

        private void TryFindInternalAccountType()
        {
            if (this.MainAccountType is null)
            {
                return;
            }

            if (string.IsNullOrEmpty(this.InternalAccountTypeNumber))
            {
                return;
            }

            // Filters by parent main type as well as number, so the same internal number under
            // different main types does not collide. Because these are interface types, the ==
            // here is reference equality.
            var types = this.MainAccountType.MandatoryClient.GetAvailableInternalTypes()
                .Where(t => t.Main == this.MainAccountType && t.Number == this.InternalAccountTypeNumber)
                .ToArray();

            if (types.None())
            {
                return;
            }

            if (types.AreMultiple())
            {
                throw new ArgumentException("Die Nebenkontenart konnte nicht eindeutig bestimmt werden; es kommen mehrere Nebenkontenarten in Frage.");
            }

            this.InternalAccountType = types.Single();
        }

        /// <summary>
        /// Both number and open-items flag must match, so a type with the right number but the
        /// other flag is not found and MainAccountType stays null without any error.
        /// </summary>
        private void TryFindMainAccountType()
        {
            var types = this.Client.GetAvailableMainTypes()
                .Where(t => t.Number == this.MainAccountTypeNumber && t.OpenItem == this.MainAccountTypeUseOpenItems)
                .ToArray();

            if (types.None())
            {
                return;
            }

            if (types.AreMultiple())
            {
                throw new ArgumentException("Die Hauptkontenart konnte nicht eindeutig bestimmt werden; es kommen mehrere Hauptkontenarten in Frage.");
            }

            this.MainAccountType = types.Single();
        }
    }
}
