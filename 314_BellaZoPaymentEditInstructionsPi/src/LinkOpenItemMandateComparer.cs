/*
 * Compares links by the reference identity of their open item account and mandate, so that
 * Distinct can drop duplicate pairs.
 */
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.EditInstructionsPipe
{
	internal class LinkOpenItemMandateComparer : IEqualityComparer<LinkOpenItemMandate>
	{
		public bool Equals(LinkOpenItemMandate x, LinkOpenItemMandate y)
		{
			// Two null links also count as unequal.
			if (x == null || y == null)
			{
				return false;
			}
			return x.OpenItemAccount == y.OpenItemAccount && x.Mandate == y.Mandate;
		}

		public int GetHashCode(LinkOpenItemMandate link)
		{
			if (link == null)
			{
				return 0;
			}
			int hashOpenItemAccount = link.OpenItemAccount.GetHashCode();
			// A null mandate hashes as 0, so the XOR leaves the open item account's hash as it is.
			int hashMandate = link.Mandate.GetIfNotNull(m => m.GetHashCode(), 0);
			return hashOpenItemAccount ^ hashMandate;
		}
	}
}
