/*
 * Decides whether booking may proceed for a set of accounts. The accounts must share one mandatory
 * client. Their open-item accounts are matched against available payment instructions that are
 * untransmitted or still open, and any match turns the result into a veto listing those accounts.
 * The accounting-circle overload always returns Ok.
 */
using System;
using System.Linq;
using System.Text;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.BookVeto.Properties;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.BookVeto
{
    public class PluginBookVeto : Plugin, IPluginBookVeto
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }


        public BookVetoResult Check(AccountingCircle accountingCircle)
        {
            return new BookVetoResult { Result = BookVetoResultEnum.Ok, SolutionName = Resources.SolutionName };
        }

        public BookVetoResult Check(IAccount[] accounts, Assessment assessment)
        {
            Condition.ArgumentIsNotNull(accounts, "accounts");

            BookVetoResult result = new BookVetoResult
            {
                Result = BookVetoResultEnum.Ok,
                SolutionName = Resources.SolutionName
            };

            if (accounts.None())
            {
                return result;
            }

            // Throws unless all the accounts share one mandatory client, so the Single call below
            // finds exactly one.
            Condition.IsValidOperationIf(accounts.Select(a => a.MandatoryClient).Distinct().IsSingle());

            IOpenItemAccount[] openItems = accounts.OfType<IOpenItemAccount>().ToArray();
            if (openItems.None())
            {
                return result;
            }

            IMandatoryClient mandatoryClient = accounts.Select(a => a.MandatoryClient).Distinct().Single();

            Instruction[] instructions = PluginModelFacade.GetAvailable<Instruction>().Where(i =>
                        ((IAccount)i.OpenItem).MandatoryClient == mandatoryClient && openItems.Contains(i.OpenItem) && NotAllowed(i)).ToArray();

            if (instructions.None())
            {
                return result;
            }

            result.Result = BookVetoResultEnum.Veto;
            var sb = new StringBuilder();
            foreach (var instruction in instructions)
            {
                result.AddExistsVeto((IAccount)instruction.OpenItem);
                sb.AppendLine(((IAccount)instruction.OpenItem).ToString());
            }

            // The accounts fill the veto message template one per line, and an account with
            // several matching instructions appears once per instruction.
            result.MessageText = string.Format(Resources.MessageTextVeto, sb);
            return result;
        }

        private bool NotAllowed(Instruction instruction)
        {
            // For example, a transmitted instruction that is still open blocks, and so does any
            // untransmitted one; only a transmitted, closed instruction passes.
            return !instruction.Transmitted || instruction.IsOpen;
        }
    }
}
