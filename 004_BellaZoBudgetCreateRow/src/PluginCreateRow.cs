/*
 * Adds a menu command on budget plans and rows that opens a form for creating a budget row. Each
 * Execute overload wraps the chosen plan or parent row in a context list for Call. Prepare reads
 * that context to preset the form's plan and optional parent row. Process builds the row and its
 * data from the form, saves both in one repeatable transaction, and calls OnDemand on the new row
 * only when the transaction returns true.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.CreateRow
{
	[ContextFunction(typeof(IPlan), Category = ContextFunctionCategory.Manipulation,
	                                                          Rank = "/create/2row")]
	[ContextFunction(typeof(IRow), Category = ContextFunctionCategory.Manipulation,
	                                                    Rank = "/create/2row")]
	public sealed class PluginCreateRow : PluginFunctionChildForm<IPluginManagement,
	                                                              FormCreateRow>
	{
		#region Construction

		public PluginCreateRow()
		{
			Caption        = Properties.Resources.MenuCaption;
			AccessPathBase = "accounting/budget";
			AccessPath     = "accounting/budget/create_row";
			AccessCaption  = Properties.Resources.AccessCaption;
			AccessDescription
			               = Properties.Resources.AccessDescription;
			MenuPathBase   = "/create";
			MenuCaptionBase
			               = Properties.Resources.MenuCaptionBase;
			MenuPath       = "/create/2row";
			ShortcutKeys   = Properties.Resources.ShortcutKeys.Parse<Keys>();
			HelpTopic      = "331.html#c1272";
		}

		#endregion Construction
		#region Service functions

		/// <summary>
		/// The command is offered only for items not marked deleted.
		/// </summary>
		public bool CanExecute(IRow parentRow)
		{
			return !parentRow.IsDeleted;
		}

		public bool CanExecute(IPlan plan)
		{
			return !plan.IsDeleted;
		}

		public void Execute(IPlan plan)
		{
			Call(new ArrayList{ plan });
		}

		public void Execute(IRow parentRow)
		{
			Call(new ArrayList{ parentRow });
		}

		#endregion Service functions

		#region PluginFunction overrides

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		/// <summary>
		/// Context items are checked in a fixed order: a position first, then a row, then a plan. A
		/// position supplies only its plan and leaves ParentRow unset. A row supplies both its plan
		/// and itself as parent. If no item is available, the form's values stay unset.
		/// </summary>
		protected override void Prepare(FormCreateRow form, ArrayList context)
		{
			if(context.OfType<IPosition>().Available().Any())
			{
				form.RowPlan     = context.OfType<IPosition>().Available().First().Plan;
			}
			else if(context.OfType<IRow>().Available().Any())
			{
				var parentRow    = context.OfType<IRow>().Available().First();
				form.RowPlan     = parentRow.Plan;
				form.ParentRow   = parentRow;
			}
			else if(context.OfType<IPlan>().Available().Any())
			{
				form.RowPlan     = context.OfType<IPlan>().Available().First();
			}
		}

		protected override void Process(FormCreateRow form)
		{
			var row              = new Row(form.RowPlan);
			var data             = new RowData(row, form.ParentRow, form.RowNumber,
			                                        form.RowName, form.RowDescription);
			// Clone gives a repeater labelled with the save action name, and Start runs Save
			// through it.
			if(PluginTransactionRepeater.Clone(Properties.Resources.SaveActionName)
			                                                 .Start(() => Save(row, data)))
			{
				OnDemand(row);
			}
		}

		#endregion PluginFunction overrides
		#region Utilitares

		/// <summary>
		/// The row is saved before the data that was built from it.
		/// </summary>
		private void Save(Row row, RowData data)
		{
			PluginModelFacade.Save<IRow>(row);
			PluginModelFacade.Save<IRowData>(data);
		}

		#endregion Utilitares
	}
}
