/*
 * Holds display switches for an accounting-circle report as public, mutable fields.
 */
namespace BellaZo.Base.ReportsLib
{
  public class SettingsReportAccountingCircle
  {
    public bool ShowCancelation;
    public bool ShowCompressed;
    public bool ShowDegreeInternal;
    public bool ShowDegreeMain;
    public bool ShowDegreeOpenItem;
    public bool StrikeoutCancelation;

    public SettingsReportAccountingCircle(bool showDegreeMain, bool showDegreeInternal, bool showDegreeOpenItem,
                                          bool showCancelation, bool strikeoutCancelation, bool showCompressed)
    {
      ShowCancelation = showCancelation; 
      ShowCompressed = showCompressed;
      ShowDegreeInternal = showDegreeInternal;
      ShowDegreeMain = showDegreeMain;
      ShowDegreeOpenItem = showDegreeOpenItem;
      StrikeoutCancelation = strikeoutCancelation;
    }

    /// <summary>
    /// Passes showDegreeMain=true, showDegreeInternal=true, showDegreeOpenItem=false,
    /// showCancelation=false, strikeoutCancelation=true and showCompressed=false. Strikeout
    /// therefore starts enabled even though cancelations start hidden.
    /// </summary>
    public SettingsReportAccountingCircle() : this(true, true, false, false, true, false)
    {
    }
  }
}
