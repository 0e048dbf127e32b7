/*
 * Downloads an Excel add-in file from a deployment folder named after the version published there,
 * but only while no EXCEL process runs. TryDownload is the single entry point for subclasses. It
 * closes Excel on request and sets a 32/64 token from the file name. If the last download already
 * matches the deployed version, it asks whether to fetch it again. It then asks for a destination
 * and starts an asynchronous download. On success, the completion handler stores the file path,
 * deployed version and token, which later calls read to pick the initial folder and to detect an
 * up-to-date copy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.ExcelAddInUpdate.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ExcelAddInUpdate
{
    public abstract class PluginExcelAddInUpdate : PluginFunction
    {
        //FIELDS
        private string _currentRequestedVersion = string.Empty;
        private const string _BASE_FOLDER_EXCEL_ADDIN = "ExcelAddIn.";
        /// <summary>
        /// Process name for Process.GetProcessesByName, which matches names without the .exe
        /// extension.
        /// </summary>
        private const string _EXCEL_APPLICATION = "EXCEL";
        /// <summary>
        /// Text file at the deployment root whose trimmed content is taken as the last deployed
        /// version.
        /// </summary>
        private const string _FILE_VERSION_INFO = "version.txt";

        //CONSTRUCTORS

        protected PluginExcelAddInUpdate()
        {
            UpgradeSettingsIfRequested(Settings.Default, 
                null);
        }

        //PROPERTIES
        [Requirement]
        public IPluginMdi         PluginMdi         { get; set; }

        [Requirement]
        public IPluginMenu        PluginMenu        { get; set; }

        //PROTECTED FUNCTIONS
        protected void TryDownload(string fileName)
        {
            // Excel must be closed first. Declining, or a close that fails, aborts the whole
            // update with a warning.
            if (GetIsExcelRunning())
            {
                if (!AskCloseExcel())
                {
                    MessageBox.Show(Resources.MessageTextUpdateNotPossible, Resources.Caption32Bit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (!TryCloseExcel())
                {
                    MessageBox.Show($@"{string.Format(Resources.MessageTextCloseExcelNotSuccessful, 
                                       Resources.MessageTextUpdateNotPossible)}", Resources.Caption32Bit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // ask starts true, so the save dialog appears unless a matching earlier download
            // exists and the user answers No.
            var ask = true;

            // Must be set before GetIsLatestExcelAddInAvailable, which compares this token with
            // the stored one.
            _currentRequestedVersion = fileName.Contains("64") ? "64" : "32";

            if (GetIsLatestExcelAddInAvailable())
            {
                ask = AskForDownloadIfAvailable();
            }

            if (ask)
            {
                // Starts in the folder of the last download if it still exists, otherwise in the
                // Personal folder.
                var path        = ExistKnownDownloadPath() 
                    ? GetPath(Settings.Default.FileNameLastDownload) 
                    : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var destination = AskForDestination(path, fileName);
                // An empty destination means the dialog was cancelled.
                if (!string.IsNullOrEmpty(destination))
                {
                    Download(destination, fileName);
                }
            }
        }

        //PRIVATE FUNCTIONS
        private static bool AskCloseExcel()
        {
            return MessageBox.Show(Properties.Resources.QuestionTextCloseExcelIfRunning,
                    Properties.Resources.Caption32Bit, 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private string AskForDestination(string destinationPath, string fileName)
        {
            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = destinationPath,
                FileName         = fileName
            };

            // The dialog is owned by the MDI parent window supplied through PluginMdi.
            if (saveFileDialog.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK )
            {
                return string.Empty;
            }

            return saveFileDialog.FileName;
        }

        private static bool AskForDownloadIfAvailable()
        {
            // The default button is No, so pressing Enter skips downloading a file that already
            // matches the deployed version.
            return MessageBox.Show(GetQuestionTextLatestExcelAddInIsAvailable(),
                    Resources.Caption32Bit, 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On error or cancellation nothing is saved, so the settings keep describing the
            // previous download.
            if (e.Error != null || e.Cancelled)
            {
                Trace.WriteLine(e.Error);
                return;
            }

            // UserState is the destination path passed as the third argument of DownloadFileAsync.
            SaveSettings((string)e.UserState);
        }

        private void Download(string destination, string fileName)
        {
            var client = new WebClient();

            try
            {
                // Example: <deployment URL>/ExcelAddIn.<trimmed version.txt>/BellaZo64.xll.
                var source = GetDeploymentUrl() 
                             + "/"                       + _BASE_FOLDER_EXCEL_ADDIN 
                             + GetLastDeployedVersion() + "/"
                             + fileName;

                var fileNameDownload = destination;

                // The handler is attached before the download starts. Exceptions thrown
                // synchronously here, such as from building the Uri, are only traced.
                client.DownloadFileCompleted += Client_DownloadFileCompleted;
                client.DownloadFileAsync(new Uri(source), fileNameDownload, fileNameDownload);
            }
            catch (Exception ex) 
            { 
                Trace.WriteLine(ex);
            }
        }

        private static bool ExistKnownDownloadPath()
        {
            var fileName = Settings.Default.FileNameLastDownload;

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                // Any exception while resolving the stored path counts as no known path.
                return Directory.Exists(GetPath(fileName));
            }
            catch
            {
                return false;
            }
        }

        private static string GetDeploymentUrl()
        {
            return Util.GetBellaZoSetupUrl() + "/" + Util.GetClickOnceUid(Resources.Uid);
        }

        private static bool GetIsExcelRunning()
        {
           // Processes that have exited since being listed are excluded.
           return Process.GetProcessesByName(_EXCEL_APPLICATION).Any(p => !p.HasExited);
        }

        private bool GetIsLatestExcelAddInAvailable()
        {
            // True only when a previous download exists and its token matches the current request.
            // Its version must also equal the one deployed now, and the file must still exist.
            if (!ExistKnownDownloadPath() || string.IsNullOrEmpty(Settings.Default.VersionLastDownloaded))
            {
                return false;
            }

            // An empty current token skips the bitness check.
            if (!string.IsNullOrEmpty(_currentRequestedVersion) && _currentRequestedVersion != Settings.Default.Version32Or64BitToken)
            {
                return false;
            }

            return Settings.Default.VersionLastDownloaded == GetLastDeployedVersion() &&
                   File.Exists(Settings.Default.FileNameLastDownload);
        }

        private static string GetLastDeployedVersion()
        {
            try
            {
                var       client = new WebClient();
                var       path   = GetDeploymentUrl() + "/" + _FILE_VERSION_INFO;
                // Trimmed so a trailing newline in version.txt does not break the comparison with
                // the stored version. Any failure yields an empty string.
                return client.DownloadString(path).Trim();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                return string.Empty;
            }
        }

        private static string GetPath(string fileName)
        {
            var fileInfo = new FileInfo(fileName);

            return fileInfo.DirectoryName;
        }

        private static string GetQuestionTextLatestExcelAddInIsAvailable()
        {
            return string.Format(Resources.QuestionTextLatestExcelAddInAvailable,
                Settings.Default.FileNameLastDownload);
        }

        private void SaveSettings(string fileName)
        {
            Settings.Default.FileNameLastDownload     = fileName;
            // The version is fetched again here, so it reflects the server at completion time, not
            // when the download started.
            Settings.Default.VersionLastDownloaded    = GetLastDeployedVersion();
            Settings.Default.Version32Or64BitToken    = _currentRequestedVersion;
            Settings.Default.Save();

            MessageBox.Show(string.Format(Resources.MessageTextDownloadSuccessfullyDone, 
                                  fileName), 
                            Resources.Caption32Bit, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Information);
        }

        private static bool TryCloseExcel()
        {
            foreach (var process in Process.GetProcessesByName(_EXCEL_APPLICATION)) 
            {
                // CloseMainWindow only requests closing, as the window's close button does, and
                // does not end the process.
                process.CloseMainWindow();
            }
            // The fixed two-second wait gives Excel time to handle the request. Any instance still
            // running afterwards makes the result false.
            System.Threading.Thread.Sleep(2000);

            return !GetIsExcelRunning();
        }
    }
}
