/*
 * Imports a DATEV book-stack file. CreateImportStore reads the file as ISO-8859-1, matches it
 * against the book-stack format specifications and builds the ImportStore. TranslateRawData then
 * hands the raw data to the translator plugin. Prepare and UnPrepare attach and detach the
 * translator's row progress, which is copied into Progress.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using global::MelnoFen.Kernel.Attributes;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Module;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public sealed class PluginImportDatevWageBookStack : PluginImportDatevWage
    {
        [Requirement]
        public IPluginDatevFormatSpecificationCreation PluginDatevFormatSupporter { get; set; }

        [Requirement]
        public IPluginImportTranslatorBookStack PluginImportTranslatorBookStack { get; set; }

        public override bool Available
        {
            get
            {
                // Offered only when the payroll account system is configured and at least one
                // IBaseSettings is available.
                return PluginPayrollAccountSystem.Configured &&
                       PluginModelFacade.GetAvailable<IBaseSettings>().Any();
            }
        }

        protected override void CreateImportStore()
        {
            var importFileReader = new ImportFileReader(BaseControl.FileName);

            var importFile = importFileReader.ReadFile(Encoding.GetEncoding("ISO-8859-1"));

            var specifications = PluginDatevFormatSupporter.GetFormatSpecifications();

            // Only book-stack specifications are tried; TryCreateDatevFormat yields null when none
            // of them fits the file.
            var datevFormat = new ImportFileExplorer(importFile, specifications
                .Where(fs => fs.FormatType == FormatType.BookStack)
                .ToList()).TryCreateDatevFormat();

            if(datevFormat == null)
            {
                // On a format mismatch the user is told, and ImportStore is left as it was.
                MessageBox.Show(string.Format(Properties.Resources.MessageImportFileIsNotDatevWage,
                    Properties.Resources.TextDatevBookStack), Properties.Resources.Caption);
                return;
            }
            
            ImportStore = new ImportStore(datevFormat, BaseControl.MandatoryClient, BaseControl.FileName);
        }

        protected override void Prepare()
        {
            PluginImportTranslatorBookStack.ProgressNextIORow += PluginImportTranslatorBookStack_ProgressNextIORow;
            base.Prepare();
        }

        protected override void TranslateRawData()
        {
            try
            {
                // Initialize must run before Translate and passes the store's cancellation token
                // so the translation can be stopped; CanCancel is enabled only after
                // initialization succeeded.
                PluginImportTranslatorBookStack.Initialize(ImportStore.MandatoryClient, ImportStore.DatevFormat,
                    ImportStore.CancellationTokenSource.Token);

                BaseControl.CanCancel = true;

                ImportStore.BookStackData = PluginImportTranslatorBookStack.Translate(ImportStore.RawImportData);
            }
            catch(Exception e)
            {
                // Any failure is shown as a warning, the status is set to not ready and the
                // exception goes to the trace; BookStackData is then not assigned by this call.
                MessageBox.Show(Properties.Resources.MessageUnexpectedErrorReadingImportFile, Properties.Resources.Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                Status = Properties.Resources.StatusNotReadyToImport;

                Trace.WriteLine(e);
            }
        }

        protected override void UnPrepare()
        {
            // Detaching the handler added in Prepare keeps it from being attached more than once
            // if Prepare runs again.
            PluginImportTranslatorBookStack.ProgressNextIORow -= PluginImportTranslatorBookStack_ProgressNextIORow;
            base.UnPrepare();
        }

        private void PluginImportTranslatorBookStack_ProgressNextIORow(object sender, TypedEventArgs<int> e)
        {
            Progress = e.Argument;
        }
    }
}
