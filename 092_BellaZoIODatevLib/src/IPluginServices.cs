/*
 * Plugin that lists a client's available account mappings, either all of them or split by
 * direction as ToBellaZo and ToExternal. Its model facade is a required, settable property.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginServices : global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        [RequirementAttribute]
        IPluginModelFacade PluginFacade { get; set; }

        IEnumerable<IDatevAccountMapping> GetAvailableAccountMappings(IMandatoryClient mandatoryClient);
        IEnumerable<IDatevAccountMapping> GetAvailableAccountMappingsToBellaZo(IMandatoryClient mandatoryClient);
        IEnumerable<IDatevAccountMapping> GetAvailableAccountMappingsToExternal(IMandatoryClient mandatoryClient);
    }
}
