using System;

namespace BellaZo.GARVALIA.LinearDepreciation
{
    /// <summary>
    /// Linear depreciation in whole amounts (rounded to 0 decimal places, differences carried on
    /// cumulatively): the default periodical function that the proceeding creator (198) gives the
    /// depreciation configuration of a new proceeding.
    /// </summary>
    public sealed class PluginLinearDepreciationRounded : PluginLinearDepreciation
    {
        public PluginLinearDepreciationRounded()
            : base(Properties.Resources.CaptionRounded, new Guid("74a3bc53-570f-48fb-b5c6-d64eb39da76f"), true, Properties.Resources.DescriptionRounded)
        {
            ExponentToRound = 0;
        }
    }
}
