#region Using

using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Representiert Belegarten.
    /// </summary>
    public sealed class DocumentType: NumberNameDescriptionObject<DocumentTypeData>, IDocumentType
    {
        #region Constants

        /// <summary>
        /// Zeichen für Auto-ID.
        /// </summary>
        public const string AUTO = "*";
        
        /// <summary>
        /// Die von der Software vorgegebene IDNr. für den Vorgabebeleg.
        /// </summary>
        private const int _DEFAULT_ID = 1;

        /// <summary>
        /// Ermittelt die von der Software fest vorgegebenen Systemarten.
        /// </summary>
        public static IEnumerable<Tag> GetFixedTags()
        {
            return new Tag[]
            {
                new Tag("Isterfassung", "erzwingen"),
                new Tag("Vorerfassung", "fragen"),
                new Tag("Vorerfassung", "erzwingen")
            };
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DocumentType()
        {}

        #endregion

        #region Public Properties

        /// <summary>
        /// Belegartnummern-Automatik aktiv.
        /// </summary>
        public bool AutoGeneration
        {
            get
            {
                // The automatic number is active exactly when a pattern is set; null and an empty
                // pattern both mean off.
                return !string.IsNullOrEmpty(Pattern);
            }
        }

        /// <summary>
        /// Ist Vorgabeverwendungszweck (Belegart mit IDNr. IDDefaultDocType)? 
        /// </summary>
        public bool IsDefault
        {
            get
            {
                // Only the document type with the software-defined ID 1 is the default.
                return (Id == _DEFAULT_ID);
            }
        }

        /// <summary>
        /// Verwendungszweckmaske
        /// </summary>
        public string Pattern
        {
            get
            {
                // Falls back to an empty pattern when no data record exists, so AutoGeneration is
                // then false.
                return FromLastData(d => d.Pattern, string.Empty);
            }
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Ermittelt, ob die Nummernbildung dieser Belegart von Buchungen
        /// abhängig ist.
        /// </summary>
        public bool IsBookingDependent()
        {
            return DocumentNumberBuilder.IsBookingDependent(Pattern);
        }

        /// <summary>
        /// Ermittelt die Belegartnummer mit Namen (falls vorhanden) im Format:
        /// "{IDNr} - {Name}".
        /// </summary>
        public string ToStringName()
        {
            // Without number or name no separator is written, e.g. number "5" and empty name gives
            // "5"; both empty gives an empty string.
            if (!string.IsNullOrEmpty(Number) && !string.IsNullOrEmpty(Name))
                return  Number + " - " + Name;
            else
                return  Number + Name;
        }

        #endregion
    }
}
