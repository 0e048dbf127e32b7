/*
 * Represents a day-accurate balance date for a mandatory client. The constructor rejects a null
 * client and any value with a time part. Dates sort chronologically and print as short dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib.Properties;

namespace BellaZo.Base.Lib
{
	public sealed class BalanceDate : UserDeletableObject
	{
		public BalanceDate(IMandatoryClient mandatoryClient, DateTime day)
		{
			if (mandatoryClient == null)
			{
				throw new ArgumentNullException(nameof(mandatoryClient));
			}

			if (day.Date != day)
			{
				throw new ArgumentException("Das ist kein taggenaues Datum");
			}

			MandatoryClient = mandatoryClient;
			Date = day;
		}

		[Display(ResourceType = typeof(Resources), Name = nameof(Resources.DisplayNameDate))]
		[DisplayFormat(DataFormatString = "d")]
		public DateTime Date { get; private set; }

		public IMandatoryClient MandatoryClient { get; private set; }

		public override int CompareTo(object obj)
		{
			// The direct cast means comparing against any object other than a BalanceDate throws.
			var balanceDate = (BalanceDate) obj;
			if (Date < balanceDate.Date)
			{
				return -1;
			}

			return Date > balanceDate.Date ? 1 : 0;
		}

		public override string ToString()
		{
			return Date.ToShortDateString();
		}
	}
}
