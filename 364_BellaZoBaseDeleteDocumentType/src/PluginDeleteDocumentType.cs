/*
 * Sets up a delete action for document types, taking its access, menu, confirmation and error
 * texts from resources and refusing to handle the default document type.
 */
namespace BellaZo.Base.DeleteDocumentType
{
  using System;
  using MelnoFen.Lib;
  using Base.Lib;
  
  public sealed class PluginDeleteDocumentType : TemplatePluginContextFunctionDelete<IDocumentType>
  {
    public PluginDeleteDocumentType()
    {
      this.AccessCaption         = Properties.Resources.AccessCaption;
      this.AccessDescription     = Properties.Resources.AccessDescription;
      this.AccessPath            = "preferences/document_type/delete";

      this.CaptionSingular       = Properties.Resources.MenuCaption;

      this.QuestionCaption       = Properties.Resources.QuestionCaption;
      this.QuestionText          = Properties.Resources.QuestionText;

      this.ErrorCaption          = Properties.Resources.ErrorCaption;
      this.ErrorText             = Properties.Resources.ErrorText;
    }

    protected override bool         Handle(IDocumentType documentType)
    {
      // Returns false for the default document type, so only non-default types are handled.
      return (!documentType.IsDefault);
    }

    protected override string       GetMessageTextNotDeletable(IDocumentType documentType)
    {
      // String.Format puts the document type's ToString result into the resource's placeholder.
      return (String.Format(Properties.Resources.MessageTextAccountingUnitNotDeletable, documentType));
    }
  }
}
