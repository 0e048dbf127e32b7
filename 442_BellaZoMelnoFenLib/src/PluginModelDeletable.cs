using System;
using System.Collections.Generic;
using System.Data;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the models of objects that are marked as deleted: "delete" stores a deletion (the
    /// object, user and time of the deletion) and returns its id; "select" takes the highest
    /// object id and the highest deletion id read so far, and its rows end with id_deletion,
    /// user_deletion and time_deletion.
    /// </summary>
    public abstract class PluginModelDeletable<T> : PluginModel<T> where T : class, IUserDeletableObject
    {
        private int _lastDeletionId;

        /// <summary>
        /// Deleted objects stay in the model and are told apart by IsDeleted.
        /// </summary>
        public bool DelayedDelete { get; set; }

        internal override void Delete(IList<T> objects, User user, DateTime time)
        {
            foreach (var obj in objects)
            {
                var id = PluginDirectData.ExecuteNonQuery(Namespace, "delete", obj, user, time);
                MarkDeleted(obj, user, time);
                _lastDeletionId = Math.Max(_lastDeletionId, id);
            }
        }

        protected override object[] GetSelectParams() => new object[] { LastId, _lastDeletionId };

        internal override void OnDatabaseOpened()
        {
            _lastDeletionId = 0;
        }

        internal override void ReadRowOfKnownObject(T obj, DataRow row)
        {
            if (!row.Table.Columns.Contains("id_deletion") || row["id_deletion"] == DBNull.Value)
            {
                return;
            }
            _lastDeletionId = Math.Max(_lastDeletionId, Convert.ToInt32(row["id_deletion"]));
            if (!obj.IsDeleted)
            {
                MarkDeleted(obj, LookupUser(row["user_deletion"]), Convert.ToDateTime(row["time_deletion"]));
            }
        }

        private static void MarkDeleted(T obj, User user, DateTime time)
        {
            if (obj is UserDeletableObject deletable)
            {
                deletable.Delete(user, time);
            }
            else
            {
                obj.Delete(user);
            }
        }
    }
}
