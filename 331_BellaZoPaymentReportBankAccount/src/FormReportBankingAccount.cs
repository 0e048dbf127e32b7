using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Payment.ReportBankAccount;

/// <summary>
/// Provides functionality for formatted reporting.
/// </summary>
public partial class FormReportBankingAccount : FormStandard, ISettingBeginEnd, ISettingMandatoryClient, INotifyPropertyChanged, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViewsBase, ISettingsFormUserViews
{
   private readonly List<BankingAccount> _bankingAccounts = [];
   private bool _allowExecute = true;
   private bool _allowPrint = true;

   #region public
   /// <summary>
   /// Initializes a new instance of <see cref="FormReportBankingAccount"/>.
   /// </summary>
   public FormReportBankingAccount()
   {
      InitializeComponent();

      // Called after InitializeComponent so the initial status and disabled buttons match the
      // empty selections.
      UpdateButtons();
      UpdateDetails();

      //
      ReportFormKeyEventHandler formKeyEvenHandler = new(this);

      KeyDown += (_, args) => formKeyEvenHandler.HandleKeyDown(args);

      //
      _controlBankMovements.Context.RankDefaultFunction = "payment-show_accounting_circle_for_bank_movement";

      //
      _toolStripManagementFormUserSettings.Form = (ISettingsFormUserViews)this;

      // Replaces the column widths loaded from the designer resources with an empty set.
      ColumnsWidth = [];
   }

   #region events

   /// <summary>
   /// Occurs when movements have to be provided.
   /// </summary>
   public event EventHandler? DemandMovements;

   /// <summary>
   /// Occurs when an update is querried.
   /// </summary>
   public event EventHandler? DemandUpdate;
   #endregion

   #region AllowExecute
   /// <summary>
   /// Gets or sets primitive processing.
   /// </summary>
   public bool AllowExecute
   {
      get => _allowExecute;
      set
      {
         // The field is set before UpdateButtons so the button states use the new right.
         _allowExecute = value;

         UpdateButtons();
      }
   }
   #endregion

   #region AllowPrint
   /// <summary>
   /// Gets or sets primitive printing.
   /// </summary>
   public bool AllowPrint
   {
      get => _allowPrint;
      set
      {
         // Same order as for AllowExecute, so the print button reflects the new right at once.
         _allowPrint = value;

         UpdateButtons();
      }
   }
   #endregion

   #region BankingAccount
   /// <summary>
   /// Gets the selected <see cref="BankingAccount"/>.
   /// </summary>
   public BankingAccount? BankingAccount
   {
      get => (BankingAccount?)_comboBoxBankingAccount.Selected;
      set => _comboBoxBankingAccount.Selected = value;
   }
   #endregion

   #region Begin
   /// <summary>
   /// Gets or sets the optional begin of the period range.
   /// The time is set to 0:00.
   /// </summary>
   public DateTime? Begin
   {
      get => _controlPeriodPicker.Begin;
      set => _controlPeriodPicker.Begin = value;
   }
   #endregion

   #region ColumnsOrder
   /// <summary>
   /// Gets or sets the column orders.
   /// </summary>
   public Dictionary<string, int> ColumnsOrder
   {
      get => _controlBankMovements.ColumnsOrder;
      set => _controlBankMovements.ColumnsOrder = value;
   }
   #endregion

   #region ColumnsWidth
   /// <summary>
   /// Gets or sets the column widths.
   /// </summary>
   public Dictionary<string, int> ColumnsWidth
   {
      get => _controlBankMovements.ColumnsWidth;
      set => _controlBankMovements.ColumnsWidth = value;
   }
   #endregion

   #region ControlDefaultAccountingUnit
   /// <summary>
   /// Gets or sets the default <see cref="IAccountingUnit"/>
   /// </summary>
   public IAccountingUnit? DefaultAccountingUnit { get; set; }
   #endregion

   #region End
   /// <summary>
   /// Gets or sets the optional end of the period range.
   /// The time is set to 0:00.
   /// </summary>
   public DateTime? End
   {
      get => _controlPeriodPicker.End;
      set => _controlPeriodPicker.End = value;
   }
   #endregion

   #region MandatoryClient
   /// <summary>
   /// Gets the selected <see cref="IMandatoryClient"/>.
   /// </summary>
   public IMandatoryClient? MandatoryClient
   {
      get => (IMandatoryClient?)_comboBoxMandatoryClient.Selected;
      set => _comboBoxMandatoryClient.Selected = value;
   }
   #endregion

   #region ToolStripManagementFormUserSettings
   /// <summary>
   /// Gets the <see cref="ToolStripManagementFormUserSettings"/>.
   /// </summary>
   public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings => _toolStripManagementFormUserSettings;
   #endregion

