/*
 * Checks that every change-log plugin in the accounting core's history namespace lists the
 * expected kinds of change for one object. A fresh chart and an assessment are saved in a single
 * save block. A table then maps each plugin's caption to the object that plugin is asked about.
 * Every plugin's Search runs on the UI thread, and the results, sorted by caption, are compared
 * with a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.History.Interfaces;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class HistoryTest
    {
        /// <summary>
        /// 381: each of the twelve change logs of the accounting core lists the changes of its kind
        /// for the object asked about: the chart's creation, an account renamed, its term of
        /// payment, a balance date, the account type rule, the branch, contra and split rules, a
        /// document type and an assessment.
        /// </summary>
        [TestMethod]
        public void HistoryViews_ListTheChangesOfTheirKind()
        {
            var chart = ProgramSteps.CreateChart("8190");
            var costCentre = ManagementSteps.CreateInternalAccount(chart, true);
            // The assessment is made before the save block, so the same reference can go into the
            // lookup table after saving.
            var assessment = new Assessment();
            ProgramSteps.Save(() =>
            {
                // New data for the bank account is saved over its existing data, which is why the
                // accounts' log is expected to show Alter after Create.
                Ui.Facade.Save(new AccountData(chart.Bank, "1200", "Sparkasse", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                Ui.Facade.Save(new TermOfPayment(chart.Bank, 10, 2m));
                Ui.Facade.Save(new BalanceDate(chart.Client, new DateTime(2023, 12, 31)));
                Ui.Facade.Save(new Rule(RuleType.Branch, chart.Bank, costCentre), new Rule(RuleType.Contra, chart.Bank, chart.Revenue));
                // The split account and its own data are saved before the split rule refers to it.
                var split = MainAccount.CreateSplitAccount(chart.Class, 50m, 50m);
                Ui.Facade.Save(split);
                Ui.Facade.Save(new AccountData(split, "1300", "Anteil", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                Ui.Facade.Save(new Rule(RuleType.Split, chart.Bank, split));
                Ui.Facade.Save(assessment);
                Ui.Facade.Save(new AssessmentData(assessment, "P", "Prüfung", ""));
            });
            // Keys must equal the plugins' captions exactly. Any other plugin in the namespace
            // makes the indexer throw KeyNotFoundException, so it fails the test until it is added
            // here.
            var asked = new Dictionary<string, object>
            {
                { "Mandanten", chart.Client }, { "Kontoarten", chart.Type }, { "Kontoklassen", chart.Class }, { "Konten", chart.Bank },
                { "Zahlungsbedingungen", chart.Bank }, { "Bilanzstichtage", chart.Client }, { "Änderungsprotokoll für Kontoartregeln", chart.Type },
                { "Kombinationsregeln", chart.Bank }, { "Gegenbuchungsregeln", chart.Bank }, { "Splittbuchungsregeln", chart.Bank },
                { "Dokumentarten", chart.DocumentType }, { "Beurteilungen", assessment },
            };

            // Only plugins whose type lies in BellaZo.Base.History count. Ordinal order puts the
            // caption starting with Ä after all ASCII letters, so it comes last in the expected
            // list. Each line joins the Type of every returned entry, for example "Konten: Create
            // Alter".
            var found = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginHistory>().Where(p => p.GetType().Namespace == "BellaZo.Base.History")
                .OrderBy(p => p.Caption, StringComparer.Ordinal).Select(p => p.Caption + ": " + string.Join(" ", p.Search(null, null, null, asked[p.Caption]).Select(m => m.Type))).ToArray());

            // All found lines are passed as the message, so a failure shows the whole result.
            CollectionAssert.AreEqual(new[]
            {
                "Beurteilungen: Create", "Bilanzstichtage: Create", "Dokumentarten: Create", "Gegenbuchungsregeln: Create", "Kombinationsregeln: Create",
                "Konten: Create Alter", "Kontoarten: Create", "Kontoklassen: Create", "Mandanten: Create", "Splittbuchungsregeln: Create",
                "Zahlungsbedingungen: Create", "Änderungsprotokoll für Kontoartregeln: Create",
            }, found, string.Join("\n", found));
        }
    }
}
