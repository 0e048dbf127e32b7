/*
 * Provides the editing view for a single account type, held in Current, on top of a
 * ControlAccountType. FillControl copies Current into the control and shows the main-type and
 * predecessor fields only for internal account types. IsModified and IsSavable compare and
 * validate the control's values against Current. Save packs those values into a data object and
 * saves it through the model facade inside a transaction. PrepareControl and UnPrepareControl
 * attach and detach the tag-editing handler, which offers tags gathered from all account types of
 * the same kind.
 */
namespace BellaZo.Base.EditAccountType
{
	using global::MelnoFen.Kernel.Attributes;
	using BellaZo.Base.EditAccountType.Properties;
	using BellaZo.Base.Lib;
	using BellaZo.MelnoFen.Lib;
	using System.Linq;
	using Tag = MelnoFen.Lib.Tag;

	public sealed class PluginEditAccountType : TemplatePluginControlContext<IAccountType, ControlAccountType>, IPluginManagementControl
	{
		public PluginEditAccountType()
		{
			Caption = Resources.MenuCaption;
			Rank = 1;
			HelpTopic = "250.html#c920";
		}

		/// <summary>
		/// The methods below use these properties without null checks, so each must be set before
		/// the control is filled or saved.
		/// </summary>
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginTagCollectorTagHolderObjects PluginTagCollectorTagHolderObjects { get; set; }

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void ClearControl()
		{
			BaseControl.Clear();
		}

		protected override void DefineAccess()
		{
			DefineAccess("accounting/management/edit_account_type", Resources.AccessCaption, Resources.AccessDescription);
		}

		protected override void FillControl()
		{
			// Clearing first stops values and lists from a previously shown account type from
			// lingering in the control.
			BaseControl.Clear();

			var internalAccountType = Current as IInternalAccountType;
			if (internalAccountType != null)
			{
				BaseControl.ShowMainAccountType = true;
				BaseControl.ShowPredecessor = true;

				var mainAccountTypes = PluginModelFacade.GetAvailable<IMainAccountType>();
				BaseControl.Add(mainAccountTypes);

				// An internal type gets a main type here only if it is also a secondary type;
				// otherwise the field is null.
				BaseControl.AccountTypeMainAccountType = GetRuleAccountType(internalAccountType);
				BaseControl.AccountTypePredecessor = internalAccountType.Predecessor;
			}
			else
			{
				BaseControl.ShowMainAccountType = false;
				BaseControl.ShowPredecessor = false;
				BaseControl.AccountTypeMainAccountType = GetRuleAccountType(Current);
			}

			BaseControl.AccountTypeId = Current.Id;
			BaseControl.AccountTypeNumber = Current.Number;
			BaseControl.AccountTypeName = Current.Name;
			BaseControl.AccountTypeDescription = Current.Description;
			BaseControl.DisplayTags = Current.TagsToString();
			BaseControl.AccountTypeUseOpenItems = UseOpenItems(Current);
		}

		protected override bool IsModified()
		{
			var result = false;

			// The |= accumulates every comparison. The main type and open-items flag are not
			// compared because PrepareControl makes the former read-only and hides the latter.
			result |= Current.Number != BaseControl.AccountTypeNumber;

			result |= Current.Name != BaseControl.AccountTypeName;

			result |= Current.Description != BaseControl.AccountTypeDescription;

			result |= Current.TagsToString() != BaseControl.DisplayTags;

			var internalAccountType = Current as IInternalAccountType;
			if (internalAccountType != null)
				result |= (internalAccountType.Predecessor != BaseControl.AccountTypePredecessor);

			return result;
		}

		protected override bool IsSavable()
		{
			if (!BaseControl.IsSufficient())
				return false;

			// Internal account types cannot be saved without a predecessor, even when the rest of
			// the control is sufficient.
			if (Current is IInternalAccountType)
			{
				if (BaseControl.AccountTypePredecessor == null)
					return false;
			}

			return true;
		}

		protected override void PrepareControl()
		{
			BaseControl.ShowUseOpenItems = false;
			BaseControl.ReadOnlyRuleAccountType = true;

			// This subscription is paired with the removal in UnPrepareControl. Without that
			// removal, repeated preparation would attach the handler more than once.
			BaseControl.DemandEditTags += BaseControl_DemandEditTags;
		}

		protected override void UnPrepareControl()
		{
			BaseControl.DemandEditTags -= BaseControl_DemandEditTags;
		}

		private void BaseControl_DemandEditTags(object sender, System.EventArgs e)
		{
			if (Current != null)
			{
				// If Current is none of the three kinds below, the dialog gets an empty set of
				// selectable tags.
				Tag[] availableTags = new Tag[0];

				// The if-else chain means the first matching interface decides which sibling types
				// supply tags.
				if (Current is IMainAccountType)
					availableTags = Current.MandatoryClient.GetAccountTypes().OfType<IMainAccountType>().GetAvailableTags().ToArray();
				else if (Current is IInternalAccountType)
					availableTags = Current.MandatoryClient.GetAccountTypes().OfType<IInternalAccountType>().GetAvailableTags().ToArray();
				else if (Current is IOpenItemAccountType)
					availableTags = Current.MandatoryClient.GetAccountTypes().OfType<IOpenItemAccountType>().GetAvailableTags().ToArray();

				DialogSetTagsSupporter.AssignTags(
					BaseControl,
					PluginTagCollectorTagHolderObjects.GetProgrammaticallyTags(Current).ToArray(),
					availableTags);
			}
		}

		protected override void Save()
		{
			var number = BaseControl.AccountTypeNumber;
			var name = BaseControl.AccountTypeName;
			var tags = BaseControl.DescriptionTagsIncluded;

			// Only internal types carry the predecessor into the saved data.
			var data = Current is IInternalAccountType ?
				new InternalAccountTypeData(Current, number, name, tags, BaseControl.AccountTypePredecessor, false) :
				new AccountTypeData(Current, number, name, tags, false);

			// The data is built before the lambda, so the transaction body saves values read when
			// Save was called rather than re-reading the control.
			PluginTransactionRepeater.Clone(Resources.ActionNameSave).Start(() =>
			{
				this.PluginModelFacade.Save(data);
			});
		}

		protected override void UpdateAccess()
		{
			// This checks the same access key that DefineAccess registers. Without that access,
			// the whole control is read-only.
			BaseControl.ReadOnly = !Access("accounting/management/edit_account_type");
		}

		private static IMainAccountType GetRuleAccountType(IAccountType accountType)
		{
			// For example, a main account type is not secondary, so it gets null and the rule
			// field stays empty.
			var isSecondaryType = accountType is ISecondaryAccountType;
			if (!isSecondaryType)
				return null;
			return accountType.Main;
		}

		private static bool UseOpenItems(IAccountType accountType)
		{
			var mainType = accountType as IMainAccountType;
			// This is false for any type that is not a main type, such as an internal type.
			return mainType != null && mainType.OpenItem;
		}
	}
}
