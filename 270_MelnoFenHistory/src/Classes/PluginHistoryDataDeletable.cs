/*
 * Extends the deletable log for objects that keep a sequence of data versions in Data. The base
 * adds Create and Delete entries. GetModifications then walks the versions in order and compares
 * each one with the version before it. Each pair that differs in the range and for the user gives
 * an Alter entry, credited to that version's creator and time. Creation differences prefer values
 * from the first version over the container's own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Classes
{
    /// <summary>
    /// Change log of an object created, changed and marked as deleted by a user.
    /// </summary>
    public abstract class PluginHistoryDataDeletable<TDeletable, TData> : PluginHistoryDeletable<TDeletable>
        where TDeletable : class, IUserDeletableObject, IVersionedDataObject<TData>
        where TData : class, IUserCreatedObject
    {
        /// <summary>
        /// For each named property of the container, a same-named property on the first data
        /// version supplies the value. Otherwise the container's own value is kept.
        /// </summary>
        protected override IEnumerable<Difference> GetCreationDifferences(TDeletable created)
        {
            string propertyName;

            var deletableProperties = typeof(TDeletable).GetPublicProperties();
            var dataType = typeof(TData);
            var firstData = created.Data.FirstOrDefault();
            var dataProperties = dataType.GetPublicProperties();

            foreach (PropertyInfo deletableProperty in deletableProperties)
            {
                propertyName = deletableProperty.Name;
                var displayName = deletableProperty.GetDisplayName();

                // ignore unnamed and parameterized property
                if (string.IsNullOrEmpty(displayName) || deletableProperty.GetIndexParameters().Any())
                    continue;

                object deletableValue = null;
                if (!deletableProperty.TryGetValue(created, ref deletableValue))
                    continue;

                if (firstData != null)
                {
                    // Matching is by property name only, so same-named properties of different
                    // types are still paired.
                    var deletableDataProperty = dataProperties.SingleOrDefault(p => p.Name == propertyName);

                    if (deletableDataProperty != null)
                        deletableDataProperty.TryGetValue(firstData, ref deletableValue);
                }

                // ignore null or white space string value
                if (deletableValue is null || deletableValue is string && string.IsNullOrWhiteSpace((string)deletableValue))
                    continue;

                yield return new Difference(deletableProperty, displayName, null, deletableValue);
            }
        }

        /// <summary>
        /// Hook for subclasses to add differences the reflection comparison cannot see; returns
        /// none by default.
        /// </summary>
        protected virtual IEnumerable<Difference> GetDifferences(TData previous, TData current)
        {
            return Enumerable.Empty<Difference>();
        }

        /// <summary>
        /// Values are compared by their ToString text, so null and "" count as equal. Two values
        /// that print alike, such as 1.0 and 1 in some formats, are not reported.
        /// </summary>
        private static IEnumerable<Difference> GetDifferencesForPublicPropertiesWithDisplayName(TData previous, TData current)
        {
            string oldText;

            foreach (var property in typeof(TData).GetPublicProperties())
            {
                var displayName = property.GetDisplayName();

                // ignore unnamed and parameterized property
                if (string.IsNullOrEmpty(displayName) || property.GetIndexParameters().Any())
                    continue;

                object oldValue = null;
                object newValue = null;
                if (property.TryGetValue(previous, ref oldValue) &&
                    property.TryGetValue(current, ref newValue))
                {
                    oldText = oldValue is null ? string.Empty : oldValue.ToString();
                    var newText = newValue is null ? string.Empty : newValue.ToString();

                    if (oldText != newText)
                        yield return new Difference(property, displayName, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// The first version has no predecessor and produces no Alter, since the base Create entry
        /// covers it.
        /// </summary>
        protected override List<Modification> GetModifications(DateTime? start, DateTime? end, User user, TDeletable modified)
        {
            var mods = base.GetModifications(start, end, user, modified);

            TData previous = null;

            foreach (var data in modified.Data)
            {
                if (previous != null)
                {
                    // ignore modification that was not created in the given timespan
                    if (data.TimeCreation.IsBetween(start, end))
                    {
                        // ignore modification that was not created by the given user
                        if (user is null || data.UserCreation == user)
                        {
                            // The reflected differences come first, followed by those from the
                            // overridable hook.
                            var diff = GetDifferencesForPublicPropertiesWithDisplayName(previous, data)
                                .Union(GetDifferences(previous, data))
                                .ToArray();

                            // Versions with no detected difference add no entry.
                            if (diff.Any())
                                mods.Add(new Modification(
                                    ModificationTypeEnum.Alter,
                                    modified,
                                    data.UserCreation,
                                    data.TimeCreation,
                                    diff));
                        }
                    }
                }

                previous = data;
            }

            return mods;
        }
    }
}
