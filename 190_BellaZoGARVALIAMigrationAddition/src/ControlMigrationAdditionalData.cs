/*
 * Fills a two-column details list (caption, value) with the fields of an AdditionalMigrationData
 * object. Set clears the list and then calls the private AddItem helpers in a fixed order, so the
 * row order on screen is the call order in Set. Each helper builds one row from the object's own
 * caption property and a formatted value, and appends it. Unset dates and blank location or
 * asset-master texts show the shared missing-information resource text instead of an empty cell,
 * while the account, cost-center and month values are shown as given.
 */
using System;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.MigrationAdditionalData.Properties;

namespace BellaZo.GARVALIA.MigrationAdditionalData
{
    public partial class ControlMigrationAdditionalData : ControlStandard
    {
        #region Constructors and Destructor

        /// <summary>
        /// The designer code builds the panel and the list view with its two columns; the list
        /// stays empty until Set is called.
        /// </summary>
        public ControlMigrationAdditionalData()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clearing first makes repeated calls replace the rows rather than append to them. A null
        /// argument throws a NullReferenceException in the first helper, when it reads the caption
        /// property.
        /// </summary>
        public void Set(AdditionalMigrationData migrationAdditionalData)
        {
            this._listViewData.Items.Clear();
            AddItemPurchaseDate(migrationAdditionalData);
            AddItemPurchaseCosts(migrationAdditionalData);
            AddItemDepreciationBegin(migrationAdditionalData);
            AddItemDepreciationMonth(migrationAdditionalData);
            AddItemResidualValue(migrationAdditionalData);
            AddItemAssetMaster(migrationAdditionalData);
            AddItemLocation(migrationAdditionalData);
            // Caption-only row with no value sub-item; it groups the following inventory,
            // depreciation and cost-center rows under one heading.
            this._listViewData.Items.Add(new System.Windows.Forms.ListViewItem(Resources.CaptionAccountAssignment));
            AddItemAccountInventory(migrationAdditionalData);
            AddItemAccountDepreciation(migrationAdditionalData);
            AddItemCostCenter(migrationAdditionalData);
        }

        #endregion

        #region private Methods

        private void AddItemAccountDepreciation(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionAccountDepreciation);
            // Passed through without a missing-information check, unlike the location and
            // asset-master rows.
            item.SubItems.Add(migrationAdditionalData.AccountDepreciation);
            this._listViewData.Items.Add(item);
        }

        private void AddItemAccountInventory(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionAccountInventory);
            item.SubItems.Add(migrationAdditionalData.AccountInventory);
            this._listViewData.Items.Add(item);
        }

        private void AddItemAssetMaster(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionAssetMaster);
            // Either part being non-blank is enough to show the combined text, so number "4711"
            // with a blank name yields "4711 - ". Only when both are null or whitespace does the
            // missing-information text appear.
            item.SubItems.Add(!string.IsNullOrWhiteSpace(migrationAdditionalData.AssetMasterNumber)
                || !string.IsNullOrWhiteSpace(migrationAdditionalData.AssetMasterName) ? 
                $"{migrationAdditionalData.AssetMasterNumber} - {migrationAdditionalData.AssetMasterName}" 
                : Resources.CaptionMissingInformation);
            this._listViewData.Items.Add(item);
        }

        private void AddItemCostCenter(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionCostCenter);
            item.SubItems.Add(migrationAdditionalData.CostCenter);
            this._listViewData.Items.Add(item);
        }

        private void AddItemDepreciationBegin(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionDepreciationBegin);
            // DateTime.MinValue serves as the "not set" marker here; any later date is shown in
            // the current culture's short date format.
            item.SubItems.Add(migrationAdditionalData.DepreciationBegin > DateTime.MinValue ? migrationAdditionalData.DepreciationBegin.ToShortDateString() : Resources.CaptionMissingInformation);
            this._listViewData.Items.Add(item);
        }

        private void AddItemDepreciationMonth(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionDepreciationMonth);
            // No missing-value check, so a zero month is shown as "0".
            item.SubItems.Add(migrationAdditionalData.DepreciationMonth.ToString());
            this._listViewData.Items.Add(item);
        }

        private void AddItemLocation(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionLocation);
            // Null, empty or whitespace-only locations fall back to the missing-information text.
            item.SubItems.Add(!string.IsNullOrWhiteSpace(migrationAdditionalData.Location) ? migrationAdditionalData.Location : Resources.CaptionMissingInformation);
            this._listViewData.Items.Add(item);
        }

        private void AddItemPurchaseCosts(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionPurchaseCosts);
            // The "C" format uses the current culture's currency symbol and decimals, for example
            // 1234.5 under de-DE becomes "1.234,50 €".
            item.SubItems.Add(migrationAdditionalData.PurchaseCosts.ToString("C"));
            this._listViewData.Items.Add(item);
        }

        private void AddItemPurchaseDate(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionPurchaseDate);
            // Same MinValue rule as the depreciation-begin row.
            item.SubItems.Add(
                migrationAdditionalData.PurchaseDate > DateTime.MinValue 
                ? migrationAdditionalData.PurchaseDate.ToShortDateString() 
                : Resources.CaptionMissingInformation);
            this._listViewData.Items.Add(item);
        }

        private void AddItemResidualValue(AdditionalMigrationData migrationAdditionalData)
        {
            var item = new System.Windows.Forms.ListViewItem(migrationAdditionalData.CaptionResidualValue);
            item.SubItems.Add(migrationAdditionalData.ResidualValue.ToString("C"));
            this._listViewData.Items.Add(item);
        }

        #endregion
    }
}
