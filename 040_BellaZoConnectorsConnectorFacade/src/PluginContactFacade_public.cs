/*
 * Links contacts, served by the default contact adapter, to accounts and mandatory clients through
 * link objects stored in the model facade, and keeps an in-memory cache from each account or
 * mandatory client to its contact id. Start observes link creation so each new link fills the
 * cache, raises a Connected event and hooks the link's Deleted event; that handler later drops the
 * cache entry and raises the matching Released event. Connect replaces existing links for the same
 * target in one SaveAndDelete call, and Release deletes them. GetContact reads the cache before
 * querying the model, and contact reads and writes go to whichever adapter the selector reports as
 * default at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ConnectorFacade
{
    public sealed partial class PluginContactFacade : Plugin, IPluginContactFacade
    {
        // Events
        public event EventHandler<TypedEventArgs<BellaZo.Base.Lib.IAccount>> ConnectedAccount;
        public event EventHandler<TypedEventArgs<BellaZo.Base.Lib.IMandatoryClient>> ConnectedMandatoryClient;
        public event EventHandler<TypedEventArgs<BellaZo.Base.Lib.IAccount>> ReleasedAccount;
        public event EventHandler<TypedEventArgs<BellaZo.Base.Lib.IMandatoryClient>> ReleasedMandatoryClient;

        // Mappings cache
        private readonly Dictionary<BellaZo.Base.Lib.IAccount, String> _cacheAccountContacts = new Dictionary<BellaZo.Base.Lib.IAccount, string>();
        private readonly Dictionary<BellaZo.Base.Lib.IMandatoryClient, String> _cacheMandatoryClientContacts = new Dictionary<BellaZo.Base.Lib.IMandatoryClient, string>();

        [Requirement]
        public IPluginContactAdapterSelector PluginContactAdapterSelector { get; set; }


        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }


        public bool CanChangeType
        {
            get
            {
                // Asks the current default adapter each time, so the answer can change if the
                // selector returns a different adapter.
                return this.GetContactAdapter().CanChangeType;
            }
        }


        public override void Start()
        {
            // Registers the creation observers used to keep the caches and Connected or Released
            // events in step with link objects in the model.
            this.PluginModelFacade.ObserveCreated<IContactMandatoryClientLink>((sender, args) =>
            {
                // Only links passing Available() are recorded, and each one gets a Deleted handler
                // so its removal later clears the cache.
                foreach (var link in args.Enumerable.Available())
                {
                    this.OnConnectedMandatoryClient(new TypedEventArgs<Base.Lib.IMandatoryClient>(link.MandatoryClient));
                    // Overwrites any earlier id for the same mandatory client, including a cached
                    // null from a failed lookup.
                    _cacheMandatoryClientContacts[link.MandatoryClient] = link.Contact;
                    link.Deleted += mandatoryClientLink_Deleted;
                }
            });
            this.PluginModelFacade.ObserveCreated<IContactAccountLink>((sender, args) =>
            {
                foreach (var link in args.Enumerable.Available())
                {
                    this.OnConnectedAccount(new TypedEventArgs<Base.Lib.IAccount>(link.Account));
                    _cacheAccountContacts[link.Account] = link.Contact;
                    link.Deleted += accountLink_Deleted;
                }
            });
        }


        private void OnConnectedAccount(TypedEventArgs<BellaZo.Base.Lib.IAccount> args)
        {
            // The null check avoids invoking an event that has no subscribers.
            if (ConnectedAccount != null)
                ConnectedAccount(this, args);
        }


        private void OnConnectedMandatoryClient(TypedEventArgs<BellaZo.Base.Lib.IMandatoryClient> args)
        {
            if (ConnectedMandatoryClient != null)
                ConnectedMandatoryClient(this, args);
        }


        private void OnReleasedAccount(TypedEventArgs<BellaZo.Base.Lib.IAccount> args)
        {
            if (ReleasedAccount != null)
                ReleasedAccount(this, args);
        }


        private void OnReleasedMandatoryClient(TypedEventArgs<BellaZo.Base.Lib.IMandatoryClient> args)
        {
            if (ReleasedMandatoryClient != null)
                ReleasedMandatoryClient(this, args);
        }


        private void accountLink_Deleted(object sender, EventArgs e)
        {
            // The sender must be the deleted link itself, because its Account is the cache key and
            // the payload of the Released event.
            var link = (IContactAccountLink)sender;
            // Dictionary.Remove returns false rather than throwing when the account was never
            // cached.
            _cacheAccountContacts.Remove(link.Account);
            this.OnReleasedAccount(new TypedEventArgs<BellaZo.Base.Lib.IAccount>(link.Account));
        }


        private void mandatoryClientLink_Deleted(object sender, EventArgs e)
        {
            var link = (IContactMandatoryClientLink)sender;
            _cacheMandatoryClientContacts.Remove(link.MandatoryClient);
            this.OnReleasedMandatoryClient(new TypedEventArgs<BellaZo.Base.Lib.IMandatoryClient>(link.MandatoryClient));
        }

        #region IPluginContactFacade

        public string TryCreate(Contact contact)
        {
            throw new NotImplementedException("TryCreateContact");
        }


        /// <summary>
        /// Only NotSupportedException from the adapter becomes a user message; any other exception
        /// reaches the caller.
        /// </summary>
        public void TryUpdate(Contact contact)
        {
            try
            {
                this.Update(contact);
            }
            catch (NotSupportedException)
            {
                Messages.ShowSaveNotSupportedMessage(contact);
            }
        }


        public void TryDelete(Contact contact)
        {
            try
            {
                this.Delete(contact);
            }
            catch (NotSupportedException)
            {
                Messages.ShowDeleteNotSupportedMessage(contact);
            }
        }


        public void Connect(Contact contact, BellaZo.Base.Lib.IAccount account)
        {
            Condition.ArgumentIsNotNull(contact, "contact");
            Condition.ArgumentIsNotNull(account, "account");
            // Collects every existing link for this account, so the new link replaces them in a
            // single SaveAndDelete call.
            var del = this.PluginModelFacade.GetAvailable<IContactAccountLink>().Where(l => l.Account == account).ToList();
            var links = new List<IContactAccountLink>() { new ContactAccountLink(contact.Id, account) };
            // The cache is set before saving so that GetContact returns the new contact id at
            // once.
            _cacheAccountContacts[account] = contact.Id;
            this.PluginModelFacade.SaveAndDelete(links, del);
        }


        public void Connect(Contact contact, BellaZo.Base.Lib.IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(contact, "contact");
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            var del = this.PluginModelFacade.GetAvailable<IContactMandatoryClientLink>().Where(l => l.MandatoryClient == mandatoryClient).ToList();
            var links = new List<IContactMandatoryClientLink>() { new ContactMandatoryClientLink(contact.Id, mandatoryClient) };
            _cacheMandatoryClientContacts[mandatoryClient] = contact.Id;
            this.PluginModelFacade.SaveAndDelete(links, del);
        }


        public string Create(Contact contact)
        {
            Condition.ArgumentIsNotNull(contact, "contact");
            return this.GetContactAdapter().Create(contact);
        }


        public void Delete(Contact contact)
        {
            this.GetContactAdapter().Delete(contact);
        }


        /// <summary> Collects all accounts witch are connected to a BellaZo contact.</summary>
        /// <returns> dictionary with connected accounts as key and connected contact as value</returns>
        public Dictionary<BellaZo.Base.Lib.IAccount, Contact> GetAvailableAccountContactMappings()
        {
            var mappings = new Dictionary<BellaZo.Base.Lib.IAccount, Contact>();
            var links = this.PluginModelFacade.GetAvailable<IContactAccountLink>().ToList();
            // ToDictionary throws if the adapter returns two contacts with the same Id.
            var contacts = this.GetContacts().ToDictionary(c => c.Id, c => c);
            // Links to contacts the adapter no longer returns are skipped, and the first link seen
            // for an account wins; for example, links A to c1, A to c2 and B to c9, with c9
            // unknown, give {A: c1}.
            foreach (var link in links.Where(l => contacts.ContainsKey(l.Contact)).Where(link => !mappings.ContainsKey(link.Account)))
            {
                mappings.Add(link.Account, contacts[link.Contact]);
            }
            return mappings;
        }


        public Contact GetContact(BellaZo.Base.Lib.IAccount account)
        {
            Condition.ArgumentIsNotNull(account, "account");
            // A cached entry is trusted even when it is null, so a known absence returns null
            // without querying the model.
            if (_cacheAccountContacts.ContainsKey((account)))
            {
                string id = _cacheAccountContacts[account];
                return id != null ? this.GetContact(id) : null;
            }
            // On a cache miss the first available link for the account is used, and its contact id
            // is cached whether or not it resolves to a contact.
            var link = this.PluginModelFacade.GetAvailable<IContactAccountLink>().FirstOrDefault(l => l.Account == account);
            if (link != null)
            {
                _cacheAccountContacts[account] = link.Contact;
                return this.GetContact(link.Contact);
            }
            // Stores null so that repeated lookups for an unlinked account stay cheap until a new
            // link overwrites the entry.
            _cacheAccountContacts[account] = null;
            return null;
        }


        public Contact GetContact(BellaZo.Base.Lib.IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            if (_cacheMandatoryClientContacts.ContainsKey((mandatoryClient)))
            {
                string id = _cacheMandatoryClientContacts[mandatoryClient];
                return id != null ? this.GetContact(id) : null;
            }
            // On a cache miss the first available link for the mandatory client is used.
            var link = this.PluginModelFacade.GetAvailable<IContactMandatoryClientLink>().FirstOrDefault(l => l.MandatoryClient == mandatoryClient);
            if (link != null)
            {
                _cacheMandatoryClientContacts[mandatoryClient] = link.Contact;
                return this.GetContact(link.Contact);
            }
            // Unlike the account lookup, a miss is not stored, so the next call queries the model
            // again.
            return null;
        }


        public Contact GetContact(string id)
        {
            return this.GetContactAdapter().GetContact(id);
        }


        public IEnumerable<Contact> GetContacts()
        {
            return this.GetContactAdapter().GetContacts();
        }


        public void Release(BellaZo.Base.Lib.IAccount account)
        {
            Condition.ArgumentIsNotNull(account, "account");
            // Every link for the account is deleted; this method leaves the cache alone, and the
            // entry is cleared by the links' Deleted handlers.
            this.PluginModelFacade.Delete(this.PluginModelFacade.GetAvailable<IContactAccountLink>().Where(l => l.Account == account).ToArray());
        }


        public void Release(BellaZo.Base.Lib.IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            // Every link naming this mandatory client is deleted; the cache entry and the Released
            // event come from the links' Deleted handlers.
            this.PluginModelFacade.Delete(this.PluginModelFacade.GetAvailable<IContactMandatoryClientLink>().Where(l => l.MandatoryClient == mandatoryClient).ToArray());
        }


        public void Update(Contact contact)
        {
            // Adapters that cannot save raise NotSupportedException here, which TryUpdate turns
            // into a message.
            this.GetContactAdapter().Update(contact);
        }

        #endregion

        /// <summary>
        /// The adapter is looked up on every call, so all contact operations follow the selector's
        /// current default.
        /// </summary>
        private IPluginContactAdapter GetContactAdapter()
        {
            return this.PluginContactAdapterSelector.GetDefaultAdapter();
        }
    }
}
