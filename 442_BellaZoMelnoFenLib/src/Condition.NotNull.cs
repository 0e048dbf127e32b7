namespace BellaZo.MelnoFen.Lib
{
    public static partial class Condition
    {
        /// <summary>
        /// Rejects null, for callers that name no argument.
        /// </summary>
        public static void ArgumentIsNotNull<T>(this T argument) => ArgumentIsNotNull(argument, null);
    }
}
