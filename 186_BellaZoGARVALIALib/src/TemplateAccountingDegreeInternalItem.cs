/*
 * Pairs an assessment item with an internal account and reads its percentage and text from the
 * latest versioned data entry, giving zero and an empty string when there is no data. Cloning
 * keeps the Id and the same references and writes the current values into one new data entry.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib.Properties;

namespace BellaZo.GARVALIA.Lib
{
	public class TemplateAccountingDegreeInternalItem :
		VersionedDataObject<TemplateAccountingDegreeInternalItemData>,
		ITemplateAccountingDegreeInternalItem
	{
		public TemplateAccountingDegreeInternalItem(IAssessmentItemBase assessmentItem, IInternalAccount account)
		{
			Condition.ArgumentIsNotNull(
				assessmentItem,
				Resources.CaptionTemplateDegreeInternal + ":" + Resources.MessageAssessmentItemIsNull);
			Condition.ArgumentIsNotNull(
				account,
				Resources.CaptionTemplateDegreeInternal + ":" + Resources.MessageAccountIsNull);

			AssessmentItem = assessmentItem;
			Account = account;
		}

		public IInternalAccount Account { get; }

		public IAssessmentItemBase AssessmentItem { get; }

		public decimal PercentBook
		{
			get { return HasData ? GetLast().PercentBook : Decimal.Zero; }
		}

		public string Text
		{
			get { return HasData ? GetLast().Text : string.Empty; }
		}

		public object Clone()
		{
			// Only the current values are carried over through a single new data entry; earlier
			// entries are not copied.
			var clone = new TemplateAccountingDegreeInternalItem(AssessmentItem, Account) {Id = Id};
			clone.Add(new TemplateAccountingDegreeInternalItemData(clone, PercentBook, Text));

			return clone;
		}

		/// <summary>
		/// Compares only the editable values: the account by Id, the percentage numerically (so
		/// 10.0 equals 10.00) and the text with string.CompareTo; the assessment item is not
		/// compared.
		/// </summary>
		public bool EqualsToEditableData(ITemplateAccountingDegreeInternalItem other)
		{
			if (Account.Id != other.Account.Id
				|| PercentBook.CompareTo(other.PercentBook) != 0
				|| Text.CompareTo(other.Text) != 0)
				return false;

			return true;
		}
	}
}
