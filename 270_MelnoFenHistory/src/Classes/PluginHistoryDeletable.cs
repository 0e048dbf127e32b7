/*
 * Adds a Delete entry to the creation log for objects that can be marked deleted. It is appended
 * after the Create entry from the base class. The entry appears only when the deletion falls in
 * the requested range and was made by the requested user, or by anyone when the user is null.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace MelnoFen.History.Classes
{
    /// <summary>
    /// Change log of an object created and marked as deleted by a user.
    /// </summary>
    public abstract class PluginHistoryDeletable<TDeletable> : PluginHistoryCreated<TDeletable>
        where TDeletable : class, IUserDeletableObject
    {
        /// <summary>
        /// Returns null unless the object is deleted, the deletion time passes IsBetween for the
        /// range, and the deleting user matches when one is given. The entry carries no
        /// differences.
        /// </summary>
        protected Modification GetDeletion(DateTime? start, DateTime? end, User user, TDeletable modified)
        {
            if (!modified.IsDeleted ||
                !modified.TimeDeletion.IsBetween(start, end) ||
                (user != null && modified.UserDeletion != user))
                return null;

            return new Modification(
                ModificationTypeEnum.Delete,
                modified,
                modified.UserDeletion,
                modified.TimeDeletion);
        }

        protected override List<Modification> GetModifications(
            DateTime? start,
            DateTime? end,
            User user,
            TDeletable modified)
        {
            // Order matters to subclasses, which append Alter entries after this list: Create
            // first, then Delete.
            var mods = base.GetModifications(start, end, user, modified);

            var modificationDeletion = GetDeletion(start, end, user, modified);

            if (modificationDeletion != null)
                mods.Add(modificationDeletion);

            return mods;
        }
    }
}
