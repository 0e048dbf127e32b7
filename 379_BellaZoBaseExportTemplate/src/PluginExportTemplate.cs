/*
 * Backs the export-template dialog: it keeps the dialog's selection, its file name and its Ready
 * flag in step, and it writes a template file when the user runs the export. Prepare fills the
 * control with the available clients, validates it once and then subscribes to its events.
 * UnPrepare removes the same three handlers. OpenExport seeds the selection and proposes a file
 * name. A setting change suggests a new name, a name change revalidates, and Execute builds the
 * template with TemplateProcessor and saves it as the chosen file.
 */
using System;
using System.Diagnostics;
using System.IO;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.ExportTemplate.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ExportTemplate
{
    public sealed class PluginExportTemplate : TemplatePluginControl<ControlExportTemplate>, IPluginControlImportExportTemplate, IExtensionExport
    {
        public PluginExportTemplate()
        {
            Group = "BellaZo";
            Caption = Resources.MenuCaptionSingularCreateTemplate;
        }

        #region Eigenschaften
        
        /// <summary>
        /// Always true, so the export is offered without any condition.
        /// </summary>
        public bool Available
        {
            get { return true; }
        }
        
        [RequirementAttribute]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [RequirementAttribute]
        public IPluginReportException PluginReportException { get; set; }
        
        #endregion

        #region Methoden

        protected override void Prepare()
        {
            // The client list has to be filled before the first validation and before the handlers
            // are attached.
            BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>());
            Update(BaseControl);
            BaseControl.FileNameChanged += BaseControl_FileNameChanged;
            BaseControl.SettingChanged += BaseControl_SettingChanged;
            BaseControl.Execute += BaseControl_Execute;
        }

        protected override void UnPrepare()
        {
            BaseControl.FileNameChanged -= BaseControl_FileNameChanged;
            BaseControl.SettingChanged -= BaseControl_SettingChanged;
            BaseControl.Execute -= BaseControl_Execute;
        }

        #endregion

        #region Ereignishandling

        /// <summary>
        /// Each selection is checked in a fixed order: Account first, then AccountType, then
        /// MandatoryClient. An existing file is overwritten only after the user confirms it. Any
        /// failure is written to the trace and shown as a message, so no exception leaves the
        /// handler.
        /// </summary>
        private void BaseControl_Execute(object sender, TypedEventArgs<FileInfo> e)
        {
            if (e.Argument.Exists && ! ConfirmOverwrite(e.Argument))
            {
                return;
            }
            try
            {
                if (BaseControl.Account != null)
                {
                    Export(BaseControl.Account, e.Argument);
                }
                else if (BaseControl.AccountType != null)
                {
                    Export(BaseControl.AccountType, e.Argument);
                }
                else
                {
                    Export(BaseControl.MandatoryClient, e.Argument);
                }
                System.Windows.Forms.MessageBox.Show(
                    Resources.MessageTextExportDone,
                    Resources.MessageCaptionExportTemplate);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                System.Windows.Forms.MessageBox.Show(
                    Resources.MessageTextExportError,
                    Resources.MessageCaptionExportTemplate);
            }
        }

        private void BaseControl_FileNameChanged(object sender, EventArgs e)
        {
            Update(BaseControl);
        }

        private void BaseControl_SettingChanged(object sender, EventArgs e)
        {
            SuggestFileName(BaseControl);
        }

        /// <summary>
        /// This callback is passed to TemplateProcessor and turns a count into a whole percentage.
        /// For example, current 3 and max 4 give 300/4 = 75, and integer division truncates. A max
        /// of 0 reports 100 instead of dividing by zero.
        /// </summary>
        private void processor_ProgressChanged(int current, int max)
        {
            if (max == 0)
            {
                Progress = 100;
            }
            else
            {
                Progress = (current*100)/max;
            }
        }

        #endregion

        #region IExtensionExport Members

        /// <summary>
        /// Each overload first clears MandatoryClient, then sets its own selection and proposes a
        /// timestamped name. It then asks the user to pick the file.
        /// </summary>
        public void OpenExport(IMandatoryClient client)
        {
            BaseControl.MandatoryClient = null;
            BaseControl.MandatoryClient = client;
            BaseControl.FileName = GetFileName(client.ToString());
            BaseControl.SelectFileName();
        }

        public void OpenExport(IAccountType type)
        {
            BaseControl.MandatoryClient = null;
            BaseControl.AccountType = type;
            BaseControl.FileName = GetFileName(type.ToString());
            BaseControl.SelectFileName();
        }

        public void OpenExport(IAccount account)
        {
            BaseControl.MandatoryClient = null;
            BaseControl.Account = account;
            BaseControl.FileName = GetFileName(account.ToString());
            BaseControl.SelectFileName();
        }

        #endregion

        #region private
        
        /// <summary>
        /// No is the default button, so pressing Enter keeps the existing file. Only an explicit
        /// Yes returns true.
        /// </summary>
        private static bool ConfirmOverwrite(FileSystemInfo info)
        {
            const string fehlerH = "Die Datei {0} is bereits vorhanden.\nMöchten Sie sie ersetzen?";
            const string titel = "Speichern unter";
            var fehler = String.Format(fehlerH, info.FullName);
            var resultat = System.Windows.Forms.MessageBox.Show(fehler, titel,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                System.Windows.Forms.MessageBoxDefaultButton.Button2);
            return System.Windows.Forms.DialogResult.Yes == resultat;
        }

        /// <summary>
        /// All three Export overloads differ only in the CreateTemplate overload they call.
        /// Progress goes to processor_ProgressChanged, and the template is saved under the full
        /// path.
        /// </summary>
        private void Export(IMandatoryClient client, FileSystemInfo info)
        {
            TemplateProcessor processor = new TemplateProcessor();
            var template = processor.CreateTemplate(client, processor_ProgressChanged);
            template.Save(info.FullName);
        }

        private void Export(IAccountType type, FileSystemInfo info)
        {
            TemplateProcessor processor = new TemplateProcessor();
            var template = processor.CreateTemplate(type, processor_ProgressChanged);
            template.Save(info.FullName);
        }

        private void Export(IAccount account, FileSystemInfo info)
        {
            TemplateProcessor processor = new TemplateProcessor();
            var template = processor.CreateTemplate(account, processor_ProgressChanged);
            template.Save(info.FullName);
        }

        /// <summary>
        /// Builds the path as the Personal folder, then name, underscore, the four-digit year, and
        /// then month, day, hour and minute, each padded to two digits. For example, month 3 with
        /// hour 9 adds "03" and "09". The name ends in ".xml".
        /// </summary>
        private static string GetFileName(string name)
        {
            DateTime time = DateTime.Now;
            var folders = new string[1];

            folders[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // A separator is appended only when it is missing, so the folder and the file name
            // never run together.
            if (!folders[0].EndsWith(Path.DirectorySeparatorChar.ToString()))
                folders[0] += Path.DirectorySeparatorChar.ToString();

            var fileName = string.Concat(name, "_");
            fileName += (time.Year.ToString());
            fileName = fileName + (time.Month < 10 ? "0" : "") + time.Month.ToString();
            fileName = fileName + (time.Day < 10 ? "0" : "") + time.Day.ToString();
            fileName = fileName + (time.Hour < 10 ? "0" : "") + time.Hour.ToString();
            fileName = fileName + (time.Minute < 10 ? "0" : "") + time.Minute.ToString();
            fileName += (".xml");
            // The sanitising runs on the whole name, including the part that ToString gave. The
            // folder is added only afterwards.
            fileName = Util.ToValidFileName(fileName);
            return new FileInfo(folders[0] + fileName).FullName;
        }

        /// <summary>
        /// Uses the same precedence as Execute. If nothing is selected the name becomes empty, and
        /// if building the name throws, the dialog is marked not ready.
        /// </summary>
        private static void SuggestFileName(ControlExportTemplate control)
        {
            try
            {
                string fileName = "";
                if (control.Account != null)
                {
                    fileName = GetFileName(control.Account.ToString());
                }
                else if (control.AccountType != null)
                {
                    fileName = GetFileName(control.AccountType.ToString());
                }
                else if (control.MandatoryClient != null)
                {
                    fileName = GetFileName(control.MandatoryClient.ToString());
                }
                control.FileName = fileName;
            }
            catch
            {
                control.Ready = false;
            }
        }

        /// <summary>
        /// Ready needs both an ".xml" extension, compared without regard to case, and at least one
        /// selection. A successful check clears the status text.
        /// </summary>
        private void Update(ControlExportTemplate control)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(control.FileName);
                control.Ready = (fileInfo.Extension.ToLower() == ".xml") &&
                    ((control.MandatoryClient != null) || (control.AccountType != null) || (control.Account != null));
                Status = string.Empty;
            }
            catch (PathTooLongException)
            {
                control.Ready = false;
                Status = "Dateiname zu lang.";
            }
            catch
            {
                control.Ready = false;
                Status = "Fehlerhafter Dateiname";
            }
        }

        #endregion
    }
}
