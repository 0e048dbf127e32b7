/*
 * Chooses the database connection at startup and handles the maintenance actions of the connection
 * selection dialog. Start either sets up a first connection, when none is stored, or opens the
 * selection form. The form raises Demand events, and each handler changes the connection list and
 * then refreshes the form through Update. The field _selected carries the most recently created,
 * loaded or edited connection between handlers, and Update highlights it in the form. A connection
 * is only made default and active after CanUse has passed it through every registered connection
 * test; backup and restore run as gzip-compressed SQL dumps behind a progress dialog.
 */
using MySql.Data.MySqlClient;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.SelectDatabaseConnection.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BellaZo.MelnoFen.SelectDatabaseConnection
{
	/// <summary>
	/// Selektionsplugin
	/// </summary>
	public sealed class PluginSelectDatabaseConnection : global::MelnoFen.Kernel.Classes.Plugin
	{
		#region CTor

		#endregion

		#region Fields

		/// <summary>
		/// Last connection created, loaded, edited or fetched from the web, or null after a delete;
		/// Update highlights it and falls back to the default connection when it is null.
		/// </summary>
		private DatabaseConnectionInfo _selected;

		#endregion

		#region Properties

		/// <summary>
		/// Plugin zum Anlegen der Datenbank
		/// </summary>
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginCreateDatabase PluginCreateDatabase { get; set; }

		/// <summary>
		/// Plugin zum Anlegen der Datenbank
		/// </summary>
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginDatabaseCreation PluginDatabaseCreation { get; set; }

		/// <summary>
		/// Plugin zur Verwaltung der Datenbankverbindung
		/// </summary>
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginDbConnection PluginDbConnection { get; set; }

		/// <summary>
		/// Mdi-Plugin
		/// </summary>
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginMdi PluginMdi { get; set; }

		/// <summary>
		/// Transaktionswiederholer
		/// </summary>
		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		#endregion

		#region Else

		/// <summary>
		/// Startet das Plugin
		/// </summary>
		public override void Start()
		{
			// Kept separate so the startup flow can return early from several branches.
			InternalStart();
		}

		/// <summary>
		/// Runs every IPluginTestDatabaseConnection in ascending Rank order and stops at the first
		/// failure, showing the database name plus that test's messages in one error box. Returns
		/// true when all tests pass or none are registered.
		/// </summary>
		private bool CanUse(DatabaseConnectionInfo info)
		{
			var plugins = Kernel.GetPlugins<IPluginTestDatabaseConnection>().OrderBy(p => p.Rank);
			foreach (var plugin in plugins)
			{
				var result = plugin.TestDatabaseConnection(info);
				if (!result.Result)
				{
					var builder = new StringBuilder();
					builder.AppendLine(string.Format(Resources.MessageTextStartNotPossible, info.DataBase));
					foreach (var message in result.Messages)
					{
						builder.AppendLine(message);
					}
					MessageBox.Show(builder.ToString(), Resources.MessageCaptionCommon, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Opens an empty edit dialog; on OK the new connection is added, persisted, remembered in
		/// _selected and shown in the selection form if that form is the owner.
		/// </summary>
		private void CreateDatabaseConnection(Form ownerFrom)
		{
			DatabaseConnectionInfo connectionInfo = ShowDialogEditDatabaseConnection(null);
			if (connectionInfo != null)
			{
				PluginDbConnection.Add(connectionInfo, true);
				PluginDbConnection.Save();
				_selected = connectionInfo;
				if (ownerFrom is FormSelectDatabaseConnection)
				{
					Update((FormSelectDatabaseConnection)ownerFrom);
				}
			}
		}

		/// <summary>
		/// Startup path when no connection is stored: a Yes answer imports a connection from an XML
		/// file, while any other answer opens the editor for a new one.
		/// </summary>
		private void DialogNoneDatabaseConnection()
		{
			if (MessageBox.Show(Resources.QuestionTextCreateFirstDatabaseConnection, Resources.QuestionCaptionCreateFirstDatabaseConnection, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				ShowDialogLoadDatabaseConnection(PluginMdi.MdiParent);
				// _selected is still null here when the file dialog was cancelled or the import
				// failed, so nothing is activated.
				if (_selected.IsNotNull())
				{
					// An incomplete or failing imported connection gets one chance in the editor;
					// it is activated only if it passes CanUse after editing.
					if (_selected.IsSufficient && CanUse(_selected))
					{
						UpdateDefaultAndActiveConnection(_selected);
						return;
					}
					else
					{
						if (EditDatabaseConnectionInfo(_selected, PluginMdi.MdiParent))
						{
							if (CanUse(_selected))
							{
								UpdateDefaultAndActiveConnection(_selected);
								return;
							}
						}
					}
				}
			}
			else
			{
				CreateDatabaseConnection(PluginMdi.MdiParent);
				if (_selected.IsNotNull() && CanUse(_selected))
					UpdateDefaultAndActiveConnection(_selected);
			}
		}

		/// <summary>
		/// Copies the edited values into the existing instance instead of replacing it, so the
		/// object already held in the connection list is updated in place before saving. Returns
		/// true only when the dialog was confirmed.
		/// </summary>
		private bool EditDatabaseConnectionInfo(DatabaseConnectionInfo connectionInfo, Form ownerForm)
		{
			DatabaseConnectionInfo newConnectionInfo = ShowDialogEditDatabaseConnection(connectionInfo);
			if (newConnectionInfo != null)
			{
				// Neue Daten in das Element übertragen
				connectionInfo.DataBase = newConnectionInfo.DataBase;
				connectionInfo.Host = newConnectionInfo.Host;
				connectionInfo.Name = newConnectionInfo.Name;
				connectionInfo.UserName = newConnectionInfo.UserName;
				connectionInfo.Password = newConnectionInfo.Password;
				connectionInfo.Port = newConnectionInfo.Port;
				// Datenbanken speichern
				PluginDbConnection.Save();
				_selected = connectionInfo;
				if (ownerForm is FormSelectDatabaseConnection)
				{
					Update((FormSelectDatabaseConnection)ownerForm);
				}
			}
			return newConnectionInfo != null;
		}

		/// <summary>
		/// Writes a gzip-compressed SQL dump of the chosen database to a .rpb file whose default
		/// name holds the product version, database name and a timestamp to the minute.
		/// </summary>
		private void Form_DemandBackup(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			var info = e.Argument;
			var dialog = new SaveFileDialog() { 
				Title = Resources.BackupActionName, 
				FileName = "BellaZo" + Application.ProductVersion + "-Backup " + info.DataBase + " " + DateTime.Now.ToString("yyyyMMddHHmm") + ".rpb" ,
				Filter = "BellaZo-Backups (*.rpb)|*.rpb"
			};
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Repeater configured for one attempt with no time limit and no transaction scope.
				IPluginTransactionRepeater repeater = GetAdjustedTransactionRepeater(Resources.BackupActionName);
				using (var connection = MySqlUtil.CreateBackupConnection(info))
				{
					// No dump and no message when no backup connection could be created.
					if (connection != null)
					{
						var work = new Action(() =>
						{
							using (MySqlCommand cmd = new MySqlCommand())
							{
								using (MySqlBackup mb = new MySqlBackup(cmd))
								{
									using (StreamWriter sw = new StreamWriter(new GZipStream(new FileStream(dialog.FileName, FileMode.Create), CompressionMode.Compress, false)))
									{
										// Row counts are gathered first so progress can show rows
										// per table, and each generated SQL statement is capped at
										// 1048576 characters.
										mb.ExportInfo.GetTotalRowsBeforeExport = true;
										mb.ExportInfo.MaxSqlLength = 1048576;
										// A total of int.MaxValue against a current value of 1
										// makes the bar start at practically zero until the first
										// table reports.
										repeater.ReportProgress(int.MaxValue, 1, "Die Sicherung der Datenbank " + info.DataBase + " wird erstellt...\n\nDieser Vorgang kann mehrere Minuten dauern.");
										// Progress counts finished tables out of all tables, and
										// checking for a pending cancel here lets the export stop
										// between progress reports.
										mb.ExportProgressChanged += new MySqlBackup.exportProgressChange((object o, ExportProgressArgs args) =>
										{
											var text = string.Format("Die Tabelle {0} wird gesichert. Derzeit sind {1:N0} von {2:N0} Datensätzen gesichert.", args.CurrentTableName, args.CurrentRowIndexInCurrentTable, args.TotalRowsInCurrentTable);
											repeater.ReportProgress(args.TotalTables, args.CurrentTableIndex, text);
											if (repeater.CancellationPending)
											{
												((MySqlBackup)o).StopAllProcess();
											}
										});
										mb.ExportCompleted += new MySqlBackup.exportComplete((object o, ExportCompleteArgs args) =>
										{
											repeater.ReportProgress(1, 1, "Sicherung fertiggestellt.");
										});
										cmd.Connection = connection;
										// The connection is only opened if it is not already open.
										if (connection.State == System.Data.ConnectionState.Closed)
										{
											connection.Open();
										}
										mb.ExportToTextWriter(sw);
										sw.Close();
										connection.Close();
									}
								}
							}
						});

						// Success is only reported when the run completed and was not cancelled.
						if (repeater.StartWithProgressDialog(work) && !repeater.Canceled)
						{
							MessageBoxEx.Show("Die Datenbank " + info.DataBase + " wurde erfolgreich in der Datei " + dialog.FileName + " gesichert.", "Sicherung erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}
		}

		/// <summary>
		/// Re-evaluates the backup and restore buttons for the connection that is now selected in
		/// the form.
		/// </summary>
		private void Form_DemandBackupRestorePrivileges(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			UpdatedGrantedBackupRestorePrivielges((FormSelectDatabaseConnection)sender, e.Argument);
		}

		/// <summary>
		/// A newly created database becomes the default connection; unlike the other handlers this
		/// does not change _selected.
		/// </summary>
		private void Form_DemandCreateDatabase(object sender, EventArgs e)
		{
			FormSelectDatabaseConnection form = (FormSelectDatabaseConnection)sender;
			DatabaseConnectionInfo newConnectionInfo = PluginCreateDatabase.CreateDatabase();
			if (newConnectionInfo != null)
			{
				PluginDbConnection.Add(newConnectionInfo, true);
				PluginDbConnection.Default = newConnectionInfo;
				Update(form);
			}
		}

		/// <summary>
		/// Clearing _selected makes Update fall back to the default connection for the highlighted
		/// row.
		/// </summary>
		private void Form_DemandDelete(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			FormSelectDatabaseConnection form = (FormSelectDatabaseConnection)sender;
			// Zu löschendes Datenbankverbindungsobjekt entfernen
			PluginDbConnection.Delete(e.Argument);
			// Datenbankverbindungsobjekte speichern
			PluginDbConnection.Save();
			// Form aktualisieren
			_selected = null;
			Update(form);
		}

		private void Form_DemandEdit(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			EditDatabaseConnectionInfo(e.Argument, (FormSelectDatabaseConnection)sender);
		}

		private void Form_DemandLoad(object sender, EventArgs e)
		{
			ShowDialogLoadDatabaseConnection((FormSelectDatabaseConnection)sender);
		}

		private void Form_DemandNewConnection(object sender, EventArgs e)
		{
			CreateDatabaseConnection((FormSelectDatabaseConnection)sender);
		}

		/// <summary>
		/// Replaces the chosen database with the content of a .rpb backup file.
		/// </summary>
		private void Form_DemandRestore(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			var info = e.Argument;
			var dialog = new OpenFileDialog() { Title = "Sicherung laden", Filter = "BellaZo-Backups (*.rpb)|*.rpb" };
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				IPluginTransactionRepeater repeater = GetAdjustedTransactionRepeater(Resources.RestoreActionName);
				using (var connection = MySqlUtil.CreateRestoreConnection(info))
				{
					if (connection != null)
					{
						var work = new Action(() =>
						{
							using (MySqlCommand cmd = new MySqlCommand())
							{
								using (MySqlBackup mb = new MySqlBackup(cmd))
								{
									using (FileStream file = new FileStream(dialog.FileName, FileMode.Open))
									{
										using (StreamReader sr = new StreamReader(new GZipStream(file, CompressionMode.Decompress, false)))
										{
											mb.ImportInfo.TargetDatabase = info.DataBase;
											repeater.ReportProgress(int.MaxValue, 1, "Die Sicherung der Datenbank " + info.DataBase + " wird geladen...\n\nDieser Vorgang kann mehrere Minuten dauern.");
											mb.ImportProgressChanged += new MySqlBackup.importProgressChange((object o, ImportProgressArgs args) =>
											{
												// Progress is measured on the compressed file
												// position, e.g. 512 kB read of 2048 kB gives 512 *
												// 100 / 2048 = 25 percent; the length check avoids
												// dividing by zero for an empty file.
												var text = string.Format("{0:N0} kB von {1:N0} kB der Sicherung sind geladen.", file.Position / 1024, file.Length / 1024);
												if (file.Length != 0)
													repeater.ReportProgress(100, (int)(file.Position * 100 / file.Length), text);
												if (repeater.CancellationPending)
												{
													((MySqlBackup)o).StopAllProcess();
												}
											});
											mb.ExportCompleted += new MySqlBackup.exportComplete((object o, ExportCompleteArgs args) =>
											{
												repeater.ReportProgress(1, 1, "Sicherung fertiggestellt.");
											});
											cmd.Connection = connection;
											// The database is dropped and recreated empty before
											// import, with backticks in its name doubled for
											// identifier quoting.
											connection.Open();

											new MySqlScript(connection, string.Format("DROP DATABASE IF EXISTS `{0}`; CREATE DATABASE `{0}`;", info.DataBase.Replace("`", "``"))).Execute();
											mb.ImportFromTextReader(sr);
											sr.Close();
											connection.Close();
										}
									}
								}
							}
						});

						if (repeater.StartWithProgressDialog(work) && !repeater.Canceled)
						{
							MessageBoxEx.Show("Die Sicherung " + dialog.FileName + " wurde erfolgreich in die Datenbank " + info.DataBase + " geladen.", "Laden erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
			}
		}

		/// <summary>
		/// Exports one connection as XML to a file named after the connection.
		/// </summary>
		private static void Form_DemandSave(object sender, TypedEventArgs<DatabaseConnectionInfo> e)
		{
			FormSelectDatabaseConnection form = (FormSelectDatabaseConnection)sender;
			string filename = Util.ToValidFileName(e.Argument.Name + ".xml");
			SaveFileDialog dialog = new SaveFileDialog() { Filter = "XML-Dateien|*.xml", FileName = filename };
			if (dialog.ShowDialog(form) == DialogResult.OK)
			{
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(DatabaseConnectionInfo));
					// Eine neue Datei schreiben
					Stream stream = dialog.OpenFile();
					// Die Seralisation mit einer Kopie der
					// Daten erstellen um die verschlüsselter
					// Variante nicht anzuzeigen
					DatabaseConnectionInfo info = new DatabaseConnectionInfo(e.Argument);
					info.Password = Util.Encrypt(info.Password);
					try
					{
						serializer.Serialize(stream, info);
					}
					finally
					{
						stream.Close();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Während des Speicherns ist ein Fehler aufgetreten.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Trace.WriteLine(ex);
				}
			}
		}

		/// <summary>
		/// Per-action repeater with one attempt, no time limit and no transaction scope, under the
		/// given action name.
		/// </summary>
		private IPluginTransactionRepeater GetAdjustedTransactionRepeater(string actionName)
		{
			IPluginTransactionRepeater repeater = PluginTransactionRepeater.Clone(actionName);
			repeater.MaxAttempts = 1;
			repeater.UnlimitedTime = true;
			repeater.UseTransactionScope = false;
			return repeater;
		}

		private void InternalStart()
		{
			// Setup only runs when the connection list is empty. Whenever no early return is
			// reached, including after DialogNoneDatabaseConnection, the selection form opens
			// next.
			if (PluginDbConnection.GetInfos().None())
			{
				TryLoadSielentPreConfiugredConnection();
				if (_selected.IsNull())
				{
					DialogNoneDatabaseConnection();
				}
				else
				{
					// A connection fetched from the web is shown in the editor first, and only
					// stored and activated once confirmed and passing CanUse.
					if (EditDatabaseConnectionInfo(_selected, PluginMdi.MdiParent))
					{
						if (CanUse(_selected))
						{
							PluginDbConnection.Add(_selected, true);
							PluginDbConnection.Save();
							UpdateDefaultAndActiveConnection(_selected);
							return;
						}
					}
				}
			}
			ShowDialogSelectDatabaseConnection();
		}

		/// <summary>
		/// A null argument opens the dialog empty; the result is null when the dialog is not
		/// confirmed.
		/// </summary>
		private static DatabaseConnectionInfo ShowDialogEditDatabaseConnection(DatabaseConnectionInfo connectionInfo)
		{
			var form = new DialogDatabaseConnectionInfo();
			if (connectionInfo != null)
			{
				form.SetValues(connectionInfo);
			}
			if (form.ShowDialog() == DialogResult.OK)
			{
				return form.GetValues();
			}
			return null;
		}

		/// <summary>
		/// Imports a connection from an XML file, decrypts its password, adds it, persists the list
		/// and remembers it in _selected.
		/// </summary>
		private void ShowDialogLoadDatabaseConnection(Form ownerForm)
		{
			var dialog = new OpenFileDialog() { Filter = "XML-Dateien|*.xml" };
			if (dialog.ShowDialog(ownerForm) == DialogResult.OK)
			{
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(DatabaseConnectionInfo));
					Stream stream = dialog.OpenFile();
					try
					{
						DatabaseConnectionInfo connectionInfo = 
							(DatabaseConnectionInfo)serializer.Deserialize(stream);
						connectionInfo.Password = Util.Decrypt(connectionInfo.Password);
						PluginDbConnection.Add(connectionInfo, true);
						PluginDbConnection.Save();
						_selected = connectionInfo;
						// At startup the owner is the MDI parent, so there is no selection form to
						// refresh.
						if (ownerForm is FormSelectDatabaseConnection)
						{
							Update((FormSelectDatabaseConnection)ownerForm);
						}
					}
					finally
					{
						stream.Close();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Während des Ladens ist ein Fehler aufgetreten.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Trace.WriteLine(ex);
				}
			}
		}

		/// <summary>
		/// All Demand handlers are attached before the first Update so the form is complete when
		/// shown. If the chosen connection fails CanUse the form opens again, recursing until one
		/// passes or the user cancels; cancelling activates nothing.
		/// </summary>
		private void ShowDialogSelectDatabaseConnection()
		{
			PluginMdi.SetBoundsToVisibleScreen();
			var form = new FormSelectDatabaseConnection();
			form.DemandNewConnection += new EventHandler(Form_DemandNewConnection);
			form.DemandEdit += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandEdit);
			form.DemandDelete += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandDelete);
			form.DemandLoad += new EventHandler(Form_DemandLoad);
			form.DemandSave += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandSave);
			form.DemandNewDatabase += new EventHandler(Form_DemandCreateDatabase);
			form.DemandBackup += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandBackup);
			form.DemandRestore += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandRestore);
			form.DemandBackupRestorePrivileges += new EventHandler<TypedEventArgs<DatabaseConnectionInfo>>(Form_DemandBackupRestorePrivileges);
			Update(form);
			if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
			{
				if (CanUse(form.Selected))
				{
					UpdateDefaultAndActiveConnection(form.Selected);
				}
				else
				{
					ShowDialogSelectDatabaseConnection();
				}
			}
		}

		/// <summary>
		/// Tries to fetch a connection XML from the web base URL plus a resource path; any download
		/// or deserialization error is ignored and leaves _selected unchanged.
		/// </summary>
		private void TryLoadSielentPreConfiugredConnection()
		{
			try
			{
				WebClient web = new WebClient();
				byte[] data = web.DownloadData(Util.GetBellaZoBaseWebUrl() + Resources.UrlPartPreConfiguredDatabaseConnection);
				XmlSerializer serializer = new XmlSerializer(typeof(DatabaseConnectionInfo));
				var connection = (DatabaseConnectionInfo)serializer.Deserialize(new MemoryStream(data));
				_selected = connection;
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Reloads the list, selects _selected or else the default, marks the default, and
		/// recomputes the privilege flags for the selected entry.
		/// </summary>
		private void Update(FormSelectDatabaseConnection form)
		{
			form.Infos = PluginDbConnection.GetInfos().ToArray();
			form.Selected = _selected ?? PluginDbConnection.Default;
			form.Marked = PluginDbConnection.Default;
			UpdatedGrantedBackupRestorePrivielges(form, form.Selected);
		}

		/// <summary>
		/// Default and Active are set to the same connection and persisted together.
		/// </summary>
		private void UpdateDefaultAndActiveConnection(DatabaseConnectionInfo connectionInfo)
		{
			PluginDbConnection.Default = connectionInfo;
			PluginDbConnection.Active = connectionInfo;
			PluginDbConnection.Save();
		}

		/// <summary>
		/// Without a connection both privilege flags are false; otherwise each is queried from the
		/// server for that connection.
		/// </summary>
		private void UpdatedGrantedBackupRestorePrivielges(FormSelectDatabaseConnection form, DatabaseConnectionInfo connectionInfo)
		{
			if (connectionInfo.IsNull())
			{
				form.BackupPrivilegesGranted = false;
				form.RestorePrivilegesGranted = false;
			}
			else
			{
				form.BackupPrivilegesGranted = MySqlUtil.BackupPrivilegesGranted(connectionInfo);
				form.RestorePrivilegesGranted = MySqlUtil.RestorePrivilegesGranted(connectionInfo);
			}
		}

		#endregion
	}
}
