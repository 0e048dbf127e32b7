/*
 * Persists mappings that place a DATEV field at a byte position within a DATEV format. Writing
 * flattens a mapping to its format, field enum and position; reading rebuilds it from columns one
 * to three, looking up the field specification through the loaded format. After either insert or
 * select, the mapping is added to its format.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.ModelDatevFormatFieldMapping.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ModelDatevFormatFieldMapping
{
    public sealed class PluginModelDatevFormatFieldMapping : PluginModelDeletable<IDatevFormatFieldMapping>
    {
        /// <summary>
        /// Creates a new instance of this database model
        /// </summary>
        public PluginModelDatevFormatFieldMapping()
        {
            Namespace = "BellaZo.IO.Datev.Model.DatevFormatFieldMapping";
            Config = Resources.Config;
            AutoLoad = false;
        }

        #region PluginModelDatevFormatFieldMapping implementation

        /// <summary>
        /// Adding the mapping in both the insert and select hooks gives its format the mapping
        /// whether it was just created or loaded.
        /// </summary>
        protected override void AfterInsert(IDatevFormatFieldMapping datevFormatFieldMapping)
        {
            datevFormatFieldMapping.DatevFormat.Add(datevFormatFieldMapping);
        }

        protected override void AfterSelect(IDatevFormatFieldMapping datevFormatFieldMapping)
        {
            datevFormatFieldMapping.DatevFormat.Add(datevFormatFieldMapping);
        }

        protected override object[] ObjectToInsertParams(IDatevFormatFieldMapping datevFormatFieldMapping)
        {
            // The parameter order matches the columns RowToObject reads: format at 1, field at 2,
            // position at 3. Only the field enum is stored, not the whole specification.
            return new object[]
            {
                datevFormatFieldMapping.DatevFormat,
                datevFormatFieldMapping.DatevFieldSpecification.DatevField,
                datevFormatFieldMapping.Position
            };
        }

        protected override IDatevFormatFieldMapping RowToObject()
        {
            var datevFormat = Read<IDatevFormat>(1);
            // The specification is looked up through the format's own specification, so the format
            // must be read first.
            var datevFieldSpecification = datevFormat.DatevFormatSpecification.GetFieldSpecification(ReadEnum<DatevField>(2));
            var position = ReadByte(3);

            return new DatevFormatFieldMapping(datevFormat, datevFieldSpecification, position);
        }

        #endregion PluginModelDatevFormatFieldMapping implementation
    }
}
