/*
 * Lets the user pick a database connection from a list and turns every management action on it
 * into an event, leaving the actual work to subscribers. Context menu clicks and double-clicks
 * take the current selection from the list control and pass it on through the Demand events. Each
 * selection change runs a fixed sequence: ask subscribers for backup and restore privileges,
 * refresh which menu items are enabled, update whether OK may be accepted, then raise
 * SelectedChanged. The two privilege flags are state that subscribers write and the menu refresh
 * reads, so they only mean something for the selection they were set for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.SelectDatabaseConnection
{
	public class FormSelectDatabaseConnection : FormDialog
	{
		/// <summary>
		/// Written through BackupPrivilegesGranted and read back only through its getter, which
		/// also requires a selection.
		/// </summary>
		private bool _backupPrivilegesGranted;

		private bool _restorePrivilegesGranted;

		private ContextMenuStrip _contextMenuStrip;

		private ControlDatabaseConnectionList _controlDatabaseConnectionList;

		private ToolStripMenuItem _toolStripMenuItemDelete;

		private ToolStripMenuItem _toolStripMenuItemEdit;

		private ToolStripMenuItem _toolStripMenuItemNewConnection;

		private ToolStripMenuItem _toolStripMenuItemSave;

		private IContainer components;

		private ToolStripMenuItem _toolStripMenuItemLoad;

		private ToolStripMenuItem _toolStripMenuItemNewDatabase;

		private ToolStripSeparator _toolStripMenuItemSplitter1;

		private ToolStripSeparator _toolStripMenuItemSplitter2;

		private ToolStripMenuItem _toolStripMenuItemBackup;

		private ToolStripMenuItem _toolStripMenuItemRestore;

		public bool BackupPrivilegesGranted
		{
			get
			{
				// A granted flag counts only while a connection is selected, so with no selection
				// this is false even after true was assigned, and the Backup item stays disabled.
				return ObjectExtension.IsNotNull(Selected) && _backupPrivilegesGranted;
			}
			set
			{
				_backupPrivilegesGranted = value;
			}
		}

		public DatabaseConnectionInfo[] Infos
		{
			set
			{
				// The menu is refreshed from whatever the list control reports as selected once
				// the new array is in place.
				_controlDatabaseConnectionList.Infos = value;
				UpdateContextMenu();
			}
		}

		public DatabaseConnectionInfo Marked
		{
			get
			{
				return _controlDatabaseConnectionList.Marked;
			}
			set
			{
				_controlDatabaseConnectionList.Marked = value;
			}
		}

		public bool RestorePrivilegesGranted
		{
			get
			{
				// Same rule as for backup: no selection means false, whatever the stored flag
				// says.
				return ObjectExtension.IsNotNull(Selected) && _restorePrivilegesGranted;
			}
			set
			{
				_restorePrivilegesGranted = value;
			}
		}

		public DatabaseConnectionInfo Selected
		{
			get
			{
				return _controlDatabaseConnectionList.Selected;
			}
			set
			{
				_controlDatabaseConnectionList.Selected = value;
			}
		}

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandBackup;

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandBackupRestorePrivileges;

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandDelete;

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandEdit;

		public event EventHandler DemandLoad;

		public event EventHandler DemandNewConnection;

		public event EventHandler DemandNewDatabase;

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandRestore;

		public event EventHandler<TypedEventArgs<DatabaseConnectionInfo>> DemandSave;

		public event EventHandler SelectedChanged;

		public FormSelectDatabaseConnection()
		{
			InitializeComponent();
		}

		protected override void UpdateCanAccept()
		{
			// OK is allowed only with a selection, and both branches pass an empty message.
			if (Selected == null)
			{
				CanNotAccept(string.Empty);
			}
			else
			{
				CanAccept(string.Empty);
			}
		}

		private void ControlDatabaseConnectionList_SelectionChanged(object sender, EventArgs e)
		{
			// Privileges are requested first because UpdateContextMenu reads the flags that
			// handlers set; called later, Backup and Restore would be enabled from the answer
			// given for the previous selection.
			OnDemandBackupRestorePrivileges();
			UpdateContextMenu();
			UpdateCanAccept();
			// SelectedChanged fires last, so its listeners already see the updated menu and accept
			// state.
			OnSelectedChanged();
		}

		private void OnDemandBackup(DatabaseConnectionInfo info)
		{
			// With no subscribers the request is dropped silently; every On method below follows
			// the same pattern.
			if (DemandBackup != null)
			{
				DemandBackup(this, new TypedEventArgs<DatabaseConnectionInfo>(info));
			}
		}

		private void OnDemandBackupRestorePrivileges()
		{
			if (DemandBackupRestorePrivileges != null)
			{
				// Selected is passed even when it is null, so handlers get a null payload after
				// the selection is cleared.
				DemandBackupRestorePrivileges(this, new TypedEventArgs<DatabaseConnectionInfo>(Selected));
			}
		}

		private void OnDemandDelete(DatabaseConnectionInfo info)
		{
			if (DemandDelete != null)
			{
				DemandDelete(this, new TypedEventArgs<DatabaseConnectionInfo>(info));
			}
		}

		private void OnDemandEdit(DatabaseConnectionInfo info)
		{
			if (DemandEdit != null)
			{
				DemandEdit(this, new TypedEventArgs<DatabaseConnectionInfo>(info));
			}
		}

		private void OnDemandLoad()
		{
			if (DemandLoad != null)
			{
				DemandLoad(this, EventArgs.Empty);
			}
		}

		private void OnDemandNewConnection()
		{
			if (DemandNewConnection != null)
			{
				DemandNewConnection(this, EventArgs.Empty);
			}
		}

		private void OnDemandNewDatabase()
		{
			if (DemandNewDatabase != null)
			{
				DemandNewDatabase(this, EventArgs.Empty);
			}
		}

		private void OnDemandRestore(DatabaseConnectionInfo info)
		{
			if (DemandRestore != null)
			{
				DemandRestore(this, new TypedEventArgs<DatabaseConnectionInfo>(info));
			}
		}

		private void OnDemandSave(DatabaseConnectionInfo info)
		{
			if (DemandSave != null)
			{
				DemandSave(this, new TypedEventArgs<DatabaseConnectionInfo>(info));
			}
		}

		private void OnSelectedChanged()
		{
			if (SelectedChanged != null)
			{
				SelectedChanged(this, EventArgs.Empty);
			}
		}

		private void UpdateContextMenu()
		{
			DatabaseConnectionInfo selected = _controlDatabaseConnectionList.Selected;
			// Edit, Delete and Save need only a selection, while Backup and Restore also need the
			// granted flags.
			_toolStripMenuItemEdit.Enabled = selected != null;
			_toolStripMenuItemDelete.Enabled = selected != null;
			_toolStripMenuItemSave.Enabled = selected != null;
			_toolStripMenuItemBackup.Enabled = BackupPrivilegesGranted;
			_toolStripMenuItemRestore.Enabled = RestorePrivilegesGranted;
		}

		private void _controlDatabaseConnectionList_DoubleClick(object sender, EventArgs e)
		{
			DatabaseConnectionInfo databaseConnectionInfo = _controlDatabaseConnectionList.Selected;
			// A double-click with nothing selected does nothing.
			if (databaseConnectionInfo != null)
			{
				OnDemandEdit(databaseConnectionInfo);
			}
		}

		private void _toolStripMenuItemBackup_Click(object sender, EventArgs e)
		{
			// Selected is passed unchecked here and in the other item handlers, which rely on
			// UpdateContextMenu having disabled their items when nothing is selected.
			OnDemandBackup(_controlDatabaseConnectionList.Selected);
		}

		private void _toolStripMenuItemDelete_Click(object sender, EventArgs e)
		{
			OnDemandDelete(_controlDatabaseConnectionList.Selected);
		}

		private void _toolStripMenuItemEdit_Click(object sender, EventArgs e)
		{
			OnDemandEdit(_controlDatabaseConnectionList.Selected);
		}

		private void _toolStripMenuItemLoad_Click(object sender, EventArgs e)
		{
			OnDemandLoad();
		}

		private void _toolStripMenuItemNewDatabase_Click(object sender, EventArgs e)
		{
			OnDemandNewDatabase();
		}

		private void _toolStripMenuItemNew_Click(object sender, EventArgs e)
		{
			OnDemandNewConnection();
		}

		private void _toolStripMenuItemRestore_Click(object sender, EventArgs e)
		{
			OnDemandRestore(_controlDatabaseConnectionList.Selected);
		}

		private void _toolStripMenuItemSave_Click(object sender, EventArgs e)
		{
			OnDemandSave(_controlDatabaseConnectionList.Selected);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// components owns the context menu strip, so disposing it releases the menu as
				// well.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the list and its context menu inside the base dialog's content and button panels.
		/// Edit, Delete, Save, Backup and Restore start disabled until a selection change or an
		/// Infos assignment re-evaluates them. Backup and Restore are the only items without
		/// shortcut keys.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			_controlDatabaseConnectionList = new ControlDatabaseConnectionList();
			_contextMenuStrip = new ContextMenuStrip(components);
			_toolStripMenuItemNewConnection = new ToolStripMenuItem();
			_toolStripMenuItemEdit = new ToolStripMenuItem();
			_toolStripMenuItemDelete = new ToolStripMenuItem();
			_toolStripMenuItemSave = new ToolStripMenuItem();
			_toolStripMenuItemLoad = new ToolStripMenuItem();
			_toolStripMenuItemSplitter1 = new ToolStripSeparator();
			_toolStripMenuItemNewDatabase = new ToolStripMenuItem();
			_toolStripMenuItemSplitter2 = new ToolStripSeparator();
			_toolStripMenuItemBackup = new ToolStripMenuItem();
			_toolStripMenuItemRestore = new ToolStripMenuItem();
			_panelContent.SuspendLayout();
			_contextMenuStrip.SuspendLayout();
			SuspendLayout();
			_panelButtons.Location = new Point(0, 136);
			_panelContent.Controls.Add(_controlDatabaseConnectionList);
			_panelContent.Size = new Size(434, 136);
			_controlDatabaseConnectionList.ContextMenuStrip = _contextMenuStrip;
			_controlDatabaseConnectionList.Dock = DockStyle.Fill;
			_controlDatabaseConnectionList.Location = new Point(8, 16);
			_controlDatabaseConnectionList.Name = "_controlDatabaseConnectionList";
			_controlDatabaseConnectionList.Size = new Size(418, 112);
			_controlDatabaseConnectionList.TabIndex = 0;
			_controlDatabaseConnectionList.SelectionChanged += new EventHandler(ControlDatabaseConnectionList_SelectionChanged);
			_controlDatabaseConnectionList.DoubleClick += new EventHandler(_controlDatabaseConnectionList_DoubleClick);
			_contextMenuStrip.Items.AddRange(new ToolStripItem[] { _toolStripMenuItemNewConnection, _toolStripMenuItemEdit, _toolStripMenuItemDelete, _toolStripMenuItemSave, _toolStripMenuItemLoad, _toolStripMenuItemSplitter1, _toolStripMenuItemNewDatabase, _toolStripMenuItemSplitter2, _toolStripMenuItemBackup, _toolStripMenuItemRestore });
			_contextMenuStrip.Name = "_contextMenuStrip";
			_contextMenuStrip.Size = new Size(282, 214);
			_toolStripMenuItemNewConnection.Name = "_toolStripMenuItemNewConnection";
			_toolStripMenuItemNewConnection.ShortcutKeys = Keys.N | Keys.Control;
			_toolStripMenuItemNewConnection.Size = new Size(281, 22);
			_toolStripMenuItemNewConnection.Text = "Neue Datenbankverbindung...";
			_toolStripMenuItemNewConnection.Click += new EventHandler(_toolStripMenuItemNew_Click);
			_toolStripMenuItemEdit.Enabled = false;
			_toolStripMenuItemEdit.Name = "_toolStripMenuItemEdit";
			_toolStripMenuItemEdit.ShortcutKeys = Keys.E | Keys.Control;
			_toolStripMenuItemEdit.Size = new Size(281, 22);
			_toolStripMenuItemEdit.Text = "Verbindungsdaten bearbeiten...";
			_toolStripMenuItemEdit.Click += new EventHandler(_toolStripMenuItemEdit_Click);
			_toolStripMenuItemDelete.Enabled = false;
			_toolStripMenuItemDelete.Name = "_toolStripMenuItemDelete";
			_toolStripMenuItemDelete.ShortcutKeys = Keys.Delete;
			_toolStripMenuItemDelete.Size = new Size(281, 22);
			_toolStripMenuItemDelete.Text = "Verbindung löschen...";
			_toolStripMenuItemDelete.Click += new EventHandler(_toolStripMenuItemDelete_Click);
			_toolStripMenuItemSave.Enabled = false;
			_toolStripMenuItemSave.Name = "_toolStripMenuItemSave";
			_toolStripMenuItemSave.ShortcutKeys = Keys.S | Keys.Control;
			_toolStripMenuItemSave.Size = new Size(281, 22);
			_toolStripMenuItemSave.Text = "Verbindungsdaten speichern...";
			_toolStripMenuItemSave.Click += new EventHandler(_toolStripMenuItemSave_Click);
			_toolStripMenuItemLoad.Name = "_toolStripMenuItemLoad";
			_toolStripMenuItemLoad.ShortcutKeys = Keys.O | Keys.Control;
			_toolStripMenuItemLoad.Size = new Size(281, 22);
			_toolStripMenuItemLoad.Text = "Verbindungsdaten laden...";
			_toolStripMenuItemLoad.Click += new EventHandler(_toolStripMenuItemLoad_Click);
			_toolStripMenuItemSplitter1.Name = "_toolStripMenuItemSplitter1";
			_toolStripMenuItemSplitter1.Size = new Size(278, 6);
			_toolStripMenuItemNewDatabase.Name = "_toolStripMenuItemNewDatabase";
			_toolStripMenuItemNewDatabase.ShortcutKeys = Keys.D | Keys.Control;
			_toolStripMenuItemNewDatabase.Size = new Size(281, 22);
			_toolStripMenuItemNewDatabase.Text = "Neue Datenbank anlegen...";
			_toolStripMenuItemNewDatabase.Click += new EventHandler(_toolStripMenuItemNewDatabase_Click);
			_toolStripMenuItemSplitter2.Name = "_toolStripMenuItemSplitter2";
			_toolStripMenuItemSplitter2.Size = new Size(278, 6);
			_toolStripMenuItemBackup.Enabled = false;
			_toolStripMenuItemBackup.Name = "_toolStripMenuItemBackup";
			_toolStripMenuItemBackup.Size = new Size(281, 22);
			_toolStripMenuItemBackup.Text = "Datenbank sichern...";
			_toolStripMenuItemBackup.Click += new EventHandler(_toolStripMenuItemBackup_Click);
			_toolStripMenuItemRestore.Enabled = false;
			_toolStripMenuItemRestore.Name = "_toolStripMenuItemRestore";
			_toolStripMenuItemRestore.Size = new Size(281, 22);
			_toolStripMenuItemRestore.Text = "Sicherung zurückspielen...";
			_toolStripMenuItemRestore.Click += new EventHandler(_toolStripMenuItemRestore_Click);
			AcceptButton = _buttonOK;
			AcceptOnEnter = true;
			CanAcceptDialog = true;
			ClientSize = new Size(434, 198);
			FormBorderStyle = FormBorderStyle.Sizable;
			Name = "FormSelectDatabaseConnection";
			Text = "Datenbankverbindung auswählen";
			base.Controls.SetChildIndex(_panelButtons, 0);
			base.Controls.SetChildIndex(_panelContent, 0);
			_panelContent.ResumeLayout(false);
			_contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
