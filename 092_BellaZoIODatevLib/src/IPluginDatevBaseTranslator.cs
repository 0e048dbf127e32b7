/*
 * Common base of the import and export translators. Initialize supplies the client, the format and
 * a CancellationToken. ProgressNextIORow reports progress per row as an int.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Threading;

namespace BellaZo.IO.Datev.Lib
{
    public interface IPluginDatevBaseTranslator : global::MelnoFen.Kernel.Interfaces.IPlugin
    {
        void Initialize(IMandatoryClient mandatoryClient, IDatevFormat format, CancellationToken cancellationToken);

        [RequirementAttribute]
        IPluginModelFacade PluginModelFacade { get; set; }

        event EventHandler<TypedEventArgs<int>> ProgressNextIORow;
    }
}
