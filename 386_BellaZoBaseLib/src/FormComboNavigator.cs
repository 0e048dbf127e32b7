/*
 * Dialog that wraps a ControlNavigator so the user can pick an account, narrowed by mandatory
 * client, account type and degree. The properties pass straight through to the navigator. Whether
 * the dialog may be accepted is recomputed after each account change. The rule depends on whether
 * an account was preset through the Account property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class FormComboNavigator : FormDialog
	{
		private System.ComponentModel.IContainer components;
		private ControlNavigator _controlNavigator;
		/// <summary>
		/// Set by the Account setter; when true, the dialog may be accepted even with no account
		/// chosen.
		/// </summary>
		private bool _allowAccountNotAssigned;

		public FormComboNavigator()
		{
			InitializeComponent();

			_controlNavigator.AccountChanged += ControlNavigator_AccountChanged;
		}

		#region Properties

		public IAccount Account
		{
			get { return _controlNavigator.Account; }
			set
			{ 
				_controlNavigator.Account = value;
				// Presetting a non-null account lets the dialog accept later even if the user
				// clears it. Presetting null, or never setting it, requires an account before
				// accepting.
				_allowAccountNotAssigned = _controlNavigator.Account != null;
			}
		}

		public AccountDegree AccountDegree
		{
			get { return _controlNavigator.AccountDegree; }
			set { _controlNavigator.AccountDegree = value; }
		}

		public IAccountType AccountType
		{
			get { return _controlNavigator.AccountType; }
			set { _controlNavigator.AccountType = value; }
		}

		public IMandatoryClient MandatoryClient
		{
			get { return _controlNavigator.MandatoryClient; }
			set { _controlNavigator.MandatoryClient = value; }
		}

		public Predicate<IAccount> PredicateAccount
		{
			get { return _controlNavigator.PredicateAccount; }
			set { _controlNavigator.PredicateAccount = value; }
		}

		public Predicate<IAccountType> PredicateAccountType
		{
			get { return _controlNavigator.PredicateAccountType; }
			set { _controlNavigator.PredicateAccountType = value; }
		}

		public bool ShowAccount
		{
			get { return _controlNavigator.ShowAccount; }
			set { _controlNavigator.ShowAccount = value; }
		}

		public bool ShowAccountDegree
		{
			get { return _controlNavigator.ShowAccountDegree; }
			set { _controlNavigator.ShowAccountDegree = value; }
		}

		public bool ShowAccountDegreeOpenItem
		{
			// Maps to the navigator's ShowAccountDegree5.
			get { return _controlNavigator.ShowAccountDegree5; }
			set { _controlNavigator.ShowAccountDegree5 = value; }
		}

		public bool ShowAccountType
		{
			get { return _controlNavigator.ShowAccountType; }
			set { _controlNavigator.ShowAccountType = value; }
		}

		public bool ShowMandatoryClient
		{
			get { return _controlNavigator.ShowMandatoryClient; }
			set { _controlNavigator.ShowMandatoryClient = value; }
		}

		#endregion	//	Properties

		public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			_controlNavigator.Add(mandatoryClients);
		}

		protected override void UpdateCanAccept()
		{
			// For example, when opened with a preset account, accepting stays allowed. When opened
			// without one, accepting is blocked until AccountChanged reports a non-null account.
			if (_allowAccountNotAssigned)
			{
				CanAccept(string.Empty);
			}
			else
			{
				if (_controlNavigator.Account != null)
				{
					CanAccept(string.Empty);
				}
				else
				{
					CanNotAccept(string.Empty);
				}
			}
		}

		private void ControlNavigator_AccountChanged(object sender, EventArgs e)
		{
			// Keeps the accept state in step with each account selection.
			UpdateCanAccept();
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
			this._controlNavigator = new ControlNavigator();
			this._panelContent.SuspendLayout();
			this.SuspendLayout();
			//
			// _panelButtons
			//
			this._panelButtons.Location = new System.Drawing.Point(0, 135);
			//
			// _panelContent
			//
			this._panelContent.Controls.Add(this._controlNavigator);
			this._panelContent.Size = new System.Drawing.Size(434, 135);
			//
			// _controlNavigator
			//
			this._controlNavigator.AutoCreateMenuForContext = false;
			this._controlNavigator.ContextMain = null;
			this._controlNavigator.DefaultContextMenuStrip = null;
			this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlNavigator.Location = new System.Drawing.Point(8, 16);
			this._controlNavigator.Name = "_controlNavigator";
			this._controlNavigator.Size = new System.Drawing.Size(418, 111);
			this._controlNavigator.TabIndex = 0;
			this._controlNavigator.TextLabelAccountType = "Konten&art:";
			//
			// FormComboNavigator
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(434, 197);
			this.Name = "FormComboNavigator";
			this.Text = "Konto auswählen";
			this._panelContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
