/*
 * Shows a summary report for a chosen client and period but computes nothing itself: its buttons
 * raise events, and results come back through public methods. Execute raises DemandSubtotals, and
 * Set then fills the private subtotal list and the list view and decides whether export is
 * allowed. Export asks for a file name and raises DemandExport with it. The two account buttons
 * load accounts through DemandPercentAccounts, show a selection dialog and save the choice through
 * the same event. Changes to client or period re-check whether Execute may run.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.Finanzamt.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Finanzamt.ZM
{
	public sealed partial class FormZM : FormStandard, ISettingBeginEnd, ISettingMandatoryClient
	{
		#region Event

		/// <summary>
		/// Raised only after the save dialog closes with OK, carrying the chosen path.
		/// </summary>
		public event EventHandler<FileNameEventArgs> DemandExport;
		/// <summary>
		/// One args object is raised twice per dialog: first with Load so a handler fills
		/// PercentAccounts, then with Save if the user confirms.
		/// </summary>
		public event EventHandler<PercentAccountsEventArgs> DemandPercentAccounts;
		public event EventHandler DemandSubtotals;

		#region FileNameEventArgs

		public class FileNameEventArgs : EventArgs
		{
			public string FileName;
		}

		#endregion FileNameEventArgs

		#region PercentAccountsEventArgs

		public class PercentAccountsEventArgs : EventArgs
		{
			public ZmAction Action;
			public ZMArt Art;
			/// <summary>
			/// Starts as an empty list, so the dialog gets no accounts when no handler replaces it.
			/// </summary>
			public IEnumerable<IMainAccount> PercentAccounts = new List<IMainAccount>();
		}

		#endregion PercentAccountsEventArgs

		public enum ZmAction
		{
			Load,
			Save
		}

		#endregion Event

		#region Felder

		/// <summary>
		/// Holds the subtotals last passed to Set; Clear empties it.
		/// </summary>
		private readonly List<ZMSubtotal> _subtotals = new List<ZMSubtotal>();

		#endregion Felder

		#region Konstruktor

		public FormZM() : base()
		{
			InitializeComponent();
		}

		#endregion Konstruktor

		#region Eigenschaften

		public IAccountingUnit AccountingUnit { get; set; }

		public DateTime? Begin
		{
			get { return _controlPeriodPicker.Begin; }
			set { _controlPeriodPicker.Begin = value; }
		}

		public DateTime? End
		{
			get { return _controlPeriodPicker.End; }
			set { _controlPeriodPicker.End = value; }
		}

		public IMandatoryClient MandatoryClient
		{
			get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
			set { _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject)value; }
		}

		public bool VisibleMandatoryClient
		{
			get { return _comboBoxMandatoryClient.Visible; }
			set { _comboBoxMandatoryClient.Visible = value; }
		}

		#endregion Eigenschaften

		#region Ereignisausloeser

		/// <summary>
		/// The null check avoids a NullReferenceException when nobody has subscribed; the other two
		/// raisers follow the same pattern.
		/// </summary>
		private void OnDemandExport(FileNameEventArgs e)
		{
			if (DemandExport != null)
				DemandExport(this, e);
		}

		private void OnDemandPercentAccounts(PercentAccountsEventArgs args)
		{
			if (DemandPercentAccounts != null)
				DemandPercentAccounts(this, args);
		}

		private void OnDemandSubtotals(EventArgs e)
		{
			if (DemandSubtotals != null)
				DemandSubtotals(this, e);
		}

		#endregion Ereignisausloeser

		#region Ereignisbehandlungsroutinen

		private void _buttonExecute_Click(object sender, EventArgs e)
		{
			OnDemandSubtotals(EventArgs.Empty);
		}

		private void _buttonExport_Click(object sender, EventArgs e)
		{
			var dialog = new SaveFileDialog { FileName = "zm.xml" };
			if (dialog.ShowDialog(this) == DialogResult.OK)
				OnDemandExport(new FileNameEventArgs { FileName = dialog.FileName });
		}

		private void _buttonSonstige_Click(object sender, EventArgs e)
		{
			UpdatePercentAccounts(_buttonSonstige.Text, ZMArt.Sonstige);
		}

		private void _buttonWarenlieferung_Click(object sender, EventArgs e)
		{
			UpdatePercentAccounts(_buttonWarenlieferungen.Text, ZMArt.Warenlieferung);
		}

		private void _comboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
		{
			UpdateButton();
		}

		private void _controlPeriodPicker_Changed(object sender, EventArgs e)
		{
			UpdateButton();
		}

		#endregion Ereignisbehandlungsroutinen

		#region Methoden

		public void AddDatePeriods(params DatePeriod[] datePeriods)
		{
			_controlPeriodPicker.AddDatePeriods(datePeriods);
		}

		[AddData(AddDataEnum.Subordinate)]
		public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
		{
			if (mandatoryClients == null)
				throw new ArgumentNullException("mandatoryClients");

			_comboBoxMandatoryClient.Add(mandatoryClients);
		}

		public void Clear()
		{
			_subtotals.Clear();
			_listView.Items.Clear();
			_buttonExport.Enabled = false;
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so callers see later Clear and Set changes.
		/// </summary>
		public IEnumerable<ZMSubtotal> GetSubtotals()
		{
			return _subtotals;
		}

		/// <summary>
		/// Clear runs first, so repeated calls replace the rows instead of appending.
		/// AccountingUnit must be set before any non-empty call, because each row formats its
		/// amount through it.
		/// </summary>
		public void Set(IEnumerable<ZMSubtotal> subtotals)
		{
			Clear();
			_subtotals.AddRange(subtotals);
			foreach (var subtotal in _subtotals)
			{
				var item = new ListViewItem(subtotal.Row.ToString());
				item.SubItems.Add(subtotal.AccountNumber);
				item.SubItems.Add(subtotal.AccountName);
				item.SubItems.Add(subtotal.LaenderKennzeichen);
				item.SubItems.Add(subtotal.UStIdNr);
				item.SubItems.Add(AccountingUnit.ToString(subtotal.Bemessungsgrundlage));
				item.SubItems.Add(subtotal.Art.ToString());
				_listView.Items.Add(item);
			}
			// A null Begin or End reaches IsQuartal as DateTime.MinValue.
			_buttonExport.Enabled = Lib.Util.IsQuartal(Begin.GetValueOrDefault(), End.GetValueOrDefault());
		}

		/// <summary>
		/// Execute is disabled first, so each early return leaves it disabled. A missing date does
		/// not block; only both dates set with begin later than end does, e.g. 1 April to 31 March.
		/// </summary>
		private void UpdateButton()
		{
			_buttonExecute.Enabled = false;
			if (MandatoryClient == null)
			{
				Status = Resources.StatusMissingMandatoryClient;
				return;
			}
			var begin = Begin;
			var end = End;
			if (begin != null && end != null)
			{
				if (((DateTime)begin) > ((DateTime)end))
				{
					Status = Properties.Resources.StatusBeginAfterEnd;
					return;
				}
			}
			Status = Properties.Resources.StatusReady;
			_buttonExecute.Enabled = true;
		}

		/// <summary>
		/// The dialog is modal, so Save is raised only after it closes with OK.
		/// </summary>
		private void UpdatePercentAccounts(string text, ZMArt art)
		{
			var form = new DialogSelectAccounts { Text = text, MandatoryClient = MandatoryClient };
			var args = new PercentAccountsEventArgs { Art = art, Action = ZmAction.Load };
			OnDemandPercentAccounts(args);
			form.SetAccounts(args.PercentAccounts);
			// Hands the dialog a predicate on each account's Split flag.
			form.SetPredicate(a => a.Split);
			if (form.ShowDialog() == DialogResult.OK)
			{
				args.PercentAccounts = form.GetAccounts();
				args.Action = ZmAction.Save;
				OnDemandPercentAccounts(args);
			}
		}

		#endregion Methoden
	}
}
