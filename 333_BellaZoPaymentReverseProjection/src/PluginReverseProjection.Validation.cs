using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.Payment.ReverseProjection.Properties;

namespace BellaZo.Payment.ReverseProjection
{
	public sealed partial class PluginReverseProjection
	{
		/// <summary>
		/// Whether every reversing circle may be booked; otherwise the reasons are shown.
		/// </summary>
		private bool Validate(IEnumerable<AccountingCircle> accountingCircles)
		{
			// Booking into locked periods is allowed only with the book_locked permission.
			var validity = new AccountingCircleBookingValidator(
				allowDynamicOpenItems: true,
				allowToBookInLockedPeriods: PluginAuth.Access("accounting/book_locked")).Validate(accountingCircles.ToList());

			if (validity.IsAnyError)
				MessageBox.Show(
					AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(validity),
					Resources.MessageBoxCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);

			return validity.AllowAllToBook;
		}
	}
}
