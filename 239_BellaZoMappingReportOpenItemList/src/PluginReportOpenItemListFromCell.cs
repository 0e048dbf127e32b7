/*
 * Adds a context function for generator cells that opens the open item list report for the cell's
 * account. CanExecute offers it only when the access right is granted and the account is either a
 * main account with open items enabled or an open item account. Execute resolves the main account
 * and passes it, with the cell's column data and begin and end values, to the report plugin.
 */
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Mapping.Lib;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Mapping.ReportOpenItemListFromCell.Properties;

namespace BellaZo.Mapping.ReportOpenItemListFromCell
{
    [ContextFunction(typeof(GeneratorCell), Resources = typeof(Resources), Caption = "MenuCaption", Category = ContextFunctionCategory.Opens, Rank = "base-40_report_45_open_item_list")]

    public class PluginReportOPenItemListFromCell : Plugin
    {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginReportOpenItemList PluginReportOpenItemList { get; set; }


        public bool CanExecute(GeneratorCell cell)
        {
            // Without this access right the function is not offered, whatever the account type.
            if (!(PluginAuth.Access("report/oplist/1execute")))
            {
                return false;
            }

            // A main account qualifies only when UseOpenItems is set, and any other account type
            // yields false.
            if (cell.Account is IMainAccount mainAccount)
            {
                return mainAccount.UseOpenItems;
            }
            if(cell.Account is IOpenItemAccount)
            {
                return true;
            }

            return false;
        }

        public void Execute(GeneratorCell cell)
        {
            IMainAccount mainAccount = null;
            // An open item account is replaced by its main account, so the report always receives
            // a main account.
            if (cell.Account is IMainAccount)
            {
                mainAccount = cell.Account as IMainAccount;
            }
            else if (cell.Account is IOpenItemAccount)
            {
                mainAccount = ((IOpenItemAccount)cell.Account).MainAccount;
            }
            // This is null when the account is neither type, or when an open item account has no
            // main account, and then nothing is shown.
            if(mainAccount == null)
            {
                return;
            }


            // The accounting unit is passed as a typed null.
            PluginReportOpenItemList.Show(mainAccount, (IAccountingUnit)null, cell.Column.Assessment, cell.Column.TransactionData, cell.Begin, cell.End);
        }
    }
}
