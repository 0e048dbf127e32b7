/*
 * Supplies three left-aligned string columns (number, name and description) for objects
 * implementing INumberNameDescriptionObject. The constructor registers each column under a
 * constant key with a caption from resources. GetColumnValue maps the same keys back to the
 * matching property of a given object.
 */
namespace BellaZo.MelnoFen.SupplyColumnsForNumberNameDescription
{
    public sealed class PluginSupplyColumnsForNumberNameDescription : BellaZo.MelnoFen.Lib.TemplatePluginColumnSupplier<BellaZo.MelnoFen.Lib.INumberNameDescriptionObject>
    {
        /// <summary>
        /// These keys are the only link between AddColumn and GetColumnValue, so renaming one
        /// constant renames both uses together.
        /// </summary>
        private const string _COLUMN_DESCRIPTION = "columnDescription";

        private const string _COLUMN_NAME = "columnName";

        private const string _COLUMN_NUMBER = "columnNumber";
        public PluginSupplyColumnsForNumberNameDescription() : 
                base()
        {
            this.AddColumn<string>(_COLUMN_NUMBER, global::BellaZo.MelnoFen.SupplyColumnsForNumberNameDescription.Properties.Resources.CaptionNumber, global::System.Windows.Forms.HorizontalAlignment.Left);
            this.AddColumn<string>(_COLUMN_NAME, global::BellaZo.MelnoFen.SupplyColumnsForNumberNameDescription.Properties.Resources.CaptionName, global::System.Windows.Forms.HorizontalAlignment.Left);
            this.AddColumn<string>(_COLUMN_DESCRIPTION, global::BellaZo.MelnoFen.SupplyColumnsForNumberNameDescription.Properties.Resources.CaptionDescription, global::System.Windows.Forms.HorizontalAlignment.Left);
        }

        protected override object GetColumnValue(string columnName, BellaZo.MelnoFen.Lib.INumberNameDescriptionObject o)
        {
            // Matching uses the exact key strings passed to AddColumn. A key not registered here
            // throws an ArgumentException instead of returning null.
            switch (columnName)
            {
                case _COLUMN_NUMBER:
                    return o.Number;
                case _COLUMN_NAME:
                    return o.Name;
                case _COLUMN_DESCRIPTION:
                    return o.Description;
                default:
                    throw new global::System.ArgumentException(_COLUMN_NAME);
            }
        }
    }
}
