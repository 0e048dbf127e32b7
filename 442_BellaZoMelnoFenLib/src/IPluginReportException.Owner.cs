using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial interface IPluginReportException
    {
        /// <summary>
        /// Shows the error in front of the window and asks the user whether to report it; reports
        /// it if so.
        /// </summary>
        void AskThenReport(Exception exception, IWin32Window owner);
    }
}
