/*
 * Adds a begin/end date range to the base creation options and rejects a range whose begin lies
 * after its end.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public class AccountingCirclesCreationOptions : AccountingCircleCreationOptions
    {
        public AccountingCirclesCreationOptions(DateTime begin, DateTime end, User userCreation)
                : base(userCreation)
        {
            // Equal begin and end are accepted. Only a begin later than the end throws, and the
            // exception carries no message.
            if (begin > end)
            {
                throw new ArgumentException();
            }
            Begin = begin;
            End = end;
        }

        public DateTime Begin { get; }

        public DateTime End { get; }
    }
}
