/*
 * Tests for the static PasswordTester.IsSecure check, each feeding it one password and asserting
 * the boolean result.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class PasswordTesterTest
    {
        [TestMethod]
        [Description("Prüft, ob ein Passwort aus reinem Text als unsicher erkannt wird.")]
        public void IsSecureWithTextOnlyPassword()
        {
            Assert.IsFalse(PasswordTester.IsSecure("password"));
        }

        [TestMethod]
        [Description("Prüft, ob ein leeres Passwort als unsicher erkannt wird.")]
        public void IsSecureWithEmptyPassword()
        {
            Assert.IsFalse(PasswordTester.IsSecure(string.Empty));
        }

        [TestMethod]
        [Description("Prüft, ob ein gutes Passwort als sicher erkannt wird.")]
        public void IsSecureWithGoodPassword()
        {
            // Eight characters mixing letters, symbols and a digit, seven of them distinct, are
            // accepted.
            Assert.IsTrue(PasswordTester.IsSecure("pa$$w0rd"));
        }

        [TestMethod]
        [Description("Prüft, ob ein Passwort aus wenigen verschiedenen Zeichen als unsicher erkannt wird.")]
        public void IsSecureWithRepeatingCharacters()
        {
            // This is also eight characters with upper case, a digit and a symbol, but with only
            // three distinct characters, so lack of variety alone makes it fail.
            Assert.IsFalse(PasswordTester.IsSecure("A1!A1!A1"));
        }

        [TestMethod]
        [Description("Prüft, ob ein zu kurzes Passwort als unsicher erkannt wird.")]
        public void IsSecureWithToShortPassword()
        {
            // This is the good password without its last character, so at seven characters the
            // length alone makes it fail.
            Assert.IsFalse(PasswordTester.IsSecure("pa$$w0r"));
        }
    }
}
