using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    /// <summary>
    /// Die Historienversion der Daten einer Schema.
    /// </summary>
    public class ColumnSchemaData : NumberNameDescriptionData, IColumnSchemaData
    {
        /// <summary>
        /// The column schema is required as the owner of this version; the base receives the same
        /// two true flags as ColumnData.
        /// </summary>
        public ColumnSchemaData(IColumnSchema columnSchema, string number, string name, string description) :
            base(number, name, description, true, true)
        {
            Condition.ArgumentIsNotNull(columnSchema, nameof(columnSchema));

            ColumnSchema = columnSchema;
        }

        /// <summary>
        /// Das Schema zu dem die Daten gehören.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnSchema")]
        public IColumnSchema ColumnSchema { get; private set; }
    }
}
