/*
 * Wires the DATEV list-86 wage format into the import plugin. It is available only when the
 * payroll account system is configured and the IBaseSettings check on the model facade also
 * passes. It builds its store with the two-argument constructor, so the store's DatevFormat stays
 * null. Translation parses the raw lines into format-86 rows and turns each into a book-stack row.
 * On any failure it warns the user, marks the status as not ready and traces the exception,
 * leaving BookStackData unchanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.IO.Datev.Lib;
using BellaZo.Payroll.ImportDatevWage.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public sealed class PluginImportDatevWageList86 : PluginImportDatevWage
    {
        public override bool Available
        {
            get
            {
                return PluginPayrollAccountSystem.Configured
                       && PluginModelFacade.GetAvailable<IBaseSettings>().None();
            }
        }

        protected override void CreateImportStore()
        {
            ImportStore = new ImportStore(BaseControl.MandatoryClient, BaseControl.FileName);
        }

        protected override void TranslateRawData()
        {
            try
            {
                var translator = new TranslatorImportRowFormatDatev86();
                var transformer = new TransformerDatevFormat86ToBookStack(ImportStore.MandatoryClient);

                // ToList forces the lazy Select inside the try, so an exception thrown by
                // Transform for a bad account number is caught here and not later by a reader.
                ImportStore.BookStackData = translator.Translate(ImportStore.RawImportData)
                                                      .Select(transformer.Transform)
                                                      .ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    Resources.MessageUnexpectedErrorReadingImportFile, Resources.Caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );

                Status = Resources.StatusNotReadyToImport;

                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
    }
}
