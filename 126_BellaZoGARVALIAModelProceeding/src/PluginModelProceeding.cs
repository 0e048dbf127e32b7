/*
 * Converts proceedings, each pairing an accounting unit and a document type with a main and an
 * internal account type, to and from stored rows, and loads proceeding data and account
 * configuration as dependent data. The constructor sets the namespace and config resource and
 * turns on auto-loading.
 */
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.GARVALIA.ModelProceeding
{
    public class PluginModelProceeding : PluginModelDeletable<IProceeding>
    {
        public PluginModelProceeding()
        {
            Namespace = "Accountancy.GARVALIA.Model.Proceeding";
            Config = Properties.Resources.Config;

            AutoLoad = true;
        }

        /// <summary>
        /// Lists the four values in the same order RowToObject reads them back from columns 1 to 4.
        /// </summary>
        protected override object[] ObjectToInsertParams(IProceeding proceeding) =>
            new object[]
            {
                proceeding.AccountingUnit,
                proceeding.DocumentType,
                proceeding.AccountTypeDegreeDouble,
                proceeding.AccountTypeDegreeInternal,
            };

        protected override IProceeding RowToObject()
        {
            // Columns are read starting at index 1, not 0.
            var accountingUnit = Read<IAccountingUnit>(1);

            var documentType = Read<IDocumentType>(2);

            var accountTypeDegreeDouble = Read<IMainAccountType>(3);

            var accountTypeDegreeInternal = Read<IInternalAccountType>(4);

            return new Proceeding(
                accountingUnit, 
                documentType,
                accountTypeDegreeDouble,
                accountTypeDegreeInternal);
        }

        protected override void UpdateDependedData()
        {
            // Proceeding data is loaded before account configuration.
            Load<IProceedingData>();

            Load<IAccountConfiguration>();
        }
    }
}
