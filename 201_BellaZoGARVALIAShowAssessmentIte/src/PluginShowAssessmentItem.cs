/*
 * Opens an assessment item for a main account picked from a context, a report cell or a date
 * query. Call inspects the context list, takes the first element of a supported type, resolves it
 * to a main account and its assessment, and hands both to the management plugin's Show. The
 * CanExecute overloads make the same resolution and check that some available proceeding for the
 * account's type holds an item. The Execute overloads wrap their argument in a one-element list
 * for Call and always return null.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ShowAssessmentItem.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static BellaZo.MelnoFen.Lib.ContextFunctionCategory;

namespace BellaZo.GARVALIA.ShowAssessmentItem
{
    [ContextFunction(typeof(IMainAccount), Category = ContextFunctionCategory.Account, Rank = "garvalia")]
    [ContextFunction(typeof(GeneratorCell), Category = ContextFunctionCategory.Account, Rank = "garvalia")]
    public sealed class PluginShowAssessmentItem : PluginFunction
    {
        public PluginShowAssessmentItem()
        {
            Caption = Resources.Caption;
        }

        [Requirement] public Lib.IPluginManagement PluginGarvaliaManagement { get; set; }

        [Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

        public override void Call(ArrayList context)
        {
            if (context is null) return;

            // Checks run in a fixed priority: if a context holds both an account and a report
            // cell, only the account is shown, and only the first element of the matched type is
            // used.
            if (context.OfType<IMainAccount>().Any())
            {
                ShowAssessmentItem(context.OfType<IMainAccount>().First());
            }
            else if (context.OfType<QueryByDateParameter>().Any())
            {
                ShowAssessmentItem(context.OfType<QueryByDateParameter>().First());
            }
            else if (context.OfType<GeneratorCell>().Any())
            {
                ShowAssessmentItem(context.OfType<GeneratorCell>().First());
            }
        }

        /// <summary>
        /// True when at least one available proceeding tied to this account type reports an item
        /// for the account.
        /// </summary>
        public bool CanExecute(IMainAccount account) => GetProceedingsByAccountType(account.Type as IMainAccountType)
            .Any(p => p.HasAssessmentItem(account));

        public bool CanExecute(GeneratorCell reportCell)
        {
            // Comment cells, and rows whose object is not a linked account, have no account to
            // resolve, so they are rejected before any cast.
            if (reportCell.Type == CellType.Comment
                || !(reportCell.Row.Object is ILinkedAccount)) return false;

            var account = ((ILinkedAccount)reportCell.Row.Object).Account;

            if (account.Type.IsNotMainType()) return false;

            return GetProceedingsByAccountType(account.Type as IMainAccountType)
                .Any(p => p.HasAssessmentItem(account as IMainAccount));
        }

        public bool CanExecute(QueryByDateParameter qp)
        {
            // Only the first account of the first account filter is considered, matching
            // GetAccount.
            if (qp.GetAccountFilter().None()) return false;
            var account = GetAccount(qp);

            return account.IsNotNull()
                   && account is IMainAccount
                   && CanExecute(account as IMainAccount);
        }

        public IAccount Execute(IMainAccount account)
        {
            Call(new ArrayList { account });
            return null;
        }

        public IAccount Execute(GeneratorCell reportCell)
        {
            Call(new ArrayList { reportCell });
            return null;
        }

        public IAccount Execute(QueryByDateParameter qp)
        {
            Call(new ArrayList { qp });
            return null;
        }


        private static IAccount GetAccount(QueryByDateParameter qp)
        {
            return qp.GetAccountFilter().First().GetAccounts().FirstOrDefault();
        }

        /// <summary>
        /// First throws InvalidOperationException when no proceeding has an item, so a matching
        /// CanExecute check is expected to pass beforehand.
        /// </summary>
        private IAssessmentItemBase GetAssessmentItem(IMainAccount account) =>
            GetProceedingsByAccountType(account.Type as IMainAccountType)
                .Where(p => p.HasAssessmentItem(account))
                .Select(p => p.GetAssessmentItem(account))
                .First();

        private IEnumerable<IProceeding> GetProceedingsByAccountType(IMainAccountType accountType)
        {
            // Proceedings are matched to the account type with the == operator, not by name.
            return PluginModelFacade.GetAvailable<IProceeding>()
                .Where(p => p.AccountTypeDegreeDouble == accountType);
        }

        private void ShowAssessmentItem(IMainAccount account)
        {
            // No assessment is passed for a bare account, whereas the query and cell paths supply
            // one.
            PluginGarvaliaManagement.Show(GetAssessmentItem(account), null);
        }

        private void ShowAssessmentItem(QueryByDateParameter qp)
        {
            var account = GetAccount(qp) as IMainAccount;
            PluginGarvaliaManagement.Show(GetAssessmentItem(account), qp.Assessment);
        }

        private void ShowAssessmentItem(GeneratorCell reportCell)
        {
            var assessment = reportCell.Column.Assessment;
            var account = ((ILinkedAccount)reportCell.Row.Object).Account;

            PluginGarvaliaManagement.Show(GetAssessmentItem(account as IMainAccount), assessment);
        }
    }
}
