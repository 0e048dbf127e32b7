using System;

namespace BellaZo.MelnoFen.Lib
{
    public static class VersionedDataObjectExtension
    {
        /// <summary>
        /// The value selected from the object's latest data, or the default when it has none yet.
        /// </summary>
        public static T FromLastDataIfAvailable<TData, T>(this IVersionedDataObject<TData> versionedDataObject, Func<TData, T> selector)
        {
            Condition.ArgumentIsNotNull(versionedDataObject, nameof(versionedDataObject));
            Condition.ArgumentIsNotNull(selector, nameof(selector));
            return versionedDataObject.HasData ? selector(versionedDataObject.GetLast()) : default(T);
        }
    }
}
