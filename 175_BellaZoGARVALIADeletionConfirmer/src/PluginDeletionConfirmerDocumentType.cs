/*
 * Decides whether document types may be deleted by checking the available proceedings for any that
 * still reference them. CanDelete passes the array to a loop that stops at the first referenced
 * type, and the outcome either allows deletion or refuses it with a singular or plural message.
 */
using System.Diagnostics.CodeAnalysis;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.DeletionConfirmerDocumentType.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.DeletionConfirmerDocumentType
{
    /// <summary>
    /// Validiert beim Löschen eines Beleg-Typs, ob er nicht noch bei einem Verfahren eingesetzt wird.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PluginDeletionConfirmerDocumentType : TemplatePluginDeletionConfirmer<IDocumentType>
    {
        /// <inheritdoc />
        public override DeletionConfirmationResult CanDelete(params IDocumentType[] documentNumberTypes)
        {
            return NotConfiguredInProcedding(documentNumberTypes);
        }

        private static string GetMessageText(bool areMultiple)
        {
            return areMultiple ? Resources.TextMultipleNotDeletable : Resources.TextSingleNotDeletable;
        }

        private DeletionConfirmationResult NotConfiguredInProcedding(IDocumentType[] documentNumberTypes)
        {
            // Starts true so that an empty array yields a deletable result, since the loop body
            // never runs.
            bool notConfiguredProceeding = true;
            foreach (IDocumentType documentNumberType in documentNumberTypes)
            {
                notConfiguredProceeding = NotConfiguredInProceeding(documentNumberType);

                // One referenced type blocks the whole batch, so the remaining types are not
                // checked.
                if (!notConfiguredProceeding)
                    break;
            }

            return notConfiguredProceeding
                ? new DeletionConfirmationResult(documentNumberTypes) {CanDelete = true}
                : new DeletionConfirmationResult(documentNumberTypes)
                {CanDelete = false, Message = GetMessageText(documentNumberTypes.AreMultiple())};
        }

        private bool NotConfiguredInProceeding(IDocumentType documentNumberType)
        {
            // The == on interface-typed operands compares references, so a proceeding matches only
            // when it holds this exact instance.
            return PluginModelFacade.GetAvailable<IProceeding>().None(p => p.DocumentType == documentNumberType);
        }
    }
}
