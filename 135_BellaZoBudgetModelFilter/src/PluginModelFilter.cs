/*
 * Stores filters that pair a plan with an account, and keeps each plan's filter collection in step
 * as filters are inserted or loaded.
 */
using System;
using System.Data.Common;
using BellaZo.Budget.Lib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.ModelFilter
{
	public sealed class PluginModelFilter : PluginModelDeletable<Filter>
	{
		#region Constructors

		public PluginModelFilter()
		{
			AutoLoad = false;
			Config = Properties.Resources.Config;
		}
		#endregion

		#region Events

		protected override void AfterInsert(Filter filter)
		{
			// Checked first so that a filter already attached to its plan is not added twice.
			if (!filter.Plan.Contains(filter))
				filter.Plan.Add(filter);
		}

		protected override void AfterSelect(Filter filter)
		{
			filter.Plan.Add(filter);
		}

		#endregion

		#region Methods

		protected override object[] ObjectToInsertParams(Filter filter)
		{
			// The order, plan then account, must match the reads at columns 1 and 2 in
			// RowToObject.
			return new object[] { filter.Plan, filter.Account };
		}

		protected override Filter RowToObject()
		{
			return new Filter(Read<IPlan>(1), Read<IAccount>(2));
		}
		#endregion
	}
}
