using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlList
    {
        /// <summary>
        /// Adds objects of any kind (e.g. results of an outside library); the Formatter gets each
        /// object itself to format its columns.
        /// </summary>
        public void AddRange(IEnumerable<object> objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            if (!(_list.Formatter is ListedObjectFormatter))
            {
                _list.Formatter = new ListedObjectFormatter(_list.Formatter);
            }
            _list.AddRange(objects.Select(o => o as INumberNameDescriptionObject ?? new ListedObject(o)).ToList());
        }

        /// <summary>
        /// The listed object itself (of any kind).
        /// </summary>
        private static object Unwrap(INumberNameDescriptionObject listed) => listed is ListedObject other ? other.Value : listed;

        /// <summary>
        /// An object of any kind in the list.
        /// </summary>
        private sealed class ListedObject : INumberNameDescriptionObject
        {
            public ListedObject(object value)
            {
                Value = value;
            }

            public string Description => string.Empty;

            public string Name => Value?.ToString() ?? string.Empty;

            public string Number => string.Empty;

            public object Value { get; }
        }

        /// <summary>
        /// Hands the listed object itself to the list's formatter.
        /// </summary>
        private sealed class ListedObjectFormatter : ICustomFormatter
        {
            private readonly ICustomFormatter _formatter;

            public ListedObjectFormatter(ICustomFormatter formatter)
            {
                _formatter = formatter;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                var value = arg is ListedObject listed ? listed.Value : arg;
                return _formatter == null ? value?.ToString() ?? string.Empty : _formatter.Format(format, value, formatProvider);
            }
        }
    }
}
