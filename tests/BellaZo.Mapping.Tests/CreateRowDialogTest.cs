using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateRow;
using BellaZo.Mapping.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    [TestClass]
    public class CreateRowDialogTest
    {
        /// <summary>
        /// 209 on a row: its dialog is confirmed with its own OK, which shows whole (it showed as
        /// a thin line under the status), and the row is created below the row, on its side.
        /// </summary>
        [TestMethod]
        public void CreateRow_IsConfirmedWithItsOk()
        {
            var data = MappingData.Create("2790");
            var management = MappingSteps.OpenManagement();
            MappingSteps.ClickContext(management, data.Assets, "Create row...");
            var form = (FormCreateRow)Ui.WaitForForm(f => f.Modal && f is FormCreateRow, () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                form.RowNumber = "19";
                Ui.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayName = "Sonstiges";
            }, form);
            Ui.ClickShown(Ui.Run(() => Ui.Find<Button>(form, "_buttonOK"), form));

            Ui.WaitUntil(() => Ui.Run(() => data.Assets.GetAvailableRows().Any(r => r.Number == "19" && r.Name == "Sonstiges" && r.Side == AccountingSide.Debit)), "Zeile 19");
            MappingSteps.Close(management);
        }
    }
}
