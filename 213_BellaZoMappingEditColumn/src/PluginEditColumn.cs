/*
 * Edits an existing mapping column through its bound control. FillControl and ClearControl bind or
 * unbind the current column. IsModified compares the control's values with that column, and
 * IsSavable checks the control's entries. Save packs the control's values into a column data
 * object and persists it inside a repeatable transaction. One access key, defined in DefineAccess
 * and checked in UpdateAccess, gates the editor.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.EditColumn.Properties;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Mapping.EditColumn
{
	/// <summary>
	/// Plugin - Bearbeiten - Ges.C Element <br/>
	/// Editierung des Pflichteingabe-Dialogs eines bekannten Ges.C Elements
	/// </summary>
	public sealed class PluginEditColumn : TemplatePluginControlContext<IColumn, ControlColumn>, IPluginMappingControl
	{
		public PluginEditColumn() : base()
		{
			this.Caption = Resources.MenuCaption;
			this.HelpTopic = "309.html#c1092";
		}

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void ClearControl()
		{
			this.BaseControl.Column = null;
		}

		protected override void DefineAccess()
		{
			this.DefineAccess("report/Mapping/EditColumn", Resources.AccessCaption, Resources.AccessDescription);
		}

		protected override void FillControl()
		{
			this.BaseControl.Column = this.Current;
		}

		protected override bool IsModified()
		{
			var isModified = false;

			isModified |= this.BaseControl.ColumnNumber != this.Current.Number;
			isModified |= this.BaseControl.ColumnName != this.Current.Name;
			isModified |= this.BaseControl.ColumnDescription != this.Current.Description;
			isModified |= !(this.BaseControl.ColumnType == this.Current.Type);
			isModified |= !(this.BaseControl.ColumnAccount == this.Current.Account);
			isModified |= !(this.BaseControl.ColumnAssessment == this.Current.Assessment);
			isModified |= !(this.BaseControl.ColumnTransactionData == this.Current.TransactionData);

			// A nullable begin value counts as modified when only one side has a value, or when
			// both have values that differ. For example, control 5 against a current null gives
			// true.
			if (this.BaseControl.ColumnBeginValue.HasValue)
			{
				if (this.Current.Begin.HasValue)
				{
					isModified |= this.BaseControl.ColumnBeginValue.Value != this.Current.Begin.Value;
				}
				else
				{
					isModified = true;
				}
			}
			else if (this.Current.Begin.HasValue)
			{
				isModified = true;
			}

			// End values follow the same rule as begin values.
			if (this.BaseControl.ColumnEndValue.HasValue)
			{
				if (this.Current.End.HasValue)
				{
					isModified |= this.BaseControl.ColumnEndValue.Value != this.Current.End.Value;
				}
				else
				{
					isModified = true;
				}
			}
			else if (this.Current.End.HasValue)
			{
				isModified = true;
			}

			isModified |= this.BaseControl.ColumnFormula != this.Current.Formula;

			return isModified;
		}

		protected override bool IsSavable()
		{
			// Five independent checks each add one, so the column is savable only when all five
			// pass.
			int count = 0;

			count += !string.IsNullOrEmpty(this.BaseControl.ColumnNumber) ? 1 : 0;
			// A missing type is treated as Data, and Data columns need a begin value; every other
			// type skips this check.
			count += (this.BaseControl.ColumnType ?? ColumnType.Data) != ColumnType.Data || this.BaseControl.ColumnBeginValue != null ? 1 : 0;
			count += (this.BaseControl.ColumnType ?? ColumnType.Data) != ColumnType.Data || this.BaseControl.ColumnEndValue != null ? 1 : 0;
			// The lifted comparison is false if either bound is null, so Data columns need both
			// bounds with end not before begin, e.g. begin 10 and end 5 fails.
			count += (this.BaseControl.ColumnType ?? ColumnType.Data) != ColumnType.Data || this.BaseControl.ColumnEndValue >= this.BaseControl.ColumnBeginValue ? 1 : 0;
			// Only Formula columns need a non-empty formula; a null type passes because it is not
			// equal to Formula.
			count += this.BaseControl.ColumnType != ColumnType.Formula || !String.IsNullOrEmpty(this.BaseControl.ColumnFormula) ? 1 : 0;

			return count == 5;
		}

		protected override void PrepareControl()
		{
			this.BaseControl.AddRange(this.PluginModelFacade.GetAvailable<Assessment>());
			// The editor button opens the account picker handled in control_EditorClick.
			this.BaseControl.EditorClick += control_EditorClick;
		}

		protected override void Save()
		{
			// A missing type is saved as Data, matching the assumption IsSavable validated
			// against.
			IColumnData data = new ColumnData(this.Current, this.BaseControl.ColumnNumber,
				this.BaseControl.ColumnName, this.BaseControl.ColumnDescription,
				this.BaseControl.ColumnType ?? ColumnType.Data, this.BaseControl.ColumnAssessment,
				this.BaseControl.ColumnBeginValue, this.BaseControl.ColumnEndValue,
				this.BaseControl.ColumnTransactionData, this.BaseControl.ColumnAccount,
				this.BaseControl.ColumnFormula);

			// Erhalte einen wiederholbaren Schritt im Transaktionsspeicher.
			var repeater = this.PluginTransactionRepeater.Clone(Resources.ActionNameEditColumn);
			// Starte eine wiederholbare Repository-Transaktion.
			repeater.Start(() =>
			{
				this.PluginModelFacade.Save(data);
			});
		}

		protected override void UpdateAccess()
		{
			// The control is enabled only when the access key registered in DefineAccess is
			// granted.
			this.BaseControl.Enabled = this.PluginAuth.Access("report/Mapping/EditColumn", true);
		}

		private void control_EditorClick(Object sender, EventArgs e)
		{
			var frm = new FormComboNavigator();

			frm.Add(this.PluginModelFacade.GetAvailable<IMandatoryClient>());

			// The current account is preselected only when one is set.
			if (this.BaseControl.ColumnAccount != null)
			{
				frm.Account = this.BaseControl.ColumnAccount;
			}

			// The account is replaced only on OK, so cancelling keeps the previous selection.
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.BaseControl.ColumnAccount = frm.Account;
			}
		}
	}
}
