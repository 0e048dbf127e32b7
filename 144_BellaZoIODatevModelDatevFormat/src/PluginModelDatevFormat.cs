/*
 * Persists DATEV formats by storing only each format's type, and rebuilds a format from a row by
 * asking the required creation plugin for the specification of that type. It also loads dependent
 * format data and field mappings.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.ModelDatevFormat.Properties;
namespace BellaZo.IO.Datev.ModelDatevFormat
{
    public sealed class PluginModelDatevFormat : PluginModelDeletable<IDatevFormat>
    {
        public PluginModelDatevFormat()
        {
            this.Namespace = "BellaZo.IO.Datev.Model.DatevFormat";
            this.Config = Resources.Config;
            this.AutoLoad = false;
        }

        /// <summary>
        /// Must be set before any row is read, because RowToObject resolves every specification
        /// through it.
        /// </summary>
        [Requirement]
        public IPluginDatevFormatSpecificationCreation PluginDatevFormatSpecificationCreation { get; set; }

        protected override object[] ObjectToInsertParams(IDatevFormat datevFormat)
        {
            // Only the FormatType is inserted, not the specification, so the specification is
            // recreated on load.
            return new object[] { datevFormat.DatevFormatSpecification.FormatType };
        }

        protected override IDatevFormat RowToObject()
        {
            // Reads the format type from column index 1 of the current row.
            FormatType formatType = ReadEnum<FormatType>(1);
            return new DatevFormat(PluginDatevFormatSpecificationCreation.GetFormatSpecification(formatType));
        }

        protected override void UpdateDependedData()
        {
            Load<IDatevFormatData>();
            Load<IDatevFormatFieldMapping>();
        }
    }
}
