/*
 * Models an assessment item that can own two kinds of children. Inventory cards are accepted only
 * by an exclusive item, while any item accepts subordinate items. Each Add checks that the child
 * already names this item as its parent, ignores duplicates and raises AddedChild once per new
 * child. The queries hide deleted children, group subordinates by container type (break condition,
 * parallel closing, preliminary) and return either the items or their main accounts. Tags decide
 * special-item status and inventory membership by retirement date.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.Lib
{
	[DebuggerDisplay("Bewertungsposten {Id} ({Number}, {Name})")]
	public class AssessmentItem : AssessmentItemBase, IAssessmentItem
	{
		private readonly List<IAssessmentItemSubordinate> _assessmentItemsSubordinate = new List<IAssessmentItemSubordinate>();
		private readonly List<IAssessmentItem> _inventoryCards = new List<IAssessmentItem>();

		public AssessmentItem(
			IProceeding proceeding,
			IAssessmentItem parent,
			BellaZo.Base.Lib.IMainAccount mainAccount,
			ContainerType containerType,
			bool exclusiveAssessmentItem)
			: base(proceeding, parent, mainAccount, containerType)
		{
			// An exclusive item must be a Main container and top-level, and a child of an
			// exclusive item must be None, since it is an inventory card.
			if(exclusiveAssessmentItem && containerType != ContainerType.Main)
				throw new ArgumentException("containerType, exclusiveAssessmentItem", Properties.Resources.CaptionAssessmentItem + ":" + Properties.Resources.MessageContainerTypeMainRequired);

			if(exclusiveAssessmentItem && parent != null)
				throw new ArgumentException("exclusiveAssessmentItem", Properties.Resources.CaptionAssessmentItem + ":" + Properties.Resources.MessageParentNotAllowed);

			if(parent != null && parent.IsExclusiveAssessmentItem && containerType != ContainerType.None)
				throw new ArgumentException("containerType", Properties.Resources.CaptionAssessmentItem + ":" + Properties.Resources.MessageInventoryCardRequired);
			IsExclusiveAssessmentItem = exclusiveAssessmentItem;
		}

		/// <summary>
		/// Raised by both Add overloads, and only when the child was not already in its list.
		/// </summary>
		public event EventHandler<TypedEventArgs<IAssessmentItemBase>> AddedChild;

		public bool HasAssessmentItemBreakCondition => GetAssessmentItemsBreakCondition().Any();


		public bool HasAssessmentItemParallelClosing => GetAssessmentItemsParallelClosing().Any();

		public bool HasAssessmentItemPreliminary => GetAssessmentItemsPreliminary().Any();

		public bool HasAssessmentItemSubordinate => GetAssessmentItemsSubordinate().Any();

		public bool HasSpecialItem
		{
			get
			{
				// A non-deleted subordinate alone makes the item special; otherwise either of the
				// two fixed-asset tags does.
				if(GetAssessmentItemsSubordinate().Any())
					return true;
				return this.HasTag(Constants.TagNameSpecialItemInFixedAssetComplete) 
					|| this.HasTag(Constants.TagNameSpecialItemInFixedAssetPartial);
			}
		}

		public IProceeding ReleatedProceeding => Proceeding;

		public override DateTime GetChangeInValueFirstPeriodEnd(Assessment assessmentSchema)
		{
			// Without a change-in-value base for the schema, DateTime.MaxValue marks an open-ended
			// period; otherwise the end is derived from the begin date through LastDayOfMonth.
			if(HasChangeInValueBase(assessmentSchema))
				return GetChangeInValueBegin(assessmentSchema).LastDayOfMonth();
			return DateTime.MaxValue;
		}

		public override IEnumerable<ITemplateAccountingDegreeInternal> GetCompleteTemplatesAccountingDegreeInternal()
		{
			// Filters lazily and leaves out templates whose IsComplete is false.
			return GetAllTemplatesAccountingDegreeInternal().Where(template => template.IsComplete);
		}

		private void OnAddedChild(IAssessmentItemBase child)
		{
			this.AddedChild?.Invoke(this, new TypedEventArgs<IAssessmentItemBase>(child));
		}

		public void Add(IAssessmentItem inventoryCard)
		{
			Condition.ArgumentIsNotNull(inventoryCard, nameof(inventoryCard));
			// Only exclusive items may hold inventory cards. The card must itself be flagged as an
			// exclusive inventory card and must already point to this item as its parent.
			Condition.IsValidOperationIf(IsExclusiveAssessmentItem, "Add: " + Properties.Resources.MESSAGE_ASSESSMENT_ITEM_EXPLICIT_EXCLUSIVE_REQUIRED);
			Condition.ArgumentIs(inventoryCard, ic => ic.IsExclusiveInventoryCard, "Add: " + Properties.Resources.MessageInventoryCardRequired);
			Condition.ArgumentIs(inventoryCard, ic => ic.ParentAssessmentItem == this, "Add: " + Properties.Resources.MessageInventoryCardParentInvalid);

			// A duplicate is ignored and raises no event.
			if(!_inventoryCards.Contains(inventoryCard))
			{
				_inventoryCards.Add(inventoryCard);
				OnAddedChild(inventoryCard);
			}
		}

		public void Add(IAssessmentItemSubordinate assessmentItemSubordinate)
		{
			Condition.ArgumentIsNotNull(assessmentItemSubordinate, "assessmentItemSubordinate");
			// There is no container-type check here; only the parent link is enforced.
			Condition.ArgumentIs(assessmentItemSubordinate, so => so.ParentAssessmentItem == this, "assessmentItemSubordinate: Ist nicht diesem Bewertungsposten zugeordnet.");

			if(!_assessmentItemsSubordinate.Contains(assessmentItemSubordinate))
			{
				_assessmentItemsSubordinate.Add(assessmentItemSubordinate);
				OnAddedChild(assessmentItemSubordinate);
			}
		}

		public bool InInventoryOn(DateTime inventoryOn)
		{
			// An item without a retirement tag counts as in inventory on every date.
			if(!this.HasTag(Constants.TagNameRetirement))
				return true;
			// The comparison is strict, so on the retirement day itself the item is already out.
			// For example, with retirement on 30 June, 29 June gives true and 30 June gives false.
			return this.GetTag(Constants.TagNameRetirement).GetValueAsDateTime() > inventoryOn;
		}

		public IEnumerable<IAssessmentItem> GetAllInventoryCards()
		{
			// Sorted by Number and still includes deleted cards; GetInventoryCards builds on this
			// and drops them.
			return _inventoryCards.OrderBy(ic => ic.Number);
		}

		public IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsBreakCondition()
		{
			return GetAssessmentItemsSubordinate().Where(ai => ai.ContainerType.IsBreakCondition());
		}

		public IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsParallelClosing()
		{
			return GetAssessmentItemsSubordinate().Where(ai => ai.ContainerType.IsParallelClosing());
		}

		public IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsPreliminary()
		{
			return GetAssessmentItemsSubordinate().Where(ai => ai.ContainerType.IsPreliminary());
		}

		public IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsSubordinate()
		{
			// Every subordinate query and Has… property starts here, so deleted subordinates are
			// invisible to all of them. Filtering is deferred, so results reflect Adds made before
			// enumeration.
			return _assessmentItemsSubordinate.Where(item => !item.IsDeleted);
		}

		public IEnumerable<IAssessmentItem> GetInventoryCards()
		{
			return GetAllInventoryCards().Where(ic => !ic.IsDeleted);
		}

		public IEnumerable<BellaZo.Base.Lib.IMainAccount> GetMainAccountsContainerBreakCondition()
		{
			return GetAssessmentItemsBreakCondition().Select(ai => ai.MainAccount);
		}

		public IEnumerable<BellaZo.Base.Lib.IMainAccount> GetMainAccountsContainerParallelClosing()
		{
			return GetAssessmentItemsParallelClosing().Select(ai => ai.MainAccount);
		}

		public IEnumerable<BellaZo.Base.Lib.IMainAccount> GetMainAccountsContainerPreliminary()
		{
			return GetAssessmentItemsPreliminary().Select(ai => ai.MainAccount);
		}

		public IEnumerable<BellaZo.Base.Lib.IMainAccount> GetMainAccountsSubordinatesIncluded()
		{
			// The item's own main account comes first, followed by those of the non-deleted
			// subordinates in insertion order; duplicate accounts are not removed.
			return new BellaZo.Base.Lib.IMainAccount[] { MainAccount }.Concat(GetAssessmentItemsSubordinate().Select(so => so.MainAccount));
		}
	}
}
