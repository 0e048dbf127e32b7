using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Fasst einfache Salden derselben Konten, Bewertung und desselben Zeitraums zusammen.
	/// </summary>
	public sealed class SimpleBalanceAccumulator : BalanceAccumulator<SimpleBalance>
	{
		public override void AddBalance(SimpleBalance balance)
		{
			Condition.ArgumentIsNotNull(balance, "balance");
			var key = CreateKey(balance);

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
