using System;
using BellaZo.GARVALIA.Lib.Properties;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// It is a simple balance plugin working functionto work with any monetary amounts.
    /// </summary>
    public sealed class PluginWorkingFunctionBasicAddition : PluginWorkingFunction
    {
        /// <summary>
        /// A non-periodical plugin with a fixed id, so it cannot require a fixed period. Execute is
        /// not overridden.
        /// </summary>
        public PluginWorkingFunctionBasicAddition()
            : base(Resources.CAPTION_TO_BALANCE_BASIC_ADD, new Guid("35a3ce5c-607b-4b13-88c8-bfdcc7b07186"),
                  false, Resources.DESCRIPTION_TO_BALANCE_BASIC_ADD) { }
    }
}
