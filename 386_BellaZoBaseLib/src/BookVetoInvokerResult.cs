/*
 * Collects the veto results produced for one check action and answers aggregate questions over
 * them: whether any result is a veto, asks to continue, forbids book assessment or has a pending
 * message, and which accounts carry vetoes. CanContinue is set by the caller and read back only in
 * inverted form through NotContinue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class BookVetoInvokerResult : IEnumerable<BookVetoResult>
	{
		private readonly List<BookVetoResult> _results = new List<BookVetoResult>();

		public BookVetoInvokerResult(BookVetoCheckEnum action)
		{
			Action = action;
		}

		public void Add(BookVetoResult result)
		{
			Condition.ArgumentIsNotNull(result, "result");
			_results.Add(result);
		}

		public IEnumerator<BookVetoResult> GetEnumerator()
		{
			return _results.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool ExistsVeto
		{
			get { return _results.Any(r => r.Result == BookVetoResultEnum.Veto); }
		}

		public bool AskToContinue
		{
			get { return _results.Any(r => r.Result == BookVetoResultEnum.AskToContinue); }
		}

		/// <summary>
		/// The getter is private, so outside code sees this flag only as NotContinue; it starts
		/// false, so NotContinue is true until CanContinue is set.
		/// </summary>
		public bool CanContinue { private get; set; }

		public bool NotContinue
		{
			get { return !(CanContinue); }
		}

		public bool VetoBookAssessmentNotAllowed
		{
			get { return _results.Any(r => r.Result == BookVetoResultEnum.Veto && r.BookAssessmentNotAllowed); }
		}

		public bool IsMessagePending
		{
			get { return _results.Any(r => r.IsMessagePending); }
		}

		public IEnumerable<IAccount> AccountsExistsVeto
		{
			get { return _results.SelectMany(r => r.AccountsExistsVeto); }
		}

		public BookVetoCheckEnum Action { get; private set; }
	}
}
