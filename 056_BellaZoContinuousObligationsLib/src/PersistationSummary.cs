/*
 * Result holder that splits accounting circles into persisted and not persisted lists, plus an
 * exception slot. All settable, none initialized.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public class PersistationSummary
    {
        public List<AccountingCircle> CirclesPersisted { get; set; }

        public List<AccountingCircle> CirclesNotPersisted { get; set; }

        public Exception Exception { get; set; }
    }
}
