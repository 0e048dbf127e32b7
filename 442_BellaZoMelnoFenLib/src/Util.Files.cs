using System.IO;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// Whether the text names an existing file (not a folder).
        /// </summary>
        public static bool IsFilePath(string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);
    }
}