   #region VisibleColumns
   /// <summary>
   /// Gets or sets the visible columns of <see cref="Payment.Lib.ControlBankMovements"/>.
   /// </summary>
   public string?[] VisibleColumns
   {
      get => _controlBankMovements.VisibleColumns;
      set => _controlBankMovements.VisibleColumns = value;
   }
   #endregion

   #region VisibleMandatoryClient
   /// <summary>
   /// Gets or sets visibility of <see cref="IMandatoryClient"/>.
   /// </summary>
   public bool VisibleMandatoryClient
   {
      get => _tableLayoutPanel.IsVisibleRow(_comboBoxMandatoryClient);
      // 24 matches the absolute height of the client row in the layout table.
      set => _tableLayoutPanel.SetRowVisible(_comboBoxMandatoryClient, value, 24);
   }
   #endregion

   #region methods
   /// <summary>
   /// Add the given values to <see cref="IMandatoryClient"/>.
   /// </summary>
   /// <param name="mandatoryClients"></param>
   public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
   {
      // precondition
      Condition.ArgumentIsNotNull(mandatoryClients);

      //
      _comboBoxMandatoryClient.Add(mandatoryClients);
   }

   /// <summary>
   /// Add the given values to <see cref="BankingAccount"/>.
   /// </summary>
   /// <param name="bankingAccounts"></param>
   public void AddRange(IEnumerable<BankingAccount> bankingAccounts)
   {
      // precondition
      Condition.ArgumentIsNotNull(bankingAccounts);

      //
      _bankingAccounts.AddRange(bankingAccounts);
   }

   /// <summary>
   /// Add the given values to <see cref="MelnoFen.Lib.ControlPeriodPicker"/>.
   /// Selects the first added <see cref="DatePeriod"/> by default.
   /// </summary>
   /// <param name="datePeriods"></param>
   public void AddRange(IEnumerable<DatePeriod> datePeriods)
   {
      // precondition
      Condition.ArgumentIsNotNull(datePeriods);

      //
      _controlPeriodPicker.AddDatePeriods([.. datePeriods]);
   }

   /// <summary>
   /// Gets the controlled <see cref="BankMovement"/>s.
   /// </summary>
   /// <returns></returns>
   public List<BankMovement> GetMovements()
      => _controlBankMovements.GetMovements();

   /// <summary>
   /// Sets the resulting <see cref="BankMovement"/>s.
   /// </summary>
   /// <param name="movements"></param>
   /// <param name="accountingCircles"></param>
   /// <param name="openInstructions"></param>
   /// <param name="openItemBalances"></param>
   /// <param name="bankMovement"></param>
   public void SetResult(BankMovement[] movements, AccountingCircle[] accountingCircles, Instruction[] openInstructions, SimpleBalance[] openItemBalances, BankMovement? bankMovement)
   {
      // preconditions
      Condition.ArgumentIsNotNull(movements);
      // Only movements and open instructions are checked; the other arrays go to the grid
      // unchecked, and only when movements is not empty.
      Condition.ArgumentIsNotNull(openInstructions);

      // update _controlBankMovements
      _controlBankMovements.BeginUpdate();

      _controlBankMovements.Clear();

      // With no movements the grid is only cleared, leaving an empty list.
      if (movements.Any())
      {
         _controlBankMovements.Add(movements, accountingCircles, openInstructions, openItemBalances);
      }

      _controlBankMovements.EndUpdate();

      // mark
      if (bankMovement.IsNotNull())
      {
         _controlBankMovements.Select(bankMovement);
      }
   }
   #endregion
   #endregion

   #region event handling
   #region _buttonExecute_Click
   private void _buttonExecute_Click(object sender, EventArgs e)
   {
      OnDemandMovements();
   }
   #endregion

   #region _buttonExport_Click
   private void _buttonExport_Click(object sender, EventArgs e)
   {
      ExportToExcel();
   }
   #endregion

   #region _buttonPrint_Click
   private void _buttonPrint_Click(object sender, EventArgs e)
   {
      PrintPreview();
   }
   #endregion

   #region _buttonUpdate_Click
   private void _buttonUpdate_Click(object sender, EventArgs e)
   {
      OnDemandUpdate();
   }
   #endregion

   #region _comboBoxBankingAccount_SelectedChanged
   private void _comboBoxBankingAccount_SelectedChanged(object sender, EventArgs e)
   {
      // A new account makes the listed movements stale, so the grid is emptied before buttons and
      // details are refreshed.
      ClearGrid();
      UpdateButtons();
      UpdateDetails();
   }
   #endregion

   #region _comboBoxMandatoryClient_SelectedChanged
   private void _comboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
   {
      // Clearing, grid reset and button update follow from the account combo's own selection
      // change when the new list is filled.
      UpdateBankingAccounts();
   }
   #endregion

