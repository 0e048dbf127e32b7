/*
 * Adds four check boxes to the inherited settings group that choose which fields of existing
 * accounting units an import overwrites. Each Update property reads its box when asked rather than
 * caching, so it always reflects the current state of the box.
 */
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Controls
{
	public class ControlImportAccountingUnitSettings : ControlFileIO
	{
		#region Required designer variable.
		/// <summary>
		/// Nothing in the shown code assigns this container, so Dispose finds it null and skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region Constructors

		public ControlImportAccountingUnitSettings()
			: base()
		{
			InitializeComponent();
		}
		#endregion
		#region Properties

		public bool UpdateName => _checkBoxUpdateName.Checked;
		public bool UpdateFactor => _checkBoxUpdateFactor.Checked;
		public bool UpdateAbbreviation => _checkBoxUpdateAbbreviation.Checked;
		public bool UpdateDescription => _checkBoxUpdateDescription.Checked;
		/// <summary>
		/// True when at least one box is checked. With the designer defaults (name and description
		/// checked) it is true, and it turns false only once all four are cleared.
		/// </summary>
		public bool UpdateRequested => UpdateName || UpdateFactor || UpdateAbbreviation || UpdateDescription;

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
            _tableLayoutPnelOptions = new System.Windows.Forms.TableLayoutPanel();
            _checkBoxUpdateName = new System.Windows.Forms.CheckBox();
            _checkBoxUpdateFactor = new System.Windows.Forms.CheckBox();
            _checkBoxUpdateAbbreviation = new System.Windows.Forms.CheckBox();
            _checkBoxUpdateDescription = new System.Windows.Forms.CheckBox();
            _groupBoxSettings.SuspendLayout();
            _panelSettings.SuspendLayout();
            _panelButtons.SuspendLayout();
            _tableLayoutPnelOptions.SuspendLayout();
            SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            _groupBoxSettings.Controls.Add(_tableLayoutPnelOptions);
            // 
            // _tableLayoutPnelOptions
            // 
            _tableLayoutPnelOptions.ColumnCount = 2;
            _tableLayoutPnelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            _tableLayoutPnelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tableLayoutPnelOptions.Controls.Add(_checkBoxUpdateDescription, 0, 3);
            _tableLayoutPnelOptions.Controls.Add(_checkBoxUpdateAbbreviation, 0, 2);
            _tableLayoutPnelOptions.Controls.Add(_checkBoxUpdateFactor, 0, 1);
            _tableLayoutPnelOptions.Controls.Add(_checkBoxUpdateName, 0, 0);
            _tableLayoutPnelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPnelOptions.Location = new System.Drawing.Point(8, 21);
            _tableLayoutPnelOptions.Name = "_tableLayoutPnelOptions";
            _tableLayoutPnelOptions.RowCount = 5;
            _tableLayoutPnelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPnelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPnelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPnelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPnelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPnelOptions.Size = new System.Drawing.Size(571, 159);
            _tableLayoutPnelOptions.TabIndex = 0;
            // 
            // _checkBoxUpdateName
            // 
            _checkBoxUpdateName.AutoSize = true;
            _checkBoxUpdateName.Checked = true;
            _checkBoxUpdateName.CheckState = System.Windows.Forms.CheckState.Checked;
            _checkBoxUpdateName.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkBoxUpdateName.Location = new System.Drawing.Point(3, 5);
            _checkBoxUpdateName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            _checkBoxUpdateName.Name = "_checkBoxUpdateName";
            _checkBoxUpdateName.Size = new System.Drawing.Size(154, 16);
            _checkBoxUpdateName.TabIndex = 0;
            _checkBoxUpdateName.Text = "Name aktualisieren";
            _checkBoxUpdateName.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateFactor
            // 
            _checkBoxUpdateFactor.AutoSize = true;
            _checkBoxUpdateFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkBoxUpdateFactor.Location = new System.Drawing.Point(3, 29);
            _checkBoxUpdateFactor.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            _checkBoxUpdateFactor.Name = "_checkBoxUpdateFactor";
            _checkBoxUpdateFactor.Size = new System.Drawing.Size(154, 16);
            _checkBoxUpdateFactor.TabIndex = 1;
            _checkBoxUpdateFactor.Text = "Faktor aktualisieren";
            _checkBoxUpdateFactor.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateAbbreviation
            // 
            _checkBoxUpdateAbbreviation.AutoSize = true;
            _checkBoxUpdateAbbreviation.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkBoxUpdateAbbreviation.Location = new System.Drawing.Point(3, 53);
            _checkBoxUpdateAbbreviation.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            _checkBoxUpdateAbbreviation.Name = "_checkBoxUpdateAbbreviation";
            _checkBoxUpdateAbbreviation.Size = new System.Drawing.Size(154, 16);
            _checkBoxUpdateAbbreviation.TabIndex = 2;
            _checkBoxUpdateAbbreviation.Text = "Kurzzeichen aktualisieren";
            _checkBoxUpdateAbbreviation.UseVisualStyleBackColor = true;
            // 
            // _checkBoxUpdateDescription
            // 
            _checkBoxUpdateDescription.AutoSize = true;
            _checkBoxUpdateDescription.Checked = true;
            _checkBoxUpdateDescription.CheckState = System.Windows.Forms.CheckState.Checked;
            _checkBoxUpdateDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkBoxUpdateDescription.Location = new System.Drawing.Point(3, 77);
            _checkBoxUpdateDescription.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            _checkBoxUpdateDescription.Name = "_checkBoxUpdateDescription";
            _checkBoxUpdateDescription.Size = new System.Drawing.Size(154, 16);
            _checkBoxUpdateDescription.TabIndex = 3;
            _checkBoxUpdateDescription.Text = "Beschreibung aktualisieren";
            _checkBoxUpdateDescription.UseVisualStyleBackColor = true;
            // 
            // ControlImportAccountingUnitSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "ControlImportAccountingUnitSettings";
            Ready = true;
            _groupBoxSettings.ResumeLayout(false);
            _panelSettings.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _tableLayoutPnelOptions.ResumeLayout(false);
            _tableLayoutPnelOptions.PerformLayout();
            ResumeLayout(false);

		}

		#endregion
		#region Simple fields and properties

		private TableLayoutPanel _tableLayoutPnelOptions;
		private CheckBox _checkBoxUpdateName;
		private CheckBox _checkBoxUpdateDescription;
		private CheckBox _checkBoxUpdateAbbreviation;
		private CheckBox _checkBoxUpdateFactor;
		#endregion
	}
}
