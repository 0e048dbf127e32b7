/*
 * Menu plugin for the file BellaZo.xll: once Init has registered it under /y_help, each Call runs
 * the shared download flow of PluginExcelAddInUpdate.
 */
using System.Collections;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ExcelAddInUpdate
{
    public sealed class PluginExcelAddIn32Update : PluginExcelAddInUpdate
    {
        private const string _FILE_NAME_EXCEL_ADDIN = "BellaZo.xll";

        //CONSTRUCTORS

        public PluginExcelAddIn32Update()
        {
            // Metadata
            Caption = Properties.Resources.Caption32Bit;
            Image = Properties.Resources.Download;
            Enabled = true;
        }

        //PUBLIC METHODS
        public override void Call(ArrayList context)
        {
            // The context argument is ignored. BellaZo.xll contains no "64", so the base class
            // records the token "32".
            TryDownload(_FILE_NAME_EXCEL_ADDIN);
        }

        public override void Init()
        {
            // The parent /y_help entry is defined before the item path beneath it is registered.
            PluginMenu.Define("/y_help", Properties.Resources.MenuCaptionBase);

            PluginMenu.Register("/y_help/excel_addin_32_update", this);
        }
    }
}
