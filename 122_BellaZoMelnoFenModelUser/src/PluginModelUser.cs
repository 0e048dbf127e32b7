/*
 * Maps User objects to database rows: inserts send only the login, and rows are rebuilt from
 * column 1.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelUser.Properties;

namespace BellaZo.MelnoFen.ModelUser
{
    public sealed class PluginModelUser : PluginModelDeletable<User>
    {
        public PluginModelUser()
        {
            Config = Resources.Config;
            AutoLoad = true;
            DelayedDelete = true;
        }
        protected override object[] ObjectToInsertParams(User position)
        {
            return new object[] { position.Login };
        }

        protected override User RowToObject()
        {
            return new User(ReadString(1));
        }

        protected override void UpdateDependedData()
        {
            // Rows carry only the login, so the rest of each user comes from this UserData load.
            Load<UserData>();
        }
    }
}
