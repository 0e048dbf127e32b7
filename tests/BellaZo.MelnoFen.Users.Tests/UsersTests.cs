using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Users.Tests
{
    /// <summary>
    /// The jobs of users, login and rights, as a user does them in the running program.
    /// </summary>
    [TestClass]
    public class UsersTests
    {
        /// <summary>
        /// The login dialog that follows the logout keeps a wrong password out and lets the first
        /// user of the database, the administrator, in; the menu then offers the logout.
        /// </summary>
        [TestMethod]
        public void Login_KeepsAWrongPasswordOut_AndLetsTheFirstUserIn()
        {
            Ui.Logout();
            Assert.IsFalse(Ui.Login(User.ADMINISTRATOR_LOGIN, "falsch"));
            Assert.IsNull(Ui.Auth.Current);
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);

            Assert.AreEqual(User.ADMINISTRATOR_LOGIN, Ui.Auth.Current.Login);
            Assert.IsTrue(Ui.IsMenuEnabled("System", "Abmelden"));
        }

        /// <summary>
        /// The administrator creates a user from the context menu of the user management; the
        /// user is stored with names and the hash of the password.
        /// </summary>
        [TestMethod]
        public void CreateUser_FromTheUserManagement_StoresTheUserWithItsData()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);

            var created = UserSteps.CreateUser("carla", "Carla", "Conrad", "Ca-rla#77");

            Assert.AreEqual("Carla Conrad", created.Name);
            Assert.AreEqual(User.CalculateHash("carla", "Ca-rla#77"), created.Passhash);
            Assert.AreEqual(1, ProgramWithDatabase.Database.Query("SELECT 1 FROM `user` u JOIN `user_data` d ON d.`user` = u.`id` WHERE u.`login` = 'carla' AND d.`forename` = 'Carla'").Count);
        }
        /// <summary>
        /// The administrator gives a user the right to the change log and takes it again; the
        /// user's menu offers the change log after the one and not after the other login.
        /// </summary>
        [TestMethod]
        public void Rights_GivenAndTaken_ChangeTheMenuOfTheUserAfterHisLogin()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            var bert = UserSteps.CreateUser("bert", "Bert", "Bauer", "Be-rt#123");

            UserSteps.SetRight(bert, "history/system", true);
            Ui.Relogin("bert", "Be-rt#123");
            var given = Ui.IsMenuEnabled("System", "Änderungsprotokoll");

            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            UserSteps.SetRight(bert, "history/system", false);
            Ui.Relogin("bert", "Be-rt#123");
            var taken = Ui.IsMenuEnabled("System", "Änderungsprotokoll");

            Assert.IsTrue(given);
            Assert.IsFalse(taken);
            Assert.IsFalse(Ui.IsMenuEnabled("System", "Benutzerverwaltung"));
        }

        /// <summary>
        /// A user changes his password in the dialog of 255; the old one no longer logs him in,
        /// the new one does.
        /// </summary>
        [TestMethod]
        public void ChangePassword_OfTheLoggedInUser_LetsOnlyTheNewPasswordIn()
        {
            Ui.Relogin(User.ADMINISTRATOR_LOGIN, ProgramWithDatabase.ADMINISTRATOR_PASSWORD);
            UserSteps.CreateUser("dora", "Dora", "Deck", "Do-ra#111");
            Ui.Relogin("dora", "Do-ra#111");

            var status = UserSteps.ChangePassword("Do-ra#111", "kurz", "Neu-Dora#222");
            Ui.WaitUntil(() => Ui.Auth.Current.Passhash == User.CalculateHash("dora", "Neu-Dora#222"), "neues Passwort gespeichert");

            Assert.AreEqual("Das neue Passwort ist nicht sicher genug: mindestens 8 Zeichen, gemischt aus Buchstaben, Ziffern und Sonderzeichen.", status);
            Assert.IsFalse(Ui.Auth.TryLogin("dora", "Do-ra#111"));
            Assert.IsTrue(Ui.Auth.TryLogin("dora", "Neu-Dora#222"));
        }
    }
}
