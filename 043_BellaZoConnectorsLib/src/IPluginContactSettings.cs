/*
 * Plugin exposing contact preferences; the name assignment is a raw string setting value.
 */
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Connectors.Lib
{
    public interface IPluginContactSettings : IPlugin
    {
        ContactType PreferredContactType { get; }
        string PreferredIndividualNameAssignment { get; }
        void ReadSettings();
    }
}
