/*
 * Supplies last-edit-time and last-edit-user columns for objects whose type implements a
 * constructed IVersionedDataObject interface, as checked by Handle. Both values and the time
 * comparison come from GetSavedData, which uses reflection to fetch the object's latest saved
 * entry. Objects with no entry, or with an entry that has no creating user, show "n/a".
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SupplyColumnsForVersionedObjects.Properties;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.SupplyColumnsForVersionedObjects
{
    public sealed class PluginSupplyColumnsForVersionedObjects : TemplatePluginColumnSupplier
    {
        /// <summary>
        /// These are the keys given to AddColumn and matched in GetColumnValue, which throws for
        /// any other key.
        /// </summary>
        private const string _COLUMN_LAST_EDIT_TIME = "columnLastEditTime";
        private const string _COLUMN_LAST_EDIT_USER = "columnLastEditUser";

        /// <summary>Initializes a new instance of the<see cref="PluginSupplyColumnsForVersionedObjects"/> class.</summary>
        public PluginSupplyColumnsForVersionedObjects()
        {
            // Only the time column gets a comparer, and it orders rows by DateTime values rather
            // than by the displayed text.
            AddColumn<string, object>(_COLUMN_LAST_EDIT_TIME, Resources.ColumnLastEditTime, HorizontalAlignment.Left, CompareLastEditTime);
            AddColumn<string>(_COLUMN_LAST_EDIT_USER, Resources.ColumnLastEditUser, HorizontalAlignment.Left);
        }

        protected override object GetColumnValue(string columnName, object o)
        {
            switch (columnName)
            {
                case _COLUMN_LAST_EDIT_TIME:
                    {
                        var time = GetLastEditTime(o);
                        // A present value is formatted by DateTime.ToString, so the text follows
                        // the current culture.
                        return time.HasValue ? time.ToString() : "n/a";
                    }
                case _COLUMN_LAST_EDIT_USER:
                    {
                        var last = GetSavedData(o);
                        return last != null ? last.UserCreation.Name : "n/a";
                    }
                default:
                    throw new ArgumentException("columnName");
            }
        }

        /// <summary>Defines whether some plug-in can handle data with some type.</summary>
        /// <param name="type">The type that is being test.</param>
        /// <returns>Returns true, if plug-in can handle object with current type.</returns>
        public override bool Handle(Type type)
        {
            var versioned = typeof(IVersionedDataObject<>);
            // For example, a type implementing IVersionedDataObject<Foo> matches because its
            // definition equals the open type. The type itself is not among its own interfaces, so
            // the interface type alone gives false.
            foreach (var genericInterface in type.GetInterfaces().Where(i => i.IsGenericType))
            {
                var definition = genericInterface.GetGenericTypeDefinition();
                if (versioned.Equals(definition))
                {
                    return true;
                }
            }
            return false;
        }

        private static int CompareLastEditTime(object x, object y)
        {
            var timeX = GetLastEditTime(x);
            var timeY = GetLastEditTime(y);
            // A missing time is passed on as null, and how it ranks is left to Compare.
            return Compare(timeX, timeY);
        }

        private static DateTime? GetLastEditTime(object o)
        {
            var last = GetSavedData(o);
            return last != null ? last.TimeCreation : (DateTime?)null;
        }

        private static IUserCreatedObject GetSavedData(object o)
        {
            // The object needs a public bool HasData and a parameterless GetLast; without HasData,
            // GetProperty yields null and this line throws.
            var havingData = (bool)o.GetType().GetProperty("HasData").GetGetMethod().Invoke(o, null);
            var userCreatedObject = havingData != false ? (IUserCreatedObject)o.GetType().GetMethod("GetLast").Invoke(o, null) : null;
            return userCreatedObject != null && userCreatedObject.UserCreation != null ? userCreatedObject : null;
        }
    }
}
