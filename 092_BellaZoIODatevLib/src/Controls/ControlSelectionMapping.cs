/*
 * A user control that offers three radio buttons in one group box and reports the chosen one as a
 * SelectionMapping through Selected. Each time a button becomes checked, it raises OnChanged. The
 * buttons exist only after InitializeComponent runs, so the constructor must call it before it
 * subscribes the handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib.Controls
{
	public class ControlSelectionMapping : ControlStandard
	{
		#region Fields

		private IContainer components;
		private GroupBox _groupBox;
		private TableLayoutPanel _tableLayoutPanel;
		protected RadioButton _radioButtonNotMapped;
		protected RadioButton _radioButtonMapped;
		protected RadioButton _radioButtonAll;

		#endregion


		public ControlSelectionMapping()
		{
			InitializeComponent();
			_radioButtonAll.CheckedChanged += RadioButton_CheckedChanged;
			_radioButtonMapped.CheckedChanged += RadioButton_CheckedChanged;
			_radioButtonNotMapped.CheckedChanged += RadioButton_CheckedChanged;
		}


		#region EventHandling

		/// <summary>
		/// Unchecking the old button also fires CheckedChanged, so one switch raises two events;
		/// the Checked test lets only the newly checked button call OnChanged.
		/// </summary>
		private void RadioButton_CheckedChanged(object sender,EventArgs e)
		{
			if (sender is RadioButton
				&& ((RadioButton)sender)
				.Checked)
			{
				OnChanged();
			}
		}

		#endregion

		#region Properties

		public SelectionMapping Selected
		{
			// If neither Mapped nor NotMapped is checked, the getter reads ShowAll; the designer
			// starts with Mapped checked, so a fresh control reads ShowMapped.
			get
			{
				if (_radioButtonMapped.Checked)
				{
					return SelectionMapping.ShowMapped;
				}
				else
				{
					if (_radioButtonNotMapped.Checked)
					{
						return
							SelectionMapping.ShowNotMapped;
					}
					else
					{
						return SelectionMapping.ShowAll;
					}
				}
			}
			set
			{
				// The setter skips the write when the value is already current. Checking a button
				// fires CheckedChanged, so setting a new value in code also raises OnChanged. A
				// value outside the three cases changes nothing.
				if (Selected != value)
				{
					switch (value)
					{
						case SelectionMapping.ShowMapped:
							_radioButtonMapped.Checked = true;
							break;
						case SelectionMapping.ShowNotMapped:
							_radioButtonNotMapped.Checked = true;
							break;

						case SelectionMapping.ShowAll:
							_radioButtonAll.Checked = true;
							break;
					}
				}
			}
		}

		#endregion

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region VisualStudioGenerated

		private void InitializeComponent()
		{
			this._groupBox = new System.Windows.Forms.GroupBox();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._radioButtonNotMapped = new System.Windows.Forms.RadioButton();
			this._radioButtonMapped = new System.Windows.Forms.RadioButton();
			this._radioButtonAll = new System.Windows.Forms.RadioButton();
			this._groupBox.SuspendLayout();
			this._tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _groupBox
			// 
			this._groupBox.Controls.Add(this._tableLayoutPanel);
			this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._groupBox.Location = new System.Drawing.Point(0, 0);
			this._groupBox.Name = "_groupBox";
			this._groupBox.Padding = new System.Windows.Forms.Padding(8, 16, 8, 16);
			this._groupBox.Size = new System.Drawing.Size(328, 71);
			this._groupBox.TabIndex = 0;
			this._groupBox.TabStop = false;
			this._groupBox.Text = "Anzeige";
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.ColumnCount = 3;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.Controls.Add(this._radioButtonNotMapped, 2, 0);
			this._tableLayoutPanel.Controls.Add(this._radioButtonMapped, 1, 0);
			this._tableLayoutPanel.Controls.Add(this._radioButtonAll, 0, 0);
			this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel.Location = new System.Drawing.Point(8, 29);
			this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 2;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.Size = new System.Drawing.Size(312, 26);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// _radioButtonNotMapped
			// 
			this._radioButtonNotMapped.AutoSize = true;
			this._radioButtonNotMapped.Dock = System.Windows.Forms.DockStyle.Fill;
			this._radioButtonNotMapped.Location = new System.Drawing.Point(208, 0);
			this._radioButtonNotMapped.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._radioButtonNotMapped.Name = "_radioButtonNotMapped";
			this._radioButtonNotMapped.Size = new System.Drawing.Size(104, 20);
			this._radioButtonNotMapped.TabIndex = 4;
			this._radioButtonNotMapped.Text = "nicht zugeordnet";
			this._radioButtonNotMapped.UseVisualStyleBackColor = true;
			// 
			// _radioButtonMapped
			// 
			this._radioButtonMapped.AutoSize = true;
			this._radioButtonMapped.Checked = true;
			this._radioButtonMapped.Dock = System.Windows.Forms.DockStyle.Fill;
			this._radioButtonMapped.Location = new System.Drawing.Point(104, 0);
			this._radioButtonMapped.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._radioButtonMapped.Name = "_radioButtonMapped";
			this._radioButtonMapped.Size = new System.Drawing.Size(104, 20);
			this._radioButtonMapped.TabIndex = 3;
			this._radioButtonMapped.TabStop = true;
			this._radioButtonMapped.Text = "zugeordnet";
			this._radioButtonMapped.UseVisualStyleBackColor = true;
			// 
			// _radioButtonAll
			// 
			this._radioButtonAll.AutoSize = true;
			this._radioButtonAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this._radioButtonAll.Location = new System.Drawing.Point(0, 0);
			this._radioButtonAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this._radioButtonAll.Name = "_radioButtonAll";
			this._radioButtonAll.Size = new System.Drawing.Size(104, 20);
			this._radioButtonAll.TabIndex = 2;
			this._radioButtonAll.Text = "alle";
			this._radioButtonAll.UseVisualStyleBackColor = true;
			// 
			// ControlSelectionMapping
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._groupBox);
			this.Name = "ControlSelectionMapping";
			this.Size = new System.Drawing.Size(328, 71);
			this._groupBox.ResumeLayout(false);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

	}

}
