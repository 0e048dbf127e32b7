/*
 * Holds an account class's number, name and description plus its owning class, passing true for
 * both trailing base-constructor flags.
 */
using System.ComponentModel;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class AccountClassData : NumberNameDescriptionData
	{
		public AccountClassData(AccountClass clss, string number, string name, string description)
			: base(number, name, description, true, true)
		{
			this.AccountClass = clss;
		}

		[DisplayName("Kontenklasse")]
		public AccountClass AccountClass { get; private set; }
	}
}
