using System.Runtime.CompilerServices;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// How often a database was opened through a data layer, as the models count it.
    /// </summary>
    internal sealed class ModelOpenings
    {
        private static readonly ConditionalWeakTable<IPluginDirectData, ModelOpenings> _Openings =
            new ConditionalWeakTable<IPluginDirectData, ModelOpenings>();

        public int Count { get; set; }

        public static ModelOpenings Of(IPluginDirectData data) => _Openings.GetOrCreateValue(data);
    }
}
