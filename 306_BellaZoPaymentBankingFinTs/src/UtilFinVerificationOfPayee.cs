using System.Linq;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;
using Subsembly.FinTS.Forms;
using Subsembly.Sepa.VerificationOfPayee;
using System.Windows.Forms;

namespace BellaZo.Payment.BankingFinTs
    {
    /// <summary>
    /// Utility-Klasse zur Prüfung der Empfängerdaten im Kontext der Verification of Payee (VoP).
    /// Im Nachhinein kann die ermittelten VoP-Verifizierungsdaten in der <code>property</code> 
    /// <b>VopVerificationInformation</b> abgefragt werden.
    /// </summary>
    public class UtilFinVerificationOfPayee : IFinVerificationOfPayeeForm
        {
        #region Membervariable

        /// <summary>
        /// Instanzreferenz des übergeordneten Formulars. Wird z. B. für die Form.Invoke-Operationen benötigt, weil
        /// diese synchron zwischen FinLib/FinTS und der Benutzerschnittstelle ablaufen.<br/>
        /// </summary>
        private readonly Form _parentParentForm;

        /// <summary>
        /// gibt an, ob ein CloseMatch akzeptiert bzw. zugelassen werden soll. Da ein CloseMatch zumindest bei SEPA-Disziplin-II eigentlich nicht vorkommen darf, ist der Wert
        /// im Regelfall <b>nicht akzeptiert</b>.
        /// </summary>
        private readonly bool _acceptCloseMatch;

        /// <summary>
        /// VerificationOfPayeeInfo - Informationen zur VoP-DeepLink-Prüfung z. B. in HBCI-Finanztransaktionen.
        /// </summary>
        private readonly VopVerificationInformation _vopVerificationInformation = new VopVerificationInformation();
        /// <summary>
        /// This holds the last dialog answer. Worker threads read it back after Form.Invoke, since
        /// the delegate cannot return a value. It starts as No, so no earlier answer means the
        /// transfer is not confirmed.
        /// </summary>
        private DialogResult _accept = DialogResult.No;

        #endregion // #region Membervariable

        #region Konstruktion und Finalisierung

        /// <summary>
        /// Konstruktor der Utility-Klasse <b>UtilFinVerificationOfPayee</b>.
        /// </summary>
        /// <param name="parentForm">Formularinstanz des übergeordneten Formulars</param>
        /// <param name="acceptCloseMatch">gibt an, ob CloseMatch akzeptiert werden</param>
        public UtilFinVerificationOfPayee(Form parentForm, bool acceptCloseMatch = false)
            {
            // Initialisierungscode
            Condition.ArgumentIsNotNull(parentForm, "parentForm");

            // Every dialog uses this form as owner and as the target of Invoke, so it must have a
            // window handle before a VoP check runs on another thread.
            _parentParentForm = parentForm;
            // When this is true, a CloseMatch is treated like a Match and no question is asked.
            _acceptCloseMatch = acceptCloseMatch;
            }

        #endregion // #region Konstruktion und Finalisierung

        #region Eigene Methoden

        /// <inheritdoc />
        public bool ConfirmVerificationOfPayee(FinContact contact, FinOrder order, VopOption nVopOption, VopResult vopResult)
            {
            // Without VoP information nothing is recorded and no dialog is shown, and the transfer
            // is not confirmed.
            if (!vopResult.HaveInformation)
                return false;

            // Mehrere Transaktionsergebnisse
            if (vopResult.TransactionResults.AreMultiple())
                {
                // Bei mehreren Transaktionsergebnissen wird nur vermerkt, dass mehrere vorliegen, und nicht bestätigt.
                _vopVerificationInformation.MultipleVopTransaction = true;
                // Nothing is added to the order list in this case, so MultipleVopTransaction is
                // the only trace of this order.
                return false;
                }

            // From here on there is at most one result. An empty list gives null.
            VopTransactionResult vopTransactionResult = vopResult.TransactionResults.FirstOrDefault();

            // An empty result list counts as a refusal and is not recorded.
            if (vopTransactionResult == null)
                return false;

            // Each result is recorded before any dialog, so the order and its result appear in
            // VopVerificationInformation even when the user later refuses.
            VopStatusCode vopStatusCode = vopTransactionResult.StatusCode;

            // Ergebnis nach Auswertung registrieren
            _vopVerificationInformation.Add(order, vopTransactionResult);

            // Übereinstimmung (bzw. zugelassener CloseMatch)?
            if (vopStatusCode == VopStatusCode.Match || (_acceptCloseMatch && vopStatusCode == VopStatusCode.CloseMatch))
                {
                // Das entspricht dem gewünschten Verhalten, also Überweisung fortsetzen (true).
                return true;
                }

            // Ergebnis == "CloseMatch" bedeutet, dass eine gewisse Abweichung oder Unschärfe bzgl. der Daten des Zahlungsempfängers
            // vorliegt:
            if (vopStatusCode == VopStatusCode.CloseMatch)
                {
                // Button2 (No) is the default, so pressing Enter cancels the transfer.
                DialogResult vopAnswer = GetDialogResultAskCloseMatch(vopTransactionResult);

                // Any answer other than Yes, for example closing the box, cancels the transfer.
                if (vopAnswer == DialogResult.Yes)
                    return true;

                // Hier ist von einem gewünschten Abbruch der Überweisung auszugehen.
                return false;
                }

            // Ebenfalls wurde das erwartete Ergebnis nicht zurückgeliefert, dann ggf. zusätzlich Rückfrage, da ein NoMatch deutlich gravierender ist.
            if (vopStatusCode == VopStatusCode.NoMatch)
                {
                // The warning icon and the default No mark NoMatch as the more serious outcome.
                DialogResult vopAnswer = GetDialogResultAskNoMatch(vopTransactionResult);

                // Only an explicit Yes lets a NoMatch transfer go ahead.
                if (vopAnswer == DialogResult.Yes)
                    return true;

                // Hier ist von einem gewünschten Abbruch der Überweisung auszugehen.
                return false;
                }

            // Die Antwort "NotApplicable" heißt, dass es keinen Registrierung gibt, daher auch keine Abfrage möglich ist.
            if (vopStatusCode == VopStatusCode.NotApplicable)
                {
                // This case has no CorrectCreditorName to show, so its text has one placeholder
                // fewer.
                DialogResult vopAnswer = GetDialogResultAskNotApplicable(vopTransactionResult);

                // Any answer other than Yes cancels the transfer.
                return vopAnswer == DialogResult.Yes;
                }

            // Any other status code is refused without a dialog, after it has been recorded.
            return false;
            }

        /// <summary>
        /// Abfrage, ob die Überweisung trotzdem ausgeführt werden soll, da die Daten des Zahlungsempfängers nicht korrekt sind.
        /// </summary>
        private DialogResult GetDialogResultAskNoMatch(VopTransactionResult vopResult)
            {
            // Form.Invoke wird nur im Bedarfsfall verwendet, d. h. wenn der Aufruf nicht aus dem Formular-Thread erfolgt.
            // Der aufrufende Thread wird während der MessageBox blockiert.
            if (_parentParentForm.InvokeRequired)
                _parentParentForm.Invoke(new MethodInvoker(
                    delegate
                        {
                            // The nested call runs on the form thread and leaves its answer in
                            // _accept, because the return value is dropped inside the delegate.
                            // Invoke blocks until that call ends, so the outer call returns that
                            // same answer.
                            GetDialogResultAskNoMatch(vopResult);
                        }));

            else
                {
                // Verwendung der Formularinstanz des übergeordneten Formulars als messageboxinstanz
                _accept = MessageBox.Show(_parentParentForm, GetQuestionTextNoMatch(vopResult), Properties.Resources.QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }

            // On the form thread this is the MessageBox answer just stored. On any other thread it
            // is the value set by the nested call through Invoke.
            return _accept;
            }

        /// <summary>
        /// Abfrage, ob die Überweisung trotzdem ausgeführt werden soll, da die Daten des Zahlungsempfängers nur annähernd übereinstimmen.
        /// </summary>
        private DialogResult GetDialogResultAskCloseMatch(VopTransactionResult vopResult)
            {
            // Form.Invoke wird nur im Bedarfsfall verwendet, d. h. wenn der Aufruf nicht aus dem Formular-Thread erfolgt.
            // Der aufrufende Thread wird während der MessageBox blockiert.
            if (_parentParentForm.InvokeRequired)
                _parentParentForm.Invoke(new MethodInvoker(
                    delegate
                        {
                            // This works the same way as the NoMatch query: the answer reaches the
                            // calling thread only through the shared _accept field.
                            GetDialogResultAskCloseMatch(vopResult);
                        }));
            else
                {
                // The question icon sets CloseMatch apart from the warnings used for NoMatch and
                // NotApplicable. No is still the default.
                _accept = MessageBox.Show(_parentParentForm, GetQuestionTextCloseMatch(vopResult), Properties.Resources.QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                }

            return _accept;
            }

        /// <summary>
        /// Abfrage, ob die Überweisung trotzdem ausgeführt werden soll, da die VoP-Prüfung nicht durchgeführt wurde.
        /// </summary>
        private DialogResult GetDialogResultAskNotApplicable(VopTransactionResult vopResult)
            {
            // Form.Invoke wird nur im Bedarfsfall verwendet, d. h. wenn der Aufruf nicht aus dem Formular-Thread erfolgt.
            // Der aufrufende Thread wird während der MessageBox blockiert.
            if (_parentParentForm.InvokeRequired)
                _parentParentForm.Invoke(new MethodInvoker(
                    delegate
                        {
                            // This works the same way as the other queries: the answer reaches the
                            // calling thread only through the shared _accept field.
                            GetDialogResultAskNotApplicable(vopResult);
                        }));
            else
                {
                // No is the default here too.
                _accept = MessageBox.Show(_parentParentForm, GetQuestionTextNotApplicable(vopResult), Properties.Resources.QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }

            return _accept;
            }

        /// <summary>
        /// Zugriffsmethode für die QuestionMessage, wenn der Empfängername laut VoP abweicht (NoMatch).
        /// </summary>
        private string GetQuestionTextNoMatch(VopTransactionResult vopTransactionResult)
            {
            // The resource uses {0} for the detail text and {1} for the creditor name. The hint
            // texts passed as arguments 2 and 3 appear only if the resource has {2} and {3}.
            return string.Format(Properties.Resources.QuestionTextNoMatch,
                GetTextPartInstruction(vopTransactionResult), vopTransactionResult.OriginalCreditorName,
                Properties.Resources.QuestionTextAllowInstruction,
                Properties.Resources.QuestionTextVoPHint);
            }

        /// <summary>
        /// Zugriffsmethode für die QuestionMessage, wenn das VoP-Verfahren nicht angewendet wurde (NotApplicable).
        /// </summary>
        private string GetQuestionTextNotApplicable(VopTransactionResult vopTransactionResult)
            {
            // The resource uses only {0}. The extra texts appear only if it is given {1} and {2}.
            return string.Format(Properties.Resources.QuestionTextVoPNotApplicable,
                GetTextPartInstruction(vopTransactionResult),
                Properties.Resources.QuestionTextAllowInstruction,
                Properties.Resources.QuestionTextVoPHint);
            }

        /// <summary>
        /// Zugriffsmethode für die QuestionMessage, wenn der Empfängername laut VoP nur annähernd übereinstimmt (CloseMatch).
        /// </summary>
        private string GetQuestionTextCloseMatch(VopTransactionResult vopTransactionResult)
            {
            // A missing or blank name from the bank is replaced by fixed German text, so the
            // placeholder is never left empty.
            var correctCreditorName = vopTransactionResult.CorrectCreditorName.IsNullOrWhiteSpace() ? "Von der kontoführenden Bank nicht geliefert." : vopTransactionResult.CorrectCreditorName;

            // The order {0} detail, {1} original name, {2} bank name matches the placeholders of
            // QuestionTextVoPCloseMatch.
            return string.Format(Properties.Resources.QuestionTextVoPCloseMatch,
                GetTextPartInstruction(vopTransactionResult), vopTransactionResult.OriginalCreditorName,
                correctCreditorName,
                Properties.Resources.QuestionTextAllowInstruction,
                Properties.Resources.QuestionTextVoPHint);
            }

        /// <summary>
        /// Ermittlung des DetailTexts für die QuestionMessage.
        /// </summary>
        private string GetTextPartInstruction(VopTransactionResult vopTransactionResult)
            {
            // "C" formats in the current culture. For example, 1234.5 becomes "1.234,50 €" under
            // de-DE. The resource fills {0} amount, {1} IBAN and {2} creditor name.
            return string.Format(Properties.Resources.QuestionTextPartInstruction,
                     vopTransactionResult.OriginalAmount.ToString("C"),
                     vopTransactionResult.OriginalCreditorAccountIBAN, vopTransactionResult.OriginalCreditorName);
            }

        #endregion // #region Eigene Methoden

        #region Eigene Properties

        /// <summary>
        /// VopVerificationInformation - Informationen zur VoP-DeepLink-Prüfung 
        /// z. B. in HBCI-Finanztransaktionen bzw. FinTS-Funktionen.
        /// </summary>
        public VopVerificationInformation VopVerificationInformation
            {
            // This returns the live instance that each check adds to, not a copy.
            get
                {
                return _vopVerificationInformation;
                }
            }

        #endregion // #region Eigene Properties
        }
    }
