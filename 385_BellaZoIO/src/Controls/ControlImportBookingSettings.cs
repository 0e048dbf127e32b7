/*
 * Lets the user choose the accounting unit that imported bookings are posted to and enter an
 * optional memo, on top of the inherited file selection. AccountingUnits fills the combo box, and
 * SelectedAccountingUnit and Memo hand the choices back. A change in the combo box raises
 * SelectedAccountingUnitChanged, followed by the inherited OnSettingChanged call.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using C1.C1Excel;

namespace BellaZo.IO.Controls
{
	public class ControlImportBookingSettings : ControlFileIO
	{
		#region Events

		internal event EventHandler SelectedAccountingUnitChanged;

		#endregion
		#region Constructors

		public ControlImportBookingSettings()
			: base()
		{
			InitializeComponent();
		}

		#endregion
		#region Properties

		internal List<IAccountingUnit> AccountingUnits
		{
			get
			{
				// The getter passes a new, empty list to CopyValues on every read, so each call
				// starts from a fresh list.
				return _comboBoxAccountingUnit.CopyValues(new List<IAccountingUnit>());
			}
			set
			{
				_comboBoxAccountingUnit.Clear();
				_comboBoxAccountingUnit.Add(value);

				// A single unit is preselected: a list with one entry needs no user choice, while
				// zero or several entries leave the choice to the user. The list must not be null,
				// since its Count is read.
				if (value.Count == 1)
				{
					_comboBoxAccountingUnit.Selected = value[0];
				}
			}
		}

        /// <summary>
        /// The text box limits typing to 200 characters and allows several lines; an empty memo
        /// yields an empty string.
        /// </summary>
        internal string Memo => _textBoxMemo.Text;

        internal IAccountingUnit SelectedAccountingUnit
		{
			get
			{
				return _comboBoxAccountingUnit.Selected as IAccountingUnit;
			}
			set
			{
				_comboBoxAccountingUnit.Selected = value;
			}
		}

		#endregion
		#region Event-Methode
		private void OnSelectedAccountingUnitChanged()
		{
			// Handlers of this control's own event run before the inherited OnSettingChanged call.
			if (SelectedAccountingUnitChanged != null)
			{
				SelectedAccountingUnitChanged(this, EventArgs.Empty);
			}
			OnSettingChanged();
		}
		#endregion
		#region Control-Event-Methoden

		private void _comboBoxAccountingUnit_Changed( object sender, EventArgs e)
		{
			OnSelectedAccountingUnitChanged();
		}

		#endregion
		#region Clang techniques

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Component Designer Generated Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Padding padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
			_labelDescription = new System.Windows.Forms.Label();
			c1XLBook1 = new C1XLBook();
			_panelAccountingUnit = new System.Windows.Forms.Panel();
			_comboBoxAccountingUnit = new ComboBoxVisibleUniqueObjectExtended();
			_labelAccountingUnit = new System.Windows.Forms.Label();
            _textBoxMemo = new global::System.Windows.Forms.TextBox();
            _labelMemo = new global::System.Windows.Forms.Label();
            _groupBoxSettings.SuspendLayout();
            _panelSettings.SuspendLayout();
            _panelButtons.SuspendLayout();
            _panelAccountingUnit.SuspendLayout();
            SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            _groupBoxSettings.Controls.Add(_labelMemo);
            _groupBoxSettings.Controls.Add(_textBoxMemo);
			_groupBoxSettings.Controls.Add(_panelAccountingUnit);
			_groupBoxSettings.Controls.Add(_labelDescription);
			_groupBoxSettings.Size = new System.Drawing.Size(551, 159);
			// 
			// _panelAdditionalButtons
			// 
			_panelAdditionalButtons.Size = new System.Drawing.Size(356, 32);
			// 
			// _panelSettings
			// 
			_panelSettings.Location = new System.Drawing.Point(0, 73);
			_panelSettings.Size = new System.Drawing.Size(567, 167);
			// 
			// _panelFile
			// 
			_panelFile.Size = new System.Drawing.Size(567, 73);
			// 
			// _panelButtons
			// 
			_panelButtons.Size = new System.Drawing.Size(567, 32);
			// 
			// _labelDescription
			// 
			_labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
			_labelDescription.Location = new System.Drawing.Point(8, 21);
			_labelDescription.Name = "_labelDescription";
			_labelDescription.Size = new System.Drawing.Size(535, 35);
			_labelDescription.TabIndex = 32;
			_labelDescription.Text = "Geben Sie die Buchungseinheit an, in der die zu importierenden Buchungen gebucht" +
    " werden sollen. Optional können Sie ein Memo für alle Buchungen festlegen.";
			// 
			// _panelAccountingUnit
			// 
			_panelAccountingUnit.Controls.Add(_comboBoxAccountingUnit);
			_panelAccountingUnit.Controls.Add(_labelAccountingUnit);
			_panelAccountingUnit.Dock = System.Windows.Forms.DockStyle.Top;
			_panelAccountingUnit.Location = new System.Drawing.Point(8, 56);
			_panelAccountingUnit.Name = "_panelAccountingUnit";
			_panelAccountingUnit.Size = new System.Drawing.Size(535, 21);
			_panelAccountingUnit.TabIndex = 34;
			// 
			// _comboBoxAccountingUnit
			// 
			_comboBoxAccountingUnit.Dock = System.Windows.Forms.DockStyle.Fill;
			_comboBoxAccountingUnit.Location = new System.Drawing.Point(96, 0);
			_comboBoxAccountingUnit.MinDropDownWidth = 200;
			_comboBoxAccountingUnit.Name = "_comboBoxAccountingUnit";
			_comboBoxAccountingUnit.SelectedIndex = -1;
			_comboBoxAccountingUnit.Size = new System.Drawing.Size(439, 21);
			_comboBoxAccountingUnit.TabIndex = 4;
			_comboBoxAccountingUnit.Changed += new System.EventHandler(this._comboBoxAccountingUnit_Changed);
			// 
			// _labelAccountingUnit
			// 
			_labelAccountingUnit.Dock = System.Windows.Forms.DockStyle.Left;
			padding.Bottom = 1;
			_labelAccountingUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_labelAccountingUnit.Location = new System.Drawing.Point(0, 0);
			_labelAccountingUnit.Name = "_labelAccountingUnit";
			_labelAccountingUnit.Padding = padding;
			_labelAccountingUnit.Size = new System.Drawing.Size(96, 21);
			_labelAccountingUnit.TabIndex = 3;
			_labelAccountingUnit.Text = "Buchungs&einheit";
			_labelAccountingUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
            // _textBoxMemo
            // 
            _textBoxMemo.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            _textBoxMemo.BackColor = global::System.Drawing.Color.White;
            _textBoxMemo.Location = new global::System.Drawing.Point(104, 101);
            _textBoxMemo.MaxLength = 200;
            _textBoxMemo.Multiline = true;
            _textBoxMemo.Name = "_textBoxMemo";
            _textBoxMemo.Size = new global::System.Drawing.Size(439, 55);
            _textBoxMemo.TabIndex = 35;
            // 
            // _labelMemo
            // 
            _labelMemo.ImeMode = global::System.Windows.Forms.ImeMode.NoControl;
            _labelMemo.Location = new global::System.Drawing.Point(8, 100);
            _labelMemo.Name = "_labelMemo";
            padding = new global::System.Windows.Forms.Padding(0, 0, 0, 1);
            _labelMemo.Padding = padding;
            _labelMemo.Size = new global::System.Drawing.Size(90, 21);
            _labelMemo.TabIndex = 36;
            _labelMemo.Text = "Memo";
            _labelMemo.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlImportBookingSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            FileFilter = "Buchungen|*.*";
            Name = "ControlImportBookingSettings";
            Ready = true;
            Size = new System.Drawing.Size(567, 272);
            _groupBoxSettings.ResumeLayout(false);
            _groupBoxSettings.PerformLayout();
            _panelSettings.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _panelAccountingUnit.ResumeLayout(false);
            ResumeLayout(false);
		}	

		#endregion
		#region Simple fields and properties

		private System.ComponentModel.IContainer components;
		private C1XLBook c1XLBook1;
		private System.Windows.Forms.Label _labelDescription;
		private System.Windows.Forms.Panel _panelAccountingUnit;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxAccountingUnit;
		private System.Windows.Forms.Label _labelAccountingUnit;
        private TextBox _textBoxMemo;
        private Label _labelMemo;
        #endregion	
	}
}
