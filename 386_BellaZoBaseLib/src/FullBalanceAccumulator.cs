using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Represents a mechanism to accumulate booking set balances arising during partitioning.
	/// </summary>
	public sealed class FullBalanceAccumulator : BalanceAccumulator<FullBalance>
	{
		/// <summary>
		/// Adds a full balance to the accumulated series of balances.
		/// </summary>
		/// <param name="balance">The balance to add.</param>
		public override void AddBalance(FullBalance balance)
		{
			Condition.ArgumentIsNotNull(balance, "balance");
			var key = CreateKey(balance);

			// The first balance for a key is stored as given, and later balances with the same key
			// are combined with the existing one using +.
			if (!Balances.ContainsKey(key))
			{
				Balances[key] = balance;
			}
			else
			{
				Balances[key] += balance;
			}
		}
	}
}
