/*
 * Imports a chart of accounts into a chosen client from the first sheet of an .xlsx or .xls file,
 * or from a semicolon-separated text file. Import reads the sheet and runs SimulateImport on the
 * calling thread, which builds a RowImportTabularAccount for each row so that a faulty row stops
 * the run before anything is saved. It then hands the sheet and client to a BackgroundWorker,
 * whose DoWork builds each row again and saves its missing account type, class and account through
 * the model facade. Progress runs from 0 to 33 while simulating and from 33 to 100 while
 * importing. The settings control stays locked from Import until the worker completes or Import
 * catches an error.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using C1.C1Excel;
using BellaZo.Base.Lib;
using BellaZo.IO.Classes;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Plugins
{
	public sealed class PluginImportFileTabularAccount : TemplatePluginControl<Controls.ControlImportAccountSettings>, IPluginControlImportExport
	{
		/// <summary>
		/// This is the share of the progress bar given to the simulation; the worker spreads the
		/// remaining 67 points over the rows.
		/// </summary>
		private const Int32 _PROGRESS_SIMULATE_IMPORT = 33;

		public readonly Char[] Delimiters = ";".ToCharArray();
		/// <summary>
		/// ReportProgress and CancelAsync are both used, and BackgroundWorker throws
		/// InvalidOperationException on them unless these two flags are set.
		/// </summary>
		private readonly BackgroundWorker _worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};

		public PluginImportFileTabularAccount()
		{
			this.Group = "BellaZo";
			this.Caption = "Kontenrahmen aus Tabelle importieren";
			this.Description = "Kontenrahmen aus Tabellen (z.B. Excel oder kommagetrennte Textdateien) importieren";
			this._worker.DoWork += this.Worker_DoWork;
			this._worker.ProgressChanged += this.Worker_ProgressChanged;
			this._worker.RunWorkerCompleted += this.Worker_RunWorkerCompleted;
		}

		public Boolean Available
		{
			get { return true; }
		}

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		protected override void Prepare()
		{
			// The client list is taken once, when the control is prepared.
			this.BaseControl.Clients = new System.Collections.Generic.List<IMandatoryClient>(this.PluginModelFacade.GetAvailable<IMandatoryClient>());
			// Ready stays false until ControlSettings_Changed finds a client and an existing file.
			this.BaseControl.Ready = false;
			this.BaseControl.FileNameChanged += this.ControlSettings_Changed;
			this.BaseControl.SelectedClientChanged += this.ControlSettings_Changed;
			this.BaseControl.Execute += this.ControlSettings_Execute;
			this.BaseControl.Cancel += this.ControlSettings_Cancel;
			this.BaseControl.FileFilter = "Tabellen (*.csv; *.xlsx; *.xls)|*.csv; *.xlsx; *.xls";
		}

		protected override void UnPrepare()
		{
			this.BaseControl.FileNameChanged -= this.ControlSettings_Changed;
			this.BaseControl.SelectedClientChanged -= this.ControlSettings_Changed;
			this.BaseControl.Execute -= this.ControlSettings_Execute;
			this.BaseControl.Cancel -= this.ControlSettings_Cancel;
			// This only requests cancellation. A running DoWork stops at its next loop check.
			this.Cancel();
		}

		private void ControlSettings_Cancel(Object sender, EventArgs e)
		{
			this.Cancel();
		}

		private void ControlSettings_Changed(Object sender, EventArgs e)
		{
			this.BaseControl.Ready = this.IsReady();
		}

		private void ControlSettings_Execute(Object sender, TypedEventArgs<FileInfo> e)
		{
			this.Import(e.Argument, this.BaseControl.SelectedClient);
		}

		private void Worker_DoWork(Object sender, DoWorkEventArgs e)
		{
			// The array order must match StartImport: the sheet first, then the client.
			var arguments = (Object[]) e.Argument;
			var sheet = (XLSheet) arguments[0];
			var client = (IMandatoryClient) arguments[1];
			var rowCount = sheet.Rows.Count;

			// Row 0 is never imported. Both this loop and the simulation start at row 1.
			var row = 1;
			var startProgress = this.Progress;

			while (!IsEmptyLine(sheet, row) && !this._worker.CancellationPending)
			{
				var status = $"Zeile {row + 1} / {rowCount} (Importieren)";
				// Example: startProgress 33, rowCount 11 and row 5 give 33 + 335 / 11 = 33 + 30 =
				// 63, using integer division.
				var progress = startProgress + row * (100 - _PROGRESS_SIMULATE_IMPORT) / rowCount;
				this._worker.ReportProgress(progress, status);

				try
				{
					var item = new RowImportTabularAccount(client, sheet, row);
					this.Save(item);
				}
				catch (Exception ex)
				{
					// The wrapped exception carries a 1-based row number and reaches
					// Worker_RunWorkerCompleted as e.Error. Rows already saved stay saved.
					throw new Exception($"Fehler in Zeile {row + 1}: {ex.Message}", ex);
				}

				row++;
			}

			// When cancellation was requested, the completed handler sees Cancelled and returns
			// before it reads Result.
			e.Cancel = this._worker.CancellationPending;
			// The loop exits on the first empty row, so row - 1 is the number of rows saved.
			// Example: data in rows 1 to 4 exits at row 5 and gives 4.
			e.Result = row - 1;
		}

		private void Worker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
		{
			// The worker was started from a control event, so this handler runs on the UI thread
			// and can set Status and Progress.
			this.Progress = e.ProgressPercentage;
			this.Status = (String) e.UserState;
		}

		private void Worker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			// The control is unlocked and the status reset before any outcome is reported, so
			// every branch below leaves the control usable.
			this.UnlockBaseControl();
			this.ResetStatus();

			var ex = e.Error;

			if (ex != null)
			{
				MessageBox.Show(ex.Message, "Import fehlgeschlagen...");
				Trace.WriteLine(ex);
				return;
			}

			if (e.Cancelled)
			{
				MessageBox.Show("Der Import wurde vorzeitig abgebrochen.", "Import abgebrochen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			var result = (Int32) e.Result;

			// A result of 0 means row 1 already counted as empty in IsEmptyLine.
			if (result > 0)
			{
				MessageBox.Show($"{result} Kontozeilen wurden importiert.", "Import erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			MessageBox.Show("Die erste Konto-Zeile enthält unerlaubte leere Felder.", "Import abgebrochen", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		private void Cancel()
		{
			if (this._worker.IsBusy)
			{
				this._worker.CancelAsync();
			}
		}

		private void CreateAccount(RowImportTabularAccount row)
		{
			// A class of double degree gets a main account; any other class gets an internal
			// account. A main account is a split account only when AccountPercent has a value, and
			// that value is passed for both percentages.
			if (row.AccountClass.Degree == AccountDegree.Double)
			{
				row.Account = row.AccountPercent == null ? new MainAccount(row.AccountClass) : MainAccount.CreateSplitAccount(row.AccountClass, row.AccountPercent.Value, row.AccountPercent.Value);
			}
			else
			{
				row.Account = new InternalAccount(row.AccountClass);
			}

			// The new account data is dated today and always uses the Asset category and Normal
			// subtotal condition.
			var accountData = new AccountData(row.Account, row.AccountNumber, row.AccountName, row.Description, DateTime.Today, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true);
			this.PluginModelFacade.Save(row.Account);
			this.PluginModelFacade.Save(accountData);
		}

		private void CreateAccountClass(RowImportTabularAccount row)
		{
			// The internal account type is used when the row has one; otherwise the class hangs on
			// the main account type.
			IAccountType type = row.InternalAccountType ?? (IAccountType) row.MainAccountType;
			row.AccountClass = new AccountClass(type);
			var data = new AccountClassData(row.AccountClass, row.AccountClassNumber, row.AccountClassName, row.Description);
			this.PluginModelFacade.Save(row.AccountClass);
			this.PluginModelFacade.Save(data);
		}

		private void CreateInternalAccountType(RowImportTabularAccount row)
		{
			// Save calls CreateMainAccountType first, so MainAccountType is set before this runs.
			row.InternalAccountType = row.Client.CreateInternalAccountType(row.MainAccountType, false);
			var data = new InternalAccountTypeData(row.InternalAccountType, row.InternalAccountTypeNumber, row.InternalAccountTypeName, row.Description, row.MainAccountType, true);
			this.PluginModelFacade.Save(row.InternalAccountType);
			this.PluginModelFacade.Save<AccountTypeData>(data);
		}

		private void CreateMainAccountType(RowImportTabularAccount row)
		{
			row.MainAccountType = row.Client.CreateMainAccountType(false);
			var accountTypeData = new AccountTypeData(row.MainAccountType, row.MainAccountTypeNumber, row.MainAccountTypeName, row.Description, true);
			this.PluginModelFacade.Save(row.MainAccountType);
			this.PluginModelFacade.Save(accountTypeData);

			// An open-item account type and the rule linking it to the main type are created only
			// when the row asks for open items.
			if (row.MainAccountTypeUseOpenItems)
			{
				this.CreateOpenItemAccountType(row);
			}
		}

		private void CreateOpenItemAccountType(RowImportTabularAccount row)
		{
			var openItemAccountType = row.Client.CreateOpenItemAccountType(row.MainAccountType);
			var openItemAccountTypeData = new AccountTypeData(openItemAccountType, "", "", "", true);
			var accountTypeRule = new AccountTypeRule(row.MainAccountType, openItemAccountType);
			this.PluginModelFacade.Save(openItemAccountType);
			this.PluginModelFacade.Save(openItemAccountTypeData);
			this.PluginModelFacade.Save(accountTypeRule);
		}

		private void Import(FileInfo info, IMandatoryClient client)
		{
			Condition.ArgumentIsNotNull(info, nameof(info));
			Condition.ArgumentIsNotNull(client, nameof(client));

			this.LockBaseControl();

			try
			{
				// Errors from reading or simulating are caught below. Errors inside the worker
				// arrive through Worker_RunWorkerCompleted instead.
				var sheet = this.ReadSheet(info);
				this.Progress = 0;
				this.SimulateImport(sheet, client);
				this.Progress = _PROGRESS_SIMULATE_IMPORT;
				this.StartImport(sheet, client);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Import fehlgeschlagen...");
				Trace.WriteLine(ex);

				// The control is unlocked here only on failure, because a started import unlocks
				// it in Worker_RunWorkerCompleted.
				this.UnlockBaseControl();
				this.ResetStatus();
			}
		}

		private static Boolean IsEmptyLine(XLSheet sheet, Int32 row)
		{
			// Rows past the end of the sheet count as empty, which ends both import loops.
			if (row >= sheet.Rows.Count)
			{
				return true;
			}

			// Only the first 10 columns are checked. Any non-null Value, including an empty string
			// from a CSV field, makes the row non-empty.
			for (var i = 0; i < 10; i++)
			{
				if (sheet[row, i] != null && sheet[row, i].Value != null)
				{
					return false;
				}
			}

			return true;
		}

		private Boolean IsReady()
		{
			return
				this.BaseControl.SelectedClient != null
				&& this.BaseControl.FileName != null
				&& this.BaseControl.FileName.Trim().Length > 0
				&& new FileInfo(this.BaseControl.FileName).Exists;
		}

		private void LockBaseControl()
		{
			this.BaseControl.Ready = false;
			this.BaseControl.Locked = true;
		}

		private XLSheet ParseCsv(FileInfo info)
		{
			var book = new C1XLBook();
			var sheet = book.Sheets.Add();

			using (var stream = info.OpenRead())
			using (var reader = new StreamReader(stream))
			{
				var row = 0;
				var line = reader.ReadLine();

				while (line != null)
				{
					var parts = line.Split(this.Delimiters);

					// Every line, including the first, must have exactly 10 fields. Example: "a;b"
					// splits into 2 parts and throws with the 1-based line number.
					if (parts.Length != 10)
					{
						throw new IndexOutOfRangeException("Falsche Anzahl Spalten in Zeile " + (row + 1) + ". Erwartet 10, gefunden " + parts.Length);
					}

					for (var i = 0; i < parts.Length; i++)
					{
						// CSV values are stored as plain strings, with no conversion.
						sheet[row, i].Value = parts[i];
					}

					row++;
					line = reader.ReadLine();
				}
			}

			return sheet;
		}

		private XLSheet ReadSheet(FileInfo info)
		{
			XLSheet sheet;

			// The extension is compared in lower case. Any other extension, such as .txt, is read
			// as CSV.
			if (info.Extension.ToLower() == ".xlsx" || info.Extension.ToLower() == ".xls")
			{
				var book = new C1XLBook();
				book.Load(info.FullName, true);
				sheet = book.Sheets[0];
			}
			else
			{
				sheet = this.ParseCsv(info);
			}

			return sheet;
		}

		private void ResetStatus()
		{
			this.Status = String.Empty;
			this.Progress = 100;
		}

		private void Save(RowImportTabularAccount row)
		{
			// The steps run in this order because each later step uses the object set by an
			// earlier one. A main account type is created whenever it is missing, while the other
			// three are created only when their number is given.
			if (row.MainAccountType == null)
			{
				this.CreateMainAccountType(row);
			}

			if (!String.IsNullOrEmpty(row.InternalAccountTypeNumber) && row.InternalAccountType == null)
			{
				this.CreateInternalAccountType(row);
			}

			if (!String.IsNullOrEmpty(row.AccountClassNumber) && row.AccountClass == null)
			{
				this.CreateAccountClass(row);
			}

			if (!String.IsNullOrEmpty(row.AccountNumber) && row.Account == null)
			{
				this.CreateAccount(row);
			}
		}

		private void SimulateImport(XLSheet sheet, IMandatoryClient client)
		{
			var rowCount = sheet.Rows.Count;
			var row = 1;
			var startProgress = this.Progress;

			while (!IsEmptyLine(sheet, row))
			{
				this.Status = $"Zeile {row + 1} / {rowCount} (Simulieren)";
				// Example: startProgress 0, rowCount 11 and row 5 give 5 * 33 / 11 = 15.
				this.Progress = startProgress + row * _PROGRESS_SIMULATE_IMPORT / rowCount;

				try
				{
					// Building the row is the whole check; the object is discarded.
					new RowImportTabularAccount(client, sheet, row);
				}
				catch (Exception ex)
				{
					throw new Exception($"Fehler in Zeile {row + 1}: {ex.Message}", ex);
				}

				row++;
			}
		}

		private void StartImport(XLSheet sheet, IMandatoryClient client)
		{
			var arguments = new Object[] {sheet, client};
			// RunWorkerAsync returns at once. The outcome is handled in Worker_RunWorkerCompleted.
			this._worker.RunWorkerAsync(arguments);
		}

		private void UnlockBaseControl()
		{
			this.BaseControl.Locked = false;
			// Ready is recomputed because the file or client may have changed while the control
			// was locked.
			this.BaseControl.Ready = this.IsReady();
		}
	}
}
