/*
 * Stores Link records via the deletable plugin base, converting links to insert parameters and
 * rows back to links, and registering each link in its obligation's collection.
 */
namespace BellaZo.ContinuousObligations.ModelLink
{
	using MelnoFen.Lib;
	using ContinuousObligations.Lib;

	#region class PluginModelLink : PluginModelDeletable<Link>

	public class PluginModelLink : PluginModelDeletable<Link>
	{
		public PluginModelLink()
		{
			Config = Properties.Resources.Config;
			AutoLoad = true;
		}

		protected override void AfterInsert(Link link)
	    {
			// The Contains check keeps an inserted link from being added twice to its obligation.
			if (!link.Obligation.Contains(link)) link.Obligation.Add(link);
		}

		protected override void AfterSelect(Link link)
		{
			link.Obligation.Add(link);
		}

		protected override object[] ObjectToInsertParams(Link link)
	    {
		    return new object[] { link.Obligation, link.IdAccountingCircle, link.AccountingDate };
	    }

	    protected override Link RowToObject()
	    {
		    return new Link(Read<ContinuousObligation>(1), ReadInt(2), ReadDateTime(3));
	    }
	}

    #endregion
}
