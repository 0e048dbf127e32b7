/*
 * Holds one account configuration of a proceeding. The internal account, container class,
 * periodical-commitment flag and configuration type are set once in the constructor. The contra,
 * difference and monitoring accounts, the accounting side and the name are read from GetLast()
 * while HasData is true; otherwise they fall back to null, Debit or an empty string. It also keeps
 * a duplicate-free list of function configurations that must point back to this instance, readable
 * either without deleted entries or through a caller predicate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	[DebuggerDisplay("Kontenkonfiguration {Id} ({Name})")]
	public class AccountConfiguration : VersionedDataObject<IAccountConfigurationData>, IAccountConfiguration
	{
		private readonly List<IFunctionConfiguration> _functionConfigurations = new List<IFunctionConfiguration>();

		public AccountConfiguration(
			IProceeding proceeding,
			BellaZo.Base.Lib.IInternalAccount accountDegreeInternal,
			ContainerClass containerClass,
			bool periodicalCommitment,
			AccountConfigurationType configurationType)
		{
			// Both references are required, and each message joins the caption with its own
			// resource text.
			Condition.ArgumentIsNotNull(proceeding, Properties.Resources.CaptionAccountConfiguration + ':' + Properties.Resources.MessageProceedingIsNull);
			Condition.ArgumentIsNotNull(accountDegreeInternal, Properties.Resources.CaptionAccountConfiguration + ':' + Properties.Resources.MessageInternalAccountIsNull);

			Proceeding = proceeding;
			AccountDegreeInternal = accountDegreeInternal;
			ContainerClass = containerClass;
			HasPeriodicalCommitment = periodicalCommitment;
			ConfigurationType = configurationType;
		}

		#region IAccountConfiguration

		public BellaZo.Base.Lib.IMainAccount AccountContra => HasData ? GetLast().AccountContra : null;

		public BellaZo.Base.Lib.IMainAccount AccountContraDifference => HasData ? GetLast().AccountContraDifference : null;

		public BellaZo.Base.Lib.IInternalAccount AccountDegreeInternal { get; }

		/// <summary>
		/// Without any data record, the side defaults to Debit.
		/// </summary>
		public BellaZo.Base.Lib.AccountingSide AccountingSideAssessmentItem => HasData ? GetLast().AccountingSideAssessmentItem : BellaZo.Base.Lib.AccountingSide.Debit;

		public BellaZo.Base.Lib.IMainAccount AccountMonitoring => HasData ? GetLast().AccountMonitoring : null;

		public AccountConfigurationType ConfigurationType { get; }

		public ContainerClass ContainerClass { get; }

		public bool HasAccountContraDifference => AccountContraDifference != null;

		public bool HasAccountMonitoring => HasData && GetLast().HasAccountMonitoring;

		/// <summary>
		/// True only when monitoring is off and a contra account exists, so monitoring and an
		/// explicit contra never both report true.
		/// </summary>
		public bool HasExplicitAccountContra => !HasAccountMonitoring && AccountContra != null;

		public bool HasPeriodicalCommitment { get; }

		public string Name => HasData ? GetLast().Name : string.Empty;

		public override IUserDeletableObject Parent => Proceeding;

		public IProceeding Proceeding { get; }

		public override string ToString()
		{
			return Name;
		}

		public void Add(IFunctionConfiguration functionConfiguration)
		{
			Condition.ArgumentIsNotNull(functionConfiguration, nameof(functionConfiguration));
			// Only configurations whose AccountConfiguration is this instance are accepted; adding
			// the same one again is silently ignored.
			Condition.ArgumentIs(functionConfiguration, fc => fc.AccountConfiguration == this, nameof(functionConfiguration));
			if(!_functionConfigurations.Contains(functionConfiguration))
				_functionConfigurations.Add(functionConfiguration);
		}

		public IEnumerable<IFunctionConfiguration> GetAvailableFunctionConfigurations()
		{
			// ToList takes a snapshot, so later Add calls do not change the returned sequence.
			return _functionConfigurations.Where(fc => !fc.IsDeleted).ToList();
		}

		public IEnumerable<IFunctionConfiguration> GetFunctionConfigurations(Predicate<IFunctionConfiguration> predicate)
		{
			// Unlike GetAvailableFunctionConfigurations, deleted entries are included unless the
			// predicate excludes them; FindAll returns a new list.
			return _functionConfigurations.FindAll(predicate);
		}
		#endregion
	}
}
