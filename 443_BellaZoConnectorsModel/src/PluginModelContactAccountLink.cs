using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Connectors.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Model
{
    /// <summary>
    /// Model of the links of accounts to contacts (table contact_account_link): the contact's id
    /// of its adapter and the account.
    /// </summary>
    public sealed class PluginModelContactAccountLink : PluginModelDeletable<IContactAccountLink>
    {
        public PluginModelContactAccountLink()
        {
            Config = Resources.ConfigContactAccountLink;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(IContactAccountLink link)
        {
            return new object[] { link.Contact, link.Account };
        }

        protected override IContactAccountLink RowToObject()
        {
            return new ContactAccountLink(ReadString(1), Read<IAccount>(2));
        }
    }
}
