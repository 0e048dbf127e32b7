/*
 * Bounds a query by an inclusive range of unsigned journal numbers, starting with the full range.
 * SetRange rejects a begin above end and accepts equal bounds.
 */
using System;
using static BellaZo.Base.Lib.AccountingCircle;

namespace BellaZo.Base.Lib
{
    public class QueryByJournalParameter : QueryParameter
    {
        public QueryByJournalParameter(IMandatoryClient mandatoryClient) : base(mandatoryClient) 
        {
            SetRange(0, uint.MaxValue);
        }

        public uint Begin { get; private set; }

        public uint End { get; private set; }

        public void SetRange(uint begin, uint end)
        {
            if (begin > end)
            {
                throw new ArgumentException("begin > end");
            }

            Begin = begin;
            End = end;
        }
    }
}
