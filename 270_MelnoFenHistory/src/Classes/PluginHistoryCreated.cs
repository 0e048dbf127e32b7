/*
 * Builds the change log for user-created objects. Search picks the objects to inspect: all of them
 * from the model facade when nothing is related, otherwise only the related object if it is a
 * TCreated. It gathers each object's modifications through the overridable GetModifications chain.
 * At this level that chain yields at most one Create entry per object. Its differences list every
 * named property that has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Classes
{
    /// <summary>
    /// Change log of an object created by a user.
    /// </summary>
    public abstract class PluginHistoryCreated<TCreated> : PluginHistory
        where TCreated : class, IUserCreatedObject
    {
        /// <summary>
        /// Used by Search when no related object is given: loads every TCreated through the model
        /// facade.
        /// </summary>
        protected virtual List<TCreated> GetHandles()
        {
            return PluginModelFacade.Select<TCreated>();
        }

        /// <summary>
        /// A related object of another type yields an empty list, so Search returns nothing.
        /// </summary>
        protected virtual List<TCreated> GetHandles(object related)
        {
            if (!(related is TCreated))
                return new List<TCreated>();
            else
                return new List<TCreated> { related as TCreated };
        }

        protected virtual List<Modification> GetModifications(DateTime? start, DateTime? end, User user, TCreated modified)
        {
            Modification modificationCreation = GetCreation(start, end, user, modified);

            if (modificationCreation == null)
                return new List<Modification>();
            else
                return new List<Modification> { modificationCreation };
        }

        protected virtual Modification GetCreation(DateTime? start, DateTime? end, User user, TCreated created)
        {
            if (!IsCreationRelevant(created, start, end, user))
                return null;

            return new Modification(
                ModificationTypeEnum.Create,
                created,
                created.UserCreation,
                created.TimeCreation,
                GetCreationDifferences(created).ToArray());
        }

        /// <summary>
        /// The creation time must pass IsBetween for the range, and a null user matches any
        /// creator.
        /// </summary>
        protected static bool IsCreationRelevant(TCreated created, DateTime? start, DateTime? end, User user)
        {
            return
                created.TimeCreation.IsBetween(start, end) &&
                (user is null || created.UserCreation == user);
        }

        public override bool Handle(object obj)
        {
            return obj as TCreated != null;
        }

        public override List<Modification> Search(DateTime? start, DateTime? end, User user, object related)
        {
            // SelectMany flattens the per-object lists into one list, in the order the handles
            // come.
            return (related is null ? GetHandles() : GetHandles(related))
                .SelectMany(h => GetModifications(start, end, user, h)).ToList();
        }

        /// <summary>
        /// Each entry has a null old value and the current value as new. Null and whitespace-only
        /// strings are skipped, so empty fields do not appear as created.
        /// </summary>
        protected virtual IEnumerable<Difference> GetCreationDifferences(TCreated created)
        {
            foreach (var property in typeof(TCreated).GetPublicProperties())
            {
                var displayName = property.GetDisplayName();

                // ignore unnamed and parameterized property
                if (string.IsNullOrEmpty(displayName) || property.GetIndexParameters().Any())
                    continue;

                object value = null;
                // Properties whose value cannot be read are skipped silently.
                if (property.TryGetValue(created, ref value))
                {
                    // ignore null or white space string value
                    if (value is null || value is String && string.IsNullOrWhiteSpace((string)value))
                        continue;

                    yield return new Difference(property, displayName, null, value);
                }
            }
        }
    }
}
