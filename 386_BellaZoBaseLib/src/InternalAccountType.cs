/*
 * Models an account type that hangs off a main account type. Its degree is fixed as Internal, its
 * mandatory client is read through the main type, and its predecessor comes from the most recent
 * data entry. Successors are collected recursively from the client's available internal types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.Lib
{
	public class InternalAccountType : AccountType, IInternalAccountType
	{
		private readonly IMainAccountType _main;
		
		public InternalAccountType(IMainAccountType main, bool isManaged)
			: base(
				main.MandatoryClient,
				isManaged)
		{
			MelnoFen.Lib.Condition.ArgumentIsNotNull(main, "main");
			_main = main;
		}

		[Obsolete]
		public InternalAccountType(IMainAccountType main)
			: this(main, false) { }

		public override AccountDegree Degree
		{
			get { return AccountDegree.Internal; }
		}

		public override IMainAccountType Main
		{
			get { return _main; }
		}

		public override IMandatoryClient MandatoryClient
		{
			get { return Main.MandatoryClient; }
		}

		public IAccountType Predecessor
		{
			// With no data the predecessor is null; otherwise the last entry is cast to
			// InternalAccountTypeData.
			get { return (HasData) ? ((InternalAccountTypeData) GetLast()).Predecessor : null; }
		}

		public IEnumerable<IInternalAccountType> GetAvailableSuccessors()
		{
			var list = new List<IInternalAccountType>();
			// Only types whose predecessor is this exact instance count, because the match is by
			// reference.
			foreach(var successor in MandatoryClient.GetAvailableInternalTypes().Where(at => ReferenceEquals(at.Predecessor, this)))
			{
				list.Add(successor);
				// Adds each direct successor first, then everything below it, so the list is
				// depth-first.
				list.AddRange(successor.GetAvailableSuccessors());
			}
			return list;
		}
    }
}
