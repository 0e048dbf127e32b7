using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Main assessment item that holds supplements and inventory cards.
	/// </summary>
	public interface IAssessmentItem : IAssessmentItemBase, IChild
	{

        /// <summary>
        /// The Has flags report whether a supplement of each container kind is attached.
        /// </summary>
        bool HasAssessmentItemBreakCondition { get; }

		bool HasAssessmentItemSubordinate { get; }
		
		bool HasAssessmentItemPreliminary { get; }
		
		bool HasAssessmentItemParallelClosing { get; }

		/// <summary>
		/// Tells whether this item has a special item.
		/// </summary>
		bool HasSpecialItem { get; }

        /// <summary>
        /// Raised when a supplement or an inventory card is added as a child.
        /// </summary>
        event EventHandler<TypedEventArgs<IAssessmentItemBase>> AddedChild;

        /// Nachtrag für den Abschlussbereich.
        IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsBreakCondition();

		/// Nachtrag für den Vorerfassungsbereich.
		IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsPreliminary();

		/// Nachtrag des gekoppelten Nachtrags.
		IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsParallelClosing();

		/// Nachträge.
		IEnumerable<IAssessmentItemSubordinate> GetAssessmentItemsSubordinate();

        /// Hauptkonten im Abschlussbereich.
        IEnumerable<IMainAccount> GetMainAccountsContainerBreakCondition();

		/// Hauptkonten im Vorerfassungsbereich.
		IEnumerable<IMainAccount> GetMainAccountsContainerPreliminary();

		/// Hauptkonten im Bereich "Gekoppelter Nachtrag".
		IEnumerable<IMainAccount> GetMainAccountsContainerParallelClosing();

		/// <summary>
		/// Main accounts of this item together with those of its supplements.
		/// </summary>
		IEnumerable<IMainAccount> GetMainAccountsSubordinatesIncluded();

		/// <summary>
		/// Inventory cards directly below this item.
		/// </summary>
		IEnumerable<IAssessmentItem> GetInventoryCards();

		/// <summary>
		/// Inventory cards across all levels below this item.
		/// </summary>
		IEnumerable<IAssessmentItem> GetAllInventoryCards();

		/// <summary>
		/// Adds an inventory card as a child, raising AddedChild.
		/// </summary>
		void Add(IAssessmentItem inventoryCard);

		/// Hängt an diesen Bestandsnachweis-Container den Nachtrag <paramref name="assessmentItemSubordinate"/>
		/// an.
		void Add(IAssessmentItemSubordinate assessmentItemSubordinate);

		/// <summary>
		/// Tells whether the item is part of the inventory on the given date.
		/// </summary>
		bool InInventoryOn(DateTime inventoryOn);
	}
}
