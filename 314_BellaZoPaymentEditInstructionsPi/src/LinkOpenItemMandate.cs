/*
 * Pairs a required open item account with an optional mandate account, which may stay null when no
 * mandate applies.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
	internal class LinkOpenItemMandate
	{
		public LinkOpenItemMandate(IOpenItemAccount openItemAccount, IInternalAccount mandate)
		{
			Condition.ArgumentIsNotNull(openItemAccount, "openItemAccount");
			this.OpenItemAccount = openItemAccount;
			this.Mandate = mandate;
		}

		public IInternalAccount Mandate { get; private set; }

		public IOpenItemAccount OpenItemAccount { get; private set; }
	}
}
