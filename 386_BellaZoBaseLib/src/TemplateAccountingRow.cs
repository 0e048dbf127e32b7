/*
 * Booking row tied to a template accounting circle: the full constructor passes amount, unit and
 * quantity to AccountingRow and rejects a null circle, while the parameterless one sets nothing.
 */
using System;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class TemplateAccountingRow : AccountingRow
	{
		[Obsolete]
		public TemplateAccountingRow()
		{
		}

		public TemplateAccountingRow(TemplateAccountingCircle templateAccountingCircle, decimal amount, IAccountingUnit accountingUnit, decimal quantity)
			: base(amount, accountingUnit, quantity)
		{
			Condition.ArgumentIsNotNull(templateAccountingCircle, "templateAccountingCircle");

			this.TemplateAccountingCircle = templateAccountingCircle;
		}

		public TemplateAccountingCircle TemplateAccountingCircle { get; set; }
	}
}
