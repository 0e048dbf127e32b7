/*
 * Hosts a ControlDetails grid and exposes its column visibility, widths and cancelation settings
 * as form properties that pass straight through to the control. Assigning Details updates the base
 * Details text and shows the set in the grid. The export button builds an ExcelExporterDetails
 * from the current set and the grid's settings. The print button only raises DemandPrint and
 * leaves printing to subscribers.
 */
using C1.Win.C1FlexGrid;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.ReportDetails
{
  public partial class FormDetails : FormStandard, ISettingCancelation, INotifyPropertyChanged, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViewsBase, ISettingsFormUserViews
  {
    Details _details;

    public FormDetails()
    {
      InitializeComponent();

      _toolStripManagementFormUserSettings.Form = this;

      // This replaces the width map that the designer loaded from resources with an empty one,
      // written through to the control by the ColumnsWidth setter.
      ColumnsWidth = new Dictionary<String, Int32>();

      _controlDetails.DefaultAccountingUnit = DefaultAccountingUnit;
    }

    public event EventHandler DemandPrint;

    public Dictionary<String, Int32> ColumnsOrder { get; set; } = new Dictionary<String, Int32>();

    public Dictionary<String, Int32> ColumnsWidth {
      get => _controlDetails.ColumnsWidth;
      set => _controlDetails.ColumnsWidth = value;
    }

    public IAccountingUnit DefaultAccountingUnit {
      get;
      set;
    }

    public Details Details {
      get => _details;
      // The value is stored first because the base text update reads it back through the getter;
      // after that the control displays it.
      set {
        _details = value;

        base.Details = Details.Text;

        _controlDetails.Show(value);  
      }
    }

    public Boolean ShowCancelation {
      get => _controlDetails.ShowCancelation;
      set => _controlDetails.ShowCancelation = value;
    }

    public Boolean StrikeoutCancelation {
      get => _controlDetails.StrikeoutCancelation;
      set => _controlDetails.StrikeoutCancelation = value;
    }

    public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings => _toolStripManagementFormUserSettings;

    public String[] VisibleColumns {
      get => _controlDetails.VisibleColumns;
      set => _controlDetails.VisibleColumns = value;
    }

    void _buttonExport_Click(Object sender, EventArgs e)
    {
      ExportToExcel();
    }

    void _buttonPrint_Click(Object sender, EventArgs e)
    {
      OnDemandPrint(EventArgs.Empty);
    }

    void ExportToExcel()
    {
      // The exporter takes the grid's current visible columns, cancelation setting and dynamic
      // proxies, so the sheet shows the same columns and entries as the grid.
      ExcelExporterDetails exporter = new ExcelExporterDetails(DefaultAccountingUnit, _details) {
        ShowCancelation = ShowCancelation,
        VisibleColumns = _controlDetails.VisibleColumns
      };

      exporter.SetDynamicColumnProxies(_controlDetails.DynamicColumnsProxies);

      exporter.StartExport(_details.Text, $"Einzelbeträge {_details.Text}.xlsx", false);
    }

    void OnDemandPrint(EventArgs args)
    {
      DemandPrint?.Invoke(this, args);
    }
  }
}
