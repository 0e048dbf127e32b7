/*
 * Shows a dialog for creating a Datev account, backed by a ViewModelCreateDatevAccount. Assigning
 * ViewModel makes it the binding source's data source. The embedded account control is then bound
 * to the view model's AccountName, RawAccountNumber and AccountType. The form's Status and
 * CanAcceptDialog follow the view model's Status and CanAccept.
 */
#region Using directives

using System.Windows.Forms;

using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

#endregion


namespace BellaZo.IO.Datev.CreateDatevAccount
{
	public class FormCreateDatevAccount : FormDialog
	{
		private global::System.ComponentModel.IContainer components;
		private BindingSource _bindingSource;
		private ControlDatevAccount _controlDatevAccount;
		
		#region Constructions and Destructions
		
		public FormCreateDatevAccount()
		{
			InitializeComponent();
		}
		
		#endregion
		
		#region Public Properties
		
		public ViewModelCreateDatevAccount ViewModel
		{
			// Read only after a view model has been assigned; until then DataSource holds the view
			// model type, so the cast throws.
			get { return (ViewModelCreateDatevAccount)_bindingSource.DataSource; }
			set
			{
				// A null value is ignored, keeping the previous view model and allow flags.
				if (null != value)
				{
					_bindingSource.DataSource = value;
					// Must follow the assignment, since Initialize reads through ViewModel.
					Initialize();
				}
			}
		}
		
		#endregion
		
		#region Private Properties
		
		#endregion
		
		#region Private Functions
		
		private void Initialize()
		{
			// The allow flags are computed only here, when a view model is set, not when the bound
			// account type later changes.
			_controlDatevAccount.AccountType = ViewModel.AccountType;
			// An impersonal or personal preset allows both kinds of accounts; a Cost1 or Cost2
			// preset allows only that cost type.
			_controlDatevAccount.AllowTypeImpersonalAccount = (ViewModel.AccountType == DatevAccountType.ImpersonalAccount) || (ViewModel.AccountType == DatevAccountType.PersonalAccount);
			_controlDatevAccount.AllowTypePersonalAccount = (ViewModel.AccountType == DatevAccountType.ImpersonalAccount) || (ViewModel.AccountType == DatevAccountType.PersonalAccount);
			_controlDatevAccount.AllowTypeCost1 = (ViewModel.AccountType == DatevAccountType.Cost1Account);
			_controlDatevAccount.AllowTypeCost2 = (ViewModel.AccountType == DatevAccountType.Cost2Account);
		}
		
		#endregion
		
		protected override void Dispose(bool disposing)
		{
			// components owns the binding source, so disposing it releases that too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this._bindingSource = new global::System.Windows.Forms.BindingSource(this.components);
			this._controlDatevAccount = new BellaZo.IO.Datev.Lib.ControlDatevAccount();
			this._panelContent.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
			this.SuspendLayout();
			//
			// _panelButtons
			//
			this._panelButtons.Location = new global::System.Drawing.Point(0, 138);
			this._panelButtons.Size = new global::System.Drawing.Size(492, 40);
			//
			// _panelContent
			//
			this._panelContent.Controls.Add(this._controlDatevAccount);
			this._panelContent.Size = new global::System.Drawing.Size(492, 138);
			//
			// _bindingSource
			//
			this._bindingSource.DataSource = typeof(ViewModelCreateDatevAccount);
			//
			// _controlDatevAccount
			//
			this._controlDatevAccount.AccountName = "";
			this._controlDatevAccount.AccountNumber = "";
			this._controlDatevAccount.AccountType = BellaZo.IO.Datev.Lib.DatevAccountType.ImpersonalAccount;
			this._controlDatevAccount.AllowTypeCost1 = false;
			this._controlDatevAccount.AllowTypeCost2 = false;
			this._controlDatevAccount.AllowTypeImpersonalAccount = false;
			this._controlDatevAccount.AllowTypePersonalAccount = false;
			this._controlDatevAccount.ContextMain = null;
			this._controlDatevAccount.DataBindings.Add(new global::System.Windows.Forms.Binding("AccountName", this._bindingSource, "AccountName", true, global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlDatevAccount.DataBindings.Add(new global::System.Windows.Forms.Binding("AccountNumber", this._bindingSource, "RawAccountNumber", true, global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlDatevAccount.DataBindings.Add(new global::System.Windows.Forms.Binding("AccountType", this._bindingSource, "AccountType", true, global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this._controlDatevAccount.DefaultContextMenuStrip = null;
			this._controlDatevAccount.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this._controlDatevAccount.EditableAccountNumber = true;
			this._controlDatevAccount.EditableAccountType = true;
			this._controlDatevAccount.Location = new global::System.Drawing.Point(8, 16);
			this._controlDatevAccount.Name = "_controlDatevAccount";
			this._controlDatevAccount.Size = new global::System.Drawing.Size(476, 114);
			this._controlDatevAccount.TabIndex = 0;
			//
			// FormCreateDatevAccount
			//
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CanAcceptDialog = true;
			this.ClientSize = new global::System.Drawing.Size(492, 200);
			this.DataBindings.Add(new global::System.Windows.Forms.Binding("Status", this._bindingSource, "Status", true, global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new global::System.Windows.Forms.Binding("CanAcceptDialog", this._bindingSource, "CanAccept", true));
			this.Name = "FormCreateDatevAccount";
			this.Text = "Datev-Konto anlegen";
			this._panelContent.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
