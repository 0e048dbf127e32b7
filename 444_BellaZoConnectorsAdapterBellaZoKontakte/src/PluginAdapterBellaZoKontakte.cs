using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Connectors.Adapter.BellaZoKontakte.Properties;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Adapter.BellaZoKontakte
{
    /// <summary>
    /// The program's own contacts ("BellaZo-Kontakte"), kept in its database: a contact (table
    /// contact, id = the contact's id) with its data as JSON in versions (contact_data, the
    /// latest counts) and its deletion (contact_deletion). The adapter selector takes it when no
    /// other adapter is the default.
    /// </summary>
    public sealed class PluginAdapterBellaZoKontakte : Plugin, IPluginContactAdapter
    {
        private const string _NAMESPACE = "BellaZo.Connectors.Adapter.BellaZoKontakte";

        /// <summary>
        /// The JSON of the contacts read, by id; read again after the database opened.
        /// </summary>
        private Dictionary<string, string> _contacts;

        public bool CanChangeType => true;

        public bool IsDefault => false;

        public string Name => Constants.BELLAZO_CONTACTS;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public override void Init()
        {
            var document = new XmlDocument();
            document.LoadXml(Resources.Config);
            PluginDirectData.AddConfig(_NAMESPACE, document);
            PluginDirectData.DatabaseOpened += (sender, e) => _contacts = null;
        }

        public string Create(Contact contact)
        {
            Condition.ArgumentIsNotNull(contact, nameof(contact));
            var id = 0;
            var data = JsonConvert.SerializeObject(contact);
            PluginTransactionRepeater.Clone().Start(() =>
            {
                id = PluginDirectData.ExecuteNonQuery(_NAMESPACE, "insert", PluginAuth.Current, DateTime.Now);
                PluginDirectData.ExecuteNonQuery(_NAMESPACE, "insert_data", id, data, PluginAuth.Current, DateTime.Now);
            });
            Condition.IsValidOperationIf(id != 0, "Der Kontakt wurde nicht angelegt.");
            GetData()[id.ToString()] = data;
            // The contact is connected by its id right after (437 creates and connects it).
            contact.Id = id.ToString();
            return id.ToString();
        }

        public void Delete(Contact contact)
        {
            var id = GetId(contact);
            PluginDirectData.ExecuteNonQuery(_NAMESPACE, "delete", id, PluginAuth.Current, DateTime.Now);
            GetData().Remove(contact.Id);
        }

        public Contact GetContact(string id)
        {
            return id != null && GetData().TryGetValue(id, out var data) ? ToContact(id, data) : null;
        }

        public IEnumerable<Contact> GetContacts()
        {
            return GetData().Select(p => ToContact(p.Key, p.Value)).ToList();
        }

        public void Update(Contact contact)
        {
            var id = GetId(contact);
            var data = JsonConvert.SerializeObject(contact);
            PluginDirectData.ExecuteNonQuery(_NAMESPACE, "insert_data", id, data, PluginAuth.Current, DateTime.Now);
            GetData()[contact.Id] = data;
        }

        private Dictionary<string, string> GetData()
        {
            if (_contacts == null)
            {
                _contacts = PluginDirectData.ExecuteRead(_NAMESPACE, "select")
                    .SelectMany(t => t.Rows.Cast<DataRow>())
                    .ToDictionary(r => Convert.ToString(r[0]), r => Convert.ToString(r[1]));
            }
            return _contacts;
        }

        /// <summary>
        /// The number of a contact of these contacts; others are unknown here.
        /// </summary>
        private int GetId(Contact contact)
        {
            Condition.ArgumentIsNotNull(contact, nameof(contact));
            Condition.ArgumentIs(contact, c => c.Id != null && GetData().ContainsKey(c.Id), nameof(contact), "Der Kontakt ist unbekannt.");
            return int.Parse(contact.Id);
        }

        private static Contact ToContact(string id, string data)
        {
            var contact = JsonConvert.DeserializeObject<Contact>(data);
            contact.Id = id;
            return contact;
        }
    }
}
