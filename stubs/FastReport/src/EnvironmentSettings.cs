// Stand-in for FastReport's EnvironmentSettings, written for this project from its one caller
// (415 BellaZo.Base.Lib.ReportCreator): holds the report settings the caller sets.
namespace FastReport
{
    public class EnvironmentSettings
    {
        public EnvironmentSettings()
        {
            ReportSettings = new ReportSettings();
        }

        public ReportSettings ReportSettings { get; }
    }
}
