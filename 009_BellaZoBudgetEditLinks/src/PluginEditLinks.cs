/*
 * Edits which accounts are linked to the current budget position. FillControl lists the available
 * mandatory clients, selects the position's accounts and locks accounts the plan uses outside this
 * position. IsModified and IsSavable compare the control's selection with those sets. Save turns
 * the difference into links to create and delete, and writes both in one transaction.
 */
#region

using System.Linq;
using JetBrains.Annotations;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Budget.EditLinks
{
	public sealed class PluginEditLinks : TemplatePluginControlContext<IPosition, ControlSelectAccountsExtended>, BellaZo.Budget.Lib.IPluginControl
	{
		public PluginEditLinks()
		{
			Caption = Properties.Resources.Caption;
			Rank = 2;
			HelpTopic = "332.html#c1281";
		}

		[Requirement, NotNull]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement, NotNull]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void ClearControl()
		{
			BaseControl.Clear();
		}

		protected override void DefineAccess()
		{
			DefineAccess(@"accounting/budget/edit_position", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
		}

		protected override void FillControl()
		{
			BaseControl.Clear();
			var mcs = PluginModelFacade.GetAvailable<IMandatoryClient>();
			BaseControl.AddRange(mcs);
			// Falls back to the lowest-numbered available client when the plan has none, or null
			// if none are available.
			BaseControl.MandatoryClient = Current.Plan.MandatoryClient ?? mcs.OrderByNumber().FirstOrDefault();
			BaseControl.VisibleMandatoryClient = mcs.AreMultiple();
			BaseControl.SetSelectedAccounts(Current.GetCurrentlyUsedAccounts().OrderByNumber().ToArray());
			BaseControl.SetLockedAccounts(Current.Plan.GetCurrentlyUsedAccounts().Except(Current.GetCurrentlyUsedAccounts()).ToArray());
		}

		protected override bool IsModified()
		{
			// Set comparison, so order and duplicates in the selection do not count as changes.
			return !Current.GetCurrentlyUsedAccounts().ToList().SetEquals(BaseControl.GetAccounts().ToList());
		}

		protected override bool IsSavable()
		{
			var leftAccounts = Current.Plan.GetCurrentlyUsedAccounts().ToList();
			var alreadyUsedAccounts = Current.GetCurrentlyUsedAccounts().ToList();
			// Example: plan uses {A,B}, position uses {A}, selection {A,B,C}; new accounts {B,C}
			// include plan-used B, so saving is refused.
			return BaseControl.GetAccounts().ToList().WhereNot(alreadyUsedAccounts.Contains).ToList().None(leftAccounts.Contains);
		}

		protected override void Save()
		{
			var alreadyUsedAccounts = Current.GetCurrentlyUsedAccounts().ToList();
			var wanted = BaseControl.GetAccounts().ToList();
			// Deselected accounts lose their links, and only newly selected accounts get new ones,
			// so unchanged links stay untouched.
			var toDelete = Current.GetAvailableLinks().ToList().WhereNot(l => wanted.Contains(l.Account)).ToList();
			var toCreate = wanted.WhereNot(alreadyUsedAccounts.Contains).Select(a => new Link(Current, a)).Cast<ILink>().ToList();
			PluginTransactionRepeater.Clone(Properties.Resources.ActionName).Start(() => PluginModelFacade.SaveAndDelete(toCreate, toDelete));
		}
	}
}
