using System;
using System.Collections;
using System.Drawing;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A function that can be called, for example from a menu item, with the objects of its
    /// context.
    /// </summary>
    public interface IPluginFunction
    {
        event EventHandler EnabledChanged;

        string Caption { get; }

        bool Enabled { get; }

        Image Image { get; }

        void Call(ArrayList context);
    }
}
