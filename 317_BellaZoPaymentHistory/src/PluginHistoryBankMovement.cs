/*
 * Builds the history of bank movements. Related lookups for a main account return only that
 * account's movements. The modifications from the base class gain one extra "booked" change when
 * the movement's booking falls inside the queried window and passes the user filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.Payment.History;
using BellaZo.Payment.History.Properties;
using MelnoFen.History.Classes;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.History
{
	public sealed class PluginHistoryBankMovement : PluginHistoryCreated<BankMovement>
	{
		public PluginHistoryBankMovement()
		{
			Caption = Resources.CaptionBankMovement;
			Description = Resources.DescriptionBankMovement;
			AccessPath = "history/bank_movement";
			AccessName = Resources.AccessCaptionBankMovement;
		}



		/// <summary>
		/// An IMainAccount keeps only the movements whose Account equals it. Any other object,
		/// including null, goes to the base lookup.
		/// </summary>
		protected override List<BankMovement> GetHandles(Object related)
		{
			if (related is IMainAccount)
			{
				var mainAccount = (IMainAccount)related;

				return GetHandles().Where(bm => bm.Account == mainAccount).ToList();
			}
			else
			{
				return base.GetHandles(related);
			}
		}

		protected override List<Modification> GetModifications(DateTime? start, DateTime? end, User user, BankMovement modified)
		{
			var modifications = base.GetModifications(start, end, user, modified);

			// Only a booking whose creation time passes IsBetween for the window adds an entry.
			// Unbooked movements add nothing.
			if(modified.Booked == true && modified.Booking.TimeCreation.IsBetween(start, end) == true)
			{
				// A null user turns off the user filter. Otherwise only bookings created by that
				// user are reported.
				if (user == null || modified.Booking.UserCreation == user)
				{
					var difference = new Difference(Resources.DisplayNameIsBooked, false, true);
					// The booking is recorded as an Alter from false to true, credited to the
					// booking's creator and creation time rather than the movement's.
					var modification = new Modification(ModificationTypeEnum.Alter, modified, modified.Booking.UserCreation, modified.Booking.TimeCreation, difference);

					modifications.Add(modification);
				}
			}

			return modifications;
		}
	}
}
