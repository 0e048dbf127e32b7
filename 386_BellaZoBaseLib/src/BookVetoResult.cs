using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Antwort eines IPluginBookVeto: das Ergebnis, der Text für den Benutzer, der Name der
    /// prüfenden Lösung und die Konten, für die ein Veto besteht.
    /// </summary>
    public class BookVetoResult
    {
        private readonly List<IAccount> _accountsExistsVeto = new List<IAccount>();

        public BookVetoResult()
        {
            Result = BookVetoResultEnum.Ok;
        }

        public IEnumerable<IAccount> AccountsExistsVeto => _accountsExistsVeto;

        public bool BookAssessmentNotAllowed { get; set; }

        /// <summary>
        /// Jedes Ergebnis außer Ok hat eine Nachricht für den Benutzer.
        /// </summary>
        public bool IsMessagePending => Result != BookVetoResultEnum.Ok;

        public string MessageText { get; set; }

        public BookVetoResultEnum Result { get; set; }

        public string SolutionName { get; set; }

        public void AddExistsVeto(IAccount account)
        {
            Condition.ArgumentIsNotNull(account, nameof(account));
            _accountsExistsVeto.Add(account);
        }
    }
}
