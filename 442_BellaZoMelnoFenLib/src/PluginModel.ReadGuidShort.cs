using System;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginModel<T>
    {
        /// <summary>
        /// A column holding a Guid, stored as its text form or as the Guid itself.
        /// </summary>
        protected Guid ReadGuid(int i)
        {
            var value = ReadValue(i);
            return value is Guid guid ? guid : new Guid(Convert.ToString(value));
        }

        protected short ReadShort(int i) => Convert.ToInt16(ReadValue(i));
    }
}
