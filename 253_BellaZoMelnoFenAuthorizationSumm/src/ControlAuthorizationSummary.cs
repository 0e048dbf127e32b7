/*
 * Shows authorizations in a tree grid in one of two layouts: per user, with each user's
 * authorizations nested beneath them, or per authorization type, with the users holding it listed
 * below. The type catalogue must be loaded first with the SortedDictionary overload of Set,
 * because both builders look up names and descriptions there by path. Each view toggle sets the
 * other button to the opposite state and raises DemandAuthorizations when that other button ends
 * up checked, so the host can answer with a data overload of Set. The selected row's UserData is
 * mirrored into Context, and print and export hand the data rows to an Excel exporter for the
 * current view.
 */
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.AuthorizationSummary.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.AuthorizationSummary {


	/// <summary>
	/// Steuerelement zur Anzeige von Berechtigungen.
	/// </summary>
	// ========================================
	public partial class ControlAuthorizationSummary : ControlStandard {
		// ========================================
		#region Initialization

		// ----------------------------------------
		public event EventHandler DemandAuthorizations;

		// ----------------------------------------
		public ControlAuthorizationSummary() {
			InitializeComponent();
			_grid.RowColChange += Grid_RowColChange;
			_buttonPrint.Click += ButtonPrint_Click;
			_buttonExport.Click += ButtonExport_Click;
		}

		#endregion
		// ========================================
		#region Properties

		// ----------------------------------------
		public ViewState CurrentView => GetViewState();
		
		#endregion
		// ========================================
		#region Public Methods

		// ----------------------------------------
		public void Clear() {
			_grid.Rows.Count = _grid.Rows.Fixed;  // Kopfzeile bleibt erhalten
		}

		// ----------------------------------------
		public void Set(SortedDictionary<string, AuthorizationType> authorizationTypes) {
			// Entries are copied into the control's own dictionary, so later changes to the
			// caller's dictionary do not affect lookups; a null argument throws at the foreach.
			_authorizationTypes.Clear();
			foreach (var type in authorizationTypes) {
				_authorizationTypes.Add(type.Key, type.Value);
			}
		}

		// ----------------------------------------
		public void Set(Dictionary<User, Authorization[]> authorizations) {
			Condition.ArgumentIsNotNull(authorizations, nameof(authorizations));
			// The builders only append rows, so the previous view's rows must be removed first.
			Clear();
			BuildViewUser(authorizations);
		}

		// ----------------------------------------
		public void Set(Dictionary< AuthorizationType, User[]> authorizations) {
			Condition.ArgumentIsNotNull(authorizations, nameof(authorizations));
			Clear();
			BuildViewAuthorization(authorizations);
		}
		
		#endregion
		// ========================================
		#region Event Handlers

		// ----------------------------------------
		private void ButtonExport_Click(object sender, EventArgs e) {
			ExportToExcel(false);
		}

		// ----------------------------------------
		private void ButtonPrint_Click(object sender, EventArgs e) {
			ExportToExcel(true);
		}

		// ----------------------------------------
		private void ButtonViewAuthorization_CheckedChanged(object sender, EventArgs e) {
			// Keeps the two buttons opposite; data is requested only when the user view ends up
			// checked.
			_buttonViewUser.CheckState = _buttonViewAuthorization.Checked ? CheckState.Unchecked : CheckState.Checked;
			if (_buttonViewUser.Checked) {
				OnDemandAuthorizations();
			}
		}

		// ----------------------------------------
		private void ButtonViewUser_CheckedChanged(object sender, EventArgs e) {
			_buttonViewAuthorization.CheckState = _buttonViewUser.Checked ? CheckState.Unchecked : CheckState.Checked;
			if (_buttonViewAuthorization.Checked) {
				OnDemandAuthorizations();
			}
		}
		
		#endregion
		// ========================================
		#region Auxiliaries

		// ----------------------------------------
		private void AddAuthorizations(Authorization[] authorizations) {
			// The map is local to one call, so shared prefixes are created again under each user.
			var nodes = new Dictionary<string, Row>();

			foreach (var authorization in authorizations) {
				// Example: Path "A/B/C" gives prefixes "A" at level 1 and "A/B" at level 2 as node
				// rows, then "A/B/C" as a leaf row; levels start at 1 because the user row is
				// level 0. Each prefix must exist in _authorizationTypes or the lookup throws.
				var levels = authorization.Path.Split('/');
				var path = "";
				Row row;
				for (var l = 0; l < levels.Length - 1; l++) {
					path += l == 0 ? levels[l] : "/" + levels[l];
					var level = l + 1;
					if (!nodes.ContainsKey(path)) {
						row = _grid.Rows.Add();
						row.IsNode = true;
						row.Node.Level = level;
						row[1] = _authorizationTypes[path].Name;
						row[2] = _authorizationTypes[path].Description;
						row.UserData = _authorizationTypes[path];
						nodes.Add(path, row);
					} else if (!nodes[path].IsNode) {
						nodes[path].IsNode = true;
						nodes[path].Node.Level = level;
					}
				}
				row = _grid.Rows.Add();
				row[1] = _authorizationTypes[authorization.Path].Name;
				row[2] = _authorizationTypes[authorization.Path].Description;
				row.UserData = _authorizationTypes[authorization.Path];
				// Throws if the same path was already added in this call, either as a leaf or as a
				// prefix.
				nodes.Add(authorization.Path, row);
			}
		}

		// ----------------------------------------
		private void BuildViewAuthorization(Dictionary<AuthorizationType, User[]> authorizations) {
			_grid.BeginUpdate();
			CustomizeGridViewAuthorization();

			var nodes = new Dictionary<string, Row>();
			foreach (var authorization in authorizations) {
				var levels = authorization.Key.Path.Split('/');
				var path = "";
				// Unlike AddAuthorizations, this includes the last level, so the type itself
				// becomes a node; "A/B" yields "A" at level 0 and "A/B" at level 1, with its users
				// following as plain rows.
				for (var l = 0; l < levels.Length; l++) {
					path += l == 0 ? levels[l] : "/" + levels[l];
					var level = l;
					if (!nodes.ContainsKey(path)) {
						var row = _grid.Rows.Add();
						row.IsNode = true;
						row.Node.Level = level;
						// In this view the type name goes in column 0 and the user in column 1,
						// matching CustomizeGridViewAuthorization.
						row[0] = _authorizationTypes[path].Name;
						row[2] = _authorizationTypes[path].Description;
						row.UserData = _authorizationTypes[path];
						nodes.Add(path, row);
					}
				}
				foreach (var user in authorization.Value) {
					var newRow = _grid.Rows.Add();
					newRow[1] = user.ToStringLong();
					newRow.UserData = user;
				}
			}
			// Schliesse alle oberen Ebenen
			foreach (var node in nodes) {
				if (node.Value.IsNode && node.Value.Node.Level == 0) {
					node.Value.Node.Collapsed = true;
				}
			}
			_grid.EndUpdate();
		}


		// ----------------------------------------
		private void BuildViewUser(Dictionary<User, Authorization[]> auhtorizations) {
			_grid.BeginUpdate();
			CustomizeGridViewUser();

			// Users without any authorization get no row.
			foreach (var authorization in auhtorizations.Where(pair => pair.Value.Any())) {
				var row = _grid.Rows.Add();
				row.IsNode = true;
				row.Node.Level = 0;
				row.UserData = authorization.Key;
				row[0] = authorization.Key.ToStringLong();
				AddAuthorizations(authorization.Value);
				// Collapsed only after its children are added beneath it.
				row.Node.Collapsed = true;
			}
			_grid.EndUpdate();
		}

		// ----------------------------------------
		private void CustomizeGridViewAuthorization() {
			_grid.Cols[0].Caption = Resources.CaptionColumnAuthorization;
			_grid.Cols[1].Caption = Resources.CaptionColumnUser;
		}

		// ----------------------------------------
		private void CustomizeGridViewUser() {
			_grid.Cols[0].Caption = Resources.CaptionColumnUser;
			_grid.Cols[1].Caption = Resources.CaptionColumnAuthorization;
		}

		// ----------------------------------------
		private void ExportToExcel(bool printPreview) {
			// With neither button checked there is no layout to export.
			if (CurrentView == ViewState.UnKnownView) return;

			var exporter = new ExcelExporterAuthorizations(
				CurrentView,
				_grid.Rows.OfType<Row>().Skip(_grid.Rows.Fixed)
				);
			if (printPreview) {
				exporter.PrintPreview(Resources.WorkbookTitle, true);
			} else {
				exporter.StartExport(Resources.CaptionExport, Resources.SuggestionFileName, true);
			}
		}

		// ----------------------------------------
		private ViewState GetViewState() {
			if (_buttonViewUser.Checked) return ViewState.UserView;
			if (_buttonViewAuthorization.Checked) return ViewState.AuthorizationView;
			return ViewState.UnKnownView;
		}

		// ----------------------------------------
		private void Grid_RowColChange(object sender, EventArgs e) {
			UpdateContext();
		}

		// ----------------------------------------
		private void OnDemandAuthorizations() {
			DemandAuthorizations?.Invoke(this, EventArgs.Empty);
		}

		// ----------------------------------------
		private void UpdateContext() {
			// Context holds at most the one selected object, either a User or an
			// AuthorizationType; rows without UserData leave it empty.
			Context.Clear();
			if (_grid.IsDataSelected() && _grid.Rows[_grid.RowSel].UserData != null) {
				Context.Add(_grid.Rows[_grid.RowSel].UserData);
			}
		}
		
		#endregion
		// ========================================
		#region Fields

		private readonly SortedDictionary<string, AuthorizationType> _authorizationTypes = new SortedDictionary<string, AuthorizationType>();

		#endregion
		// ========================================
	}

	// ========================================
}
