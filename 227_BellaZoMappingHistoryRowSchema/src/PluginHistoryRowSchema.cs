/*
 * Specializes a generic history plugin base for IRowSchema and IRowSchemaData, adding no behavior
 * beyond the display and access metadata set in its constructor.
 */
using BellaZo.Mapping.HistoryRowSchema.Properties;
using MelnoFen.History.Classes;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.HistoryRowSchema
{
    public sealed class PluginHistoryRowSchema : PluginHistoryDataDeletable<IRowSchema,IRowSchemaData>
    {
        public PluginHistoryRowSchema()
        {
            Caption = Resources.Caption;
            Description = Resources.Description;
            // Unlike the captions, which come from resources, the access path is a fixed literal.
            AccessPath = "history/row_schema";
            AccessName = Resources.AccessCaption;
        }

    }
}
