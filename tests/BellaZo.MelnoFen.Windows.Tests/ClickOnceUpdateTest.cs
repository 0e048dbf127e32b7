using System.Collections;
using BellaZo.MelnoFen.ClickOnceUpdate;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The update check (256) against version.txt in the update folder. ClickOnce itself cannot
    /// run here (the program is never network deployed), so an accepted update would take the
    /// setup (MSI) path.
    /// </summary>
    [TestClass]
    public class ClickOnceUpdateTest
    {
        [TestMethod]
        public void Check_AsksForTheNewerVersion_AndAtTheNextStartNoMoreOnceDeclined()
        {
            UpdateFolder.PublishNewerVersion();
            var menu = new Mock<IPluginMenu>();
            var plugin = new PluginClickOnceUpdate
            {
                PluginMenu = menu.Object,
                PluginProgress = Mock.Of<IPluginProgress>(),
                PluginReportException = Mock.Of<IPluginReportException>()
            };
            Kernel.With(plugin, Mock.Of<IPluginMdi>());

            var asked = Dialogs.Run(() => plugin.Call(new ArrayList()), Dialogs.No);
            var askedAtStart = Dialogs.Run(plugin.Init, Dialogs.No);

            CollectionAssert.AreEqual(new[] { "Programmaktualisierung" }, (ICollection)asked);
            Assert.AreEqual(0, askedAtStart.Count, string.Join(", ", askedAtStart));
            menu.Verify(m => m.Register("/y_help/clickonce", plugin));
        }
    }
}
