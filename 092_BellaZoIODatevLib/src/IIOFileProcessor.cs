/*
 * Processes the file named by File and raises ProgressNextRow with an int payload as it moves
 * through rows.
 */
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public interface IIOFileProcessor
    {
        event EventHandler<TypedEventArgs<int>> ProgressNextRow;
        string File { get; }
    }
}
