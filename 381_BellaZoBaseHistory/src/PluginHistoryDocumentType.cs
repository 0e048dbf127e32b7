using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsansicht von Änderungen an Dokumentarten
/// </summary>
public sealed class PluginHistoryDocumentType : PluginHistoryDataDeletable<IDocumentType, DocumentTypeData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryDocumentType()
    {
        // There is no GetHandles override, so finding document types for a related record is left
        // entirely to the base class.
        Caption = Resources.CaptionDocumentType;
        Description = Resources.DescriptionDocumentType;
        AccessPath = "history/document_type";
        AccessName = Resources.AccessCaptionDocumentType;
    }
}
