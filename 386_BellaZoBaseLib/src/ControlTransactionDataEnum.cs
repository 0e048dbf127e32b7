/*
 * Lets the user choose between real data only ("Ist") and real plus expected data ("Erwartung"),
 * with a "Quellen" drop-down for choosing data sources. The drop-down is enabled only in Both
 * mode. ComponentTransactionDataSources fills and tracks the drop-down items, and its Changed
 * event is forwarded. Add must be called to supply the sources before the selection properties
 * return anything useful.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class ControlTransactionDataEnum : ControlStandard
	{
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel;
		private RadioButton _radioButtonReal;
		private RadioButton _radioButtonBoth;
		/// <summary>
		/// Holds the data sources and their check state; SetupDropDownButtonSources attaches it to
		/// _dropDownButtonSources.
		/// </summary>
		private ComponentTransactionDataSources _componentTransactionDataSources;
		private ToolStrip _toolStripSource;
		private ToolStripDropDownButton _dropDownButtonSources;

		public ControlTransactionDataEnum()
		{
			InitializeComponent();

			_radioButtonReal.CheckedChanged += RadioButtonX_CheckedChanged;
			_radioButtonBoth.CheckedChanged += RadioButtonX_CheckedChanged;

			_componentTransactionDataSources.Changed += (a, b) => OnChanged();
		}

		#region Properties

		public bool AllDataSourcesSelected
		{
			get { return _componentTransactionDataSources.AllSelected; }
		}

		[DefaultValue(TransactionDataEnum.RealData)]
		public TransactionDataEnum Selected
		{
			get
			{
				if(_radioButtonReal.Checked)
				{
					return TransactionDataEnum.RealData;
				}
				else if(_radioButtonBoth.Checked)
				{
					return TransactionDataEnum.Both;
				}

				// If neither radio button is checked, RealData is reported, which matches the
				// designer default of "Ist" being checked.
				return TransactionDataEnum.RealData;
			}
			set
			{
				// Both buttons are assigned, so a value that is neither RealData nor Both unchecks
				// them both, and the getter then still reports RealData.
				_radioButtonReal.Checked = (value == TransactionDataEnum.RealData);
				_radioButtonBoth.Checked = (value == TransactionDataEnum.Both);
			}
		}

		public IEnumerable<TransactionDataSourceInformation> SelectedDataSources
		{
			get { return _componentTransactionDataSources.Selected; }
		}

		public IEnumerable<TransactionDataSourceInformation> DataSourcesToSkip
		{
			// Sources the user has unchecked, which are the complement of SelectedDataSources.
			get { return _componentTransactionDataSources.NotSelected; }
		}

		#endregion	//	Properties

		public void Add(TransactionDataSourceInformation[] sources)
		{
			Condition.ArgumentIsNotNull(sources, "sources");

			SetupDropDownButtonSources(sources);
		}

		private void SetupDropDownButtonSources(TransactionDataSourceInformation[] sources)
		{
			// Each call reattaches the button and appends the given sources to those already
			// added.
			_componentTransactionDataSources.DropDownButton = _dropDownButtonSources;

			foreach (TransactionDataSourceInformation item in sources)
			{
				_componentTransactionDataSources.Add(item);
			}

			UpdateStatusSelectedSources();
		}

		private void UpdateStatusSelectedSources()
		{
		}

		private string GetTextSelectedSosurces()
		{
			if (AllDataSourcesSelected)
			{
				return "alle";
			}

			int selectedCount = _componentTransactionDataSources.ToolStripDropDown.Items.OfType<ToolStripMenuItem>().Count();
			string selectedCountText = _componentTransactionDataSources.ToolStripDropDown.Items.OfType<ToolStripMenuItem>().Count(item => item.Checked).ToString();
			return selectedCountText + " von " + selectedCount;
		}

		private void RadioButtonX_CheckedChanged(object sender, EventArgs e)
		{
			// Only performed for the radio button that became checked
			if((sender as RadioButton).Checked)
			{
				// Turns the source drop-down on only in Both mode.
				_dropDownButtonSources.Enabled = _radioButtonBoth.Checked;
				PerformOnChanged();
			}
		}

		private void PerformOnChanged()
		{
			OnChanged();
			// Changed is raised first, followed by the Selected notification.
			OnPropertyChanged("Selected");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._radioButtonBoth = new System.Windows.Forms.RadioButton();
			this._radioButtonReal = new System.Windows.Forms.RadioButton();
			this._toolStripSource = new System.Windows.Forms.ToolStrip();
			this._dropDownButtonSources = new System.Windows.Forms.ToolStripDropDownButton();
			this._componentTransactionDataSources = new ComponentTransactionDataSources(this.components);
			this.tableLayoutPanel.SuspendLayout();
			this._toolStripSource.SuspendLayout();
			this.SuspendLayout();
			//
			// tableLayoutPanel
			//
			this.tableLayoutPanel.ColumnCount = 4;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 88F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel.Controls.Add(this._radioButtonBoth, 0, 0);
			this.tableLayoutPanel.Controls.Add(this._radioButtonReal, 0, 0);
			this.tableLayoutPanel.Controls.Add(this._toolStripSource, 2, 0);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 2;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(483, 24);
			this.tableLayoutPanel.TabIndex = 3;
			//
			// _radioButtonBoth
			//
			this._radioButtonBoth.Dock = System.Windows.Forms.DockStyle.Fill;
			this._radioButtonBoth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._radioButtonBoth.Location = new System.Drawing.Point(107, 3);
			this._radioButtonBoth.Name = "_radioButtonBoth";
			this._radioButtonBoth.Size = new System.Drawing.Size(98, 18);
			this._radioButtonBoth.TabIndex = 4;
			this._radioButtonBoth.Text = "Erwartung";
			//
			// _radioButtonReal
			//
			this._radioButtonReal.Checked = true;
			this._radioButtonReal.Dock = System.Windows.Forms.DockStyle.Fill;
			this._radioButtonReal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._radioButtonReal.Location = new System.Drawing.Point(3, 3);
			this._radioButtonReal.Name = "_radioButtonReal";
			this._radioButtonReal.Size = new System.Drawing.Size(98, 18);
			this._radioButtonReal.TabIndex = 2;
			this._radioButtonReal.TabStop = true;
			this._radioButtonReal.Text = "Ist";
			//
			// _toolStripSource
			//
			this._toolStripSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._dropDownButtonSources});
			this._toolStripSource.Location = new System.Drawing.Point(208, 0);
			this._toolStripSource.Name = "_toolStripSource";
			this._toolStripSource.Size = new System.Drawing.Size(88, 24);
			this._toolStripSource.TabIndex = 6;
			this._toolStripSource.Text = "toolStrip1";
			//
			// _dropDownButtonSources
			//
			this._dropDownButtonSources.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this._dropDownButtonSources.DoubleClickEnabled = true;
			this._dropDownButtonSources.Enabled = false;
			this._dropDownButtonSources.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._dropDownButtonSources.Name = "_dropDownButtonSources";
			this._dropDownButtonSources.Size = new System.Drawing.Size(61, 21);
			this._dropDownButtonSources.Text = "Quellen";
			//
			// ControlTransactionDataEnum
			//
			this.AutoCreateMenuForContext = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "ControlTransactionDataEnum";
			this.Size = new System.Drawing.Size(483, 24);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this._toolStripSource.ResumeLayout(false);
			this._toolStripSource.PerformLayout();
			this.ResumeLayout(false);
		}

	}
}
