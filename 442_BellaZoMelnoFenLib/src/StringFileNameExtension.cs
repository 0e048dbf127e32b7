namespace BellaZo.MelnoFen.Lib
{
    public static class StringFileNameExtension
    {
        /// <summary>
        /// The text as a file name: characters that a file name can't hold are replaced
        /// (<see cref="Util.ToValidFileName"/>).
        /// </summary>
        public static string ToValidFileName(this string name) => Util.ToValidFileName(name);
    }
}
