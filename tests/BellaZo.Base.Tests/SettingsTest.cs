using System;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The view settings of a window (421–426), kept by its name when it closes and restored
    /// when it opens again.
    /// </summary>
    [TestClass]
    public class SettingsTest
    {
        /// <summary>
        /// 421, 423, 424, 425: account degrees, cancellations, visible columns and the compressed
        /// view set on a window come back when it opens again; a window opened the first time
        /// shows main and open item accounts (421).
        /// </summary>
        [TestMethod]
        public void ViewSettings_SavedOnClose_AreRestoredOnOpen()
        {
            var first = SettingsSteps.Open(f => Degrees((ISettingAccountDegrees)f), f =>
            {
                ((ISettingAccountDegrees)f).ShowDegreeMain = false;
                ((ISettingAccountDegrees)f).ShowDegreeInternal = true;
                ((ISettingCancelation)f).ShowCancelation = true;
                ((ISettingCancelation)f).StrikeoutCancelation = true;
                ((ISettingColumnsBase)f).VisibleColumns = new[] { "Text", "Betrag" };
                ((ISettingCompressed)f).ShowCompressed = true;
            });

            var again = SettingsSteps.Open(f => Degrees((ISettingAccountDegrees)f) + "; " + ((ISettingCancelation)f).ShowCancelation + " " + ((ISettingCancelation)f).StrikeoutCancelation
                + "; " + string.Join(",", ((ISettingColumnsBase)f).VisibleColumns) + "; " + ((ISettingCompressed)f).ShowCompressed);

            Assert.AreEqual("True True False", first);
            Assert.AreEqual("False True True; True True; Text,Betrag; True", again);
        }

        /// <summary>
        /// 422, 426: the period and the client chosen on a window come back on a window that opens
        /// without them; with several clients the client can be chosen.
        /// </summary>
        [TestMethod]
        public void PeriodAndClient_ChosenOnAWindow_AreSetOnTheNextOne()
        {
            var chart = ProgramSteps.CreateChart("8195");
            ProgramSteps.CreateChart("8196");

            SettingsSteps.Open(f => string.Empty, f =>
            {
                ((ISettingBeginEnd)f).Begin = new DateTime(2024, 1, 1);
                ((ISettingBeginEnd)f).End = new DateTime(2024, 3, 31);
                ((ISettingMandatoryClient)f).MandatoryClient = chart.Client;
            });
            var again = SettingsSteps.Open(f => ((ISettingBeginEnd)f).Begin?.ToString("dd.MM.yyyy") + "-" + ((ISettingBeginEnd)f).End?.ToString("dd.MM.yyyy") + " "
                + (((ISettingMandatoryClient)f).MandatoryClient == chart.Client) + " " + ((ISettingMandatoryClient)f).VisibleMandatoryClient);

            Assert.AreEqual("01.01.2024-31.03.2024 True True", again);
        }

        private static string Degrees(object form) => string.Join(" ", ((ISettingAccountDegrees)form).ShowDegreeMain, ((ISettingAccountDegrees)form).ShowDegreeOpenItem,
            ((ISettingAccountDegrees)form).ShowDegreeInternal);
    }
}
