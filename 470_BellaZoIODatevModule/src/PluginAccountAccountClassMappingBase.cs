using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Controls;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Module
{
    /// <summary>
    /// Base of the DATEV pages of the import and export window that map DATEV accounts to the
    /// program's accounts or account classes (ControlMapping): the page lists the clients with
    /// their base settings and the DATEV accounts of the selected client, reads DATEV accounts
    /// from a file of the chosen format and shows the selection again (ApplySelection) whenever
    /// the client, the kind of mappings shown or the account degree change.
    /// </summary>
    public abstract class PluginAccountAccountClassMappingBase<TControl> : TemplatePluginControl<TControl>, IPluginControlImportExport
        where TControl : ControlMapping, new()
    {
        protected PluginAccountAccountClassMappingBase()
        {
            Group = Lib.Properties.Resources.CaptionGroupIODatev;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginModelDatevAccount PluginModelDatevAccount { get; set; }

        [Requirement]
        public IPluginDatevFormatSpecificationCreation PluginDatevFormatSpecificationCreation { get; set; }

        protected bool IsMandatoryClientSelected => SelectedMandatoryClient != null;

        protected IMandatoryClient SelectedMandatoryClient => BaseControl.SelectedMandatoryClient;

        /// <summary>
        /// Shows the mappings of the selected client as the control's selection asks.
        /// </summary>
        protected abstract void ApplySelection();

        protected override void Prepare()
        {
            PluginModelFacade.Load<IBaseSettings>();
            PluginModelFacade.Load<IDatevFormat>();
            PluginModelFacade.Load<IDatevAccount>();
            PluginModelFacade.Load<IDatevAccountClassMapping>();

            BaseControl.Add(Lib.Util.GetDatevFormats(PluginDatevFormatSpecificationCreation.GetImportableFormatSpecifications().ToArray()).ToArray());
            BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray());

            BaseControl.MandatoryClientChanged += BaseControl_SelectionChanged;
            BaseControl.SelectionMappingChanged += BaseControl_SelectionChanged;
            BaseControl.AccountDegreeChanged += BaseControl_SelectionChanged;
            BaseControl.FileNameChanged += BaseControl_FileNameChanged;
            BaseControl.PerformImport += BaseControl_PerformImport;

            ShowSelection();
        }

        protected override void UnPrepare()
        {
            BaseControl.PerformImport -= BaseControl_PerformImport;
            BaseControl.FileNameChanged -= BaseControl_FileNameChanged;
            BaseControl.AccountDegreeChanged -= BaseControl_SelectionChanged;
            BaseControl.SelectionMappingChanged -= BaseControl_SelectionChanged;
            BaseControl.MandatoryClientChanged -= BaseControl_SelectionChanged;
        }

        private void BaseControl_FileNameChanged(object sender, TypedEventArgs<string> e)
        {
            Status = BaseControl.Status;
        }

        private void BaseControl_SelectionChanged(object sender, EventArgs e)
        {
            ShowSelection();
        }

        /// <summary>
        /// Reads the DATEV accounts of the file (format of the control) for the selected client:
        /// accounts not yet known are created with their name, then the page is shown again.
        /// Lines without a separator ("1200Bank") are taken as number and name of impersonal
        /// accounts.
        /// </summary>
        private void BaseControl_PerformImport(object sender, TypedEventArgs<FileInfo> e)
        {
            var format = BaseControl.SelectedIOFormat;
            if (!IsMandatoryClientSelected || format == null || !e.Argument.Exists)
            {
                Status = BaseControl.Status;
                return;
            }
            var specification = format.DatevFormatSpecification;
            var lines = File.ReadAllLines(e.Argument.FullName, Encoding.Default).Where(l => !string.IsNullOrWhiteSpace(l)).ToList();
            if (lines.All(l => l.IndexOf(specification.SeparatorFields) < 0))
            {
                lines = new ImportDataConverter().ConvertData(lines, format).Skip(1).ToList();
            }
            var accountType = specification.FormatType == FormatType.PersonalAccounts ? DatevAccountType.PersonalAccount : DatevAccountType.ImpersonalAccount;
            var accounts = new List<IDatevAccount>();
            foreach (var line in lines)
            {
                var cells = line.Split(specification.SeparatorFields).Select(c => c.Trim(' ', '"')).ToArray();
                if (!int.TryParse(cells[0], out var number) || !DatevAccountNumber.Validate(number))
                {
                    continue;
                }
                var accountNumber = new DatevAccountNumber(number);
                if (PluginModelDatevAccount.LookupAvailable(accountNumber, accountType, SelectedMandatoryClient) != null
                    || accounts.Any(a => a.Equals(accountNumber, accountType, SelectedMandatoryClient)))
                {
                    continue;
                }
                accounts.Add(new DatevAccount(SelectedMandatoryClient, accountNumber, accountType, name: cells.Length > 1 ? cells[1] : string.Empty));
            }
            if (accounts.Any())
            {
                PluginModelFacade.Save(accounts.ToArray());
                PluginModelFacade.Save(accounts.SelectMany(a => a.Data).ToArray());
            }
            ShowSelection();
        }

        private void ShowSelection()
        {
            // Base settings saved on the settings page since the page opened count as well.
            BaseControl.Set(PluginModelFacade.GetAvailable<IBaseSettings>());
            BaseControl.Set(IsMandatoryClientSelected
                ? PluginModelFacade.GetAvailable<IDatevAccount>().Where(a => a.MandatoryClient == SelectedMandatoryClient).ToArray()
                : new IDatevAccount[0]);
            ApplySelection();
            Status = BaseControl.Status;
        }
    }
}
