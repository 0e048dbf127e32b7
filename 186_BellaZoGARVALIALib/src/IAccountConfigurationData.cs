using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// One version of the changing values of an account configuration: its name, contra accounts,
	/// monitoring and the side on which the assessment item is booked.
	/// </summary>
	public interface IAccountConfigurationData : IUserCreatedObject
	{
		IAccountConfiguration AccountConfiguration { get; }

		BellaZo.Base.Lib.IMainAccount AccountContra { get; }

		BellaZo.Base.Lib.IMainAccount AccountContraDifference { get; }

		BellaZo.Base.Lib.AccountingSide AccountingSideAssessmentItem { get; }

		BellaZo.Base.Lib.IMainAccount AccountMonitoring { get; }

		bool HasAccountMonitoring { get; }

		string Name { get; }
	}
}
