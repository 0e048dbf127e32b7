/*
 * Lets the user pick the client an import goes into, on top of the file selection inherited from
 * ControlFileIO. Callers fill the combo box through Clients and read or preset the choice through
 * SelectedClient. They can listen to SelectedClientChanged, which is raised whenever the combo box
 * reports Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.C1Excel;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Controls
{
    public class ControlImportAccountSettings : ControlFileIO
	{
		#region Events

		internal event EventHandler SelectedClientChanged;

		#endregion
		#region Constructors

		public ControlImportAccountSettings()
			: base()
		{
			InitializeComponent();
		}

		#endregion
		#region Properties

		/// <summary>
		/// Write-only: each assignment clears the combo box before adding the new list, so entries
		/// from an earlier assignment are never kept or merged.
		/// </summary>
		internal System.Collections.Generic.List<IMandatoryClient> Clients
		{
			set 
			{
				_comboBoxClient.Clear();
				_comboBoxClient.Add(value);
			}
		}

		internal IMandatoryClient SelectedClient
		{
			get
			{
				// Yields null when nothing is selected or when the selected object is not an
				// IMandatoryClient.
				return _comboBoxClient.Selected as IMandatoryClient;
			}
			set
			{
				_comboBoxClient.Selected = value;
			}
		}

		#endregion
		#region Event-Methode
		private void OnSelectedClientChanged()
		{
			// Raising is skipped when no handler is attached, so a change with no subscribers does
			// nothing here.
			if (SelectedClientChanged != null)
			{
				SelectedClientChanged(this, EventArgs.Empty);
			}
		}
		#endregion
		#region Control-Event-Methoden

		/// <summary>
		/// Bridges the combo box's Changed event, wired in InitializeComponent, to
		/// SelectedClientChanged.
		/// </summary>
		private void _comboBoxClient_Changed( object sender, EventArgs e)
		{
			OnSelectedClientChanged();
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
			_panelClient = new System.Windows.Forms.Panel();
			_comboBoxClient = new ComboBoxVisibleUniqueObjectExtended();
			_labelClient = new System.Windows.Forms.Label();
			c1XLBook1 = new C1XLBook();
			_groupBoxSettings.SuspendLayout();
			_panelSettings.SuspendLayout();
			_panelButtons.SuspendLayout();
			_panelClient.SuspendLayout();
			SuspendLayout();
			// 
			// _groupBoxSettings
			// 
			_groupBoxSettings.Controls.Add(_panelClient);
			_groupBoxSettings.Controls.Add(_labelDescription);
			// 
			// _labelDescription
			// 
			_labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
			_labelDescription.Location = new System.Drawing.Point(8, 21);
			_labelDescription.Name = "_labelDescription";
			_labelDescription.Size = new System.Drawing.Size(571, 24);
			_labelDescription.TabIndex = 32;
			_labelDescription.Text = "In welchen Mandanten soll der Kontenrahmen importiert werden?";
			// 
			// _panelClient
			// 
			_panelClient.Controls.Add(_comboBoxClient);
			_panelClient.Controls.Add(_labelClient);
			_panelClient.Dock = System.Windows.Forms.DockStyle.Top;
			_panelClient.Location = new System.Drawing.Point(8, 45);
			_panelClient.Name = "_panelClient";
			_panelClient.Size = new System.Drawing.Size(571, 21);
			_panelClient.TabIndex = 33;
			// 
			// _comboBoxClient
			// 
			_comboBoxClient.Dock = System.Windows.Forms.DockStyle.Fill;
			_comboBoxClient.Location = new System.Drawing.Point(96, 0);
			_comboBoxClient.MinDropDownWidth = 200;
			_comboBoxClient.Name = "_comboBoxClient";
			_comboBoxClient.SelectedIndex = -1;
			_comboBoxClient.Size = new System.Drawing.Size(475, 21);
			_comboBoxClient.TabIndex = 4;
			_comboBoxClient.Changed += new System.EventHandler(this._comboBoxClient_Changed);
			// 
			// _labelClient
			// 
			_labelClient.Dock = System.Windows.Forms.DockStyle.Left;
			padding.Bottom = 1;
			_labelClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_labelClient.Location = new System.Drawing.Point(0, 0);
			_labelClient.Name = "_labelClient";
			_labelClient.Padding = padding;
			_labelClient.Size = new System.Drawing.Size(96, 21);
			_labelClient.TabIndex = 3;
			_labelClient.Text = "&Mandant:";
			_labelClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// c1XLBook1
			// 
			c1XLBook1.CompatibilityMode = C1.C1Excel.CompatibilityMode.Excel2007;
			// 
			// ControlImportAccountSettings
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			FileFilter = "MFPA Lohndatei|*.csv";
			Name = "ControlImportAccountSettings";
			Ready = true;
			_groupBoxSettings.ResumeLayout(false);
			_panelSettings.ResumeLayout(false);
			_panelButtons.ResumeLayout(false);
			_panelClient.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
		#region Simple fields and properties

		private System.Windows.Forms.Label _labelDescription;
		private System.Windows.Forms.Panel _panelClient;
		private ComboBoxVisibleUniqueObjectExtended _comboBoxClient;
		private System.Windows.Forms.Label _labelClient;
		private System.ComponentModel.IContainer components;
		private C1XLBook c1XLBook1;
		#endregion	
	}
}
