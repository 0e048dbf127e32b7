using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Eine Zeile einer Kontenrahmen-Vorlage: Kontenart, Konto, DATEV-Kontonummer und Name, der
    /// Prozentsatz eines Aufteilungskontos und die Rechtsformen, für die das Konto gilt (keine
    /// Angabe: alle).
    /// </summary>
    public class AssistentAccountInformationRow
    {
        private readonly List<LegalForm> _legalForms;
        private readonly decimal? _percentSplit;
        private readonly bool _splitNotCalculate;

        public AssistentAccountInformationRow(string accountTypeNumber, string accountNumber, string accountNumberDatev, string accountName,
            decimal? percentSplit, bool splitNotCalculate, IEnumerable<LegalForm> legalForms)
        {
            Condition.ArgumentIsNotNull(accountTypeNumber, nameof(accountTypeNumber));
            Condition.ArgumentIsNotNull(accountNumber, nameof(accountNumber));

            AccountTypeNumber = accountTypeNumber;
            AccountNumber = accountNumber;
            AccountNumberDatev = accountNumberDatev ?? accountNumber;
            AccountName = accountName ?? string.Empty;
            _percentSplit = percentSplit;
            _splitNotCalculate = splitNotCalculate;
            _legalForms = legalForms?.ToList() ?? new List<LegalForm>();
        }

        public string AccountName { get; }

        public string AccountNumber { get; }

        public string AccountNumberDatev { get; }

        public string AccountTypeNumber { get; }

        /// <summary>
        /// Die Vorlage gibt für das Konto einen Aufteilungs-Prozentsatz an.
        /// </summary>
        public bool IsPossibleSplitAccount => _percentSplit.HasValue;

        public decimal GetPercentSplit()
        {
            return _percentSplit ?? decimal.Zero;
        }

        /// <summary>
        /// Der Prozentsatz wird gebucht, aber nicht berechnet.
        /// </summary>
        public bool SplitNotCalculate()
        {
            return _splitNotCalculate;
        }

        public bool ToProcess(LegalForm legalForm)
        {
            return _legalForms.None() || _legalForms.Contains(legalForm);
        }
    }
}
