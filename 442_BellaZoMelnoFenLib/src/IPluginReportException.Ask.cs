using System;

namespace BellaZo.MelnoFen.Lib
{
    public partial interface IPluginReportException
    {
        /// <summary>
        /// Shows the error and asks the user whether to report it; reports it if so.
        /// </summary>
        void AskThenReport(Exception exception);
    }
}
