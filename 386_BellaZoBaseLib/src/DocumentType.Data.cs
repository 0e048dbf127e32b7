/*
 * Holds one record of a document type's data: number, name, description and the tag switches are
 * passed to the base class, while the pattern and the owning document type are kept here.
 * DocumentType reads Pattern through FromLastData and treats a null or empty pattern as meaning
 * that automatic numbering is off.
 */
#region Using

using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Daten der Belegart.
    /// </summary>
    public sealed class DocumentTypeData: NumberNameDescriptionData
    {
        #region Constructors
        public DocumentTypeData(IDocumentType documentType, 
            string number, string name, string description,
            string pattern, bool allowTags = true,
            bool createTags = true) : base(number, name, description, allowTags, createTags)
        {
            // Only the owning document type is checked; pattern may be null or empty, and both
            // values are fixed after construction.
            Condition.ArgumentIsNotNull(documentType, nameof(documentType));
            DocumentType = documentType;
            Pattern = pattern;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Verwendungszweckmaske.
        /// </summary>
        [Display(ResourceType = typeof(Base.Lib.Properties.Resources), Name = "DisplayNamePattern")]
        public string Pattern { get; }

        /// <summary>
        /// Belegart.
        /// </summary>
        public IDocumentType DocumentType { get; }

        #endregion       
    }
}
