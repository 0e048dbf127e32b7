/*
 * Builds the history of instructions. An "executed" change is added to the base modifications when
 * the execution happened inside the queried window. Related lookups for a banking account or main
 * account keep only the instructions with a matching Source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Payment.History;
using BellaZo.Payment.History.Properties;
using MelnoFen.History.Classes;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.History
{
	public sealed class PluginHistoryInstruction : PluginHistoryDeletable<Instruction>
	{
		public PluginHistoryInstruction()
		{
			Caption = Resources.CaptionInstruction;
			Description = Resources.DescriptionInstruction;
			AccessPath = "history/instruction";
			AccessName = Resources.AccessCaptionInstruction;
		}



		protected override List<Modification> GetModifications(DateTime? start, DateTime? end, User user, Instruction modified)
		{
			var modifications = base.GetModifications(start, end, user, modified);

			// Only an execution whose creation time passes IsBetween for the window adds an entry.
			// Instructions that were not executed add nothing.
			if (modified.Executed == true && modified.Execution.TimeCreation.IsBetween(start, end) == true)
			{
				// A null user means no user filter. Otherwise the execution must have been created
				// by that user.
				if (user == null || modified.Execution.UserCreation == user)
				{
					var difference = new Difference(Resources.DisplayNameExecuted, false, true);
					// The entry is an Alter from false to true, credited to the execution's
					// creator and time.
					var modification = new Modification(ModificationTypeEnum.Alter, modified, modified.Execution.UserCreation, modified.Execution.TimeCreation, difference);

					modifications.Add(modification);
				}
			}

			return modifications;
		}

		protected override List<Instruction> GetHandles(Object related)
		{
			// The BankingAccount check runs first, so an object that fits both branches is matched
			// through its Account against Source. Swapping the branches would change which filter
			// applies.
			if (related is BankingAccount)
			{
				var bankingAccount = (BankingAccount)related;

				return GetHandles().Where(i => i.Source == bankingAccount.Account).ToList();
			}
			else if (related is IMainAccount)
			{
				var mainAccount = (IMainAccount)related;

				return GetHandles().Where(i => i.Source == mainAccount).ToList();
			}
			else
			{
				return base.GetHandles(related);
			}
		}
	}
}
