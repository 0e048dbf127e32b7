/*
 * Query parameter carrying a client and a non-empty array of document numbers.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Abfrage der Buchungssätze eines Mandanten nach Belegnummern.
    /// </summary>
    public class QueryByDocumentNumberParameter : QueryParameter
    {
        public QueryByDocumentNumberParameter(IMandatoryClient mandatoryClient, IEnumerable<string> documentNumbers)
            : base(mandatoryClient)
        {
            Condition.ArgumentIsNotNull(documentNumbers, nameof(documentNumbers));

            // Copied into an array before the emptiness check, so a lazy sequence is enumerated
            // once and later changes to the source do not reach the query.
            DocumentNumbers = documentNumbers.ToArray();
            Condition.ArgumentsAreNotEmpty(DocumentNumbers, nameof(documentNumbers), "Es ist keine Belegnummer angegeben.");
        }

        public string[] DocumentNumbers { get; }
    }
}
