using System.Configuration;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// True for an in-house installation of the maker (appSettings BellaZoInternalVersion is
        /// "true" in the program's config).
        /// </summary>
        public static bool IsInternalVersion() => ConfigurationManager.AppSettings["BellaZoInternalVersion"] == "true";
    }
}
