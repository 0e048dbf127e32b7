using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.BookPipeInvoker
{
    /// <summary>
    /// Startet die Kette der installierten Buchungspipes.
    /// </summary>
    public sealed class PluginBookPipeInvoker : global::MelnoFen.Kernel.Classes.Plugin, IPluginBookPipeInvoker
    {
        /// <summary>
        /// Startet die Kette der installierten Buchungspipes.
        /// </summary>
        /// <param name="accountingCircle">Dieser Buchungskreis wird bearbeitet.</param>
        public void InvokePipes(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            Condition.ArgumentIs(accountingCircle, c => c.IsPersisted, nameof(accountingCircle), "Der weitergeleitete Buchungskreis muss bereits persistent sein.");

            // Pipes run in ascending Rank order, so a lower-ranked pipe sees the circle before any
            // higher-ranked one; each pipe decides via Handle whether it takes part.
            foreach (IPluginBookPipe pipe in Kernel.GetPlugins<IPluginBookPipe>().OrderBy(p => p.Rank))
            {
                if (pipe.Handle(accountingCircle))
                {
                    pipe.Pipe(accountingCircle);
                }
            }
        }



        /// <summary>
        /// Startet die Kette der installierten Buchungspipes.
        /// </summary>
        /// <param name="accountingCircles">Diese Buchungskreise werden bearbeitet.</param>
        /// <param name="matchRequired">Die Datenbankbuchungskreise müssen diese Buchungskategorie enthalten.</param>
        /// <returns>Die neu erstellten Buchungskreise.</returns>
        public IEnumerable<AccountingCircle> InvokePipes(AccountingCircle[] accountingCircles, IInternalAccountType[] matchRequired)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            Condition.ArgumentsAre(accountingCircles, a => a.IsPersisted, nameof(accountingCircles), "Die weitergeleiteten Buchungskreise müssen bereits persistent sein.");

            // A null requirement list is treated as no required account types, so pipes never
            // receive null here.
            if (matchRequired == null)
            {
                matchRequired = new IInternalAccountType[0];
            }

            List<AccountingCircle> result = new List<AccountingCircle>();

            foreach (IPluginBookPipe pipe in Kernel.GetPlugins<IPluginBookPipe>().OrderBy(p => p.Rank))
            {
                // Every pipe receives the full circle array; its results are collected in rank
                // order.
                result.AddRange(pipe.Pipe(accountingCircles, matchRequired));
            }

            // Distinct drops circles returned by more than one pipe, keeping the first occurrence,
            // so the returned sequence follows rank order.
            return result.Distinct();
        }



        /// <summary>
        /// Startet die Kette der installierten Buchungspipes.
        /// </summary>
        /// <param name="replacements">Dieser Buchungskreise werden bearbeitet.</param>
        public void InvokePipes(List<AccountingCircleModification> replacements)
        {
            Condition.ArgumentIsNotNull(replacements, nameof(replacements));
            // An empty modification list is rejected before any pipe runs, as are null entries on
            // the next check.
            Condition.ArgumentsAreNotEmpty(replacements, nameof(replacements), "");
            Condition.ArgumentsAreNotNull(replacements, nameof(replacements), null);

            foreach (IPluginBookPipe pipe in Kernel.GetPlugins<IPluginBookPipe>().OrderBy(p => p.Rank))
            {
                // Unlike the single-circle overload, there is no Handle check: every installed
                // pipe receives the same modification list.
                pipe.Pipe(replacements);
            }
        }
    }
}
