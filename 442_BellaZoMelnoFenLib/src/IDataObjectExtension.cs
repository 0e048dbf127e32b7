using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Typed access to the data of a drag and drop or the clipboard.
    /// </summary>
    public static class IDataObjectExtension
    {
        /// <summary>
        /// The data stored as T (or as a type derived from it); default when there is none.
        /// </summary>
        public static T GetData<T>(this IDataObject data)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            foreach (var format in data.GetFormats())
            {
                if (data.GetData(format) is T value)
                {
                    return value;
                }
            }
            return default(T);
        }

        public static bool GetDataPresent<T>(this IDataObject data) => data.GetData<T>() != null;
    }
}
