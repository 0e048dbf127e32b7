/*
 * Menu plugin for the file BellaZo64.xll: once Init has registered it under /y_help, each Call
 * runs the shared download flow of PluginExcelAddInUpdate.
 */
using System.Collections;
using BellaZo.MelnoFen.Lib;

// ReSharper disable once CheckNamespace
namespace BellaZo.MelnoFen.ExcelAddInUpdate
{
    public sealed class PluginExcelAddIn64Update : PluginExcelAddInUpdate
    {
        //FIELDS

        private const string _FILE_NAME_EXCEL_ADDIN = "BellaZo64.xll";

        //CONSTRUCTORS

        public PluginExcelAddIn64Update()
        {
            // Metadata
            Caption = Properties.Resources.Caption64Bit;
            Image = Properties.Resources.Download;
            Enabled = true;
        }

        //PUBLIC METHODS
        public override void Call(ArrayList context)
        {
            // The context argument is ignored. The file name contains "64", so the base class
            // records the token "64".
            TryDownload(_FILE_NAME_EXCEL_ADDIN);
        }

        public override void Init()
        {
            // The parent /y_help entry is defined before the item path beneath it is registered.
            PluginMenu.Define("/y_help", Properties.Resources.MenuCaptionBase);

            PluginMenu.Register("/y_help/excel_addin_64_update", this);
        }
    }
}
