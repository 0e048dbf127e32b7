/*
 * Cloneable template that groups percentage items for one internal account type. Items can be
 * added and removed, looked up by internal account, and the template checked for completeness.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public interface ITemplateAccountingDegreeInternal : IIdObject, ICloneable
	{
		bool IsComplete { get; }

		bool IsDivided { get; }
		
		IInternalAccountType InternalAccountType { get; }
		
		void Add(ITemplateAccountingDegreeInternalItem templateItem);

		/// <summary>
		/// Returns a decimal, the same type as PercentBook on the items.
		/// </summary>
		decimal CalculateDifferenceTo100Percent();

		bool Remove(ITemplateAccountingDegreeInternalItem templateItem);
		
		bool HasTemplateItem(IInternalAccount account);
		
		IEnumerable<ITemplateAccountingDegreeInternalItem> GetTemplateItems();
		
		IEnumerable<ITemplateAccountingDegreeInternalItem> GetTemplateItems(IInternalAccount account);
	}
}
