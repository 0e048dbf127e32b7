/*
 * Maps stored rows to function configurations, each pairing an account configuration with a
 * working-function plugin, and adds every inserted or selected configuration to its account
 * configuration. Row reading resolves the plugin by id against a plugin list fetched from the
 * kernel.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ModelFunctionConfiguration.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ModelFunctionConfiguration
{
    public class PluginModelFunctionConfiguration : PluginModelDeletable<IFunctionConfiguration>
    {
        /// <summary>
        /// Filled lazily by RowToObject on the first row read.
        /// </summary>
        private List<PluginWorkingFunction> _workingFunctions = new List<PluginWorkingFunction>();

        public PluginModelFunctionConfiguration()
        {
            Namespace = "Accountancy.GARVALIA.Model.FunctionConfiguration";
            Config = Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IFunctionConfiguration functionConfiguration)
        {
            functionConfiguration.AccountConfiguration.Add(functionConfiguration);
        }

        protected override void AfterSelect(IFunctionConfiguration functionConfiguration)
        {
            functionConfiguration.AccountConfiguration.Add(functionConfiguration);
        }

        protected override object[] ObjectToInsertParams(IFunctionConfiguration data)
        {
            return new object[]{data.AccountConfiguration, data.PluginId};
        }

        protected override IFunctionConfiguration RowToObject()
        {
            // Column 2 holds the plugin id as a Guid; it is compared as a string with PluginId.
            var pluginId = ReadGuid(2).ToString();

            var accountConfiguration = Read<IAccountConfiguration>(1);

            // The list is fetched again whenever it is empty, so with no such plugins the kernel
            // is queried on every row.
            if (!_workingFunctions.Any())
            {
                _workingFunctions = Kernel.GetPlugins<PluginWorkingFunction>();
            }

            // Find gives null when no plugin matches, and that null goes into the
            // FunctionConfiguration.
            var workingFunction = _workingFunctions.Find(p => p.PluginId == pluginId);

            return new FunctionConfiguration(accountConfiguration, workingFunction);
        }

        protected override void UpdateDependedData()
        {
            // Reloads FunctionConfigurationData after this model's data changes.
            Load<FunctionConfigurationData>();
        }
    }
}
