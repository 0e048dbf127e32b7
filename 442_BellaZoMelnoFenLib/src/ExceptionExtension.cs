using System;
using System.Text;

namespace BellaZo.MelnoFen.Lib
{
    public static class ExceptionExtension
    {
        /// <summary>
        /// Type, message and stack trace of the exception and of all its inner exceptions.
        /// </summary>
        public static string GetCompletInformation(this Exception exception)
        {
            var builder = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (e != exception)
                {
                    builder.AppendLine().AppendLine("---");
                }
                builder.AppendLine(e.GetType().FullName + ": " + e.Message);
                builder.Append(e.StackTrace);
            }
            return builder.ToString();
        }
    }
}
