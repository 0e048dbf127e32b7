using System.ComponentModel;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Event data carrying one argument of type T that a handler may cancel.
    /// </summary>
    public class TypedCancelEventArgs<T> : CancelEventArgs
    {
        public TypedCancelEventArgs(T argument)
        {
            Argument = argument;
        }

        public T Argument { get; }
    }
}
