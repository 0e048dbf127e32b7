using MelnoFen.Kernel.Interfaces;
using BellaZo.GARVALIA.BalancesOverview.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.BalancesOverview
{
    /// <summary>
    /// Diese Klasse implementiert die Logik eines Plugins, und damit die Ausgabe eines Controls.
    /// </summary>
    public sealed class PluginBalancesOverview : TemplatePluginControlContext<AssessmentItemAssessmentSchemaLink, ControlBalancesOverview>, IAssessmentItemControlExtension, IAssessmentItemSubordinateControlExtension
    {
        /// <summary>
        /// Das ist der öffentliche parameterlose Konstruktor des Plugins, der von der Plugin-Verwaltung 
        /// benötigt wird.
        /// </summary>
        public PluginBalancesOverview()
        {
            this.Caption = Resources.Caption;
            this.Rank = 1; 
        }

        /// <summary>
        /// Wird vom Template automatisch nach dem Laden, Synchronisieren oder Verlassen des Editmodus aufgerufen.
        /// Hier sollten alle Controls des Templates mit  Werten aus dem Datenmodell gefüllt, bzw. aus der Formular-Logik 
        /// her vorgehende funktionale Einstellungen erzeugtwerden.
        /// </summary>
        protected override void FillControl()
        {
            // Each entry has the form "caption#amount text", split at "#" by the control.
            List<string> buch_details = new List<string>();
            if (this.Current.AssessmentItem.HasChangeInValueBase(this.Current.AssessmentSchema))
                buch_details.Add(Resources.CaptionStartingValue + "#" + AssignTotalAsText(this.Current.AssessmentItem.GetChangeInValueBase(this.Current.AssessmentSchema).Amount));
            else
                buch_details.Add(Resources.CaptionStartingValue + "#" + "nicht zugewiesen");

            decimal total = new decimal();
            foreach (IAccountConfiguration conf in Current.AssessmentItem.Proceeding.GetAvailableAccountConfigurations())
            {
                // Account configurations for the other container class are skipped, so an
                // assessment item lists only item accounts and a subordinate lists only
                // subordinate accounts.
                if (this.Current.AssessmentItem is IAssessmentItem && conf.ContainerClass == ContainerClass.AssessmentItemSubordinate)
                    continue;
                if (this.Current.AssessmentItem is IAssessmentItemSubordinate && conf.ContainerClass == ContainerClass.AssessmentItem)
                    continue;

                var account = conf.AccountDegreeInternal;
                if (Current.AssessmentItem.GetBalances(Current.AssessmentSchema).Any(b => b.Accounts.Contains(account)))
                {
                    // Only the first balance that contains the account is shown and added to the
                    // total; any further balances holding the same account are ignored.
                    decimal display = Current.AssessmentItem.GetBalances(Current.AssessmentSchema).First(b => b.Accounts.Contains(account)).Aggregate;
                    total += display;
                    buch_details.Add(conf.Name + "#" + AssignTotalAsText(display));
                }
                else
                    buch_details.Add(conf.Name + "#" + "0,00  ");
            }

            // The current value is the sum of the listed account balances; the starting value is
            // not part of this total.
            buch_details.Add(Resources.CaptionTimeValue + "#" + AssignTotalAsText(total));

            // Daten an das Control weitergeben.
            this.BaseControl.Set(buch_details, Current.AssessmentItem.AccountingUnit, Current.AssessmentItem.HasAnyBalance(this.Current.AssessmentSchema));
        }

        /// <summary>
        /// Wird vom Template zu Beginn des Speichervorganges aufgerufen. 
        /// Hier sollte die Information zurückgegeben werden, ob ein Datensatz modifiziert wurde, so dass alle Änderungen gespeichert werden müssen.
        /// </summary>
        /// <returns>true - wenn der Datensatz modifiziert wurde und es somit noch ungespeichert Änderungen gibt,  sonst false.</returns>
        protected override bool IsModified()
        {
            // This tab is read-only, so it never reports changes to save.
            return false;
        }

        /// <summary>
        /// Wird gerade nicht genutzt, da dieses Reiterblatt nur lesenden Zugriff auf die Daten gestattet.
        /// </summary>
        protected override void Save()
        {
        }

        private static string AssignTotalAsText(decimal total)
        {
            if (total > decimal.Zero)
                return total.ToString("N2") + " " + Resources.CapionDebit;

            // Credit amounts are shown as their absolute value, so the sign is carried only by the
            // credit caption, e.g. -1234.5 becomes "1,234.50" plus the credit caption.
            if (total < decimal.Zero)
                return Math.Abs(total).ToString("N2") + " " + Resources.CaptionCredit;

            // A zero total gets two trailing spaces and no debit or credit caption, matching the
            // literal "0,00  " used for accounts without a balance.
            return total.ToString("N2") + "  ";
        }
    }
}
