using System;
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Configuration of one internal account of a proceeding: which kind of value change it books
	/// (acquisition, depreciation, ...), its contra accounts from the last data version, and the
	/// function configurations that compute its amounts.
	/// </summary>
	public interface IAccountConfiguration : IVersionedDataObject<IAccountConfigurationData>, IUserDeletableObject
	{
		BellaZo.Base.Lib.IMainAccount AccountContra { get; }

		BellaZo.Base.Lib.IMainAccount AccountContraDifference { get; }

		BellaZo.Base.Lib.IInternalAccount AccountDegreeInternal { get; }

		BellaZo.Base.Lib.AccountingSide AccountingSideAssessmentItem { get; }

		BellaZo.Base.Lib.IMainAccount AccountMonitoring { get; }

		AccountConfigurationType ConfigurationType { get; }

		ContainerClass ContainerClass { get; }

		bool HasAccountContraDifference { get; }

		bool HasAccountMonitoring { get; }

		bool HasExplicitAccountContra { get; }

		bool HasPeriodicalCommitment { get; }

		string Name { get; }

		IProceeding Proceeding { get; }

		void Add(IFunctionConfiguration functionConfiguration);

		IEnumerable<IFunctionConfiguration> GetAvailableFunctionConfigurations();

		IEnumerable<IFunctionConfiguration> GetFunctionConfigurations(Predicate<IFunctionConfiguration> predicate);
	}
}
