/*
 * Preferences control for an editable extension. Set selects the client, MandatoryClientChanged
 * reports a change of client, and UpdateBaseSettings takes no arguments.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginExtensionPreferences : IPluginControl<IExtensionEditable>, IPlugin
    {
        void UpdateBaseSettings();
        void Set(IMandatoryClient mandatoryClient);
        event EventHandler<TypedEventArgs<IMandatoryClient>> MandatoryClientChanged;
    }
}
