/*
 * Holds the results of a report. Detail pairs an accounting circle with its balance, and Details
 * keeps these in insertion order next to public fields for the period, account options, accounting
 * unit, text and transaction data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class Detail
	{
		public AccountingCircle AccountingCircle;
		public SimpleBalance Balance;
	}

	public class Details : IEnumerable<Detail>
	{
		private readonly List<Detail> _details = new List<Detail>();

		public AccountOption AccountOptionRow;

		public AccountOption AccountOptionColumn;
		public IAccountingUnit AccountingUnit;
		public Assessment Assessment;
		public DateTime Begin;
		public DateTime End;
		public decimal? Forward;
		public bool Quantified;
		public List<SimpleBalance> Source;
		public string Text;
		public TransactionDataEnum TransactionData;

		public void Add(Detail detail)
		{
			// Add and AddRange check their argument with Condition.ArgumentIsNotNull; AddRange
			// does not check the list's items.
			Condition.ArgumentIsNotNull(detail, "detail");

			this._details.Add(detail);
		}

		public void AddRange(List<Detail> details)
		{
			Condition.ArgumentIsNotNull(details, "details");

			this._details.AddRange(details);
		}

		public void Clear()
		{
			this._details.Clear();
		}

		public IEnumerator<Detail> GetEnumerator()
		{
			return this._details.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
