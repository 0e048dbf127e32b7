/*
 * Base plugin for booking pipes: Handle accepts every circle, the batch Pipe overloads return
 * nothing, and the modification Pipe does nothing, so a subclass has to implement only the
 * single-circle Pipe.
 */
#pragma warning disable

using MelnoFen.Kernel.Interfaces;
namespace BellaZo.Base.Lib
{
	using System.Collections.Generic;
	using System.Linq;

	public abstract class PluginBookPipe : global::MelnoFen.Kernel.Classes.Plugin, IPluginBookPipe
	{
		public string Rank { get; protected set; }

		public virtual bool Handle(AccountingCircle accountingCircle)
		{
			return true;
		}

		public override void Init()
		{
			// Init sets the rank; a subclass that overrides Init without calling base leaves Rank
			// null.
			Rank = "z_unspecific";
		}

		public virtual IEnumerable<AccountingCircle> Pipe(AccountingCircle[] accountingCircles)
		{
			return Enumerable.Empty<AccountingCircle>();
		}

		public virtual IEnumerable<AccountingCircle> Pipe(AccountingCircle[] accountingCircles, IInternalAccountType[] matchRequired)
		{
			return Enumerable.Empty<AccountingCircle>();
		}

		public virtual void Pipe(List<AccountingCircleModification> modifications)
		{
		}

		public abstract void Pipe(AccountingCircle accountingCircle);
	}
}
#pragma warning restore
