using System;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Abfrage der Buchungssätze eines Mandanten im Zeitraum der Buchungsdaten, gleich welcher
    /// Bewertung.
    /// </summary>
    public class QueryBySearchParameter : QueryParameter
    {
        public QueryBySearchParameter(IMandatoryClient mandatoryClient, DateTime begin, DateTime end)
            : base(mandatoryClient)
        {
            if (begin > end)
            {
                throw new ArgumentException("begin > end");
            }

            Begin = begin;
            End = end;
        }

        public DateTime Begin { get; }

        public DateTime End { get; }
    }
}
