/*
 * Holds the extra asset values used in a migration as plain settable properties that
 * Newtonsoft.Json reads and writes. The Caption properties supply display labels from the resource
 * strings. Their JsonIgnore attributes keep the labels out of the serialized form, so only the
 * data fields are written and read.
 */
namespace BellaZo.GARVALIA.Lib {
    using Newtonsoft.Json;
    using BellaZo.GARVALIA.Lib.Properties;
    using System;

    public class AdditionalMigrationData {
        public string AccountDepreciation { get; set; }

        public string AccountInventory { get; set; }

        public string AssetMasterName { get; set; }

        public string AssetMasterNumber { get; set; }

        /// <summary>
        /// Each caption is evaluated from Resources on every access rather than stored in the
        /// object.
        /// </summary>
        [JsonIgnore]
        public string CaptionAccountDepreciation => Resources.CaptionAdditionalDataAccountDepreciation;

        [JsonIgnore]
        public string CaptionAccountInventory => Resources.CaptionAdditionalDataAccountInventory;

        [JsonIgnore]
        public string CaptionAssetMaster => Resources.CaptionAddiotnalDataAssetMaster;

        [JsonIgnore]
        public string CaptionCostCenter => Resources.CaptionAdditionalDataCostCenter;

        [JsonIgnore]
        public string CaptionDepreciationBegin => Resources.CaptionDepreciationBegin;

        [JsonIgnore]
        public string CaptionDepreciationMonth => Resources.CaptionDepreciationMonth;

        [JsonIgnore]
        public string CaptionLocation => Resources.CaptionAdditionalDataLocation;

        [JsonIgnore]
        public string CaptionPurchaseCosts => Resources.CaptionAdditionalDataPurchaseCosts;

        [JsonIgnore]
        public string CaptionPurchaseDate => Resources.CaptionAdditionalDataPurchaseDate;

        [JsonIgnore]
        public string CaptionResidualValue => Resources.CaptionAdditionalDataResidualValue;

        public string CostCenter { get; set; }

        /// <summary>
        /// Value-type fields keep their defaults when a JSON field is absent: DateTime.MinValue for
        /// the two dates and 0 for DepreciationMonth, PurchaseCosts and ResidualValue.
        /// </summary>
        public DateTime DepreciationBegin { get; set; }

        public int DepreciationMonth { get; set; }

        public string Location { get; set; }

        public decimal PurchaseCosts { get; set; }

        public DateTime PurchaseDate { get; set; }

        public decimal ResidualValue { get; set; }
    }
}
