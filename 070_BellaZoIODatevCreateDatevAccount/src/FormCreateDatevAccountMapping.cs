/*
 * A WinForms dialog for mapping an account to a Datev account, driven by a
 * ViewModelCreateDatevAccountMapping held in a BindingSource. Setting ViewModel fills the controls
 * from it, then subscribes to PropertyChanged so that list or selection changes in the view model
 * reach the Datev combo box. Combo selection changes flow back into the view model. The "Neu"
 * button raises DemandCreateDatevAccount with the view model.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

using BellaZo.IO.Datev.Lib;

namespace BellaZo.IO.Datev.CreateDatevAccountMapping
{
	public class FormCreateDatevAccountMapping : FormDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
		private System.Windows.Forms.Label _labelBellaZoAccount;
		private System.Windows.Forms.Label _labelMapping;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxBellaZoAccount;
		private BellaZo.IO.Datev.Lib.ControlMappingDirection _controlMappingDirection;
		private System.Windows.Forms.BindingSource _bindingSource;
		private System.Windows.Forms.Label _labelDatevAccount;
		private System.Windows.Forms.Label _labelDatev;

		private BellaZo.IO.Datev.Lib.ControlAccountType _controlAccountType;
		private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxDatevAccount;
		protected System.Windows.Forms.Button _buttonNew;

		public FormCreateDatevAccountMapping()
			: base()
		{
			InitializeComponent();
			_buttonNew.Click += ButtonNew_Click;
			_comboBoxDatevAccount.SelectedChanged += ComboBoxDatevAccount_SelectedChanged;
		}

		/// <summary>
		/// Raised from the "Neu" button. If a handler changes DatevAccounts or DatevAccount,
		/// ViewModel_PropertyChanged refreshes the combo box.
		/// </summary>
		public event EventHandler<TypedEventArgs<ViewModelCreateDatevAccountMapping>> DemandCreateDatevAccount;

		public IDatevAccount DatevAccount
		{
			// The as-cast yields null when nothing is selected or the selection is no
			// IDatevAccount.
			get { return _comboBoxDatevAccount.Selected as IDatevAccount; }
			set { _comboBoxDatevAccount.Selected = value; }
		}

		public ViewModelCreateDatevAccountMapping ViewModel
		{
			get { return (ViewModelCreateDatevAccountMapping)_bindingSource.DataSource; }
			set
			{
				// A null value is ignored, so the previous view model stays bound.
				if (value != null)
				{
					_bindingSource.DataSource = value;
					InitializeControlBellaZoAccount();
					InitializeControlAccountType();
					InitializeControlDatevAccounts();
					// Subscribed after the controls are filled, so the initial fill triggers no
					// handler.
					ViewModel.PropertyChanged += ViewModel_PropertyChanged;
				}
			}
		}

		private void OnDemandCreateDatevAccount()
		{
			if (DemandCreateDatevAccount != null)
			{
				DemandCreateDatevAccount(this, new TypedEventArgs<ViewModelCreateDatevAccountMapping>(ViewModel));
			}
		}

		private void ButtonNew_Click(object sender, EventArgs e)
		{
			OnDemandCreateDatevAccount();
		}
		private void ComboBoxDatevAccount_SelectedChanged(object sender, EventArgs e)
		{
			if (ViewModel != null)
			{
				ViewModel.DatevAccount = DatevAccount;
			}
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "DatevAccounts":
					InitializeControlDatevAccounts();
					break;
				case "DatevAccount":
					// Keeps the combo box in step when the view model picks the account itself.
					_comboBoxDatevAccount.Selected = ViewModel.DatevAccount;
					break;
			}
		}

		private void InitializeControlAccountType()
		{
			_controlAccountType.AllowTypeImpersonalAccount = ViewModel.IsImpersonalAccountAllowed;
			_controlAccountType.AllowTypePersonalAccount = ViewModel.IsPersonalAccountAllowed;
			_controlAccountType.AllowTypeCost1 = ViewModel.IsCost1Allowed;
			_controlAccountType.AllowTypeCost2 = ViewModel.IsCost2Allowed;
		}

		/// <summary>
		/// The designer disables this combo box and makes it read-only, so it only shows this one
		/// account.
		/// </summary>
		private void InitializeControlBellaZoAccount()
		{
			_comboBoxBellaZoAccount.Add(ViewModel.BellaZoAccount);
			_comboBoxBellaZoAccount.Selected = ViewModel.BellaZoAccount;
		}

		private void InitializeControlDatevAccounts()
		{
			// Clearing first makes a refresh replace the list rather than append to it.
			_comboBoxDatevAccount.Clear();
			_comboBoxDatevAccount.Add(ViewModel.DatevAccounts);
		}

		/// <summary>
		/// components owns _bindingSource, so this disposes it as well.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// The account type, mapping direction and CanAcceptDialog bindings use OnPropertyChanged,
		/// so edits reach the view model at once. Status uses the default update mode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._buttonNew = new System.Windows.Forms.Button();
			this._comboBoxDatevAccount = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			this._labelDatevAccount = new System.Windows.Forms.Label();
			this._labelDatev = new System.Windows.Forms.Label();
			this._labelBellaZoAccount = new System.Windows.Forms.Label();
			this._labelMapping = new System.Windows.Forms.Label();
			this._comboBoxBellaZoAccount = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
			this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._controlMappingDirection = new BellaZo.IO.Datev.Lib.ControlMappingDirection();
			this._controlAccountType = new BellaZo.IO.Datev.Lib.ControlAccountType();
			this._panelContent.SuspendLayout();
			this._tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelButtons
			// 
			this._panelButtons.Location = new System.Drawing.Point(0, 284);
			this._panelButtons.Size = new System.Drawing.Size(695, 40);
			// 
			// _panelContent
			// 
			this._panelContent.Controls.Add(this._tableLayoutPanel);
			this._panelContent.Size = new System.Drawing.Size(695, 284);
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.ColumnCount = 6;
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104f));
			this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tableLayoutPanel.Controls.Add(this._buttonNew, 5, 1);
			this._tableLayoutPanel.Controls.Add(this._comboBoxDatevAccount, 1, 2);
			this._tableLayoutPanel.Controls.Add(this._labelDatevAccount, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._labelDatev, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._labelBellaZoAccount, 0, 4);
			this._tableLayoutPanel.Controls.Add(this._labelMapping, 0, 3);
			this._tableLayoutPanel.Controls.Add(this._comboBoxBellaZoAccount, 1, 4);
			this._tableLayoutPanel.Controls.Add(this._controlMappingDirection, 0, 5);
			this._tableLayoutPanel.Controls.Add(this._controlAccountType, 0, 1);
			this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 7;
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tableLayoutPanel.Size = new System.Drawing.Size(679, 260);
			this._tableLayoutPanel.TabIndex = 0;
			// 
			// _buttonNew
			// 
			this._buttonNew.Dock = DockStyle.Right;
			this._buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._buttonNew.Location = new System.Drawing.Point(627, 24);
			this._buttonNew.Margin = new System.Windows.Forms.Padding(0);
			this._buttonNew.Name = "_buttonNew";
			this._buttonNew.Size = new System.Drawing.Size(52, 24);
			this._buttonNew.TabIndex = 10;
			this._buttonNew.Text = "&Neu";
			// 
			// _comboBoxDatevAccount
			// 
			this._tableLayoutPanel.SetColumnSpan(this._comboBoxDatevAccount, 5);
			this._comboBoxDatevAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxDatevAccount.Location = new System.Drawing.Point(104, 48);
			this._comboBoxDatevAccount.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxDatevAccount.MinDropDownWidth = 200;
			this._comboBoxDatevAccount.Name = "_comboBoxDatevAccount";
			this._comboBoxDatevAccount.SelectedIndex = -1;
			this._comboBoxDatevAccount.Size = new System.Drawing.Size(575, 24);
			this._comboBoxDatevAccount.TabIndex = 9;
			// 
			// _labelDatevAccount
			// 
			this._labelDatevAccount.AutoSize = true;
			this._labelDatevAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDatevAccount.Location = new System.Drawing.Point(0, 48);
			this._labelDatevAccount.Margin = new System.Windows.Forms.Padding(0);
			this._labelDatevAccount.Name = "_labelDatevAccount";
			this._labelDatevAccount.Size = new System.Drawing.Size(104, 24);
			this._labelDatevAccount.TabIndex = 8;
			this._labelDatevAccount.Text = "Konto:";
			this._labelDatevAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _labelDatev
			// 
			this._labelDatev.AutoSize = true;
			this._labelDatev.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDatev.Location = new System.Drawing.Point(0, 0);
			this._labelDatev.Margin = new System.Windows.Forms.Padding(0);
			this._labelDatev.Name = "_labelDatev";
			this._labelDatev.Size = new System.Drawing.Size(104, 24);
			this._labelDatev.TabIndex = 7;
			this._labelDatev.Text = "Datev:";
			this._labelDatev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _labelBellaZoAccount
			// 
			this._labelBellaZoAccount.AutoSize = true;
			this._labelBellaZoAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelBellaZoAccount.Location = new System.Drawing.Point(0, 96);
			this._labelBellaZoAccount.Margin = new System.Windows.Forms.Padding(0);
			this._labelBellaZoAccount.Name = "_labelBellaZoAccount";
			this._labelBellaZoAccount.Size = new System.Drawing.Size(104, 24);
			this._labelBellaZoAccount.TabIndex = 3;
			this._labelBellaZoAccount.Text = "BellaZo:";
			this._labelBellaZoAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _labelMapping
			// 
			this._labelMapping.AutoSize = true;
			this._labelMapping.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelMapping.Location = new System.Drawing.Point(0, 72);
			this._labelMapping.Margin = new System.Windows.Forms.Padding(0);
			this._labelMapping.Name = "_labelMapping";
			this._labelMapping.Size = new System.Drawing.Size(104, 24);
			this._labelMapping.TabIndex = 2;
			this._labelMapping.Text = "Zuordnung:";
			this._labelMapping.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _comboBoxBellaZoAccount
			// 
			this._tableLayoutPanel.SetColumnSpan(this._comboBoxBellaZoAccount, 5);
			this._comboBoxBellaZoAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBoxBellaZoAccount.Enabled = false;
			this._comboBoxBellaZoAccount.Location = new System.Drawing.Point(104, 96);
			this._comboBoxBellaZoAccount.Margin = new System.Windows.Forms.Padding(0);
			this._comboBoxBellaZoAccount.MinDropDownWidth = 200;
			this._comboBoxBellaZoAccount.Name = "_comboBoxBellaZoAccount";
			this._comboBoxBellaZoAccount.ReadOnly = true;
			this._comboBoxBellaZoAccount.SelectedIndex = -1;
			this._comboBoxBellaZoAccount.Size = new System.Drawing.Size(575, 24);
			this._comboBoxBellaZoAccount.TabIndex = 4;
			// 
			// _bindingSource
			// 
			this._bindingSource.DataSource = typeof(ViewModelCreateDatevAccountMapping);
			// 
			// _controlMappingDirection
			// 
			this._tableLayoutPanel.SetColumnSpan(this._controlMappingDirection, 4);
			this._controlMappingDirection.ContextMain = null;
			this._controlMappingDirection.DataBindings.Add(new System.Windows.Forms.Binding("DirectionToExtern", this._bindingSource, "IsDirectionToExternalEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlMappingDirection.DataBindings.Add(new System.Windows.Forms.Binding("DirectionToBellaZoEnabled", this._bindingSource, "IsDirectionToBellaZoEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlMappingDirection.DataBindings.Add(new System.Windows.Forms.Binding("DirectionUndirectedEnabled", this._bindingSource, "IsDirectionUndirectedEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlMappingDirection.DataBindings.Add(new System.Windows.Forms.Binding("MappingDirection", this._bindingSource, "MappingDirection", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlMappingDirection.DefaultContextMenuStrip = null;
			this._controlMappingDirection.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlMappingDirection.Location = new System.Drawing.Point(0, 120);
			this._controlMappingDirection.MappingDirection = BellaZo.IO.Datev.Lib.MappingDirection.Undirected;
			this._controlMappingDirection.Margin = new System.Windows.Forms.Padding(0);
			this._controlMappingDirection.Name = "_controlMappingDirection";
			this._controlMappingDirection.Size = new System.Drawing.Size(416, 24);
			this._controlMappingDirection.TabIndex = 5;
			// 
			// _controlAccountType
			// 
			this._controlAccountType.AccountType = DatevAccountType.ImpersonalAccount;
			this._controlAccountType.AllowTypeCost1 = false;
			this._controlAccountType.AllowTypeCost2 = false;
			this._controlAccountType.AllowTypeImpersonalAccount = false;
			this._controlAccountType.AllowTypePersonalAccount = false;
			this._tableLayoutPanel.SetColumnSpan(this._controlAccountType, 5);
			this._controlAccountType.ContextMain = null;
			this._controlAccountType.DataBindings.Add(new System.Windows.Forms.Binding("AccountType", this._bindingSource, "DatevAccountType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlAccountType.DefaultContextMenuStrip = null;
			this._controlAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountType.Location = new System.Drawing.Point(0, 24);
			this._controlAccountType.Margin = new System.Windows.Forms.Padding(0);
			this._controlAccountType.Name = "_controlAccountType";
			this._controlAccountType.Size = new System.Drawing.Size(520, 24);
			this._controlAccountType.TabIndex = 6;
			// 
			// FormCreateDatevAccountMapping
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new System.Drawing.Size(695, 346);
			this.DataBindings.Add(new System.Windows.Forms.Binding("CanAcceptDialog", this._bindingSource, "CanAccept", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new System.Windows.Forms.Binding("Status", this._bindingSource, "Status", true));
			this.Name = "FormCreateDatevAccountMapping";
			this.Text = "Kontenzuordnung anlegen";
			this._panelContent.ResumeLayout(false);
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
