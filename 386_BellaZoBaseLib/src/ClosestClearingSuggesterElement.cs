/*
 * Holds one open item for ClosestClearingSuggester: its balance, signed amount, date, and whether
 * it is already fixed in the selection.
 */
using System;

namespace BellaZo.Base.Lib
{
	public sealed class ClosestClearingSuggesterElement
	{
		public decimal Amount;
		public DateTime Date;
		public SimpleBalance Balance;
		public bool Selected;

		public ClosestClearingSuggesterElement(SimpleBalance balance, decimal amount, DateTime date, bool selected)
		{
			Balance = balance;
			Amount = amount;
			Date = date;
			Selected = selected;
		}
	}
}
