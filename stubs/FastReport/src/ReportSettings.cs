// Stand-in for FastReport's report settings, written for this project from its one caller
// (415 BellaZo.Base.Lib.ReportCreator): keeps whether a progress window is wanted; with no
// renderer here, none is shown either way.
namespace FastReport
{
    public class ReportSettings
    {
        public bool ShowProgress { get; set; }
    }
}
