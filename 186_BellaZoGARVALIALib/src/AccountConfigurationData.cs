/*
 * Stores one data record of an account configuration, with every value set only in the
 * constructor. The owning configuration and the contra account are required, while the difference
 * account and the name may be null. Monitoring is a flag rather than a separate account.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	public class AccountConfigurationData : UserCreatedObject, IAccountConfigurationData
	{
		public AccountConfigurationData(
			IAccountConfiguration accountConfiguration,
			BellaZo.Base.Lib.IMainAccount accountContra,
			BellaZo.Base.Lib.IMainAccount accountContraDifference,
			bool hasAccountMonitoring,
			string name,
			BellaZo.Base.Lib.AccountingSide accountingSideAssessmentItem)
		{
			Condition.ArgumentIsNotNull(accountConfiguration, nameof(accountConfiguration));
			Condition.ArgumentIsNotNull(accountContra, nameof(accountContra));
			AccountConfiguration = accountConfiguration;
			AccountContra = accountContra;
			AccountContraDifference = accountContraDifference;
			HasAccountMonitoring = hasAccountMonitoring;
			Name = name;
			AccountingSideAssessmentItem = accountingSideAssessmentItem;
		}

		#region IAccountConfigurationData

		public IAccountConfiguration AccountConfiguration { get; private set; }

		public BellaZo.Base.Lib.IMainAccount AccountContra { get; private set; }

		public BellaZo.Base.Lib.IMainAccount AccountContraDifference { get; private set; }

		public BellaZo.Base.Lib.AccountingSide AccountingSideAssessmentItem { get; private set; }

		/// <summary>
		/// With monitoring on, AccountMonitoring is the same object as AccountContra; with it off,
		/// AccountMonitoring is null.
		/// </summary>
		public BellaZo.Base.Lib.IMainAccount AccountMonitoring { get { return HasAccountMonitoring ? AccountContra : null; } }

		public bool HasAccountMonitoring { get; private set; }

		public string Name { get; private set; }
		#endregion
	}
}
