/*
 * Offers a context-menu command that creates one row under a chosen parent row. Prepare seeds the
 * dialog from the first available row, row schema or link in the selection. Process builds the row
 * and its data from the dialog's values, and Save persists both inside a repeatable transaction.
 * OnDemand runs afterwards only if that transaction reports success. The three CanExecute/Execute
 * pairs refuse deleted targets and wrap the target in a one-item context for Call.
 */
namespace BellaZo.Mapping.CreateRow
{
	using global::MelnoFen.Kernel.Attributes;
	using BellaZo.Mapping.Lib;
	using BellaZo.MelnoFen.Lib;
	using BellaZo.MelnoFen.Lib.Attributes;
			using System.Collections;
	using System.Linq;
	using System.Windows.Forms;

	[ContextFunction(typeof(IRowSchema), Category = ContextFunctionCategory.Plugin, Rank = "/create/3row")]
	[ContextFunction(typeof(IRow), Category = ContextFunctionCategory.Plugin, Rank = "/create/3row")]
	[ContextFunction(typeof(ILink), Category = ContextFunctionCategory.Plugin, Rank = "/create/3row")]
	public sealed class PluginCreateRow : PluginFunctionChildForm<IPluginMappingManagement, FormCreateRow>
	{
	    public PluginCreateRow()
		{
			Caption = Properties.Resources.MenuCaption;
			AccessPath = "report/Mapping/CreateRow";
			AccessCaption = Properties.Resources.AccessCaption;
			AccessDescription = Properties.Resources.AccessDescription;
			MenuPathBase = "/create";
			MenuCaptionBase = Properties.Resources.MenuCaptionBase;
			MenuPath = "/create/3row";
			ShortcutKeys = Properties.Resources.ShortcutKeys.Parse<Keys>();
			HelpTopic = "306.html#c1075";
		}

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		/// <summary>
		/// Priority is row, then schema, then link. A row supplies both the schema and the parent.
		/// A bare schema leaves the parent for the user to pick. A link contributes the row it
		/// points at. For example, a selection holding both a schema and a row takes the row
		/// branch.
		/// </summary>
		protected override void Prepare(FormCreateRow form, ArrayList context)
		{
			if (context.OfType<IRow>().Available().Any())
			{
				IRow immediateParent = context.OfType<IRow>().Available().First();
				form.RowSchema = immediateParent.Schema;
				form.RowParent = immediateParent;
			}
			else if (context.OfType<IRowSchema>().Available().Any())
			{
				form.RowSchema = context.OfType<IRowSchema>().Available().First();
			}
			else if (context.OfType<ILink>().Available().Any())
			{
				IRow immediateParent = context.OfType<ILink>().Available().First().Row;
				form.RowSchema = immediateParent.Schema;
				form.RowParent = immediateParent;
			}
		}

		protected override void Process(FormCreateRow form)
		{
			// The new row takes its schema and side from the parent row, not from form.RowSchema.
			Row row = new Row(form.RowParent.Schema, form.RowParent.Side);
			RowData data = new RowData(row, form.RowParent,
				form.RowNumber, form.RowName, form.RowDescription, form.RowSwitch,
				form.RowAlternativeRow, form.RowAlternativeNumber, form.RowAlternativeName);
			row.Add(data);
			// Save runs inside a clone of the repeater named for this action, and the created row
			// is handed on only when Start returns true.
			if (PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreateRows).Start(() => Save(row, data)))
				OnDemand(row);
		}

		public bool CanExecute(IRow row) { return !row.IsDeleted; }

		public bool CanExecute(IRowSchema rowSchema) { return !rowSchema.IsDeleted; }

		public bool CanExecute(ILink link) { return !link.IsDeleted; }

		public void Execute(IRow row) { Call(new ArrayList { row }); }

		public void Execute(ILink link) { Call(new ArrayList { link }); }

		public void Execute(IRowSchema rowSchema) { Call(new ArrayList { rowSchema }); }

		void Save(IRow row, IRowData data)
		{
			// The row is saved before the data object that was constructed with it.
			PluginModelFacade.Save(new[] { row });
			PluginModelFacade.Save(new[] { data });
		}
	}
}
