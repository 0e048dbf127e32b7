/*
 * Refuses deletion of document types that an available continuous obligation still uses, and names
 * one such obligation in the refusal message.
 */
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.ContinuousObligations.Lib;

namespace BellaZo.ContinuousObligations.DeletionConfirmerDocumentType
{
    public sealed class PluginDeletionConfirmerDocumentType : TemplatePluginDeletionConfirmer<IDocumentType>
    {
        public override DeletionConfirmationResult CanDelete(params IDocumentType[] objects)
        {
            var continuousObligations = PluginModelFacade.GetAvailable<ContinuousObligation>().ToList();
            // Deletion is allowed only when no obligation's DocumentType is among the objects
            // being deleted.
            var canDelete = continuousObligations.None(o => objects.Contains(o.DocumentType));
            var result = new DeletionConfirmationResult(objects) { CanDelete = canDelete };
            if (!canDelete)
            {
                // Only the first obligation found supplies the message, even when several match.
                var obligation = continuousObligations.FirstOrDefault(o => objects.Contains(o.DocumentType));
                var type = obligation.DocumentType;
                result.Message = string.Format(Properties.Resources.Message, type, obligation);
            }
            return result;
        }
    }
}
