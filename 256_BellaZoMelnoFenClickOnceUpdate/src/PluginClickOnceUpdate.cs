/*
 * Checks a remote version file against the running product version and, if a newer build exists
 * and the user agrees, installs it. Two paths are supported: a network-deployed ClickOnce
 * application updates in place through ApplicationDeployment, and any other install downloads an
 * MSI package with WebClient. Both paths are entered from Call (menu click) or Init (startup) and
 * pass the same gates. The gates are a newer version, user consent and a framework prerequisite
 * check. Both paths report through the shared _job and finish in completion handlers that marshal
 * dialogs onto the MDI parent's UI thread.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.Deployment.Application;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Forms;
using IO = System.IO;
using Res = BellaZo.MelnoFen.ClickOnceUpdate.Properties.Resources;

namespace BellaZo.MelnoFen.ClickOnceUpdate
{
    /// <summary>
    /// Plugin menu command that lives under the help menu and drives the whole update flow, both on
    /// demand and once at startup.
    /// </summary>
    public sealed class PluginClickOnceUpdate : PluginFunction
    {
        public PluginClickOnceUpdate()
        {
            Image = Res.Download;
            Caption = Res.Caption;
            Enabled = true;
        }

        /// <summary>
        /// Injected host services; the Requirement attribute marks them for the kernel to supply,
        /// and Init dereferences PluginMenu without a null check.
        /// </summary>
        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginProgress PluginProgress { get; set; }

        [Requirement]
        public IPluginReportException PluginReportException { get; set; }

        #region Plugin Messages

        /// <summary>
        /// Manual check from the menu. Unlike Init, it tells the user when no newer version exists
        /// and ignores an earlier decline, so a declined version can still be installed from here.
        /// A null version means the download already failed and an error was shown.
        /// </summary>
        public override void Call(ArrayList context)
        {
            var availableVersion = GetAvailableVersion();
            if (availableVersion == null) return;
            if (!IsNewer(availableVersion))
            {
                ShowInfoIsCurrent();
                return;
            }
            // AskForUpdate runs first, so a refusal is stored as declined before any prerequisite
            // dialog appears; CanPerformUpdate may show further dialogs of its own.
            if (AskForUpdate(availableVersion) && CanPerformUpdate(availableVersion))
            {
                if(ApplicationDeployment.IsNetworkDeployed)
                {
                    ClickOnceUpdate(availableVersion);
                }
                else
                {
                    MsiUpdate();
                }
            }
        }

        /// <summary>
        /// Registers the menu entry, then runs a silent startup check. A null version (failed
        /// download) falls through IsNewer as false, so nothing else happens after the error box.
        /// </summary>
        public override void Init()
        {
            PluginMenu.Define("/y_help", Res.MenuCaptionBase);
            PluginMenu.Register("/y_help/clickonce", this);

            var availableVersion = GetAvailableVersion();
            if (!IsNewer(availableVersion)) return;
            if (IsNotDeclined(availableVersion) && AskForUpdate(availableVersion) && CanPerformUpdate(availableVersion))
            {
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    // Startup uses the task-based variant so the ClickOnce server check does not
                    // block initialisation; the manual path runs it synchronously.
                    ClickOnceUpdateTask(availableVersion);
                }
                else
                {
                    MsiUpdate();
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Shown after a successful ClickOnce update; the new version only takes effect once the
        /// application restarts.
        /// </summary>
        void AskForRestart()
        {
            if (MessageBox.Show(GetParent(), Res.MessageTextRestart, Res.MessageCaptionRestart, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Application.Restart();
            }
        }

        /// <summary>
        /// The MSI cannot install while the application is running, so on Yes it launches the
        /// downloaded file and exits; on No the file simply stays where it was saved.
        /// </summary>
        void AskForStopAndInstall(string filename)
        {
            if (MessageBox.Show(GetParent(), Res.MessageTextStopAndInstall, Res.MessageCaptionStopAndInstall, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                Process.Start(filename);
                Application.Exit();
            }
        }

        /// <summary>
        /// Yes/No prompt that defaults to Yes; a No is persisted through DeclineUpdate so that Init
        /// stops offering this exact version.
        /// </summary>
        bool AskForUpdate(Version availableVersion)
        {
            var owner = Kernel.GetPlugin<IPluginMdi>().GetIfNotNull(p => p.MdiParent);
            var text = string.Format(Res.MessageUpdateAvailableText, Application.ProductVersion, availableVersion);
            var noYes = MessageBox.Show(owner, text, Res.MessageUpdateAvailableCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            var decision = noYes == DialogResult.Yes;
            if (!decision)
            {
                DeclineUpdate(availableVersion);
            }
            return decision;
        }

        /// <summary>
        /// Asked when the framework version cannot be read; defaults to No, and a No here is not
        /// recorded as a decline.
        /// </summary>
        bool AskForUpdateCanNotDetermineCurrentInstalledDotNetFrameworkVersion(Version availableVersion)
        {
            var owner = Kernel.GetPlugin<IPluginMdi>().GetIfNotNull(p => p.MdiParent);
            var text = string.Format(Res.QuestiontTextCanNotDetermineDotNetFramework461Successive, Application.ProductVersion, availableVersion, availableVersion);
            var noYes = MessageBox.Show(owner, text, Res.MessageUpdateAvailableCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            return noYes == DialogResult.Yes;
        }

        /// <summary>
        /// Only tests whether the v4 Full setup key exists in the 32-bit registry view; any
        /// exception counts as undeterminable.
        /// </summary>
        private bool CanDetermineCurrentInstalledDotNetFrameworkVersion()
        {
            try
            {
                using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                    .OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
                {
                    return ndpKey != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rechecks null and IsNewer even though callers already did, then the framework
        /// requirement, which may prompt or show a message.
        /// </summary>
        private bool CanPerformUpdate(Version availableVersion)
        {
            return availableVersion != null && IsNewer(availableVersion) && IsRequiredDotNetFrameworkVersionInstalled(availableVersion);
        }

        /// <summary>
        /// Synchronous ClickOnce path. A null info means the check threw and
        /// ProcessExceptionClickOnceUpdate already informed the user.
        /// </summary>
        void ClickOnceUpdate(Version availableVersion)
        {
            var info = GetClickOnceUpdateInfo(availableVersion);
            if (info != null && !info.UpdateAvailable)
            {
                ShowMessageClickOnceMissingUpdate();
            }
            else
            {
                PerformClickOnceUpdate(info);
            }
        }

        /// <summary>
        /// The check runs on a thread-pool task. Only the start of the update is posted back with
        /// BeginInvoke, so the event subscriptions and the job registration happen on the UI
        /// thread.
        /// </summary>
        void ClickOnceUpdateTask(Version availableVersion)
        {
            var task = new Task(() =>
            {
                var updateInfo = GetClickOnceUpdateInfo(availableVersion);
                if (updateInfo != null && !updateInfo.UpdateAvailable)
                {
                    ShowMessageClickOnceMissingUpdate();
                }
                else
                {
                    PluginMenu.MdiParent.BeginInvoke(
                        new MethodInvoker(() =>
                    {
                        PerformClickOnceUpdate(updateInfo);;
                    }));
                }
            });
            task.Start();
        }

        /// <summary>
        /// WebClient completion for the MSI download. UserState carries the destination path,
        /// passed as the third argument of DownloadFileAsync. Failure or cancellation ends the job
        /// with an error status instead of offering installation.
        /// </summary>
        void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                Trace.WriteLine(e.Error);
                _job.Finish(Res.MessageCaptionUpdateError);
                // Invoke marshals the dialog onto the MDI parent's UI thread because this event
                // may arrive from another thread.
                PluginMenu.MdiParent.Invoke(new MethodInvoker(ShowErrorDownloadException));
                return;
            }
            _job.Finish(Res.ProgressFinished);
            PluginMenu.MdiParent.Invoke(new MethodInvoker(
                delegate
                {
                    AskForStopAndInstall((string)e.UserState);
                }));
        }

        /// <summary>
        /// Turns byte counts into whole kilobytes by integer division, e.g. 1536 of 10240 bytes
        /// shows as 1 of 10; the status shows only the file name, not the full path.
        /// </summary>
        void Client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            var filename = new FileInfo((string) e.UserState).Name;
            var progressStatus = string.Format(Res.ProgressText, filename, e.BytesReceived / 1024, e.TotalBytesToReceive / 1024);
            _job.ReportProgress(progressStatus, e.ProgressPercentage);
        }

        /// <summary>
        /// Stores the declined version as a string in user settings; IsNotDeclined parses it back
        /// and compares.
        /// </summary>
        static void DeclineUpdate(Version version)
        {
            Properties.Settings.Default.LastDeclined = version.ToString();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// ClickOnce completion. On success the command is disabled so a second update cannot be
        /// started before the restart prompt is answered.
        /// </summary>
        void Deployment_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                Trace.WriteLine(e.Error);
                _job.Finish(Res.MessageCaptionUpdateError);
                PluginMenu.MdiParent.Invoke(new MethodInvoker(ShowErrorDownloadException));
                return;
            }
            _job.Finish(Res.ProgressFinished);
            Enabled = false;
            PluginMenu.MdiParent.Invoke(new MethodInvoker(AskForRestart));
        }

        /// <summary>
        /// Maps the deployment stage to a label; stages not handled in GetProgressString give an
        /// empty label.
        /// </summary>
        void Deployment_UpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
        {
            var progressStatus = string.Format(Res.ProgressText, GetProgressString(e.State), e.BytesCompleted / 1024, e.BytesTotal / 1024);
            _job.ReportProgress(progressStatus, e.ProgressPercentage);
        }

        Version GetAvailableVersion()
        {
            try
            {
                if(Util.IsDeveloperApplication())
                {
                    return new Version("1.0.0.0");
                }
                var client = new WebClient();
                var text = client.DownloadString(Util.GetBellaZoSetupUrl() + "/" + Util.GetClickOnceUid(Res.Uid) + "/version.txt");
                return new Version(text.Trim());
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                ShowErrorDownloadException();
                return null;
            }
        }

        /// <summary>
        /// Asks the deployment server directly; failures are routed to
        /// ProcessExceptionClickOnceUpdate and reported as null.
        /// </summary>
        UpdateCheckInfo GetClickOnceUpdateInfo(Version availableVersion)
        {
            try
            {
                return ApplicationDeployment.CurrentDeployment.CheckForDetailedUpdate();
            }
            catch (Exception exception)
            {
                ProcessExceptionClickOnceUpdate(exception, availableVersion);
                return null;
            }
        }

        /// <summary>
        /// Dialog owner; GetIfNotNull lets the MDI plugin be absent, in which case dialogs get no
        /// owner.
        /// </summary>
        Form GetParent()
        {
            return Kernel.GetPlugin<IPluginMdi>().GetIfNotNull(p => p.MdiParent);
        }

        /// <summary>
        /// Only the three download stages have captions; every other state falls to the default.
        /// </summary>
        private static string GetProgressString(System.Deployment.Application.DeploymentProgressState state)
        {
            switch (state)
            {
                case System.Deployment.Application.DeploymentProgressState.DownloadingApplicationFiles:
                    return Res.ProgressDownloadingApplicationFiles;
                case System.Deployment.Application.DeploymentProgressState.DownloadingApplicationInformation:
                    return Res.ProgressDownloadingApplicationInformation;
                case System.Deployment.Application.DeploymentProgressState.DownloadingDeploymentInformation:
                    return Res.ProgressDownloadingDeploymentInformation;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads the Release DWORD from the same 32-bit key; a missing key or missing value
        /// (default "0") means false, and read or conversion errors are traced and also give false.
        /// </summary>
        private bool IsInstalledDotNetFramework48OrHigher()
        {
            try
            {
                using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                    .OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
                {
                    if (ndpKey == null) return false;
                    return IsInstalledDotNetFramework48OrHigher(Convert.ToInt32(ndpKey.GetValue("Release", "0")));
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
                return false;
            }
        }

        /// <summary>
        /// Release values at or above the threshold count as installed, e.g. 528040 gives true and
        /// 528039 gives false.
        /// </summary>
        private static bool IsInstalledDotNetFramework48OrHigher(int releaseKey)
        {
            if (releaseKey >= 528040) return true;
            return false;
        }

        static bool IsNewer(Version available)
        {
            return available != null && available.CompareTo(new Version(Application.ProductVersion)) > 0;
        }

        /// <summary>
        /// Offers the version when nothing was declined, when the stored string fails to parse, or
        /// when the version is strictly newer than the declined one.
        /// </summary>
        static bool IsNotDeclined(Version version)
        {
            Version declined;
            return Properties.Settings.Default.LastDeclined == null || !Version.TryParse(Properties.Settings.Default.LastDeclined, out declined) || version.CompareTo(declined) > 0;
        }

        /// <summary>
        /// Three outcomes. No requirement passes straight through, an unreadable registry key
        /// defers to the user, and otherwise the Release check decides. Only a failed check shows
        /// the not-installed message.
        /// </summary>
        private bool IsRequiredDotNetFrameworkVersionInstalled(Version availableVersion)
        {
            if (!NeedDotNetFramework48OrHigher(availableVersion)) return true;
            if (!CanDetermineCurrentInstalledDotNetFrameworkVersion())
            {
                return AskForUpdateCanNotDetermineCurrentInstalledDotNetFrameworkVersion(availableVersion);
            }
            var result = IsInstalledDotNetFramework48OrHigher();
            if (!result)
            {
                ShowMessageRequiredDotNetFrameworkVersionNotInstalled(availableVersion);
            }
            return result;
        }

        /// <summary>
        /// MSI path for installs that are not network-deployed; developer builds never download.
        /// </summary>
        private void MsiUpdate()
        {
            if (Util.IsDeveloperApplication())
            {
                return;
            }
            try
            {
                var client = new WebClient();
                // Fetches the version again rather than taking the caller's value; a failure here
                // shows the error box and the file name then lacks a version.
                var version = GetAvailableVersion();
                var filename = "BellaZo." + version + ".msi";
                var dialog = new SaveFileDialog { InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), FileName = filename };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The job is created and registered only after the user picks a destination,
                    // so cancelling the save dialog leaves no progress entry.
                    _job = new Job
                    {
                        IsDone = false,
                        Start = DateTime.Now,
                        Title = string.Format(Res.ProgressTitle, version)
                    };
                    PluginProgress.Add(_job);
                    client.DownloadProgressChanged += Client_DownloadProgressChanged;
                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                    // This URL uses Res.Uid directly, while version.txt is fetched from the folder
                    // given by Util.GetClickOnceUid(Res.Uid).
                    var url = Util.GetBellaZoSetupUrl() + "/" + Res.Uid + "/" + filename ;
                    var dest = dialog.FileName;
                    client.DownloadFileAsync(new System.Uri(url), dest, dest);
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
                ShowErrorDownloadException();
            }
        }

        private bool NeedDotNetFramework48OrHigher(Version availableVersion)
        {
            if (Util.IsDeveloperApplication()) return true;
            if (availableVersion.Major > 1) return true;
            if (availableVersion.Minor > 112) return true;
            return false;
        }

        /// <summary>
        /// Subscribes the handlers and registers _job before UpdateAsync starts, so the first
        /// progress event already finds a job to update.
        /// </summary>
        void PerformClickOnceUpdate(UpdateCheckInfo info)
        {
            if (info == null) return;
            var deployment = ApplicationDeployment.CurrentDeployment;
            deployment.UpdateProgressChanged += Deployment_UpdateProgressChanged;
            deployment.UpdateCompleted += Deployment_UpdateCompleted;
            _job = new Job
            {
                IsDone = false,
                Start = DateTime.Now,
                Title = string.Format(Res.ProgressTitle, info.AvailableVersion)
            };
            PluginProgress.Add(_job);
            deployment.UpdateAsync();
        }

        /// <summary>
        /// Download errors and missing-framework errors get dedicated messages. Any other exception
        /// offers to send the exception text as an attachment through PluginReportException.
        /// </summary>
        void ProcessExceptionClickOnceUpdate(Exception exception, Version availableVersion)
        {
            Trace.WriteLine(exception);
            if (exception is DeploymentDownloadException)
            {
                ShowErrorDownloadException();
                return;
            }
            if (exception is System.Deployment.Application.CompatibleFrameworkMissingException)
            {
                ShowMessageRequiredDotNetFrameworkVersionNotInstalled(availableVersion);
                return;
            }
            var text = string.Format(Res.MessageTextClickOnceException, availableVersion);
            var noYes = MessageBox.Show(GetParent(), text, Res.MessageUpdateAvailableCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            var decision = noYes == DialogResult.Yes;
            if (decision)
            {
                PluginReportException.Report("Fehler ClickOnce-Update ", Attachment.CreateAttachmentFromString(exception.ToString(), "exception.txt"), true);
            }
        }

        /// <summary>
        /// Shared failure message for the version check, the MSI download and ClickOnce downloads.
        /// </summary>
        void ShowErrorDownloadException()
        {
            MessageBox.Show(GetParent(), Res.MessageTextDownloadException, Res.MessageCaptionUpdateError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        void ShowInfoIsCurrent()
        {
            var currentVersion = Application.ProductVersion;
            var text = string.Format(Res.MessageUpToDateText, currentVersion);
            MessageBox.Show(GetParent(), text, Res.MessageUpToDateCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        void ShowMessageClickOnceMissingUpdate()
        {
            MessageBox.Show(GetParent(), Res.MessageTextClickOnceMissingUpdate, Res.MessageCaptionUpdateError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        void ShowMessageRequiredDotNetFrameworkVersionNotInstalled(Version availableVersion)
        {
            var text = string.Format(Res.MessageTextDotNetFramework461SuccessiveNotInstalled, Application.ProductVersion, availableVersion);
            MessageBox.Show(GetParent(), text, Res.MessageUpdateAvailableCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        #endregion

        #region Job
        /// <summary>
        /// Minimal progress entry for the host's progress list: not cancellable, never reports an
        /// error, and raises Changed whenever status or percentage changes.
        /// </summary>
        class Job : IJob
        {
            #region IJob Members

            public event EventHandler Changed;
            public bool CanCancel { get { return false; } }
            public bool CancellationPending { get { return false; } }
            public bool Cancelled { get { return false; } }
            public DateTime? End { get; private set; }
            Exception IJob.Error { get { return null; } }
            public bool IsDone { get; set;}
            public int ProgressPercentage { get; private set; }
            public DateTime Start { get; set; }
            public string Status { get; private set; }
            public string Title { get; set; }

            public void Cancel()
            {
            }

            /// <summary>
            /// Sets End and raises Changed; IsDone is left as it is.
            /// </summary>
            public void Finish(string status)
            {
                Status = status;
                End = DateTime.Now;
                OnChanged(EventArgs.Empty);
            }

            public void ReportProgress(string status, int progressPercentage)
            {
                Status = status;
                ProgressPercentage = progressPercentage;
                OnChanged(EventArgs.Empty);
            }

            private void OnChanged(EventArgs e)
            {
                // The null-conditional call covers the case where no listener has subscribed yet.
                Changed?.Invoke(this, e);
            }

            #endregion
        }
        #endregion
        /// <summary>
        /// Job of the download or update currently running. Each new download or update replaces
        /// it, and the completion and progress handlers of both paths read it.
        /// </summary>
        private Job _job;
    }
}
