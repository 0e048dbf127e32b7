using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using FastReport;
using FastReport.Export.Pdf;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Klasse zur Erstellung und Handhabung Berichten aus XML-Templates.
  /// </summary>
  // --------------------------------------------------------------- [ReportsLib]

  public abstract class ReportCreator : IReportCreator
  {
    #region Fields.

    /// <summary>
    /// Hält die Berichtsvorlage.
    /// </summary>
    // ------------------------------------------------------------- (Fields)

    private IReportTemplate _reportTemplate;
    /// <summary>
    /// The single Report instance is reused by loading, preparing, previewing, designing and
    /// exporting, and each InitReport replaces its layout.
    /// </summary>
    private readonly Report _report = new Report();

    #endregion

    #region Constructors & Destructors.

    /// <summary>
    /// Konstruktor für die Klasse.
    /// </summary>
    /// <param name="showProgress">Gibt an, ob der Prozessbalken angezeigt werden soll.</param>
    /// <remarks>
    /// <para>
    /// Der Wert des Parameters ist standardmäßig <c>false</c>, wenn der andere
    /// Konstruktor verwendet wird.
    /// </para>
    /// </remarks>
    // ------------------------------------------------------------- (Constructors & Destructors)

    protected ReportCreator(bool showProgress)
    {
      FastReport.EnvironmentSettings environmentSettings = new FastReport.EnvironmentSettings();
      environmentSettings.ReportSettings.ShowProgress = showProgress;
      // RegisterData runs on every StartReport, so the data sources are registered again each time
      // the report starts, not only once here.
      _report.StartReport += _report_StartReport;
    }

    protected ReportCreator()
      : this(false)
    {
    }

    #endregion

    #region Properties.

    private bool HasReportTemplate => _reportTemplate != null;

    #endregion

    #region Events

    /// <summary>
    /// Wird ausgelöst, wenn die Berichtsvorlage geändert wurde.
    /// </summary>
    // ------------------------------------------------------------- (Events)

    public event EventHandler<TypedEventArgs<IReportTemplateData>> ReportTemplateChanged;

    #endregion

    #region Methods.

    /// <summary>
    /// Methode zur Registrierung der Daten des zu druckenden Berichts.
    /// </summary>
    // ------------------------------------------------------------- (Methods)

    protected abstract void RegisterData();
    protected abstract void SetParameter();

    /// <summary>
    /// Löst das ReportTemplateChanged-Event aus, wenn eine Berichtsvorlage vorhanden ist
    /// und das Event abonniert wurde. Andernfalls wird keine Vorlage erzeugt.
    /// </summary>
    // ------------------------------------------------------------- (OnReportTemplateChanged)

    private void OnReportTemplateChanged()
    {
      // No event is raised without a template set through InitReport(IReportTemplate), so a layout
      // loaded from a plain string never reaches subscribers, even after designer changes.
      if (HasReportTemplate && ReportTemplateChanged != null)
      {
        // The layout is saved from the current report, so designer edits are included while
        // number, name and description stay those of the stored template.
        ReportTemplateData template = new ReportTemplateData(_reportTemplate,
          _reportTemplate.GetLast()?.Number,
          _reportTemplate.GetLast()?.Name,
          _reportTemplate.GetLast()?.Description,
          _report.SaveToString());
        ReportTemplateChanged(this, new TypedEventArgs<IReportTemplateData>(template));
      }
    }

    /// <summary>
    /// Die Methode ruft die RegisterData Methode auf.
    /// </summary>
    // ------------------------------------------------------------- (StartReport)

    private void _report_StartReport(object sender, EventArgs e)
    {
      RegisterData();
    }

    /// <summary>
    /// Exportiert den Bericht auf eine Datei im PDF-Format.
    /// </summary>
    // ------------------------------------------------------------- (ExportPdf)

    public void ExportPdf()
    {
      SaveFileDialog dialog = new SaveFileDialog();
      // Cancelling the dialog exports nothing, and the using block closes the file stream after
      // the export.
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        using (Stream stream = dialog.OpenFile())
        {
          _report.Export(new PDFExport(), stream);
        }
      }
    }

    /// <summary>
    /// Loads only the layout and leaves any stored template as it was.
    /// </summary>
    public void InitReport(string template)
    {
      _report.LoadFromString(template);
    }

    public void InitReport(IReportTemplate reportTemplate)
    {
      if (reportTemplate == null)
      {
        throw new ArgumentNullException("reportTemplate");
      }
      // The template is stored before loading so OnReportTemplateChanged can refer to it after a
      // design session.
      _reportTemplate = reportTemplate;
      InitReport(reportTemplate.Template);
    }

    /// <summary>
    /// Ruft die SetParameter-Methode auf und bereitet anschließend den Bericht vor.
    /// </summary>
    /// <returns>
    /// Returns <c>True</c>, wenn die Prepare-Methode des <see cref="Report"/>-Objekts den Wert <c>True</c> zurückgibt, sonst <c>False</c>.
    /// </returns>
    // ------------------------------------------------------------- (Prepare)

    public bool Prepare()
    {
      // Parameters must be set before Prepare, because the prepared pages use the values present
      // at that moment.
      SetParameter();
      return _report.Prepare(false);
    }

    /// <summary>
    /// Ruft die SetParameter-Methode auf und löst das ReportTemplateChanged-Event aus, 
    /// sofern der Bericht im Designer geändert wurde.
    /// </summary>
    // ------------------------------------------------------------- (ShowDesigner)

    public void ShowDesigner()
    {
      // Parameters are set before the designer opens so its preview uses current values.
      SetParameter();
      // The event is raised only when Design reports that the report was changed.
      if (_report.Design())
      {
        OnReportTemplateChanged();
      }
    }

    /// <summary>
    /// Zeigt die Report-Ansicht an.
    /// </summary>
    // ------------------------------------------------------------- (ShowPreview)

    public void ShowPreview()
    {
      ShowPreView(false);
    }

    /// <summary>
    /// Zeigt die modale Version der Report-Ansicht an.
    /// </summary>
    // ------------------------------------------------------------- (ShowPreviewModal)

    public void ShowPreviewModal()
    {
      ShowPreView(true);
    }

    /// <summary>
    /// Creates an anonymous object whose Number, Name and Description properties can be registered
    /// as report data.
    /// </summary>
    protected object CreateObject(INumberNameDescriptionObject obj)
    {
      return new { obj.Number, obj.Name, obj.Description };
    }

    protected void RegisterData(IEnumerable data, string name)
    {
      _report.RegisterData(data, name);
    }

    /// <summary>
    /// A null object leaves the three parameters untouched, so earlier values remain. For
    /// "Customer" it sets "Customer.Number", "Customer.Name" and "Customer.Description".
    /// </summary>
    protected void SetNumberNameDescription(string parameterName, INumberNameDescriptionObject obj)
    {
      if (obj != null)
      {
        SetParameter(parameterName + ".Number", obj.Number);
        SetParameter(parameterName + ".Name", obj.Name);
        SetParameter(parameterName + ".Description", obj.Description);
      }
    }

    protected void SetParameter(string parameterName, string parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    protected void SetParameter(string parameterName, DateTime parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    protected void SetParameter(string parameterName, bool parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    protected void SetParameter(string parameterName, object parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    protected void SetParameter(string parameterName, decimal parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    protected void SetParameter(string parameterName, int parameterValue)
    {
      _report.SetParameterValue(parameterName, parameterValue);
    }

    private void ShowPreView(bool modal)
    {
      // Shows the pages already prepared, so Prepare must run first for current data to appear.
      _report.ShowPrepared(modal);
    }

    #endregion
  }
}
