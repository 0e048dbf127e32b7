using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A function shown in the menu of a <see cref="Context"/> and executed on its objects.
    /// </summary>
    public interface IContextExtension
    {
        event EventHandler Changed;

        event EventHandler<TypedEventArgs<object>> Demand;

        event EventHandler Discarded;

        string Caption { get; }

        ContextFunctionCategory Category { get; }

        Context Context { get; set; }

        bool Enabled { get; }

        Image Image { get; }

        string Rank { get; }

        Keys Shortcut { get; }

        string ToolTip { get; }

        bool Visible { get; }

        void Discard();

        void Execute();
    }
}
