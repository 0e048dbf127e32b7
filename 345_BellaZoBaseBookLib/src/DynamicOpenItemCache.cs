/*
 * Hands out open-item accounts for a main account and a caller key. It creates an account on the
 * first request and reuses it while the object is still reachable. The cache holds only weak
 * references, and a request sweeps out collected entries at most once a minute. A reused account
 * gets a new data record only when its values differ. Either path can then align its terms of
 * payment with the main account's. The same dictionary also keeps, under the bare hash-code key,
 * an account class made for main accounts that have none.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Erlaubt das Anfordern von OpenItems, ohne dass diese explizit erstellt worden sein müssen.
    /// Damit ist ein dynamischer OpenItem-Zugriff möglich.
    /// </summary>
    public sealed class DynamicOpenItemCache
    {
        /// <summary>
        /// Holds two kinds of entries: open items under "hash-key" strings and account classes
        /// under bare hash strings. Weak references let either be collected once nothing else holds
        /// it.
        /// </summary>
        private readonly Dictionary<string, WeakReference> _cache = new Dictionary<string, WeakReference>();
        /// <summary>
        /// Set at construction, so the first sweep happens only on a request made more than a
        /// minute later.
        /// </summary>
        private DateTime _lastClearing = DateTime.Now;

        /// <summary>
        /// Erstellt ein neues oder liefert ein bestehendes OpenItem-Konto mit den übergebenen Eigenschaften.<br/>
        /// Folgende Eigenschaften werden zur Identifikation verwendet:<br/>
        /// <paramref name="account"/>, <paramref name="key"/>
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="account"/> verwendet keine OpenItems</exception>
        public IOpenItemAccount GetOrCreateOpenItem(IMainAccount account, string key, string number, string name, string description, DateTime begin, User userCreation)
            => GetOrCreateOpenItem(account, key, number, name, description, begin, userCreation, true);

        /// <summary>
        /// Erstellt ein neues oder liefert ein bestehendes OpenItem-Konto mit den übergebenen Eigenschaften.<br/>
        /// Folgende Eigenschaften werden zur Identifikation verwendet:<br/>
        /// <paramref name="account"/>, <paramref name="key"/>
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="account"/> verwendet keine OpenItems</exception>
        public IOpenItemAccount GetOrCreateOpenItem(IMainAccount account, string key, string number, string name, string description, DateTime begin, User userCreation, bool terms)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            if (!(account.UseOpenItems))
            {
                throw new ArgumentException(nameof(account));
            }

            // A call 59 seconds after the last sweep skips it, while one 61 seconds after runs it
            // and restarts the clock.
            if (_lastClearing < DateTime.Now.AddMinutes(-1.0))
            {
                ClearDeadReferences();
                _lastClearing = DateTime.Now;
            }

            // The key combines the main account's hash code with the caller's key, so two main
            // accounts with equal hash codes and the same key share one entry; a cached item is
            // only returned if it belongs to the passed main account.
            string internalKey = account.GetHashCode().ToString() + "-" + key;
            lock (this._cache)
            {
                // Reuse needs all three: an entry, a live target that is still an open item, and
                // the same main account. If any check fails, a new item is built and overwrites
                // the entry.
                if ((_cache.ContainsKey(internalKey) && _cache[internalKey].IsAlive)
                    && ((_cache[internalKey].Target as IOpenItemAccount) is IOpenItemAccount openItem)
                    && Equals(openItem.MainAccount, account))
                {
                    // Data is refreshed on every hit, but terms only when the caller asked for
                    // them.
                    UpdateOpenItemData(openItem, number, name, description, begin, userCreation);
                    if (terms)
                    {
                        UpdateTermsOfPayment(openItem);
                    }
                    return openItem;
                }

                // CreateDynamicOpenItem reads and writes _cache for the account class; it runs
                // under this lock, which the same thread already holds.
                IOpenItemAccount newOpenItem = CreateDynamicOpenItem(account, number, name, description, begin, userCreation);
                this._cache[internalKey] = new WeakReference(newOpenItem);
                if (terms)
                {
                    UpdateTermsOfPayment(newOpenItem);
                }
                return newOpenItem;
            }
        }

        private void ClearDeadReferences()
        {
            lock (this._cache)
            {
                // Keys are copied with ToList first because removing from a Dictionary while
                // enumerating it throws.
                foreach (var item in this._cache.Where(p => !p.Value.IsAlive).Select(p => p.Key).ToList())
                {
                    this._cache.Remove(item);
                }
            }
        }

        private IOpenItemAccount CreateDynamicOpenItem(IMainAccount account, string number, string name, string description, DateTime begin, User userCreation)
        {
            AccountClass openItemClass = account.OpenItemClass;
            // An integer string has no dash after its first character, so this key never equals a
            // "hash-key" open-item key.
            string accountClassKey = account.GetHashCode().ToString();
            if (openItemClass == null
                && _cache.ContainsKey(accountClassKey)
                && _cache[accountClassKey].IsAlive)
            {
                openItemClass = (AccountClass)_cache[accountClassKey].Target;
            }
            else if (openItemClass == null)
            {
                // The new class is cached weakly, so later open items of the same main account
                // share it while it stays alive.
                openItemClass = new AccountClass(account.OpenItemAccountType)
                {
                    UserCreation = (userCreation)
                };
                _cache[accountClassKey] = new WeakReference(openItemClass);
            }

            OpenItemAccount openItem = new OpenItemAccount(openItemClass)
            {
                UserCreation = (userCreation)
            };
            // The item starts with one data record: asset category, normal subtotal condition and
            // the caller's values.
            AccountData data = new AccountData(openItem, number, name, description, begin, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true)
            {
                UserCreation = (userCreation)
            };
            openItem.Add(data);
            // A branch rule links the main account to the new item.
            Rule rule = new Rule(RuleType.Branch, account, openItem)
            {
                UserCreation = (userCreation)
            };
            ((Account)openItem).Add(rule);

            return openItem;
        }

        private static void UpdateOpenItemData(IOpenItemAccount openItem, string number, string name, string description, DateTime begin, User userCreation)
        {
            // A new record is added only when at least one value differs, so identical repeated
            // requests leave the item unchanged.
            if ((openItem.Number != number)
                || (openItem.Name != name)
                || (openItem.Description != description)
                || (openItem.TermsStart != begin)
                || (openItem.UserCreation != userCreation))
            {
                AccountData data = new AccountData(openItem, number, name, description, begin, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true)
                {
                    UserCreation = (userCreation)
                };
                openItem.Add(data);
            }
        }

        private static void UpdateTermsOfPayment(IOpenItemAccount openItem)
        {
            // Both term lists are compared in string form, and if they match nothing is touched.
            string currentTerms = TermOfPayment.ToString(openItem.GetAvailableTerms());
            string defaultTerms = TermOfPayment.ToString(openItem.MainAccount.GetAvailableTerms());
            if (currentTerms == defaultTerms)
            {
                return;
            }

            // The parser diffs the item's terms against the main account's. Obsolete terms are
            // removed before missing ones are added.
            TermOfPaymentParser parser = new TermOfPaymentParser(openItem, defaultTerms);
            foreach (TermOfPayment item in parser.GetObsoleteTerms())
            {
                openItem.Remove(item);
            }
            foreach (TermOfPayment item in parser.GetUnsavedTerms())
            {
                openItem.Add(item);
            }
        }
    }
}
