using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Interfaces
{
    public interface IPluginManagement : IPluginFunction, IPluginFunctionExtensible
    {
        /// <summary>
        /// Opens the history for the given targets. Through params, callers can pass one object or
        /// several.
        /// </summary>
        void ShowForTargets(params IHistoryObject[] targets);

        /// <summary>
        /// Kann /implementiert das Plugin das angegebene Objekt bearbeiten.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        bool Handle(IHistoryObject o);
    }


}
