using System;

namespace BellaZo.MelnoFen.Lib
{
    public static class ObjectExtension
    {
        /// <summary>
        /// The selected value of the object; the default value when the object is null.
        /// </summary>
        public static TResult GetIfNotNull<T, TResult>(this T obj, Func<T, TResult> selector, TResult defaultValue = default(TResult)) where T : class =>
            obj == null ? defaultValue : selector(obj);

        public static bool IsNotNull(this object obj) => obj != null;

        public static bool IsNull(this object obj) => obj == null;
    }
}
