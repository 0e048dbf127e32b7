/*
 * Sets up a deletable history plugin for links at the history/link access path, and filters the
 * link handles it lists by a related account or row.
 */
namespace BellaZo.Mapping.HistoryLink
{
    using global::MelnoFen.History.Classes;

	using BellaZo.Base.Lib;
	using BellaZo.Mapping.Lib;

	using System.Collections.Generic;
	using System.Linq;

	public sealed class PluginHistoryLink : PluginHistoryDataDeletable<ILink, ILinkData>
	{
		public PluginHistoryLink() : base()
		{
			Caption = Properties.Resources.Caption;
			Description = Properties.Resources.Description;
			AccessPath = "history/link";

			AccessName = Properties.Resources.AccessCaption;
		}

		protected override List<ILink> GetHandles(object related)
		{
			// For an account, each handle must be an ILinkedAccount or the cast throws; only links
			// with that account are kept.
			if (related is IAccount)
			{
				IAccount account = (IAccount)related;

				return GetHandles()
						.Where(l => ((ILinkedAccount)l).Account == account)
						.ToList();
			}
			// A link matches a row through either its row or its alternative row.
			if (related is IRow)
			{
				IRow row = (IRow)related;
				
				return GetHandles()
						.Where(l => l.Row == row || l.AlternativeRow == row)
						.ToList();
			}

			// Any other related object falls back to the base selection.
			return base.GetHandles(related);
		}
	}
}
