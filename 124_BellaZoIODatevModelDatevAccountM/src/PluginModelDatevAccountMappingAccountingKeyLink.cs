using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.IO.Datev.ModelDatevAccountMappingAccountingKeyLink
{
    /// <summary>
    /// Model plugin for the account mapping accounting key links
    /// </summary>
    public sealed class PluginModelDatevAccountMappingAccountingKeyLink : PluginModelDeletable<IDatevAccountMappingAccountingKeyLink>
    {
        #region Constructor
        /// <summary>
        /// Creates a new instance of the IDatevAccountMappingAccountingKeyLink plugin
        /// </summary>
        public PluginModelDatevAccountMappingAccountingKeyLink()
        {
            Namespace = "BellaZo.IO.Datev.Model.AccountMappingAccountingKeyLink";
            Config = Properties.Resources.Config;
            // Links are not loaded automatically; they are read only when a load is requested.
            AutoLoad = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// After an insert 
        /// </summary>
        /// <param name="link">The inserted link</param>
        protected override void AfterInsert(IDatevAccountMappingAccountingKeyLink link)
        {
            // Inserting a link already held by its account mapping must not add it a second time,
            // so membership is tested before calling Add. A link raised again after an insert
            // would otherwise appear twice in the mapping's accounting key links.
            if (!link.AccountMapping.GetAccountingKeyLinks.Contains(link)) link.AccountMapping.Add(link);
        }

        /// <summary>
        /// After a select
        /// </summary>
        /// <param name="link">The selected link</param>
        protected override void AfterSelect(IDatevAccountMappingAccountingKeyLink link)
        {
            // A loaded link is attached without a membership test, so each row selected once gives
            // exactly one entry in its account mapping.
            link.AccountMapping.Add(link);
        }

        /// <summary>
        /// Converts the link to an object parameter array
        /// </summary>
        /// <param name="link">The account mapping accounting key link</param>
        /// <returns>A parameter array</returns>
        protected override object[] ObjectToInsertParams(IDatevAccountMappingAccountingKeyLink link) =>
            new object[] 
            { 
                link.AccountMapping, 
                link.AccountingKey
            };

        /// <summary>
        /// Converts the data row to a Lib object.
        /// </summary>
        /// <returns>Returns the Lib account mapping accounting key link.</returns>
        protected override IDatevAccountMappingAccountingKeyLink RowToObject() =>
            new DatevAccountMappingAccountingKeyLink(Read<IDatevAccountMapping>(1), Read<IAccountingKey>(2));
        #endregion
    }
}
