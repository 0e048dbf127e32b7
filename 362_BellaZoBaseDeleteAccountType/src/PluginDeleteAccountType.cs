/*
 * Deletes an account type after asking the user, taking dependent types into account.
 * ConfirmDeletion uses IsReferenced to decide whether more types than the selected one will go. If
 * so, it shows its own OK/Cancel box listing them, built by
 * GetQuestionTextDeleteReferencedAccountTypesIncluded; otherwise it defers to the base prompt.
 * Delete then removes, inside a retrying transaction, the whole set for a main type, or the
 * successors plus the type itself for an internal type. Handle keeps open-item account types out
 * of this function.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Base.DeleteAccountType
{
    public sealed class PluginDeleteAccountType : TemplatePluginContextFunctionDelete<IAccountType>
    {
        public PluginDeleteAccountType()
        {
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            AccessPath = "accounting/management/minodor";
            CaptionSingular = Properties.Resources.MenuCaption;
            QuestionCaption = Properties.Resources.QuestionCaption;
            QuestionText = Properties.Resources.QuestionText;
            ErrorCaption = Properties.Resources.ErrorCaption;
            ErrorText = Properties.Resources.ErrorText;
        }

        protected override bool ConfirmDeletion(IAccountType accountType)
        {
            if (IsReferenced(accountType))
            {
                // Button2 (Cancel) is the default, so pressing Enter does not delete the
                // referenced types.
                return DialogResult.OK == MessageBox.Show(
                    GetQuestionTextDeleteReferencedAccountTypesIncluded(accountType),
                    QuestionCaption, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            }
            else
            {
                return base.ConfirmDeletion(accountType);
            }
        }

        private string GetQuestionTextDeleteReferencedAccountTypesIncluded(IAccountType accountType)
        {
            // The header names the selected type; each dependent type is then appended on its own
            // line.
            string questionText = string.Format(Properties.Resources.QuestionTextMultiple, accountType);
            IEnumerable<IAccountType> set;
            if (accountType.IsMainType())
            {
                // Lists the other members of the set, which are the same members Delete removes
                // for a main type.
                set = accountType.GetSet().Where(x => (x != accountType));
            }
            else if (accountType.IsInternalType())
            {
                set = ((IInternalAccountType)accountType).GetAvailableSuccessors();
            }
            else
            {
                // ConfirmDeletion calls this method only when IsReferenced is true, which requires
                // a main or internal type, so this branch is not reached from there.
                throw new InvalidOperationException("Not supported AccountType");
            }
            // Example: with header H and dependents B and C, the text becomes H, newline, B,
            // newline, C.
            questionText = set.Aggregate(questionText, (current, type) => current + Environment.NewLine + type);
            return questionText;
        }

        protected override void Delete(IAccountType accountType)
        {
            IPluginTransactionRepeater transactionRepeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameDelete);
            // The delete error text is reused as the question shown when offering a retry.
            transactionRepeater.QuestionRetryText = ErrorText;
            transactionRepeater.Start(() =>
            {
                if (accountType.IsMainType())
                {
                    foreach (var at in accountType.GetSet())
                    {
                        PluginModelFacade.Delete(at);
                    }
                }
                else if (accountType.IsInternalType())
                {
                    List<IInternalAccountType> toDelete = new List<IInternalAccountType>();
                    // Successors are reversed and the type itself is appended last. With
                    // successors S1 and S2, the array passed on is S2, S1, T.
                    IInternalAccountType[] successors = ((IInternalAccountType)accountType).GetAvailableSuccessors().Reverse().ToArray();
                    if (successors.Any())
                    {
                        toDelete.AddRange(successors);
                    }
                    toDelete.Add((IInternalAccountType)accountType);
                    PluginModelFacade.Delete(toDelete.ToArray());
                }
                else
                {
                    // A type that is neither main nor internal is deleted alone.
                    PluginModelFacade.Delete(accountType);
                }
            });
        }

        protected override bool Handle(IAccountType accountType)
        {
            // Open-item account types are refused even when the base class would accept them.
            return base.Handle(accountType) && !(accountType is IOpenItemAccountType);
        }

        private static bool IsReferenced(IAccountType accountType)
        {
            if (accountType.IsMainType())
            {
                // A main type counts as referenced only if it is an IMainAccountType whose set has
                // more than one member.
                return (accountType is IMainAccountType && accountType.GetSet().AreMultiple());
            }
            else
            {
                return (accountType.IsInternalType() && ((IInternalAccountType)accountType).GetAvailableSuccessors().Any());
            }
        }
    }
}
