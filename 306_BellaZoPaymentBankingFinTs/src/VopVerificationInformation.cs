using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;
using Subsembly.Sepa.VerificationOfPayee;

namespace BellaZo.Payment.BankingFinTs
    {
    /// <summary>
    /// VopVerificationInformation - ist die zugehörige Ergebnisklasse für das VoP-Deeplink-Verifizierungsverfahren.
    /// Dabei wird der Finanzauftrag und das VoP-Ergebnis gekapselt.
    /// </summary>
    public class VopVerificationInformation
        {
        #region Membervariablen

        /// <summary>
        /// Liste mit der Kombination von beauftragtem FinanzAuftrag und zugehörigem VoP-Verifizierungsergebnis.
        /// </summary>
        private readonly Dictionary<FinOrder, VopTransactionResult> _verificationResult = new Dictionary<FinOrder, VopTransactionResult>();

        /// <summary>
        /// Gibt an, ob ein VoP-Ergebnis mehrere Transaktionsergebnisse enthielt.
        /// </summary>
        public bool MultipleVopTransaction { get; set; }

        #endregion // #region Membervariablen

        #region Eigene Methoden

        /// <summary>
        /// Methode zur Registrierung der zu der Finanzorder zugehörigen Verifizierungsinformationen.
        /// </summary>
        public void Add(FinOrder finOrder, VopTransactionResult vopTransactionResult)
            {
            // A null result is rejected here. A null order throws inside Dictionary.Add.
            Condition.ArgumentIsNotNull(vopTransactionResult, "vopTransactionResult");
            // Each order can be added only once. A second Add for an equal FinOrder throws
            // ArgumentException, so one instance cannot record the same order twice.
            _verificationResult.Add(finOrder, vopTransactionResult);
            }

        /// <summary>
        /// Liste mit den Zuordnungsergebnissen zwischen FinOrder und Verifizierungsinformation zurückgeben.
        /// </summary>
        public Dictionary<FinOrder, VopTransactionResult> VopTransactionResults
            {
            get
                {
                // Callers get the internal dictionary itself, so any change they make also changes
                // this object.
                return _verificationResult;
                }
            }

        #endregion // #region Eigene Methoden
        }
    }
