/*
 * Collects the inputs for creating links: a row schema, a row from it, a mandatory client with an
 * account degree, checked accounts and, when the switch is not Never, an alternative row. Each
 * selector's Changed handler rebuilds what depends on it (the row combos or the account tree) and
 * then re-runs UpdateCanAccept. How the account tree is filled depends on the chosen account
 * limitation. Balances for the booked filter come from outside: the form raises DemandBalances and
 * receives them through Set. The last client and degree are kept in static fields and restored by
 * the next instance's Load, and the window bounds go to the settings on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.CreateLinks {

	public partial class FormCreateLinks : FormDialog {

		/// <summary>
		/// Carries the current account degree; _balances is only filled through Set, so without a
		/// later Set call the booked filter finds no accounts.
		/// </summary>
		public event EventHandler<TypedEventArgs<AccountDegree>>? DemandBalances;

		/// <summary>
		/// Static, so the values outlive this instance; Undefined means nothing has been stored
		/// yet.
		/// </summary>
		private static AccountDegree _lastDegree = AccountDegree.Undefined;
		private static IMandatoryClient? _lastClient;

		/// <summary>
		/// Only grows: Set appends and nothing here clears it, so a second Set call adds duplicate
		/// entries, which the Any lookup in UpdateTreeView tolerates.
		/// </summary>
		private readonly List<SimpleBalance> _balances = new();
		/// <summary>
		/// One shared list backs both row combos and is rebuilt by UpdateComboBox whenever the
		/// schema changes.
		/// </summary>
		private readonly List<RowWrapper> _wrapper = new();

		public FormCreateLinks() {

			InitializeComponent();
			// The designer starts with Switch.Never, so this hides the alternative row controls from
			// the start.
			UpdateAlternative();
		}

		public IEnumerable<IAccount> Accounts => _controlMandatoryClientTree.GetChecked();

		/// <summary>
		/// The setter uses Single, so it throws unless exactly one wrapper holds the row; set
		/// RowSchema first so that _wrapper contains that schema's rows.
		/// </summary>
		public IRow? AlternativeRow { get => (_comboBoxAlternativeRow.Selected as RowWrapper)?.Row; set => _comboBoxAlternativeRow.Selected = value == null ? null : _wrapper.Single(w => w.Row == value); }

		public IMandatoryClient? MandatoryClient => _navigator.MandatoryClient;

		public IRow? Row { get => (_comboBoxRow.Selected as RowWrapper)?.Row; set => _comboBoxRow.Selected = value == null ? null : _wrapper.Single(w => w.Row == value); }

		public IRowSchema? RowSchema { get => _comboBoxRowSchema.Selected as IRowSchema; set => _comboBoxRowSchema.Selected = value; }

		public Switch Switch { get => _controlSwitchParent.Selected; set => _controlSwitchParent.Selected = value; }

		[AddData(AddDataEnum.TEMPLATE)]
		public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients) {

			// Materialized once so the sequence is enumerated only once; a null argument stays
			// null and is rejected by the check below.
			IMandatoryClient[]? clients = mandatoryClients?.ToArray();

			Condition.ArgumentIsNotNull(clients, nameof(mandatoryClients));

			_navigator.Add(clients.ToList());

			// Picks the first available client only if none is selected yet, and then forces the
			// degree to Double.
			if(_navigator.MandatoryClient == null && clients.Available().Any()) {
				_navigator.MandatoryClient = clients.Available().First();
				_navigator.AccountDegree = AccountDegree.Double;
			}
		}

		[AddData(AddDataEnum.TEMPLATE)]
		public void AddRange(IEnumerable<IRowSchema> rowSchemas) {

			Condition.ArgumentIsNotNull(rowSchemas, nameof(rowSchemas));

			_comboBoxRowSchema.Add(rowSchemas);
		}

		public void Set(SimpleBalance[] balances) {

			Condition.ArgumentIsNotNull(balances, nameof(balances));

			_balances.AddRange(balances);
			UpdateTreeView();
		}

		/// <summary>
		/// Checks run in a fixed order and the first missing input sets the status text; the
		/// alternative row is required only when Switch is not Never.
		/// </summary>
		protected override void UpdateCanAccept() {

			if(RowSchema == null) {
				CanNotAccept(Properties.Resources.StatusSelectRowSchema);
			}
			else if(Row == null) {
				CanNotAccept(Properties.Resources.StatusSelectRow);
			}
			else if(_navigator.MandatoryClient == null) {
				CanNotAccept(Properties.Resources.StatusSelectMandatoryClient);
			}
			else if(Accounts.None()) {
				CanNotAccept(Properties.Resources.StatusSelectAccounts);
			}
			else {
				if(Switch != Switch.Never) {
					if(AlternativeRow == null) {
						CanNotAccept(Properties.Resources.StatusSelectAlternativeRow);
						return;
					}
				}

				CanAccept(Properties.Resources.StatusReady);
			}
		}

		/// <summary>
		/// Adds each account type, then each class within it, then that class's accounts, the same
		/// order that the unlimited branch of UpdateTreeView uses.
		/// </summary>
		private void AddToMandatoryClientTree(IEnumerable<IAccount> accounts) {

			foreach(IGrouping<IAccountType, IAccount> ga in accounts.GroupBy(a => a.Type)) {

				_controlMandatoryClientTree.Add(ga.Key);

				foreach(IGrouping<AccountClass, IAccount> gc in ga.GroupBy(a => a.Class)) {

					_controlMandatoryClientTree.Add(gc.Key);

					foreach(IAccount account in gc) {
						_controlMandatoryClientTree.Add(account);
					}
				}
			}
		}

		/// <summary>
		/// Runs before FormClosed and stores the selection in the static fields that Load reads
		/// back.
		/// </summary>
		private void FormCreateLinks_Closing(Object sender, System.ComponentModel.CancelEventArgs e) {

			_lastClient = _navigator.MandatoryClient;
			_lastDegree = _navigator.AccountDegree;
		}

		private void FormCreateLinks_FormClosed(Object sender, FormClosedEventArgs e) {

			Properties.Settings.Default.Bounds = Bounds;
			Properties.Settings.Default.Save();
		}

		private void FormCreateLinks_Load(Object sender, EventArgs e) {

			// A client that has been deleted since the last dialog is not restored.
			if(_lastClient != null && !_lastClient.IsDeleted) {
				_navigator.MandatoryClient = _lastClient;
			}

			if(_lastDegree != AccountDegree.Undefined) {
				_navigator.AccountDegree = _lastDegree;
			}

			UpdateTreeView();

			Bounds = Properties.Settings.Default.Bounds;
		}

		/// <summary>
		/// The tree stays empty until a Set call rebuilds it.
		/// </summary>
		private void OnDemandBalances() {

			_controlMandatoryClientTree.Clear();

			DemandBalances?.Invoke(this, new TypedEventArgs<AccountDegree>(_navigator.AccountDegree));
		}

		private void UpdateAlternative() {

			Boolean visible = Switch != Switch.Never;

			_labelAlternativeRow.Visible = visible;
			_comboBoxAlternativeRow.Visible = visible;
		}

		/// <summary>
		/// Clearing both combos also drops any previously selected Row and AlternativeRow.
		/// </summary>
		private void UpdateComboBox() {

			_comboBoxRow.Clear();
			_comboBoxAlternativeRow.Clear();

			_wrapper.Clear();

			if(_comboBoxRowSchema.Selected != null) {

				List<RowWrapper> rows = RowSchema.GetAvailableRows().Select(r => new RowWrapper(r)).ToList();

				_wrapper.AddRange(rows);

				_comboBoxRow.Add(rows);
				_comboBoxAlternativeRow.Add(rows);
			}
		}

		private void UpdateTreeView() {

			_controlMandatoryClientTree.BeginUpdate();

			_controlMandatoryClientTree.Clear();

			AccountDegree accountDegree = _navigator.AccountDegree;
			IMandatoryClient? mandatoryClient = _navigator.MandatoryClient;

			// Without a client, a defined degree and a schema the tree is left empty.
			if(mandatoryClient != null && accountDegree != AccountDegree.Undefined && RowSchema != null) {
				// Example: available accounts A, B, C; schema already uses B; balances exist only
				// for C. LimitationNotUsed shows A and C, LimitationNotUsedAndBooked shows only C,
				// and any other choice shows A, B and C through types and classes.
				if(_controlAccountLimitation.Selected == AccountLimitation.LimitationNotUsed) {

					AddToMandatoryClientTree(mandatoryClient.GetAvailableAccountsByDegree(accountDegree).Except(RowSchema.GetCurrentlyUsedAccounts()).ToList());
				}
				else if(_controlAccountLimitation.Selected == AccountLimitation.LimitationNotUsedAndBooked) {

					IAccount[] balance = mandatoryClient.GetAvailableAccountsByDegree(accountDegree).Where(a => _balances.Any(b => b.Account == a)).ToArray();
					IAccount[] used = RowSchema.GetCurrentlyUsedAccounts().ToArray();

					AddToMandatoryClientTree(balance.Except(used).ToArray());
				}
				else {
					foreach(IAccountType accountType in mandatoryClient.GetAvailableAccountTypesByDegree(accountDegree)) {

						_controlMandatoryClientTree.Add(accountType);

						foreach(AccountClass accountClass in accountType.GetAvailableAccountClasses()) {

							_controlMandatoryClientTree.Add(accountClass);

							foreach(IAccount account in accountClass.GetAvailableAccounts()) {
								_controlMandatoryClientTree.Add(account);
							}
						}
					}
				}
			}

			_controlMandatoryClientTree.EndUpdate();
		}

		private void _comboBoxAlternativeRow_Changed(Object sender, EventArgs e) => UpdateCanAccept();

		private void _comboBoxRowSchema_Changed(Object sender, EventArgs e) {

			UpdateCanAccept();
			UpdateComboBox();
			// The accounts offered depend on the schema's links.
			UpdateTreeView();
		}

		private void _comboBoxRow_Changed(Object sender, EventArgs e) => UpdateCanAccept();

		private void _comboNavigator_AccountDegreeChanged(Object sender, EventArgs e) {

			UpdateTreeView();
			UpdateCanAccept();
		}

		private void _comboNavigator_MandatoryClientChanged(Object sender, EventArgs e) {

			UpdateTreeView();
			UpdateCanAccept();
		}

		private void _controlAccountLimitation_Changed(Object sender, EventArgs e) {

			// With no balances yet, this asks for them instead of rebuilding, for whichever
			// limitation was chosen; once balances exist, the tree is rebuilt directly.
			if(_balances.None()) {
				OnDemandBalances();
			}
			else {
				UpdateTreeView();
			}
		}

		private void _controlAccountTree_CheckChanged(Object sender, EventArgs e) => UpdateCanAccept();

		private void _controlSwitchParent_Changed(Object sender, EventArgs e) {

			// Shows or hides the alternative row before the acceptance check.
			UpdateAlternative();
			UpdateCanAccept();
		}
	}
}
