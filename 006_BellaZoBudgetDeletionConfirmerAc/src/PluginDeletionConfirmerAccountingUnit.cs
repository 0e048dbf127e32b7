/*
 * Checks whether accounting units can be deleted by looking for available plans that reference any
 * of them; deletion is refused if one exists, and the message names the first such plan and its
 * unit.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.Budget.DeletionConfirmerAccountingUnit.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.DeletionConfirmerAccountingUnit
{
    public sealed class PluginDeletionConfirmerAccountingUnit : TemplatePluginDeletionConfirmer<IAccountingUnit>
    {
        public override DeletionConfirmationResult CanDelete(params IAccountingUnit[] objects)
        {
            DeletionConfirmationResult results = new DeletionConfirmationResult(objects.Cast<IUserDeletableObject>().ToArray());

            // Matching uses the array's Contains, so it depends on how accounting units compare
            // for equality.
            List<IPlan> found = PluginModelFacade.GetAvailable<IPlan>().Where(
                p => objects.Contains(p.AccountingUnit)).ToList();
            results.CanDelete = found.None();
            if (found.Any())
            {
                // Only the first blocking plan is reported, even when several match.
                IPlan plan = found.First();
                results.Message = string.Format(Resources.ResultMessage, plan.AccountingUnit, plan);
            }

            return results;
        }
    }
}
