using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Binds a working function (a depreciation method plugin) to an account configuration; the
	/// name comes from the last data version. Without a working function the configuration is
	/// faulty: its plugin id is empty and it works neither periodically nor with fixed periods.
	/// </summary>
	public class FunctionConfiguration : VersionedDataObject<FunctionConfigurationData>, IFunctionConfiguration
	{
		public FunctionConfiguration(IAccountConfiguration accountConfiguration, IPluginWorkingFunction workingFunction)
		{
			Condition.ArgumentIsNotNull(accountConfiguration, nameof(accountConfiguration));
			AccountConfiguration = accountConfiguration;
			WorkingFunction = workingFunction;
		}

		public IAccountConfiguration AccountConfiguration { get; }

		public bool IsFixedPeriodRequired => WorkingFunction != null && WorkingFunction.IsFixedPeriodRequired;

		public bool IsPeriodicalWorking => WorkingFunction != null && WorkingFunction.IsPeriodicalWorking;

		public string Name => FromLastData(d => d.Name, string.Empty);

		/// <summary>
		/// The name with the account configuration's, e.g. "Abschreibungen / Linear".
		/// </summary>
		public string NameQualified => AccountConfiguration.Name + " / " + Name;

		public override IUserDeletableObject Parent => AccountConfiguration;

		public string PluginId => WorkingFunction == null ? string.Empty : WorkingFunction.PluginId;

		public IPluginWorkingFunction WorkingFunction { get; }

		public override string ToString() => Name;
	}
}
