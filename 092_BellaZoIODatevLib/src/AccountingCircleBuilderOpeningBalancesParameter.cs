using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Settings for AccountingCircleBuilderOpeningBalances; AccountBalances must be set, the
    /// constructor rejects null.
    /// </summary>
    public class AccountingCircleBuilderOpeningBalancesParameter
    {
        public Assessment Assessment { get; set; }

        /// <summary>
        ///     Wird stornierten und neuen Buchungskreisen übergeben (Konto Soll).
        /// </summary>
        public IMainAccount AccountBalances { get; set; }

        public DateTime AccountingDate { get; set; }
        public DateTime BalanceDate { get; set; }
        public string BookingText { get; set; }

        /// <summary>
        ///     Legt fest, ob alle Anfangsbestände (true) oder nur Änderungen gegenüber bereits exportierten (false) ausgegeben werden.
        /// </summary>
        public bool CompleteOutput { get; set; }

        public IAccountingUnit DefaultAccountingUnit { get; set; }
        public string DocumentNumber { get; set; }
        public IDocumentType DocumentType { get; set; }
        /// <summary>
        /// May return null; Match then compares the tag's Datev account against null.
        /// </summary>
        public Func<IMainAccount, IDatevAccountMapping> GetAccountMapping { get; set; }

        /// <summary>
        ///     Für Differenzausgabe
        /// </summary>
        public bool OnlyOutputChanges
        {
            get { return !CompleteOutput; }
        }

        /// <summary>
        /// Keyed by main account; each list is searched from its end for the last matching tag.
        /// </summary>
        public Dictionary<IMainAccount, List<BalanceTag>> TaggedBalances { get; set; }
        public User UserCreation { get; set; }
    }
}
