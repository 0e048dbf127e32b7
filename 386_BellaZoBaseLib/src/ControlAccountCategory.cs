/*
 * A WinForms control that shows two radio buttons mapped to the Asset and Nominal account
 * categories, and reports Undefined when neither is checked. ReadOnly disables both buttons, and
 * Changed is raised from their shared CheckedChanged handler.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace BellaZo.Base.Lib
{
	public class ControlAccountCategory : UserControl
	{
		private RadioButton _radioButtonAsset;
		private RadioButton _radioButtonNominal;
		private Container components;

		public ControlAccountCategory()
		{
			InitializeComponent();
		}

		[DefaultValue(AccountCategory.Undefined)]
		public AccountCategory Selected
		{
			get
			{
				if (_radioButtonAsset.Checked)
				{
					return AccountCategory.Asset;
				}

				return _radioButtonNominal.Checked ? AccountCategory.Nominal : AccountCategory.Undefined;
			}
			set
			{
				switch (value)
				{
					case AccountCategory.Asset:
						_radioButtonAsset.Checked = true;
						break;
					case AccountCategory.Nominal:
						_radioButtonNominal.Checked = true;
						break;
					case AccountCategory.Undefined:
						_radioButtonAsset.Checked = false;
						_radioButtonNominal.Checked = false;
						break;
				}
			}
		}

		[DefaultValue("false")]
		public bool ReadOnly
		{
			// Only the asset button is read, since the setter always keeps both buttons in step.
			get => !_radioButtonAsset.Enabled;
			set
			{
				_radioButtonAsset.Enabled = !value;
				_radioButtonNominal.Enabled = !value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			_radioButtonAsset = new RadioButton();
			_radioButtonNominal = new RadioButton();
			SuspendLayout();
			_radioButtonAsset.FlatStyle = FlatStyle.System;
			_radioButtonAsset.Location = new System.Drawing.Point(0, 0);
			_radioButtonAsset.Name = "_radioButtonAsset";
			_radioButtonAsset.Size = new System.Drawing.Size(104, 24);
			_radioButtonAsset.TabIndex = 0;
			_radioButtonAsset.Text = "Bestandskonten";
			_radioButtonAsset.CheckedChanged += radioButton_CheckedChanged;
			_radioButtonNominal.FlatStyle = FlatStyle.System;
			_radioButtonNominal.Location = new System.Drawing.Point(104, 0);
			_radioButtonNominal.Name = "_radioButtonNominal";
			_radioButtonNominal.Size = new System.Drawing.Size(104, 24);
			_radioButtonNominal.TabIndex = 1;
			_radioButtonNominal.Text = "Erfolgskonten";
			_radioButtonNominal.CheckedChanged += radioButton_CheckedChanged;
			Controls.Add(_radioButtonNominal);
			Controls.Add(_radioButtonAsset);
			Name = nameof(ControlAccountCategory);
			Size = new System.Drawing.Size(208, 24);
			ResumeLayout(false);
		}

		public event EventHandler Changed;

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Switching between the buttons fires CheckedChanged on both, but only the newly
			// checked one raises Changed. Clearing both buttons for Undefined still raises it
			// through the Undefined check.
			if (((RadioButton) sender).Checked || Selected == AccountCategory.Undefined)
			{
				OnChanged();
			}
		}
	}
}
