using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Checks of arguments and states; each throws when its condition does not hold. The argument
    /// checks can also be called as extensions of the value checked.
    /// </summary>
    public static partial class Condition
    {
        public static void ArgumentIs<T>(this T argument, Func<T, bool> predicate, string name = null, string message = null)
        {
            if (!predicate(argument))
            {
                throw new ArgumentException(message ?? string.Empty, name);
            }
        }

        /// <summary>
        /// Rejects a value with a time of day.
        /// </summary>
        public static void ArgumentIsDate(this DateTime argument, string name, string message = null)
            => ArgumentIs(argument, a => a == a.Date, name, message);

        public static void ArgumentIsDateOrNull(this DateTime? argument, string name, string message = null)
            => ArgumentIs(argument, a => a == null || a == a.Value.Date, name, message);

        /// <summary>
        /// Applies the predicate to the argument only when the condition holds for the other
        /// value.
        /// </summary>
        public static void ArgumentIsIf<T, TCondition>(this T argument, TCondition conditionValue, Func<T, bool> predicate,
            Func<TCondition, bool> condition, string name, string message = null)
        {
            if (condition(conditionValue))
            {
                ArgumentIs(argument, predicate, name, message);
            }
        }

        public static void ArgumentIsInRangeIf<T>(this T argument, Func<T, bool> predicate, string name, string message = null)
        {
            if (!predicate(argument))
            {
                throw new ArgumentOutOfRangeException(name, argument, message ?? string.Empty);
            }
        }

        public static void ArgumentIsInRangeIf<T>(this T argument, bool inRange, string name, string message = null)
            => ArgumentIsInRangeIf(argument, a => inRange, name, message);

        public static void ArgumentIsNotNull<T>(this T argument, string name, string message = null)
        {
            if (argument == null)
            {
                throw message == null ? new ArgumentNullException(name) : new ArgumentNullException(name, message);
            }
        }

        /// <summary>
        /// Rejects a value with more than the given number of decimal places.
        /// </summary>
        public static void ArgumentIsRound(this decimal argument, int decimals, string name, string message = null)
            => ArgumentIs(argument, a => Math.Round(a, decimals) == a, name, message);

        public static void ArgumentIsType<T>(this object argument, string name, string message = null)
            => ArgumentIs(argument, a => a is T, name, message ?? typeof(T).Name);

        public static void ArgumentsAre<T>(this IEnumerable<T> arguments, Func<T, bool> predicate, string name, string message = null)
            => ArgumentIs(arguments, a => a.All(predicate), name, message);

        public static void ArgumentsAreDistinct<T>(this IEnumerable<T> arguments, string name, string message = null)
            => ArgumentIs(arguments, a => a.Distinct().Count() == a.Count(), name, message);

        public static void ArgumentsAreNotEmpty<T>(this IEnumerable<T> arguments, string name, string message = null)
            => ArgumentIs(arguments, a => a.Any(), name, message);

        /// <summary>
        /// Rejects a null item with an <see cref="ArgumentException"/>; an empty sequence passes.
        /// </summary>
        public static void ArgumentsAreNotNull<T>(this IEnumerable<T> arguments, string name, string message = null)
            => ArgumentIs(arguments, a => a.All(i => i != null), name, message);

        public static void IsTrue(bool condition, string message = null) => IsValidOperationIf(condition, message);

        public static void IsValidOperationIf(bool condition, string message = null)
        {
            if (!condition)
            {
                throw message == null ? new InvalidOperationException() : new InvalidOperationException(message);
            }
        }
    }
}
