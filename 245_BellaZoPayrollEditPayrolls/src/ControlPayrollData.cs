using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditPayrolls
{
	/// <summary>
	/// Stellt Endanwendern die Lohnzettel-Daten eines Mitarbeiters zur Bearbeitung bereit.
	/// </summary>
	public partial class ControlPayrollData : ControlStandard
	{
		private const string _COL_ACCOUNT = "ColumnAccount";
		private const string _COL_AMOUNT = "ColumnAmount";
		private const string _COL_ELEMENT = "ColumnWageElement";

		/// <summary>
		/// Erzeugt eine neue Instanz von <see cref="ControlPayrollData"/>.
		/// </summary>
		public ControlPayrollData ()
		{
			InitializeComponent ();

			// The account column edits through the hidden combo box, so its choices are the ones
			// given to SetAccounts.
			_grid.Cols[_COL_ACCOUNT].Editor = _comboBox;
		}

		/// <summary>
		/// Ruft die durchschnittliche Bemessungsrate des Mitarbeiters ab bzw. legt diese fest.
		/// </summary>
		public decimal AverageCausationRate
		{
			set { _numericUpDownCausationRate.Value = value; }
			get { return _numericUpDownCausationRate.Value; }
		}

		/// <summary>
		/// Ruft die Personalgruppe des Mitarbeiters ab bzw. legt diese fest.
		/// </summary>
		public IInternalAccount PersonnelGroup
		{
			set { _comboBoxPersonnelGroup.Selected = value; }
			get { return (IInternalAccount) _comboBoxPersonnelGroup.Selected; }
		}

		public override void BeginUpdate ()
		{
			_grid.BeginUpdate ();
		}

		public override void EndUpdate ()
		{
			// Columns are sized before EndUpdate so the widths fit the rows added during the
			// batch.
			_grid.AutoSizeCols ();
			_grid.EndUpdate ();
		}

		private void _grid_AfterEdit (object sender, RowColEventArgs e)
		{
			_grid.AutoSizeCol (e.Col);

			// The siblings are synced before OnChanged, so listeners already see all rows of the
			// wage type updated.
			SyncAccountings (_grid.Rows[e.Row]);

			OnChanged ();
		}

		private void _grid_BeforeEdit (object sender, RowColEventArgs e)
		{
			// Header rows carry no WageEntry in UserData, so they are skipped before the cast.
			if (e.Row >= _grid.Rows.Fixed)
			{
				var row = _grid.Rows[e.Row];
				// The editor is preset with the value currently in the cell, not the entry's
				// original account.
				_comboBox.Selected = CurrentAccount (row);
			}
		}

		private void _grid_ValidateEdit (object sender, ValidateEditEventArgs e)
		{
			// The edit is rejected while no account is selected, so the account cell is never set
			// to null.
			e.Cancel = (_comboBox.Selected == null);
		}

		private void ComboBoxPersonnelGroup_Changed (object sender, EventArgs e)
		{
			OnChanged ();
		}

		private void NumericUpDownCausationRate_ValueChanged (object sender, EventArgs e)
		{
			OnChanged ();
		}

		/// <summary>
		/// Fügt dem Steuerelement mehrere Lohnzettel-Einträge hinzu.
		/// </summary>
		/// <param name="entries">Die Lohnzettel-Einträe.</param>
		public void AddEntries (IEnumerable<WageEntry> entries)
		{
			foreach (var entry in entries)
				AddRow (entry);
		}

		/// <summary>
		/// Entfernt alle Angaben aus dem Steuerelement.
		/// </summary>
		public void Clear ()
		{
			// Only the fixed header rows are kept, which drops every entry row.
			_grid.Rows.Count = _grid.Rows.Fixed;

			_labelPeriod.Text = string.Empty;
			_comboBoxEmployee.Clear ();
			_comboBoxPersonnelGroup.Clear ();

			_numericUpDownCausationRate.Value = decimal.Zero;
		}

		/// <summary>
		/// Ruft das Konto einer Lohnart ab.
		/// </summary>
		/// <param name="entry">Der Lohnzettel-Eintrag, zu welchem das Konto abgerufen werden soll.</param>
		/// <returns>Das Konto.</returns>
		public IMainAccount GetAccount (WageEntry entry)
		{
			var row = FindRow (entry);
			if (row == null)
				return null;

			return CurrentAccount (row);
		}

		/// <summary>
		/// Liefert alle Lohnzettel-Einträge, welche vom Endanwender verändert wurden.
		/// </summary>
		public IEnumerable<WageEntry> ModifiedEntries ()
		{
			return ContentRows ()
					.Where (IsModified)
					.Select (row => OriginalEntry (row));
		}

		/// <summary>
		/// Legt die verfügbaren Konten zu allen Lohnarten fest.
		/// </summary>
		/// <param name="accounts">Alle verfügbaren Konten.</param>
		/// <exception cref="ArgumentNullException">
		///   <para><paramref name="accounts"/> ist <b>null</b>.</para>
		/// </exception>
		public void SetAccounts (IEnumerable<IMainAccount> accounts)
		{
			_comboBox.Clear ();
			_comboBox.Add (accounts);
		}

		/// <summary>
		/// Fügt dem Steuerelement die verfügbaren Personalgruppen hinzu.
		/// </summary>
		/// <param name="personnelGroups">Alle verfügbaren Personalgruppen.</param>
		/// <exception cref="ArgumentNullException">
		///   <para><paramref name="personnelGroups"/> ist <b>null</b>.</para>
		/// </exception>
		public void SetAvailablePersonnelGroups (IEnumerable<IInternalAccount> personnelGroups)
		{
			_comboBoxPersonnelGroup.Clear ();
			_comboBoxPersonnelGroup.Add (personnelGroups);
		}

		/// <summary>
		/// Legt den zu bearbeitenden Mitarbeiter fest.
		/// </summary>
		/// <param name="employee">Der Mitarbeiter.</param>
		/// <exception cref="ArgumentNullException"><paramref name="employee"/> ist <b>null</b>.</exception>
		public void SetEmployee (IInternalAccount employee)
		{
			_comboBoxEmployee.Clear ();
			_comboBoxEmployee.Add (employee);
			_comboBoxEmployee.Selected = employee;
		}

		/// <summary>
		/// Legt Jahr und Monat fest.
		/// </summary>
		/// <param name="year">Jahr, zu welchem die Daten ermittelt werden.</param>
		/// <param name="month">Monat, zu welchem die Daten ermittelt werden.</param>
		public void SetPeriod (int year, int month)
		{
			// A month outside the range that GetMonthName accepts throws
			// ArgumentOutOfRangeException.
			_labelPeriod.Text = string.Format ("{0} {1}",
				DateTimeFormatInfo.CurrentInfo.GetMonthName (month),
				year);
		}

		private void AddRow (WageEntry entry)
		{
			var row = _grid.Rows.Add ();
			row.UserData = entry;

			row[_COL_ELEMENT] = entry.Element.Name;
			row[_COL_AMOUNT] = entry.Amount;
			row[_COL_ACCOUNT] = entry.GetAccount ();
		}

		private IEnumerable<Row> ContentRows ()
		{
			// Header rows are skipped because only content rows hold a WageEntry.
			return _grid.Rows.Cast <Row> ().Skip (_grid.Rows.Fixed);
		}

		private static IMainAccount CurrentAccount (Row row)
		{
			return (IMainAccount) row[_COL_ACCOUNT];
		}

		private Row FindRow (WageEntry entry)
		{
			// Rows are matched by reference to the entry instance. This returns null when that
			// entry was never added.
			return ContentRows ()
					.FirstOrDefault (row => OriginalEntry (row) == entry);
		}

		private static WageElement GetElement (Row row)
		{
			return OriginalEntry (row).Element;
		}

		private IEnumerable<Row> GetSiblings (Row row)
		{
			var element = GetElement (row);

			return ContentRows ()
					.Except (new Row[] { row })
					.Where (r => GetElement (r) == element);
		}

		private static bool IsModified (Row row)
		{
			// Accounts are compared by reference. A row set back to its original account counts as
			// unmodified. Rows changed only through the sibling sync are reported as modified.
			return OriginalEntry (row).GetAccount () != CurrentAccount (row);
		}

		private static WageEntry OriginalEntry (Row row)
		{
			return (WageEntry) row.UserData;
		}

		private void SyncAccountings (Row row)
		{
			var account = CurrentAccount (row);

			// Every other row with the same WageElement instance gets the edited row's account, so
			// one edit can mark several entries as modified.
			foreach (var other in GetSiblings (row))
				other[_COL_ACCOUNT] = account;
		}
	}
}
