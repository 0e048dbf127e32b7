using System;
using System.Linq;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The way of an asset through its jobs: the open item of its invoice activated
    /// onto a new asset (153), its linear depreciation basis assigned (160), its depreciation
    /// booked (162) and the asset history sheet of the year (199).
    /// </summary>
    [TestClass]
    public class AssetHistoryTest
    {
        /// <summary>
        /// An invoice of 1,200 activated on 15 January as asset "H1", depreciated linearly over 12
        /// months and booked up to 31 March: the sheet of 2024 shows the acquisition of 1,200,
        /// the depreciation of 300 and the book value of 900 at the end.
        /// </summary>
        [TestMethod]
        public void ActivatedAsset_IsDepreciatedBookedAndShownInTheHistorySheet()
        {
            var steps = AssetSteps.Create("2610");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding);
            var openItem = steps.BookInvoice("R2610", 1200m, new DateTime(2024, 1, 10));

            var asset = ManagementSteps.Activate(steps, openItem, "H1", 1200m, new DateTime(2024, 1, 15));
            Assert.AreEqual(1200m, Ui.Run(() => ProgramSteps.Get<IPluginBalancesSupplier>().GetFullBalances(asset, steps.Assessment).Sum(b => b.Aggregate)));

            ManagementSteps.AssignBasis(steps, asset, new DateTime(2024, 1, 15), 12);
            Assert.IsTrue(Ui.Run(() => asset.HasChangeInValueBase(steps.Assessment)));

            var form = ManagementSteps.OpenManagement(steps);
            try
            {
                ManagementSteps.PersistFromMenu(steps, new DateTime(2024, 3, 31));
            }
            finally
            {
                Ui.Run(form.Close, form);
            }

            Assert.AreEqual("H1 1200.00 -300.00 0.00 900.00", string.Join("; ", ManagementSteps.ReadSheet(steps, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31))));
        }
    }
}
