/*
 * Holds how one internal account type is split by percentage across template items, and accepts
 * only items whose account has that type. Every read goes through GetTemplateItems, which filters
 * out items flagged deleted, so the item count, total, completeness check and clone all see only
 * live items. The template is complete when the live percentages add up to exactly 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public class TemplateAccountingDegreeInternal : IdObject, ITemplateAccountingDegreeInternal
	{
		private readonly List<ITemplateAccountingDegreeInternalItem> _items =
			new List<ITemplateAccountingDegreeInternalItem>();

		public TemplateAccountingDegreeInternal(IInternalAccountType internalAccountType)
		{
			Condition.ArgumentIsNotNull(internalAccountType, nameof(internalAccountType));

			InternalAccountType = internalAccountType;
		}

		public IInternalAccountType InternalAccountType { get; }

		public bool IsComplete
		{
			get { return ValidateTo100Percent(); }
		}

		public bool IsDivided
		{
			// Divided means more than one live item, so a single item at 100 percent is complete
			// but not divided.
			get { return GetTemplateItems().Count() > 1; }
		}

		public void Add(ITemplateAccountingDegreeInternalItem templateItem)
		{
			Condition.ArgumentIsNotNull(templateItem, nameof(templateItem));
			Condition.ArgumentIs(
				templateItem,
				ti => ti.Account.Type == InternalAccountType,
				nameof(templateItem),
				"Falsche Kontenart für das Konto der Vorlage");

			// Duplicates, as judged by the list's Contains, and items already flagged deleted are
			// ignored without an error.
			if (!_items.Contains(templateItem) && !templateItem.IsDeleted)
				_items.Add(templateItem);
		}

		public decimal CalculateDifferenceTo100Percent()
		{
			// Example: live items at 60 and 25 give 15; a negative result means the items add up
			// to more than 100.
			return 100.00m - CalculateTotal();
		}

		public object Clone()
		{
			var clone = new TemplateAccountingDegreeInternal(InternalAccountType);

			// Only live items are cloned, each by its own Clone, and they go back in through Add,
			// so the account-type check runs again.
			foreach (var item in GetTemplateItems())
				clone.Add((ITemplateAccountingDegreeInternalItem) item.Clone());

			return clone;
		}

		public IEnumerable<ITemplateAccountingDegreeInternalItem> GetTemplateItems()
		{
			return _items.Where(ti => !ti.IsDeleted);
		}

		public IEnumerable<ITemplateAccountingDegreeInternalItem>
			GetTemplateItems(IInternalAccount account)
		{
			return GetTemplateItems().Where(item => item.Account == account);
		}

		public bool HasTemplateItem(IInternalAccount account)
		{
			return GetTemplateItems().Any(item => item.Account == account);
		}

		public bool Remove(ITemplateAccountingDegreeInternalItem templateItem)
		{
			Condition.ArgumentIsNotNull(templateItem, nameof(templateItem));

			// Removes from the backing list itself, so it can also drop an item flagged deleted;
			// it returns false if the item was not in the list.
			return _items.Remove(templateItem);
		}

		private decimal CalculateTotal()
		{
			return GetTemplateItems().Sum(item => item.PercentBook);
		}

		private bool ValidateTo100Percent()
		{
			// The decimal comparison is exact, so totals of 99.99 or 100.01 are not complete.
			return CalculateTotal().CompareTo(100m) == 0;
		}
	}
}
