/*
 * Exports account contacts for the client chosen in the form into an Excel workbook, with one
 * worksheet per main account type that has at least one account with a contact. Process filters
 * those account types first, deletes any existing target file, then builds and saves the workbook
 * on a background task. The continuation marshals back to the MDI parent to report a failure or to
 * offer to open the file. HasContacts and AddWorksheetForAccountType each call GetContact per
 * account, so every contact is looked up once during filtering and again during writing.
 */
using OfficeOpenXml;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.ExportAccountContacts.Properties;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BellaZo.Connectors.ExportAccountContacts
{
    public sealed class PluginExportAccountContacts :
        PluginFunctionChildForm<IPluginManagement, FormExportAccountContacts>
    {
        public PluginExportAccountContacts()
        {
            Caption = Resources.MenuCaption;
            AccessPath = "connector/export_account_contacts";
            AccessCaption=Resources.AccessCaption;
            AccessDescription=Resources.AccessDescription;
            MenuPathBase = "/export";
            MenuCaptionBase=Resources.MenuCaptionBase;
            MenuPath = "/export/account_contacts";
        }
        
        /// <summary>
        /// Row 1 holds the headers, so the account at index 0 lands on row 1 + 0 + 1 = 2 and index
        /// 4 on row 6.
        /// </summary>
        const int _ROW_OFFSET = 1;
        
        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }
        
        [Requirement]
        public IPluginManagement PluginManagement { get; set; }
        
        protected override void Prepare(FormExportAccountContacts form, ArrayList context)
        {
            // Fills the form's client choices with every IMandatoryClient that PluginModelFacade
            // reports as available.
            form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
        }
        
        protected override void Process(FormExportAccountContacts form)
        {
            var file = new FileInfo(form.Path);
            // Filtering runs before the deletion, so an export with nothing to write leaves an
            // existing file untouched.
            var accountTypes = GetAccountTypesWithContacts(form.MandatoryClient);
            if (accountTypes.None()) 
            {
                MessageBox.Show(Resources.MessageTextNoAccountContacts,
                    Resources.MessageCaptionNoAccountContacts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;                
            }
            try 
            {
                // Clears the old file so the new ExcelPackage starts from an empty workbook
                // instead of loading the previous sheets. A locked or protected file throws here
                // and stops the export.
                file.Delete();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                MessageBox.Show(string.Format(Resources.MessageTextDeletionImpossible, file.Name),
                    Resources.MessageCaptionDeletionImpossible, MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
                return;                
            }
            try 
            {
                // Process returns as soon as the task is scheduled. Exceptions from
                // CreateExcelFile do not reach the catch below; they appear as a faulted task in
                // the continuation.
                Task
                    .Factory
                    .StartNew(() => CreateExcelFile(accountTypes, file))
                    .ContinueWith((a) => PluginMdi.MdiParent.Invoke((MethodInvoker)(() =>
                    {
                        if (a.IsFaulted)
                        {
                            Trace.WriteLine(a.Exception);
                            MessageBox.Show(Resources.MessageTextExportError,
                                Resources.MessageCaptionExportError, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                            return;
                        }
                        OpenFileIfDesired(file);
                    })));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                MessageBox.Show(Resources.MessageTextExportError,
                    Resources.MessageCaptionExportError, MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
            }
        }
        
        private void AddWorksheetForAccountType(
            ExcelPackage package, IAccountType accountType)
        {
            // The sheet is named from the account type's ToString.
            var worksheet = package.Workbook.Worksheets.Add($"{accountType}");
            var cells = worksheet.Cells;
            // Header columns 1 to 11 must stay aligned with the data columns written in the loop
            // below.
            cells[1, 1].Value = Resources.RowCaptionNumber;
            cells[1, 2].Value = Resources.RowCaptionName;
            cells[1, 3].Value = Resources.RowCaptionStreet;
            cells[1, 4].Value = Resources.RowCaptionZipCode;
            cells[1, 5].Value = Resources.RowCaptionCity;
            cells[1, 6].Value = Resources.RowCaptionCountry;
            cells[1, 7].Value = Resources.RowCaptionBankCodeNumber;
            cells[1, 8].Value = Resources.RowCaptionBankAccountNumber;
            cells[1, 9].Value = Resources.RowCaptionBic;
            cells[1, 10].Value = Resources.RowCaptionIban;
            cells[1, 11].Value = Resources.RowCaptionBankAccountOwner;
            worksheet.Row(1).Style.Font.Bold = true;
            // Every account of the type gets a row with number and name. The address and bank
            // columns stay empty when there is no contact.
            var accounts = accountType.GetAvailableAccounts().OrderByNumber().ToList();
            for (int index = 0; index < accounts.Count; index++)
            {
                var account = accounts[index];
                var lineNumber = _ROW_OFFSET + index + 1;
                cells[lineNumber, 1].Value = account.Number;
                cells[lineNumber, 2].Value = account.Name;
                var contact = PluginContactFacade.GetContact(account);
                if (contact != null) 
                {
                    // Only the first address and the first bank contact are exported; any further
                    // entries are ignored.
                    var address = contact.Addresses.FirstOrDefault();
                    if (address != null) 
                    {
                        cells[lineNumber, 3].Value = address.Street;
                        cells[lineNumber, 4].Value = address.ZipCode;
                        cells[lineNumber, 5].Value = address.City;
                        cells[lineNumber, 6].Value = address.Country;
                    }
                    var bankContact = contact.BankContacts.FirstOrDefault();
                    if (bankContact != null)
                    {
                        cells[lineNumber, 7].Value = bankContact.BankCodeNumber;
                        cells[lineNumber, 8].Value = bankContact.Number;
                        cells[lineNumber, 9].Value = bankContact.Bic;
                        cells[lineNumber, 10].Value = bankContact.Iban;
                        cells[lineNumber, 11].Value = bankContact.Owner;
                    }
                }
            }
            // Columns are auto-fitted only after all rows are written, so the widths cover the
            // data and not just the headers.
            Enumerable.Range(1, 11).ToList().ForEach((column) => 
                worksheet.Column(column).AutoFit());
        }

        private void CreateExcelFile(IEnumerable<IAccountType> accountTypes, FileInfo file)
        {
            // The package is bound to the deleted path, and Save creates the file there. Disposing
            // releases the package even when a worksheet throws.
            using (var package = new ExcelPackage(file))
            {
                foreach (var accountType in accountTypes) AddWorksheetForAccountType(package, accountType);
                package.Save();
            }
        }
        
        private IEnumerable<IAccountType> GetAccountTypesWithContacts(
            IMandatoryClient mandatoryClient) => 
                mandatoryClient.GetAvailableMainTypes().Where(HasContacts).ToList();
        
        /// <summary>
        /// Any stops at the first account with a contact, so large types without contacts are
        /// scanned fully but others end early.
        /// </summary>
        private bool HasContacts(IAccountType accountType) =>
            accountType.GetAvailableAccounts().Any((a) => PluginContactFacade.GetContact(a) != null);

        /// <summary>
        /// Yes is the default button, so pressing Enter opens the file.
        /// </summary>
        static private bool IsOpenDesired(FileInfo info) => MessageBox.Show(
            string.Format(Resources.QuestionTextOpenFile, info.Name),
            Resources.QuestionCaptionOpenFile, 
            MessageBoxButtons.YesNo, 
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                
        static private void OpenFileIfDesired(FileInfo file)
        {
            if (IsOpenDesired(file))
            {
                // Passes the path itself to Process.Start, so the file opens in whatever
                // application the system associates with it.
                System.Diagnostics.Process.Start(file.FullName);
            }            
        }
    }
}