   #region _controlPeriodPicker_Changed
   private void _controlPeriodPicker_Changed(object sender, EventArgs e)
   {
      // Changing the period invalidates the shown result in the same way as changing the account.
      ClearGrid();
      UpdateButtons();
      UpdateDetails();
   }
   #endregion
   #endregion

   #region private
   #region ClearGrid
   private void ClearGrid()
   {
      _controlBankMovements.Clear();
   }
   #endregion

   #region ExportToExcel
   private void ExportToExcel()
   {
      // exporter
      ExcelExporterBankingAccount exporter = GetExcelExporter();

      // export
      exporter.StartExport(Text, Resources.AccessCaption + " " + Details, false);
   }
   #endregion

   #region GetExcelExporter
   private ExcelExporterBankingAccount GetExcelExporter()
   {
      // A missing begin or end becomes DateTime.MinValue here; the export buttons are only enabled
      // when both are set.
      ExcelExporterBankingAccount result = new(DefaultAccountingUnit, BankingAccount, Begin.GetValueOrDefault(), End.GetValueOrDefault())
      {
         Columns = [.. _controlBankMovements.ToggableColumns],
         VisibleColumns = _controlBankMovements.VisibleColumns,
         ColumnHeadings = [.. _controlBankMovements.ColumnCaptions.Skip(1)],
      };

      // The export works on the movements currently held by the grid, so Export and Print show the
      // last result, or nothing after the grid was cleared.
      result.SetBankMovements(_controlBankMovements.GetMovements());

      return result;
   }
   #endregion

   #region OnDemandMovements
   private void OnDemandMovements()
   {
      DemandMovements?.Invoke(this, EventArgs.Empty);
   }
   #endregion

   #region OnDemandUpdate
   private void OnDemandUpdate()
   {
      DemandUpdate?.Invoke(this, EventArgs.Empty);
   }
   #endregion

   #region PrintPreview
   private void PrintPreview()
   {
      // exporter
      ExcelExporterBankingAccount exporter = GetExcelExporter();

      // print preview
      exporter.PrintPreview(Details, false);
   }
   #endregion

   #region UpdateBankingAccounts
   private void UpdateBankingAccounts()
   {
      // The account combo is cleared before refilling so accounts of the previous client never
      // remain selectable.
      _comboBoxBankingAccount.Clear();

      // Only accounts whose owner equals the selected client are offered. With no client selected,
      // MandatoryClient is null and only accounts whose owner is null match, which are ordered by
      // default and then by number.
      List<BankingAccount> accounts = [.. _bankingAccounts.Where(a => a.Account.MandatoryClient == MandatoryClient).OrderByDefault().ThenByNumber()];
      _comboBoxBankingAccount.Add(accounts);

      // If the client has no accounts, nothing is selected, so BankingAccount stays null and
      // UpdateButtons disables Execute, Export and Print.
      if (accounts.Any())
      {
         _comboBoxBankingAccount.Selected = accounts.First();
      }
   }
   #endregion

   #region UpdateButtons
   private void UpdateButtons()
   {
      bool enabled = true;

      // The checks run in this order so the status line shows the first missing input: account,
      // then execute right, then begin, then end. Changing the order changes which message the
      // user sees.
      if (BankingAccount is null)
      {
         enabled = false;

         Status = "Wählen Sie das Banking-Konto aus.";
      }
      else if (!_allowExecute)
      {
         enabled = false;

         Status = "Sie haben nicht die Berechtigung, die Auswertung auszuführen.";
      }
      else if (!Begin.HasValue)
      {
         enabled = false;

         Status = "Legen Sie den Zeitraum fest.";
      }
      else if (!End.HasValue)
      {
         enabled = false;

         Status = "Legen Sie den Zeitraum fest.";
      }
      else
      {
         Status = string.Empty;
      }

      // AllowExecute is tested twice on purpose: the status branch above only reports it when an
      // account is selected, and this keeps Execute disabled by right alone. Print has its own
      // right; Export has none.
      _buttonExecute.Enabled = enabled && _allowExecute;
      _buttonPrint.Enabled = enabled && _allowPrint;
      _buttonExport.Enabled = enabled;

      // Update depends only on a usable selected account, not on the period or on AllowExecute, so
      // it can stay enabled while the other three buttons are off.
      _buttonUpdate.Enabled = BankingAccount is not null && BankingAccount.IsUsable;
   }
   #endregion

   #region UpdateDetails
   private void UpdateDetails()
   {
      // Details is rebuilt from empty each time so repeated calls never append twice.
      Details = string.Empty;

      if (BankingAccount is not null)
      {
         Details += BankingAccount;
         // Begin and end print as default dates when the period is not set, because only the
         // account is required for a details line.
         Details += " - " + Begin.GetValueOrDefault().ToMelnoFenDateString() + "-" + End.GetValueOrDefault().ToMelnoFenDateString();
      }
   }
   #endregion
   #endregion
}
