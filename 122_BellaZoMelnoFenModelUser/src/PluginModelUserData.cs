/*
 * Maps UserData rows holding a user reference, password hash, forename and surname, and attaches
 * each inserted or selected record to its owning User's list.
 */
using System;

using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelUser.Properties;

namespace BellaZo.MelnoFen.ModelUser
{
    public sealed class PluginModelUserData : PluginModel<UserData>
    {
        public PluginModelUserData()
        {
            Config = Resources.ConfigUserData;
        }
        protected override void AfterInsert(UserData position)
        {
            // The Contains check keeps an insert from adding a record the User already lists.
            if (!position.User.Data.Contains(position))
                position.User.Add(position);
            return;
        }
        protected override void AfterSelect(UserData position)
        {
            // Selected records are attached without a check, unlike after insert.
            position.User.Add(position);
            return;
        }
        protected override object[] ObjectToInsertParams(UserData position)
        {
            return new object[] { position.User, position.PassHash, position.ForeName, position.SurName };
        }
        protected override UserData RowToObject()
        {
            return new UserData(Read<User>(1), ReadString(2), ReadString(3), ReadString(4));
        }
    }
}
