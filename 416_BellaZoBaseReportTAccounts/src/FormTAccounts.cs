/*
 * Shows one booking entry as a form: read-only header fields at the top and its T-accounts in a
 * tool strip container below. Add writes the entry into the header control and then hands it to
 * the T-account control, while the AddRange overloads fill the header's selection lists and decide
 * which of those fields are visible. The three account-degree settings are kept in step between
 * the context menu check marks and the T-account control. Each selection change in the T-account
 * control is pushed into the shared context. The context menu is created by InitializeComponent,
 * so it exists only after that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportTAccounts
{
	/// <summary>
	/// T-Konto-Formular als Register
	/// </summary>	
	public class FormTAccounts : FormStandard, ISettingAccountDegrees, INotifyPropertyChanged
	{
		#region members

		/// <summary>
		/// Receives the context menu in the constructor, and the selected row and its account on
		/// every Changed event of the T-account control.
		/// </summary>
		private readonly Context _context = new Context();
		private System.ComponentModel.IContainer components;
		private ContextMenuStrip _contextMenuStrip;
		private ToolStripMenuItem _toolStripMenuItemShowMain;
		private ToolStripMenuItem _toolStripMenuItemShowInternal;
		private ToolStripMenuItem _toolStripMenuItemShowOpenItem;
		private Panel _panelBottom;
		private ControlTAccounts _controlTAccounts;
		private ControlAccountingCircle _controlAccountingCircle;
		private ToolStripContainer _toolStripContainer;
		private ToolStripAccountDegrees _toolStripAccountDegrees;

		#endregion

		#region constructors and destructors

		/// <summary>
		/// Konstruktor
		/// </summary>
		public FormTAccounts()
		{
			InitializeComponent();
			// Must come after InitializeComponent, because _contextMenuStrip is still null before
			// that call.
			_context.ToolStrip = _contextMenuStrip;
		}
	
		#endregion
	
		#region public functions

		/// <summary>
		/// Buchungssatz hinzufügen
		/// </summary>
		/// <param name="accountingCircle">Buchungssatz</param>
		public void Add(AccountingCircle accountingCircle)
		{
			// The header is written first, so a null entry throws before the T-account control
			// ever receives it.
			this.ShowAccountingCircleData(accountingCircle);
			_controlTAccounts.Add(accountingCircle);
		}

		/// <summary>
		/// Buchungsbelegarten in der Bearbeitungsmaske der Buchungssätze anzeigen
		/// </summary>
		/// <param name="documentNumberType">Anzuzeigende Buchungsbelegarten</param>
		/// <remarks>
		/// <para>Die zu übergebende Buchungsbelegarten
		/// werden als Element im entsprechenden Kombinationsfeld der
		/// Benutzeroberfläche angezeigt.</para>
		/// </remarks>
		[AddData(AddDataEnum.Update)]
		public void AddRange(IEnumerable<IDocumentType> documentNumberType)
		{            
			_controlAccountingCircle.AddRange(documentNumberType.Available());
			// Available() is evaluated again on the same input; the document-type field is shown
			// or hidden by AnyOtherThanDefault on that filtered set.
			_controlAccountingCircle.VisibleDocumentType = documentNumberType.Available().AnyOtherThanDefault();
		}

		/// <summary>
		/// Mandanten in der Bearbeitungsmaske der Buchungssätze anzeigen
		/// </summary>
		/// <param name="mandatoryClients">Anzuzeigende Mandanten</param>
		/// <remarks>
		/// <para>Die zu übergebenden Mandanten
		/// werden als Element im entsprechenden Kombinationsfeld der
		/// Benutzeroberfläche angezeigt.</para>
		/// </remarks>
		[AddData(AddDataEnum.Update)]
		public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
		{			
			_controlAccountingCircle.AddRange(mandatoryClients.Available());
			// Visibility of the client field follows AreMultiple on the filtered clients.
			_controlAccountingCircle.VisibleMandatoryClient = mandatoryClients.Available().AreMultiple();
		}

		/// <summary>
		/// Kostenstellen in der Bearbeitungsmaske der Buchungssätze anzeigen
		/// </summary>
		/// <param name="assessments">Anzuzeigende Kostenstellen</param>
		/// <remarks>
		/// <para>Die zu übergebende Kostenstellen
		/// werden als Element im entsprechenden Kombinationsfeld der
		/// Benutzeroberfläche angezeigt.</para>
		/// </remarks>
		[AddData(AddDataEnum.Update)]
		public void AddRange(IEnumerable<Assessment> assessments)
		{            
			_controlAccountingCircle.AddRange(assessments.Available());
            // The cost-centre field is visible when at least one available entry exists; an empty
            // or fully filtered list hides it.
            _controlAccountingCircle.VisibleAssessment = assessments.Available().Any();			
		}

		private void ShowAccountingCircleData(AccountingCircle accountingCircle)
		{
			if (accountingCircle == null)
			{
				// No parameter name is passed to the exception.
				throw new ArgumentNullException();
			}
            accountingCircle.WriteTo(_controlAccountingCircle);			
		}
		
		private void _controlTAccounts_Changed(object sender, EventArgs e)
		{
			// The row is set before its account; both are read from the current selection of the
			// T-account control.
			_context.Set<AccountingRowAccount>(_controlTAccounts.Selected);
			_context.Set<IAccount>(_controlTAccounts.Selected.Account);
		}

		#endregion

		#region setting
	
		private void _toolStripMenuItemShowDegreeAdditional_Click(object sender, EventArgs e)
		{
			// The menu item has CheckOnClick, so Checked already holds the new state when Click
			// fires; the handler only copies it to the control.
			_controlTAccounts.ShowDegreeInternal = _toolStripMenuItemShowInternal.Checked;
		}
	
		private void _toolStripMenuItemShowDegreeMain_Click(object sender, EventArgs e)
		{
			_controlTAccounts.ShowDegreeMain = _toolStripMenuItemShowMain.Checked;
		}
	
		private void _toolStripMenuItemShowDegreeOpenItem_Click(object sender, EventArgs e)
		{
			_controlTAccounts.ShowDegreeOpenItem = _toolStripMenuItemShowOpenItem.Checked;
		}

		/// <summary>
		/// Internal-Konten anzeigen
		/// </summary>
		/// <seealso cref="ISettingAccountDegrees.ShowDegreeInternal"/>
		public bool ShowDegreeInternal
		{
			get => _controlTAccounts.ShowDegreeInternal;
			// The chained assignment sets the menu check mark and then the control to the same
			// value. Setting Checked in code does not raise Click, so the handler does not run
			// again.
			set => _controlTAccounts.ShowDegreeInternal = _toolStripMenuItemShowInternal.Checked = value;
		}
	
		/// <summary>
		/// Hauptkonten anzeigen
		/// </summary>
		/// <seealso cref="ISettingAccountDegrees.ShowDegreeMain"/>
		public bool ShowDegreeMain
		{
			get => _controlTAccounts.ShowDegreeMain;
			set => _controlTAccounts.ShowDegreeMain = _toolStripMenuItemShowMain.Checked = value;
		}
		/// <summary>
		/// Postenkonten anzeigen
		/// </summary>
		/// <seealso cref="ISettingAccountDegrees.ShowDegreeOpenItem"/>
		public bool ShowDegreeOpenItem
		{
			get => _controlTAccounts.ShowDegreeOpenItem;
			set => _controlTAccounts.ShowDegreeOpenItem = _toolStripMenuItemShowOpenItem.Checked = value;
		}
		#endregion
	
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// The container owns the context menu strip and the degree tool strip, which are
				// both created with this.components.
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	
	
		/// <summary>
		/// Initial states: main accounts shown, internal and open-item accounts hidden, on both the
		/// menu items and the control.
		/// </summary>
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._toolStripMenuItemShowMain = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripMenuItemShowInternal = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripMenuItemShowOpenItem = new System.Windows.Forms.ToolStripMenuItem();
			this._controlAccountingCircle = new BellaZo.Base.Controls.ControlAccountingCircle();
			this._panelBottom = new System.Windows.Forms.Panel();
			this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this._controlTAccounts = new BellaZo.Base.Lib.ControlTAccounts();
			this._toolStripAccountDegrees = new BellaZo.Base.Lib.ToolStripAccountDegrees(this.components);
			this._contextMenuStrip.SuspendLayout();
			this._panelBottom.SuspendLayout();
			this._toolStripContainer.ContentPanel.SuspendLayout();
			this._toolStripContainer.TopToolStripPanel.SuspendLayout();
			this._toolStripContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// _contextMenuStrip
			// 
			this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemShowMain,
            this._toolStripMenuItemShowInternal,
            this._toolStripMenuItemShowOpenItem});
			this._contextMenuStrip.Name = "_contextMenuStrip";
			this._contextMenuStrip.Size = new System.Drawing.Size(198, 70);
			// 
			// _toolStripMenuItemShowMain
			// 
			this._toolStripMenuItemShowMain.Checked = true;
			this._toolStripMenuItemShowMain.CheckOnClick = true;
			this._toolStripMenuItemShowMain.CheckState = System.Windows.Forms.CheckState.Checked;
			this._toolStripMenuItemShowMain.Name = "_toolStripMenuItemShowMain";
			this._toolStripMenuItemShowMain.Size = new System.Drawing.Size(197, 22);
			this._toolStripMenuItemShowMain.Text = "Hauptkonten anzeigen";
			this._toolStripMenuItemShowMain.Click += new System.EventHandler(this._toolStripMenuItemShowDegreeMain_Click);
			// 
			// _toolStripMenuItemShowInternal
			// 
			this._toolStripMenuItemShowInternal.Checked = false;
			this._toolStripMenuItemShowInternal.CheckOnClick = true;
			this._toolStripMenuItemShowInternal.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this._toolStripMenuItemShowInternal.Name = "_toolStripMenuItemShowInternal";
			this._toolStripMenuItemShowInternal.Size = new System.Drawing.Size(197, 22);
			this._toolStripMenuItemShowInternal.Text = "Nebenkonten anzeigen";
			this._toolStripMenuItemShowInternal.Click += new System.EventHandler(this._toolStripMenuItemShowDegreeAdditional_Click);
			// 
			// _toolStripMenuItemShowOpenItem
			// 
			this._toolStripMenuItemShowOpenItem.Checked = false;
			this._toolStripMenuItemShowOpenItem.CheckOnClick = true;
			this._toolStripMenuItemShowOpenItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this._toolStripMenuItemShowOpenItem.Name = "_toolStripMenuItemShowOpenItem";
			this._toolStripMenuItemShowOpenItem.Size = new System.Drawing.Size(197, 22);
			this._toolStripMenuItemShowOpenItem.Text = "Postenkonten anzeigen";
			this._toolStripMenuItemShowOpenItem.Click += new System.EventHandler(this._toolStripMenuItemShowDegreeOpenItem_Click);
			// 
			// _controlAccountingCircle
			// 
			this._controlAccountingCircle.Dock = System.Windows.Forms.DockStyle.Top;
			this._controlAccountingCircle.DocumentNumber = "";
			this._controlAccountingCircle.DocumentType = null;
			this._controlAccountingCircle.Location = new System.Drawing.Point(0, 0);
			this._controlAccountingCircle.Memo = "";
			this._controlAccountingCircle.Name = "_controlAccountingCircle";
			this._controlAccountingCircle.Padding = new System.Windows.Forms.Padding(8, 16, 8, 8);
			this._controlAccountingCircle.ReadOnlyAccountingUnit = true;
			this._controlAccountingCircle.ReadOnlyAssessment = true;
			this._controlAccountingCircle.ReadOnlyAccountingDate = true;
			this._controlAccountingCircle.ReadOnlyDocumentDate = true;
			this._controlAccountingCircle.ReadOnlyDocumentNumber = true;
			this._controlAccountingCircle.ReadOnlyDocumentType = true;
			this._controlAccountingCircle.ReadOnlyMandatoryClient = true;
			this._controlAccountingCircle.ReadOnlyMemo = true;
			this._controlAccountingCircle.ReadOnlyOperationNumber = true;
			this._controlAccountingCircle.ReadOnlyText = true;
			this._controlAccountingCircle.Size = new System.Drawing.Size(792, 200);
			this._controlAccountingCircle.TabIndex = 24;
			this._controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
			this._controlAccountingCircle.TextTemplates = new string[0];
			// 
			// _panelBottom
			// 
			this._panelBottom.Controls.Add(this._toolStripContainer);
			this._panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelBottom.Location = new System.Drawing.Point(0, 200);
			this._panelBottom.Name = "_panelBottom";
			this._panelBottom.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this._panelBottom.Size = new System.Drawing.Size(792, 344);
			this._panelBottom.TabIndex = 27;
			// 
			// _toolStripContainer
			// 
			this._toolStripContainer.BottomToolStripPanelVisible = false;
			// 
			// _toolStripContainer.ContentPanel
			// 
			this._toolStripContainer.ContentPanel.Controls.Add(this._controlTAccounts);
			this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(784, 319);
			this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._toolStripContainer.LeftToolStripPanelVisible = false;
			this._toolStripContainer.Location = new System.Drawing.Point(4, 0);
			this._toolStripContainer.Name = "_toolStripContainer";
			this._toolStripContainer.RightToolStripPanelVisible = false;
			this._toolStripContainer.Size = new System.Drawing.Size(784, 344);
			this._toolStripContainer.TabIndex = 1;
			this._toolStripContainer.Text = "toolStripContainer1";
			// 
			// _toolStripContainer.TopToolStripPanel
			// 
			this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripAccountDegrees);
			// 
			// _controlTAccounts
			// 
			this._controlTAccounts.ContextMain = null;
			this._controlTAccounts.ContextMenuStrip = this._contextMenuStrip;
			this._controlTAccounts.DefaultContextMenuStrip = null;
			this._controlTAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlTAccounts.Location = new System.Drawing.Point(0, 0);
			this._controlTAccounts.Name = "_controlTAccounts";
			this._controlTAccounts.ShowDegreeInternal = false;
			this._controlTAccounts.ShowDegreeMain = true;
			this._controlTAccounts.ShowDegreeOpenItem = false;
			this._controlTAccounts.Size = new System.Drawing.Size(784, 319);
			this._controlTAccounts.TabIndex = 0;
			this._controlTAccounts.Changed += new System.EventHandler(this._controlTAccounts_Changed);
			// 
			// _toolStripAccountDegrees
			// 
			this._toolStripAccountDegrees.Control = this._controlTAccounts;
			this._toolStripAccountDegrees.Dock = System.Windows.Forms.DockStyle.None;
			this._toolStripAccountDegrees.Location = new System.Drawing.Point(3, 0);
			this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
			this._toolStripAccountDegrees.Size = new System.Drawing.Size(260, 25);
			this._toolStripAccountDegrees.TabIndex = 0;
			// 
			// FormTAccounts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this._panelBottom);
			this.Controls.Add(this._controlAccountingCircle);
			this.Name = "FormTAccounts";
			this.Text = "T-Kontenanzeige";
			this.Controls.SetChildIndex(this._controlAccountingCircle, 0);
			this.Controls.SetChildIndex(this._panelBottom, 0);
			this._contextMenuStrip.ResumeLayout(false);
			this._panelBottom.ResumeLayout(false);
			this._toolStripContainer.ContentPanel.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.PerformLayout();
			this._toolStripContainer.ResumeLayout(false);
			this._toolStripContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
        }
	}
}
