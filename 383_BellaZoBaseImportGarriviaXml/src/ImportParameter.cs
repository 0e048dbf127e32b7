/*
 * Bundles the file to import with the Configuration to import it with.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ImportGarriviaXml
{
    internal class ImportParameter
    {
        /// <summary>
        /// Both arguments go through Condition.ArgumentIsNotNull before they are stored, and the
        /// get-only properties keep these references fixed afterwards.
        /// </summary>
        public ImportParameter(System.IO.FileInfo fileInfo, Configuration configuration)
        {
            Condition.ArgumentIsNotNull(fileInfo, "fileInfo");
            Condition.ArgumentIsNotNull(configuration, "configuration");
            Configuration = configuration;
            FileInfo = fileInfo;
        }

        public Configuration Configuration { get; }

        public System.IO.FileInfo FileInfo { get; }
    }
}
