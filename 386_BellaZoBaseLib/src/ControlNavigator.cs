/*
 * Lets the user pick a client, an account degree, an account type and an account in four stacked
 * rows, where each list is rebuilt from the choices above it. Every selection event goes through
 * Cascade, which counts nesting in _change. A rebuild that starts while another is running still
 * runs but raises no events, so only the outermost change reports its event and OnChanged. Types
 * and accounts in the lists are subscribed through Watch, so a deletion rebuilds the matching
 * list. Setting Account or AccountType from code first sets the parent choices they depend on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Navigation to an account: mandatory client, account degree, account type and account one
	/// below the other, each list limited by the choice above it (and by the predicates); a type or
	/// account deleted later leaves its list. The rows (24 pixels, as the hosts' designers lay them
	/// out) can be hidden; PreferredHeight follows the visible rows.
	/// </summary>
	public class ControlNavigator : ControlStandard
	{
		/// <summary>
		/// Used both for each row's style and for SetRowVisible, so a shown row always comes back
		/// at this height.
		/// </summary>
		private const int _ROW_HEIGHT = 24;

		private readonly ComboBoxVisibleUniqueObjectExtended _comboBoxAccount;
		private readonly ComboBoxVisibleUniqueObjectExtended _comboBoxAccountType;
		private readonly ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
		private readonly ControlAccountDegree _controlAccountDegree;
		private readonly Label _labelAccountType;
		private readonly List<Label> _labels = new List<Label>();
		private readonly TableLayoutPanel _tableLayoutPanel;
		/// <summary>
		/// Nesting depth of Cascade and Clear; events fire only when it falls back to zero.
		/// </summary>
		private int _change;
		private Predicate<IAccountType> _predicateAccountType;
		private bool _showAccount = true;
		private bool _showAccountDegree = true;
		private bool _showAccountType = true;
		private bool _showMandatoryClient = true;

		public ControlNavigator()
		{
			// Rows 0 to 3 are fixed positions that UpdateVisibility addresses by index: client,
			// degree, type, account.
			_tableLayoutPanel = new TableLayoutPanel { Name = "_tableLayoutPanel", Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
			// The label column's width follows LabelWidth; OnLabelWidthChanged keeps it in step
			// later.
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, LabelWidth));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_comboBoxMandatoryClient = CreateComboBox("_comboBoxMandatoryClient");
			_controlAccountDegree = new ControlAccountDegree { Name = "_controlAccountDegree", Dock = DockStyle.Fill, Margin = new Padding(0) };
			_comboBoxAccountType = CreateComboBox("_comboBoxAccountType");
			_comboBoxAccount = CreateComboBox("_comboBoxAccount");
			AddRow(0, "&Mandant:", _comboBoxMandatoryClient);
			AddRow(1, "Konten&stufe:", _controlAccountDegree);
			_labelAccountType = AddRow(2, "Konten&art:", _comboBoxAccountType);
			AddRow(3, "&Konto:", _comboBoxAccount);
			Controls.Add(_tableLayoutPanel);

			// Client and degree changes rebuild the types, and that rebuild ends with the
			// accounts. A type change rebuilds only the accounts, and an account change rebuilds
			// nothing.
			_comboBoxMandatoryClient.SelectedChanged += (sender, e) => Cascade(UpdateAccountTypes, MandatoryClientChanged);
			_controlAccountDegree.Changed += (sender, e) => Cascade(UpdateAccountTypes, AccountDegreeChanged);
			_comboBoxAccountType.SelectedChanged += (sender, e) => Cascade(UpdateAccounts, AccountTypeChanged);
			_comboBoxAccount.SelectedChanged += (sender, e) => Cascade(() => { }, AccountChanged);
			// Runs last because it reads PreferredHeight from the finished table.
			UpdateVisibility();
		}

		public event EventHandler AccountChanged;

		public event EventHandler AccountDegreeChanged;

		public event EventHandler AccountTypeChanged;

		public event EventHandler MandatoryClientChanged;

		public event EventHandler PreferredHeightChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAccount Account
		{
			get { return (IAccount)_comboBoxAccount.Selected; }
			set
			{
				// For a non-null account the type is set first, which rebuilds the account list
				// for that type. If the rebuilt list lacks the account, it is added so the
				// selection can still succeed. Null only clears the selection.
				if (value != null)
				{
					AccountType = value.Type;
					if (!_comboBoxAccount.Contains(value))
					{
						_comboBoxAccount.Add(value);
					}
				}
				_comboBoxAccount.Selected = value;
			}
		}

		[DefaultValue(AccountDegree.Undefined)]
		public AccountDegree AccountDegree
		{
			get { return _controlAccountDegree.Degree; }
			set { _controlAccountDegree.Degree = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAccountType AccountType
		{
			get { return (IAccountType)_comboBoxAccountType.Selected; }
			set
			{
				if (value != null)
				{
					MandatoryClient = value.MandatoryClient;
					// The degree is aligned only while its row is shown; with the row hidden, the
					// current degree is kept.
					if (ShowAccountDegree && AccountDegree != value.ToAccountDegree())
					{
						AccountDegree = value.ToAccountDegree();
					}
					// A type that the degree or predicate filtered out is added anyway, so setting
					// it from code always selects it.
					if (!_comboBoxAccountType.Contains(value))
					{
						_comboBoxAccountType.Add(value);
					}
				}
				_comboBoxAccountType.Selected = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IMandatoryClient MandatoryClient
		{
			get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
			set
			{
				if (value != null && !_comboBoxMandatoryClient.Contains(value))
				{
					_comboBoxMandatoryClient.Add(value);
				}
				// Selecting the current client again is skipped, so the combo is not set anew.
				if (!ReferenceEquals(MandatoryClient, value))
				{
					_comboBoxMandatoryClient.Selected = value;
				}
			}
		}

		/// <summary>
		/// Decides which accounts are offered; null offers all available ones.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Predicate<IAccount> PredicateAccount { get; set; }

		/// <summary>
		/// Decides which account types are offered; null offers all available ones. A new one
		/// reads the type list anew at once. At the open item degree it decides among the main
		/// types that carry the open items, and those are offered (412's list of a main type).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Predicate<IAccountType> PredicateAccountType
		{
			get { return _predicateAccountType; }
			// A null handler means only OnChanged follows, and only when this is the outermost
			// change; no specific event is raised.
			set { _predicateAccountType = value; Cascade(UpdateAccountTypes, null); }
		}

		/// <summary>
		/// The height of the visible rows.
		/// </summary>
		[Browsable(false)]
		public int PreferredHeight => _tableLayoutPanel.GetPreferredHeight(true) + Padding.Top + Padding.Bottom;

		[DefaultValue(true)]
		public bool ShowAccount
		{
			get { return _showAccount; }
			set { _showAccount = value; UpdateVisibility(); }
		}

		[DefaultValue(true)]
		public bool ShowAccountDegree
		{
			get { return _showAccountDegree; }
			set { _showAccountDegree = value; UpdateVisibility(); }
		}

		/// <summary>
		/// Offers main accounts (degree 3).
		/// </summary>
		[DefaultValue(true)]
		public bool ShowAccountDegree3
		{
			get { return _controlAccountDegree.ShowMainDegree; }
			set { _controlAccountDegree.ShowMainDegree = value; }
		}

		/// <summary>
		/// Offers internal accounts (degree 4).
		/// </summary>
		[DefaultValue(true)]
		public bool ShowAccountDegree4
		{
			get { return _controlAccountDegree.ShowSecondaryDegree; }
			set { _controlAccountDegree.ShowSecondaryDegree = value; }
		}

		/// <summary>
		/// Offers open items (degree 5).
		/// </summary>
		[DefaultValue(true)]
		public bool ShowAccountDegree5
		{
			get { return _controlAccountDegree.ShowItemDegree; }
			set { _controlAccountDegree.ShowItemDegree = value; }
		}

		[DefaultValue(true)]
		public bool ShowAccountType
		{
			get { return _showAccountType; }
			set { _showAccountType = value; UpdateVisibility(); }
		}

		[DefaultValue(true)]
		public bool ShowMandatoryClient
		{
			get { return _showMandatoryClient; }
			set { _showMandatoryClient = value; UpdateVisibility(); }
		}

		public string TextLabelAccountType
		{
			get { return _labelAccountType.Text; }
			set { _labelAccountType.Text = value; }
		}

		public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
			_comboBoxMandatoryClient.Add(mandatoryClients.Cast<INumberNameDescriptionObject>());
			// A single client is selected at once.
			if (MandatoryClient == null && _comboBoxMandatoryClient.Items.Count == 1)
			{
				_comboBoxMandatoryClient.SelectedIndex = 0;
			}
		}

		public void Add(IMandatoryClient mandatoryClient) => Add(new[] { mandatoryClient });

		public void Clear()
		{
			// The raised depth keeps the three clears silent. OnChanged is then called directly,
			// whatever the depth was before.
			_change++;
			try
			{
				_comboBoxAccount.Clear();
				_comboBoxAccountType.Clear();
				_comboBoxMandatoryClient.Clear();
			}
			finally
			{
				_change--;
			}
			OnChanged();
		}

		public List<IMandatoryClient> GetMandatoryClients() => _comboBoxMandatoryClient.CopyValues(new List<IMandatoryClient>());

		protected override void OnLabelWidthChanged()
		{
			// Skips the update while the table is still unassigned; the constructor sets that
			// column's width itself.
			if (_tableLayoutPanel != null)
			{
				_tableLayoutPanel.ColumnStyles[0].Width = LabelWidth;
			}
		}

		private Label AddRow(int row, string text, Control control)
		{
			var label = new Label { Text = text, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
			_labels.Add(label);
			// Each call appends one RowStyle, so rows must be added in order 0 to 3 for the styles
			// to match their rows.
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, _ROW_HEIGHT));
			_tableLayoutPanel.Controls.Add(label, 0, row);
			_tableLayoutPanel.Controls.Add(control, 1, row);
			return label;
		}

		/// <summary>
		/// Rebuilds the dependent lists, then reports the change once: nested changes during the
		/// rebuild stay silent.
		/// </summary>
		private void Cascade(Action update, EventHandler handler)
		{
			// Example: a client change enters at depth 1 and rebuilds the types. If restoring the
			// type selection raises its event, the nested Cascade runs at depth 2, rebuilds the
			// accounts and drops back to 1 without raising anything. Back at 0,
			// MandatoryClientChanged and OnChanged each fire once.
			_change++;
			try
			{
				update();
			}
			finally
			{
				_change--;
			}
			if (_change == 0)
			{
				handler?.Invoke(this, EventArgs.Empty);
				OnChanged();
			}
		}

		private static ComboBoxVisibleUniqueObjectExtended CreateComboBox(string name) =>
			new ComboBoxVisibleUniqueObjectExtended { Name = name, Dock = DockStyle.Fill, MinDropDownWidth = 300 };

		/// <summary>
		/// An offered type or account that is deleted leaves its list, which is read anew.
		/// </summary>
		private void Object_Deleted(object sender, EventArgs e)
		{
			((IUserDeletableObject)sender).Deleted -= Object_Deleted;
			// The handler has already removed itself, so each object reports only once; a disposed
			// control does nothing more.
			if (IsDisposed)
			{
				return;
			}
			// A deleted account rebuilds only the accounts; any other sender is treated as a type
			// and rebuilds types and accounts.
			if (sender is IAccount)
			{
				Cascade(UpdateAccounts, AccountChanged);
			}
			else
			{
				Cascade(UpdateAccountTypes, AccountTypeChanged);
			}
		}

		private List<T> Watch<T>(IEnumerable<T> objects) where T : IUserDeletableObject
		{
			var list = objects.ToList();
			foreach (var obj in list)
			{
				// Removing before adding keeps a single subscription when an object is listed
				// again by a later rebuild.
				obj.Deleted -= Object_Deleted;
				obj.Deleted += Object_Deleted;
			}
			return list;
		}

		private void UpdateAccounts()
		{
			// The previous choice is restored only if the rebuilt list still offers it; otherwise
			// the list stays without a selection.
			var account = Account;
			_comboBoxAccount.Clear();
			if (AccountType != null)
			{
				// Offered accounts are those the predicate accepts, or all when it is null, sorted
				// by Number.
				_comboBoxAccount.Add(Watch(AccountType.GetAvailableAccounts().Where(a => PredicateAccount == null || PredicateAccount(a)).OrderBy(a => a.Number)));
			}
			if (account != null && _comboBoxAccount.Contains(account))
			{
				_comboBoxAccount.Selected = account;
			}
		}

		private void UpdateAccountTypes()
		{
			var accountType = AccountType;
			_comboBoxAccountType.Clear();
			if (MandatoryClient != null)
			{
				// An Undefined degree lists every available type of the client.
				var types = AccountDegree != AccountDegree.Undefined
					? MandatoryClient.GetAvailableAccountTypesByDegree(AccountDegree)
					: MandatoryClient.GetAvailableAccountTypes();
				// At the open item degree with a predicate, each type is replaced by its Main, so
				// the predicate tests main types and those are the ones offered.
				if (AccountDegree == AccountDegree.OpenItem && PredicateAccountType != null)
				{
					types = types.Select(t => t.Main);
				}
				_comboBoxAccountType.Add(Watch(types.Where(t => PredicateAccountType == null || PredicateAccountType(t)).OrderBy(t => t.Number)));
			}
			if (accountType != null && _comboBoxAccountType.Contains(accountType))
			{
				_comboBoxAccountType.Selected = accountType;
			}
			// Always runs, so the account list follows whatever type ended up selected.
			UpdateAccounts();
		}

		private void UpdateVisibility()
		{
			// The height is compared before and after, so PreferredHeightChanged fires only when
			// the visible rows really change it.
			var before = PreferredHeight;
			_tableLayoutPanel.SetRowVisible(0, _showMandatoryClient, _ROW_HEIGHT);
			_tableLayoutPanel.SetRowVisible(1, _showAccountDegree, _ROW_HEIGHT);
			_tableLayoutPanel.SetRowVisible(2, _showAccountType, _ROW_HEIGHT);
			_tableLayoutPanel.SetRowVisible(3, _showAccount, _ROW_HEIGHT);
			if (before != PreferredHeight)
			{
				PreferredHeightChanged?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
