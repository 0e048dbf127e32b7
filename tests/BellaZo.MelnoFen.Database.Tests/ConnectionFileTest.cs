/*
 * Saves two connections and a default through one PluginDbConnection, then reads them back with a
 * second instance, as a new program start would. It checks that the default, port, database and
 * password come back and that the password text is absent from the stored XML file.
 */
using System.IO;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class ConnectionFileTest
    {
        /// <summary>
        /// The connections 283 adds and the default it chooses are there at the next start, the
        /// password not stored in plain text.
        /// </summary>
        [TestMethod]
        public void Save_KeepsTheConnectionsAndTheDefaultForTheNextStart()
        {
            var connections = new PluginDbConnection();
            connections.Init();
            var info = new DatabaseConnectionInfo("Buchhaltung", "bz_file", TestDatabase.HOST, 3307, "anwender", "geheim-123");
            connections.Add(info, true);
            connections.Add(new DatabaseConnectionInfo("Archiv", "bz_archiv", TestDatabase.HOST, 3306, "anwender", "x"), true);
            connections.Default = info;
            connections.Save();

            var next = new PluginDbConnection();
            next.Init();

            var read = next.GetInfos().Single(i => i.Name == "Buchhaltung");
            // AreSame: the new instance's Default must be the very object held in its own list,
            // not just an equal one.
            Assert.AreSame(read, next.Default);
            // The password reads back as typed even though the file doesn't hold it as plain text,
            // so Init must restore it from the stored form.
            Assert.AreEqual("geheim-123", read.Password);
            Assert.AreEqual((ushort)3307, read.Port);
            Assert.AreEqual("bz_file", read.DataBase);
            // Single expects exactly one XML file anywhere below the application data folder; any
            // other XML file there makes this line throw.
            var file = Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "*.xml", SearchOption.AllDirectories).Single();
            StringAssert.DoesNotMatch(File.ReadAllText(file), new System.Text.RegularExpressions.Regex("geheim-123"));
        }
    }
}
