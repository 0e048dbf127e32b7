/*
 * Shows an existing, non-cancellation accounting circle in a dialog: its header is copied into a
 * mostly read-only header control and its rows into a grid. Instead of the original text, the
 * header gets a derived cancellation text. Callers read the final header values back through the
 * Circle properties. Each header change re-runs UpdateCanAccept. The window's position and size
 * come from, and are written back to, application settings.
 */
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Book.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.CancelAccountingCircles
{
	public sealed class FormCancelation : FormDialog
	{
		#region Fields

		private IContainer components;
		private ControlAccountingCircle _controlAccountingCircle;
		private Panel _panelBottom;
		private ControlAccountingRowGrid _grid;
		private ToolStripContainer _toolStripContainer;
		private ToolStripColumnVisibility _toolStripColumnVisibility;
		private ToolStripAccountDegrees _toolStripAccountDegrees;
		private ToolStripCompressed _toolStripCompressed;

		#endregion

		#region Constructors and Destructor

		public FormCancelation(AccountingCircle accountingCircle)
		{
			InitializeComponent();

			Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
			// Circles already marked as cancellations are rejected, so a cancellation of a
			// cancellation cannot be opened here.
			Condition.ArgumentIs(accountingCircle, c => !c.IsCancelation, nameof(accountingCircle), "");

			// Each value is added to the control's choices before it is assigned as the selection.
			_controlAccountingCircle.AddRange(new[] { accountingCircle.MandatoryClient });
			_controlAccountingCircle.MandatoryClient = accountingCircle.MandatoryClient;

			// Assessment is optional: it is offered as a choice only when present, but it is
			// assigned either way, so a null leaves it unset.
			if (accountingCircle.Assessment != null)
			{
				_controlAccountingCircle.AddRange(new[] { accountingCircle.Assessment });
			}

			_controlAccountingCircle.Assessment = accountingCircle.Assessment;

			_controlAccountingCircle.AddRange(new[] { accountingCircle.DocumentType });
			_controlAccountingCircle.DocumentType = accountingCircle.DocumentType;

			_controlAccountingCircle.AccountingDate = accountingCircle.AccountingDate;
			_controlAccountingCircle.DocumentDate = accountingCircle.DocumentDate;
			_controlAccountingCircle.DocumentNumber = accountingCircle.DocumentNumber;
            // Built from the original text and the cancellation resource text, with 100 passed as
            // the limit argument.
            _controlAccountingCircle.Text = GetCancelationText(accountingCircle);
			_controlAccountingCircle.Memo = accountingCircle.Memo;

			// Ordering by Id matches the grid's AccountingCircleOrdering.OrderById set in
			// InitializeComponent.
			List<AccountingCircleRow> list = accountingCircle.GetAccountingRows().OrderById().ToList();

			_grid.Show(accountingCircle.DefaultAccountingUnit, list);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Because the dates and the document number are set read-only in InitializeComponent,
		/// these return the copied values unless that setting changes.
		/// </summary>
		public DateTime? CircleDate
		{
			get
			{
				return _controlAccountingCircle.AccountingDate;
			}
		}

		public DateTime? CircleDocumentDate
		{
			get
			{
				return _controlAccountingCircle.DocumentDate;
			}
		}

		public string CircleDocumentNumber
		{
			get
			{
				return _controlAccountingCircle.DocumentNumber;
			}
		}

		public string CircleMemo
		{
			get
			{
				return _controlAccountingCircle.Memo;
			}
		}

		public string CircleText
		{
			get
			{
				return _controlAccountingCircle.Text;
			}
		}

		public Boolean VisibleAssessment
		{
			get
			{
				return _controlAccountingCircle.VisibleAssessment;
			}
			set
			{
				_controlAccountingCircle.VisibleAssessment = value;
			}
		}

		public Boolean VisibleDocumentNumberType
		{
			get
			{
				return _controlAccountingCircle.VisibleDocumentType;
			}
			set
			{
				_controlAccountingCircle.VisibleDocumentType = value;
			}
		}

		public Boolean VisibleMandatoryClient
		{
			get
			{
				return _controlAccountingCircle.VisibleMandatoryClient;
			}
			set
			{
				_controlAccountingCircle.VisibleMandatoryClient = value;
			}
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Acceptance is never blocked here: every call, including each header change, reports the
		/// Ready message.
		/// </summary>
		protected override void UpdateCanAccept()
		{
			CanAccept(Properties.Resources.Ready);
		}

		#endregion

		#region Private methods

		private static String GetCancelationText(AccountingCircle accountingCircle)
		{
			return AccountingCircleCancelationUtil.GetCancellationText(accountingCircle.Text, Properties.Resources.CancelationText, 100);
		}

		private void _controlAccountingCircle_Changed(Object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		/// <summary>
		/// StartPosition Manual makes the saved Location apply. The OnPropertyChanged bindings
		/// write moves and resizes straight back into the settings. All three tool strips act on
		/// _grid.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			_panelBottom = new Panel();
			_toolStripContainer = new ToolStripContainer();
			_grid = new ControlAccountingRowGrid();
			_toolStripColumnVisibility = new ToolStripColumnVisibility();
			_toolStripAccountDegrees = new ToolStripAccountDegrees(components);
			_toolStripCompressed = new ToolStripCompressed(components);
			_controlAccountingCircle = new ControlAccountingCircle();
			_panelContent.SuspendLayout();
			_panelBottom.SuspendLayout();
			_toolStripContainer.ContentPanel.SuspendLayout();
			_toolStripContainer.TopToolStripPanel.SuspendLayout();
			_toolStripContainer.SuspendLayout();
			SuspendLayout();
			// 
			// _panelButtons
			// 
			_panelButtons.Location = new Point(0, 409);
			_panelButtons.Size = new Size(692, 40);
			// 
			// _panelContent
			// 
			_panelContent.Controls.Add(_panelBottom);
			_panelContent.Location = new Point(0, 192);
			_panelContent.Padding = new Padding(8, 0, 8, 8);
			_panelContent.Size = new Size(692, 217);
			// 
			// _panelBottom
			// 
			_panelBottom.Controls.Add(_toolStripContainer);
			_panelBottom.Dock = DockStyle.Fill;
			_panelBottom.Location = new Point(8, 0);
			_panelBottom.Name = "_panelBottom";
			_panelBottom.Padding = new Padding(0, 8, 0, 0);
			_panelBottom.Size = new Size(676, 209);
			_panelBottom.TabIndex = 1;
			// 
			// _toolStripContainer
			// 
			_toolStripContainer.BottomToolStripPanelVisible = false;
			_toolStripContainer.ContentPanel.Controls.Add(_grid);
			_toolStripContainer.ContentPanel.Size = new Size(676, 176);
			_toolStripContainer.Dock = DockStyle.Fill;
			_toolStripContainer.LeftToolStripPanelVisible = false;
			_toolStripContainer.Location = new Point(0, 8);
			_toolStripContainer.Name = "_toolStripContainer";
			_toolStripContainer.RightToolStripPanelVisible = false;
			_toolStripContainer.Size = new Size(676, 201);
			_toolStripContainer.TabIndex = 1;
			_toolStripContainer.Text = "toolStripContainer1";
			_toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripColumnVisibility);
			_toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripAccountDegrees);
			_toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripCompressed);
			// 
			// _grid
			// 
			_grid.AccountingCircleOrdering = AccountingCircleOrdering.OrderById;
			_grid.AutoCreateMenuForContext = false;
			_grid.ContextCategory = ContextFunctionCategory.Detail;
			_grid.ContextMain = null;
			_grid.DefaultContextMenuStrip = null;
			_grid.Dock = DockStyle.Fill;
			_grid.Location = new Point(0, 0);
			_grid.Name = "_grid";
			_grid.ShowColumnBalance = false;
			_grid.ShowDegreeInternal = true;
			_grid.ShowDegreeOpenItem = true;
			_grid.ShowQuantified = false;
			_grid.Size = new Size(676, 176);
			_grid.TabIndex = 0;
			_grid.TextColorDegreeDouble = Color.Black;
			_grid.TextColorDegreeInternal = Color.DarkBlue;
			_grid.TextColorDegreeOpenItem = Color.DarkGreen;
			_grid.VisibleColumns = new string[]
			{
				"ColumnAccountingDate",
				"ColumnAccountingCircleText",
				"ColumnAccountTypeNumber",
				"ColumnAccountNumber",
				"ColumnAccountName",
				"ColumnDebit",
				"ColumnCredit",
				"ColumnAccountingText"
			};
			// 
			// _toolStripColumnVisibility
			// 
			_toolStripColumnVisibility.ControlColumnVisibility = _grid;
			_toolStripColumnVisibility.Dock = DockStyle.None;
			_toolStripColumnVisibility.Location = new Point(3, 0);
			_toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
			_toolStripColumnVisibility.Size = new Size(71, 25);
			_toolStripColumnVisibility.TabIndex = 0;
			// 
			// _toolStripAccountDegrees
			// 
			_toolStripAccountDegrees.Control = _grid;
			_toolStripAccountDegrees.Dock = DockStyle.None;
			_toolStripAccountDegrees.Location = new Point(74, 0);
			_toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
			_toolStripAccountDegrees.Size = new Size(260, 25);
			_toolStripAccountDegrees.TabIndex = 1;
			// 
			// _toolStripCompressed
			// 
			_toolStripCompressed.Control = _grid;
			_toolStripCompressed.Dock = DockStyle.None;
			_toolStripCompressed.Location = new Point(334, 0);
			_toolStripCompressed.Name = "_toolStripCompressed";
			_toolStripCompressed.Size = new Size(71, 25);
			_toolStripCompressed.TabIndex = 2;
			// 
			// _controlAccountingCircle
			// 
			_controlAccountingCircle.Dock = DockStyle.Top;
			_controlAccountingCircle.DocumentNumber = "";
			_controlAccountingCircle.DocumentType = null;
			_controlAccountingCircle.Location = new Point(0, 0);
			_controlAccountingCircle.Memo = "";
			_controlAccountingCircle.Name = "_controlAccountingCircle";
			_controlAccountingCircle.Padding = new Padding(8, 16, 8, 8);
			_controlAccountingCircle.ReadOnlyAccountingUnit = true;
			_controlAccountingCircle.ReadOnlyAssessment = true;
			_controlAccountingCircle.ReadOnlyAccountingDate = true;
			_controlAccountingCircle.ReadOnlyDocumentDate = true;
			_controlAccountingCircle.ReadOnlyDocumentNumber = true;
			_controlAccountingCircle.ReadOnlyMandatoryClient = true;
			_controlAccountingCircle.ReadOnlyOperationNumber = true;
			_controlAccountingCircle.Size = new Size(692, 192);
			_controlAccountingCircle.TabIndex = 0;
			_controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
			_controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
			_controlAccountingCircle.TextTemplates = new string[0];
			_controlAccountingCircle.Changed += new EventHandler(_controlAccountingCircle_Changed);
			// 
			// FormCancelation
			// 
			AutoScaleBaseSize = new Size(5, 13);
			CanAcceptDialog = true;
			ClientSize = Properties.Settings.Default.FormCancelationClientSize;
			Controls.Add(_controlAccountingCircle);
			DataBindings.Add(new Binding("Location", Properties.Settings.Default, "FormCancelationLocation", true, DataSourceUpdateMode.OnPropertyChanged));
			DataBindings.Add(new Binding("ClientSize", Properties.Settings.Default, "FormCancelationClientSize", true, DataSourceUpdateMode.OnPropertyChanged));
			FormBorderStyle = FormBorderStyle.Sizable;
			Location = Properties.Settings.Default.FormCancelationLocation;
			MinimumSize = new Size(600, 400);
			Name = "FormCancelation";
			StartPosition = FormStartPosition.Manual;
			Text = "Stornieren";
			Controls.SetChildIndex(_controlAccountingCircle, 0);
			Controls.SetChildIndex(_panelButtons, 0);
			Controls.SetChildIndex(_panelContent, 0);
			_panelContent.ResumeLayout(false);
			_panelBottom.ResumeLayout(false);
			_toolStripContainer.ContentPanel.ResumeLayout(false);
			_toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			_toolStripContainer.TopToolStripPanel.PerformLayout();
			_toolStripContainer.ResumeLayout(false);
			_toolStripContainer.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
	}
}
