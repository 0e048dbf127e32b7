/*
 * Reads column i through ReadValue and converts it with Convert.ToByte, which fails with an
 * OverflowException for numbers outside 0 to 255.
 */
using System;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginModel<T>
    {
        protected byte ReadByte(int i) => Convert.ToByte(ReadValue(i));
    }
}
