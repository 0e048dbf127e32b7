using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelUser.Properties;

namespace BellaZo.MelnoFen.ModelUser
{
    /// <summary>
    /// The model of the rights given to or taken from the users (table authorization); a change
    /// is stored as a new record.
    /// </summary>
    public sealed class PluginModelAuthorization : PluginModel<Authorization>
    {
        public PluginModelAuthorization()
        {
            Config = Resources.ConfigAuthorization;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(Authorization authorization)
        {
            return new object[] { authorization.User, authorization.Path, authorization.Access };
        }

        protected override Authorization RowToObject()
        {
            // Column order is user, path, access (NULL for an open access), as inserted.
            return new Authorization(Read<User>(1), ReadString(2), ReadValue(3) == null ? (bool?)null : ReadBool(3));
        }
    }
}
