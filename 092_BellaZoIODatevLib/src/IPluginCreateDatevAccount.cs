/*
 * Plugin whose Show returns an IDatevAccount for a given account type, base settings and template
 * IAccount.
 */
using BellaZo.Base.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginCreateDatevAccount : global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        IDatevAccount Show(IBaseSettings baseSettings, DatevAccountType accountType, IAccount template);
    }
}
