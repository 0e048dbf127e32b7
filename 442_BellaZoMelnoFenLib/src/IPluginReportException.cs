using System;
using System.Net.Mail;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reports an error to the support.
    /// </summary>
    public partial interface IPluginReportException : IPlugin
    {
        void Report(Exception exception);

        /// <param name="sendMail">true: the report is handed to the user's mail program</param>
        void Report(string message, Attachment attachment, bool sendMail);
    }
}
