using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ModelFunctionConfigurationData {
    /// <summary>
    /// Configuration for a <see cref="FunctionConfigurationData"/>.
    /// </summary>
    public class PluginModelFunctionConfigurationData : PluginModel<FunctionConfigurationData> {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PluginModelFunctionConfigurationData() {
            Namespace = "Accountancy.GARVALIA.Model.FunctionConfigurationData";
            Config = Properties.Resources.Config;
            // Entries are not loaded automatically with the plugin.
            AutoLoad = false;
        }

        /// <summary>
        /// Attach the inserted object to its parent.
        /// </summary>
        /// <param name="data"></param>
        protected override void AfterInsert(FunctionConfigurationData data) {
            // The Contains check keeps an entry from being added to its parent twice when the
            // parent already holds it, for example when it was added before the insert.
            if (!(data.FunctionConfiguration is null) && !data.FunctionConfiguration.Contains(data))
                data.FunctionConfiguration.Add(data);
        }

        /// <summary>
        /// Attach the selected object to its parent.
        /// </summary>
        /// <param name="data"></param>
        protected override void AfterSelect(FunctionConfigurationData data) {
            // Unlike AfterInsert, this adds without checking Contains, so each loaded row becomes
            // a new object that the parent gains once per select.
            if (!(data.FunctionConfiguration is null))
                data.FunctionConfiguration.Add(data);
        }

        /// <summary>
        /// Parameters to insert a <see cref="FunctionConfigurationData"/>.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>
        /// An array of parameters to be sent to the Database.
        /// </returns>
        protected override object[] ObjectToInsertParams(FunctionConfigurationData data) {
            return new object[] { data.FunctionConfiguration, data.Name };
        }

        /// <summary>
        /// Converts the current row into a new <see cref="FunctionConfigurationData"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="FunctionConfigurationData"/>.
        /// </returns>
        protected override FunctionConfigurationData RowToObject() {
            // Column 1 is read as the parent configuration and column 2 as the name, the same
            // order as the insert parameters.
            return new FunctionConfigurationData(Read<IFunctionConfiguration>(1), ReadString(2));
        }
    }
}
