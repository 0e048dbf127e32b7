using System;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Parts of a menu path of the form "/a/b/c": the root is the empty path.
    /// </summary>
    public static class PathNode
    {
        private const char _SEPARATOR = '/';

        /// <summary>
        /// Number of names in the path: "/a" is 1, "/a/b" is 2.
        /// </summary>
        internal static int GetLevel(string path) => Validate(path).Count(c => c == _SEPARATOR);

        /// <summary>
        /// The last name of the path: "b" for "/a/b".
        /// </summary>
        public static string GetName(string path)
        {
            Validate(path);
            return path.Substring(path.LastIndexOf(_SEPARATOR) + 1);
        }

        /// <summary>
        /// The path without its last name: "/a" for "/a/b", the empty root path for "/a".
        /// </summary>
        public static string GetParentPath(string path)
        {
            Validate(path);
            return path.Substring(0, path.LastIndexOf(_SEPARATOR));
        }

        private static string Validate(string path)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Condition.ArgumentIs(path, p => p.Length > 1 && p[0] == _SEPARATOR && p.Split(_SEPARATOR).Skip(1).All(n => n.Length > 0),
                nameof(path), "Ein Pfad hat die Form \"/a/b\".");
            return path;
        }
    }
}
