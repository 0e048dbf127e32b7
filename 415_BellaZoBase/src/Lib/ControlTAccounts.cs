/*
 * A Windows Forms user control that shows one account control per distinct account found in an
 * accounting circle's rows, inside a scrolling flow panel, and tracks the row the user last
 * selected. Add checks its argument and runs Show. Show creates any missing account controls,
 * hands each row account to its account's control, then applies the visibility flags. The
 * _controls dictionary outlives each Add, so later circles reuse controls already made for the
 * same accounts. Each ShowDegree property reapplies visibility at once, and every child control's
 * Changed event feeds Selected.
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
	/// <summary>
	/// ControlTAccounts kontroll.
	/// </summary>
	public sealed class ControlTAccounts : ControlStandard, ISettingAccountDegrees, INotifyPropertyChanged
	{

		#region evenemang

		/// <summary>
		/// Insamlas om det sker förändring i någon av SAccount kontrollerna.
		/// </summary>
		private void _control_Changed(Object sender, EventArgs e)
		{

			// Selected follows whichever child control raised Changed last; nothing here clears
			// the other controls' selections.
			this._selected = ((ControlAccountBase)sender).Selected;
			
			OnChanged();
			
		}

		#endregion

		#region egenskaper

		/// <summary>
		/// Konteringsrad. Länken till konteringsraden är null om inget konto markerats.
		/// </summary>
		public AccountingRowAccount Selected
		{
			// Null until some child control has raised Changed, or when that control reported no
			// selection.
			get { return this._selected; }
		}

		#endregion

		public void Add(AccountingCircle accountingCircle)
		{
			
			if (accountingCircle == null) {
				throw new ArgumentNullException("accountingCircle");
			}
			
			this.Show(accountingCircle);
			
		}
		#region privata funktioner
		
		private void CreateAccountControls(AccountingCircle accountingCircle)
		{
			
			// Flattens every row's row accounts into their accounts. Distinct relies on IAccount
			// equality, so an account used on several rows gets a single control. An account
			// matching none of the three interfaces below gets no control.
			List<IAccount> accounts = accountingCircle.GetAccountingRows().SelectMany(r => r.GetAccountingRowAccounts()).Select(a => a.Account).Distinct().ToList();
			
			IEnumerable<IMainAccount> mainAccounts = accounts.OfType<IMainAccount>();
			
			IEnumerable<IInternalAccount> degreeAccounts = accounts.OfType<IInternalAccount>();

			IEnumerable<IOpenItemAccount> openItemAccounts = accounts.OfType<IOpenItemAccount>();
			
			foreach (IMainAccount mainAccount in mainAccounts) {
				// The ContainsKey check stops repeated Add calls from creating a second control
				// for an account already shown. Main accounts use ControlTAccount, while internal
				// and open-item accounts below use ControlSAccount with their own colours.
				if (!this._controls.ContainsKey(mainAccount)) {
					ControlTAccount controlAccount = new ControlTAccount { ForeColor = Constants.ColorMain };
					this._controls.Add(mainAccount, controlAccount);
					controlAccount.Account = mainAccount;
					controlAccount.Changed += this._control_Changed;
					this._flowLayoutPanel.Controls.Add(controlAccount);
				}
			}
			
			
			foreach (IInternalAccount degreeAccount in degreeAccounts) {
				if (!this._controls.ContainsKey(degreeAccount)) {
					ControlSAccount controlAccount = new ControlSAccount {ForeColor = Constants.ColorInternal};
					this._controls.Add(degreeAccount, controlAccount);
					controlAccount.Account = degreeAccount;
					controlAccount.Changed += this._control_Changed;
					this._flowLayoutPanel.Controls.Add(controlAccount);
				}
			}

			foreach (IOpenItemAccount openItemAccount in openItemAccounts)
			{
				if (!this._controls.ContainsKey(openItemAccount))
				{
					ControlSAccount controlAccount = new ControlSAccount { ForeColor = Constants.ColorOpenItem };
					this._controls.Add(openItemAccount, controlAccount);
					controlAccount.Account = openItemAccount;
					controlAccount.Changed += this._control_Changed;
					this._flowLayoutPanel.Controls.Add(controlAccount);
				}
			}

		}
		
		private void CreateRows(AccountingCircle accountingCircle)
		{
			
			foreach (AccountingRowAccount accountingRowAccount in accountingCircle.GetAccountingRowAccounts()) {
				// Indexes _controls directly, so each row account's account must already have a
				// control from CreateAccountControls; otherwise the lookup throws
				// KeyNotFoundException.
				this._controls[accountingRowAccount.Account].Add(accountingRowAccount);
			}
			
		}
		
		private void Show(AccountingCircle accountingCircle)
		{
			
			// Order matters: controls must exist before rows are assigned, and visibility comes
			// last so new controls pick up the current flags.
			CreateAccountControls(accountingCircle);
			
			CreateRows(accountingCircle);
			
			UpdateVisibility();
			
		}
		
		#endregion
		
		
		private void UpdateVisibility()
		{

			foreach (var accountControlsControl in this._controls.Values)
			{
				// Double follows ShowDegreeMain, Internal follows ShowDegreeInternal and OpenItem
				// follows ShowDegreeOpenItem. A control with any other degree keeps its
				// visibility. Because the flags start false, controls of these degrees stay hidden
				// until a flag is set.
				if (accountControlsControl.Account.Degree == AccountDegree.Double)
				{
					accountControlsControl.Visible = this._showDegreeMain;
				}

				if (accountControlsControl.Account.Degree == AccountDegree.Internal)
				{
					accountControlsControl.Visible = this._showDegreeDegreeInternal;
				}

				if (accountControlsControl.Account.Degree == AccountDegree.OpenItem)
				{
					accountControlsControl.Visible = this._showDegreeOpenItem;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region privata fält

		// AccountDegree
		
		private bool _showDegreeDegreeInternal;

		private bool _showDegreeMain;

		private bool _showDegreeOpenItem;

		private AccountingRowAccount _selected;
		
		#endregion

		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private FlowLayoutPanel _flowLayoutPanel;

        /// <summary>
        /// Designer supporterar metoden - använd inte
        /// Metodinnehållet här får inte ändras med kodeditorn.
        /// </summary>
        private void InitializeComponent()
		{
			this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// _flowLayoutPanel
			// 
			this._flowLayoutPanel.AutoScroll = true;
			this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._flowLayoutPanel.Name = "_flowLayoutPanel";
			this._flowLayoutPanel.Size = new System.Drawing.Size(150, 150);
			this._flowLayoutPanel.TabIndex = 0;
			// 
			// ControlTAccounts
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._flowLayoutPanel);
			this.Name = "ControlTAccounts";
			this.ResumeLayout(false);
		}

		public bool ShowDegreeInternal
		{
			get => this._showDegreeDegreeInternal;
			set
			{
				this._showDegreeDegreeInternal = value;
				UpdateVisibility();
			}
		}

		public bool ShowDegreeMain
		{
			get => this._showDegreeMain;
			set
			{
				this._showDegreeMain = value;
				UpdateVisibility();
			}
		}

		public bool ShowDegreeOpenItem
		{
			get => this._showDegreeOpenItem;
			set
			{
				this._showDegreeOpenItem = value;
				UpdateVisibility();
			}
		}
		
		#region konstruktorer
		
        /// <summary>
		/// Skapar en instans av en ControlTAccounts.
		/// </summary>
		public ControlTAccounts()
		{

			InitializeComponent();

		}
		
		#endregion

		/// <summary>
		/// Maps each shown account to its control; nothing here removes entries, so the map grows
		/// across Add calls.
		/// </summary>
		private readonly Dictionary<IAccount, ControlAccountBase> _controls = new Dictionary<IAccount, ControlAccountBase>();
	}
}
