using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Event data carrying one argument of type T.
    /// </summary>
    public class TypedEventArgs<T> : EventArgs
    {
        public TypedEventArgs(T argument)
        {
            Argument = argument;
        }

        public T Argument { get; }
    }
}
