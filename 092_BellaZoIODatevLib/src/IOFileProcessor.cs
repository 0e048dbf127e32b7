/*
 * Abstract base for processors bound to one file path. The constructor rejects a null path, and
 * subclasses report progress through OnProgressNextRow, which raises ProgressNextRow with the
 * percent value.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public abstract class IOFileProcessor : IIOFileProcessor
    {
        protected IOFileProcessor(string file)
        {
            Condition.ArgumentIsNotNull(file, nameof(file), string.Format(Properties.Resources.ExceptionMessageMissingIOFile, nameof(IOFileProcessor)));
            File = file;
        }

        public string File { get; }

        public event EventHandler<TypedEventArgs<int>> ProgressNextRow;

        protected void OnProgressNextRow(int percent)
        {
            // The null-conditional call makes reporting a no-op when nobody has subscribed.
            ProgressNextRow?.Invoke(this, new TypedEventArgs<int>(percent));
        }
    }
}
