using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib {

    /// <summary>
    /// Erstellt Summary von SimpleBalance.
    /// </summary>
    public sealed class BalanceDetailBuilder {

        /// <summary>
        /// Ermittelt alle SimpleBalances zu den vorliegenden Balances.
        /// Wird diese Methode mehrfach aufgerufen, dann muss auch entsprechend oft ReceiveAccountingCircles zugewiesen werden.
        /// </summary>
        /// <param name="balances">Aus diesen SimpleBalances werden detailiertere Summarys</param>
        /// <returns></returns>
        public List<Detail> GetDetails(List<SimpleBalance> balances) {
            List<Detail> result = new List<Detail>();

            // Each balance becomes its own query parameter, so ReceiveAccountingCircles is invoked
            // once per balance; an empty list returns an empty result without calling it.
            foreach (var balance in balances) {

                var parameter = QueryByDateFieldParameter.From(balance);
                // ReceiveAccountingCircles must be assigned before this call; if it is unassigned,
                // invoking the null delegate throws.
                var accountingCircles = this.ReceiveAccountingCircles(new[] { parameter });
                foreach (var accountingCircle in accountingCircles) {
                    var partialBalances = accountingCircle.GetSimpleBalances(parameter);
                    // Partial balances with an amount of exactly zero are dropped, so a circle
                    // contributing nothing yields no Detail entry.
                    result.AddRange(
                        from partBalance in partialBalances where partBalance.Amount != 0M
                        select new Detail()
                        {
                            // Every detail is re-evaluated in the target AccountingUnit, and by
                            // quantity when Quantified is set, so the results share one unit
                            // rather than their source units.
                            Balance = partBalance.Evaluated(AccountingUnit, Quantified),
                            AccountingCircle = accountingCircle
                        }
                    );
                }
            }

            return result;
        }

        /// <summary>
        /// Diese Delagete Methode emöglicht das ermitteln der erfassten AccountingCircles.
        /// Diese Methode Muss zuerst mit entsprechenden AccountingCirles zugerichtet sein.
        /// Dieses Zurichten erfolgt durch Code, der dieses Objekt verwendet.
        /// Wird diese Methode mehrfach aufgerufen, dann muss auch entsprechend oft ReceiveAccountingCircles zugewiesen werden.
        /// </summary>
        public Func<QueryByDateFieldParameter[], AccountingCircleResult> ReceiveAccountingCircles;

        /// <summary>
        /// Zu verwendende Zielwährung.
        /// </summary>
        public IAccountingUnit AccountingUnit { get; set; }

        /// <summary>
        /// Drückt aus, ob mengenmässig beweertet werden soll
        /// </summary>
        public bool Quantified { get; set; }
    }
}
