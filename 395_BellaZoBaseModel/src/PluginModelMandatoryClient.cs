/*
 * Sets up the deletable model for mandatory clients. The constructor sets its namespace, config
 * resource, automatic loading and delete rule. RowToObject supplies a fresh MandatoryClient for
 * each row, and UpdateDependedData loads MandatoryClientData, BalanceDate and IAccountType data
 * through the base Load.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelMandatoryClient : PluginModelDeletable<IMandatoryClient>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        //#############################################################################################################
        #endregion
        //#############################################################################################################

        public PluginModelMandatoryClient()
        {
            this.Namespace = "BellaZo.Model.MandatoryClient";
            this.Config = Base.Model.Properties.Resources.ConfigMandatoryClient;

            this.AutoLoad = true;
            // Deletion is allowed only when the value given to the predicate unboxes to a long
            // equal to 0, for example 0L passes and 5L fails. Unboxing throws if the value is not
            // a boxed long.
            this.AllowDeletePredicate = (obj) => (long)obj == 0;
        }

        //#############################################################################################################

        protected override IMandatoryClient RowToObject()
        {
                // Returns an empty object; no column of the current row is read here.
                return new MandatoryClient();
        }

        protected override void UpdateDependedData()
        {
            base.Load<MandatoryClientData>();
            base.Load<BalanceDate>();
            base.Load<IAccountType>();
        }

        //#############################################################################################################
    }
}
