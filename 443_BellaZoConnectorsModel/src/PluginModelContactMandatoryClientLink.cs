using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Connectors.Model.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Model
{
    /// <summary>
    /// Model of the links of clients to contacts (table contact_mandatory_client_link): the contact's id
    /// of its adapter and the client.
    /// </summary>
    public sealed class PluginModelContactMandatoryClientLink : PluginModelDeletable<IContactMandatoryClientLink>
    {
        public PluginModelContactMandatoryClientLink()
        {
            Config = Resources.ConfigContactMandatoryClientLink;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(IContactMandatoryClientLink link)
        {
            return new object[] { link.Contact, link.MandatoryClient };
        }

        protected override IContactMandatoryClientLink RowToObject()
        {
            return new ContactMandatoryClientLink(ReadString(1), Read<IMandatoryClient>(2));
        }
    }
}
