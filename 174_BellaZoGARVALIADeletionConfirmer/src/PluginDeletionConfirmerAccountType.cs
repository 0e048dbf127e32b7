/*
 * Decides whether account types may be deleted by comparing them with the available proceedings.
 * CanDelete passes the whole array to the array overload, which runs the single-type check on each
 * type in turn and stops at the first that fails. A failure yields a result with CanDelete false
 * and a resource message chosen for one or several requested types.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.DeletionConfirmerAccountType.Properties;

namespace BellaZo.GARVALIA.DeletionConfirmerAccountType
{
	public sealed class PluginDeletionConfirmerAccountType : TemplatePluginDeletionConfirmer<IAccountType>
	{
		public override DeletionConfirmationResult CanDelete(params IAccountType[] accountTypes) =>
			NotConfiguredInProceeding(accountTypes);

		private bool NotConfiguredInProceeding(IAccountType accountType)
		{

            // The proceedings are fetched and turned into a list again for every account type
            // checked.
            var proceedings = GetAvailableProceedings();

            if (accountType.IsMainType())
                return proceedings.None(p => p.AccountTypeDegreeDouble == accountType);

            // Types for which IsInternalType is false are not compared with any proceeding, so
            // they pass.
            return !accountType.IsInternalType()
                || proceedings.None(p => p.AccountTypeDegreeInternal == accountType);

        }

        private DeletionConfirmationResult NotConfiguredInProceeding(params IAccountType[] accountTypes)
		{

            // Stays true when the array is empty, so an empty request gives an allowed result.
            bool deletionAllowed = true;

            foreach (var at in accountTypes)
            {
                deletionAllowed = NotConfiguredInProceeding(at);
                if (!deletionAllowed) break;
            }

            // The message depends on AreMultiple over the whole requested array, not on which type
            // failed.
            return deletionAllowed
                ? new DeletionConfirmationResult(accountTypes)
                    {CanDelete = true}
                : new DeletionConfirmationResult(accountTypes)
                    {CanDelete = false, Message = GetMessageText(accountTypes.AreMultiple())};

		}


        private IEnumerable<IProceeding> GetAvailableProceedings() =>
            PluginModelFacade.GetAvailable<IProceeding>().ToList();

        private static string GetMessageText(bool multipleRequested) => multipleRequested
                ? Resources.TextMultipleNotDeletable
                : Resources.TextSingleNotDeletable;
    }
}
