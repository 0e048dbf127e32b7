/*
 * Searches for open items whose amounts, together with the already selected items, sum to exactly
 * zero so that they can be cleared against each other. The constructor splits the input into fixed
 * selected items and optional ones. GetSuggestion feeds the optional items by date into a
 * DateDistancePowerSet, whose IsPromisingInterval callback prunes intervals that cannot reach
 * zero, and returns the first zero-sum combination or null. An optional BackgroundWorker receives
 * progress and can cancel the search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace BellaZo.Base.Lib
{
	public sealed class ClosestClearingSuggester
	{
		private readonly decimal _clearing;
		private readonly IEnumerable<ClosestClearingSuggesterElement> _options;
		private readonly List<ClosestClearingSuggesterElement> _selection;
		private readonly BackgroundWorker _worker;

		public ClosestClearingSuggester(IEnumerable<ClosestClearingSuggesterElement> elements, BackgroundWorker worker)
			: this(elements)
		{
			_worker = worker;
		}

		public ClosestClearingSuggester(IEnumerable<ClosestClearingSuggesterElement> elements)
		{
			if (elements.Any(e => e.Amount == decimal.Zero))
			{
				throw new ArgumentException("Offene Posten mit Null-Saldo können nicht ausgeziffert werden.");
			}

			// A deferred LINQ query over the input, evaluated again when GetSuggestion enumerates
			// it.
			_options = elements.Where(e => !e.Selected);
			_selection = elements.Where(e => e.Selected).ToList();
			_clearing = _selection.Sum(e => e.Amount);
		}

		private bool IsPromisingInterval(ClosestClearingSuggesterElement[] ar)
		{
			// The interval's first and last elements are in every subset built from it, so they
			// count with the fixed selection; the inner elements are split by sign.
			Decimal sumOfSelected = _selection.Sum(e => e.Amount) + ar[0].Amount +
									(ar.Length > 1 ? ar[ar.Length - 1].Amount : Decimal.Zero);

			Decimal positiveSum = 0;
			Decimal negativeSum = 0;

			for (Int32 i = 1; i < ar.Length - 1; ++i)
			{
				ClosestClearingSuggesterElement e = ar[i];

				if (e.Amount > Decimal.Zero)
				{
					positiveSum += e.Amount;
				}
				else
				{
					negativeSum += e.Amount;
				}
			}

			// Rejects the interval when even all inner amounts of the opposite sign cannot bring
			// the total to zero, e.g. fixed sum 100 with inner negatives of -60 leaves 40 > 0.
			if (
				(sumOfSelected > Decimal.Zero &&
				 negativeSum + sumOfSelected > Decimal.Zero)
				||
				(sumOfSelected < Decimal.Zero &&
				 positiveSum + sumOfSelected < Decimal.Zero)
				||
				(sumOfSelected == Decimal.Zero && ar.Length == 0)
				)
			{
			  return false;
			}

			return true;
		}

		public IEnumerable<SimpleBalance> GetSuggestion()
		{
			return GetSuggestion(CancellationToken.None);
		}

		public IEnumerable<SimpleBalance> GetSuggestion(CancellationToken token)
		{
			int updatesLeft = 1;
			int progress = 0;
			int totalCount = 0;
            var ps = new DateDistancePowerSet<ClosestClearingSuggesterElement> { PromisingInterval = IsPromisingInterval };

			// The fixed dates widen each interval's span to cover the selection's date range, so
			// intervals are ranked by how far they stretch it.
			if (_selection.Any())
			{
				ps.AddFixedDate(_selection.Min(e => e.Date));
				ps.AddFixedDate(_selection.Max(e => e.Date));
			}

			foreach (ClosestClearingSuggesterElement element in _options)
			{
				ps.Add(element.Date, element);
			}

			foreach (IEnumerable<ClosestClearingSuggesterElement> set in ps)
			{
				if (token.IsCancellationRequested) break;

				totalCount++;
				decimal sum = _clearing;
				foreach (ClosestClearingSuggesterElement element in set)
				{
					sum += element.Amount;
				}

				// The empty set is enumerated first; without this check it would match at once
				// when nothing is selected.
				if (sum == decimal.Zero && (_selection.Any() || set.Any()))
				{
					if (_worker != null && _worker.WorkerReportsProgress)
					{
						_worker.ReportProgress(100);
					}

					return new List<SimpleBalance>(set.Select(p => p.Balance).Concat(_selection.Select(e => e.Balance)));
				}

				if (_worker != null && _worker.CancellationPending)
				{
					if(_worker.WorkerReportsProgress)
					{
						_worker.ReportProgress(100);
					}

					return null;
				}

				// Progress advances after 1, 2, 4, 8 ... examined sets and stays at 99 until the
				// end; from 1073741823 the step is set to int.MaxValue instead of doubling, which
				// would overflow.
				if (totalCount >= updatesLeft && _worker != null && _worker.WorkerReportsProgress)
				{  
					progress = progress == 99 ? progress : ++progress;
					totalCount = 0;
					updatesLeft = updatesLeft < 1073741823 ? updatesLeft * 2 : int.MaxValue;

					_worker.ReportProgress(progress);
				}
			}

			if (_worker != null && _worker.WorkerReportsProgress)
			{
                _worker.ReportProgress(100);
			}

		    return null;
		}
	}
}
