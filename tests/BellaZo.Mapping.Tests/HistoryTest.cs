using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Tests.Shared;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    [TestClass]
    public class HistoryTest
    {
        /// <summary>
        /// The history views of the Mapping objects (222-227) list the creations of the objects
        /// related to the one asked for: the columns of a report, the links of an account, the
        /// rows below a row, the reports on a row schema.
        /// </summary>
        [TestMethod]
        public void HistoryViews_ListTheCreationsOfTheRelatedObjects()
        {
            var data = MappingData.Create("2751");
            var asked = new Dictionary<string, object>
            {
                { "Spalte", data.Report }, { "Spalten-Schema", data.ColumnSchema }, { "Verknüpfung", data.Chart.Bank },
                { "Report", data.RowSchema }, { "Zeile", data.Assets }, { "Zeilen-Schema", data.RowSchema },
            };

            var found = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Where(p => p.GetType().Namespace.StartsWith("BellaZo.Mapping.History"))
                .OrderBy(p => p.Caption, StringComparer.Ordinal).Select(p => p.Caption + ": " + string.Join(" ", p.Search(null, null, null, asked[p.Caption]).Select(m => m.Type))).ToArray());

            CollectionAssert.AreEqual(new[]
            {
                "Report: Create", "Spalte: Create Create", "Spalten-Schema: Create", "Verknüpfung: Create", "Zeile: Create Create", "Zeilen-Schema: Create",
            }, found, string.Join("\n", found));
        }
    }
}
