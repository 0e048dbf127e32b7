/*
 * Unit tests for how Config reads an XML statement configuration and turns it into SQL text, typed
 * parameter mappings and a batch flag. Each test parses an XML literal into an XmlDocument, builds
 * a Config from it and calls one Config method through WhenGet. It then asserts on the value
 * stored by that call. Each step reads what the step before it stored through the Test<Config>
 * base, so the order is fixed: document, then Config, then the call, then the checks. A separate
 * group checks a parameter-numbering regex that the tests apply themselves, without going through
 * Config.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Base.Tests;
using System;
using System.Text.RegularExpressions;
using System.Xml;
using static BellaZo.MelnoFen.Lib.Config;

namespace BellaZo.MelnoFen.Lib.Tests {
	/// <summary>
	/// Inherits its Given/Get/When/Then helpers from Test&lt;Config&gt;; the private helpers at the
	/// end of the class combine them into the steps used here.
	/// </summary>
	[TestClass]
	public class ConfigTest : Test<Config> {


		/// <summary>
		/// The smallest accepted input is an empty config root in its namespace, and it must still
		/// construct.
		/// </summary>
		[TestMethod]
		public void TestCtor() {
			GivenXmlDocument(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
				<config xmlns=""http://bellazo.de/DBConfig"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
				</config>");
			WhenCreateConfig();
			base.ThenExists<Config>();
		}

		/// <summary>
		/// An XML comment node before the root element must not stop construction.
		/// </summary>
		[TestMethod]
		public void TestCtorWithComment() {
			GivenXmlDocument(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
				<!-- Hier steht ein Kommentar -->
				<config xmlns=""http://bellazo.de/DBConfig"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
				</config>");
			WhenCreateConfig();
			base.ThenExists<Config>();
		}

		/// <summary>
		/// A statement whose datatype points at a declared datamapping must construct.
		/// </summary>
		[TestMethod]
		public void TestCtorWithDataMappings() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			WhenCreateConfig();
			base.ThenExists<Config>();
		}

		/// <summary>
		/// GivenNull stores a null document, so the Config constructor in GivenConfig receives null
		/// and must throw exactly ArgumentNullException.
		/// </summary>
		[TestMethod, ExpectedException(typeof(ArgumentNullException))]
		public void TestCtorWithoutDocument() {
			base.GivenNull<XmlDocument>();
			WhenCreateConfig();
		}

		/// <summary>
		/// An element the configuration does not define must not make construction fail.
		/// </summary>
		[TestMethod]
		public void TestCtorWithUnknownElement() {
			GivenXmlDocument(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
				<config xmlns=""http://bellazo.de/DBConfig"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
					<unknown/>
				</config>");
			WhenCreateConfig();
			base.ThenExists<Config>();
		}

		[TestMethod]
		public void TestExistsStatementSimple() {
			GivenXmlDocumentConfig(@"<statement name=""select""><sql>SELECT * FROM sample</sql></statement>");
			WhenCreateConfig();
			ThenExistsStatement("select");
		}

		/// <summary>
		/// The datatype refers to map "int" with no matching datamapping, and the statement must
		/// still be registered.
		/// </summary>
		[TestMethod]
		public void TestExistsStatementWithUndefinedParameters() {
			GivenXmlDocumentConfig(@"
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			WhenCreateConfig();
			ThenExistsStatement("select");
		}

		/// <summary>
		/// Each parameter is bound to its own datamapping, and every returned entry must pair the
		/// column with its mapping's type and length.
		/// </summary>
		[TestMethod]
		public void TestGetDataTypeMappingsMultiple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""p1"" type=""Int32"" length=""10""/>
				<datamapping name=""p2"" type=""Int32"" length=""10""/>
				<datamapping name=""p3"" type=""Int32"" length=""10""/>
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE a=?a AND b=?b AND c=?c</sql>
					<datatype column=""a"" map=""p1""/>
					<datatype column=""b"" map=""p2""/>
					<datatype column=""c"" map=""p3""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("select"));
			ThenExistsDataTypeMapping("a", "p1", "Int32", 10);
			ThenExistsDataTypeMapping("b", "p2", "Int32", 10);
			ThenExistsDataTypeMapping("c", "p3", "Int32", 10);
		}

		/// <summary>
		/// Without a repeat element the whole statement is repeated, so 3 copies of a, b and c give
		/// 9 mappings with the columns numbered 1 to 3.
		/// </summary>
		[TestMethod]
		public void TestGetDataTypeMappingsRepeatingFullStatementMultiple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)</sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("insert", 3));
			base.ThenIEnumerableCounts<DataTypeMapping>(9);
			ThenExistsDataTypeMapping("a1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("a2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("a3", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b3", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b3", "int", "Int32", 10);
		}

		/// <summary>
		/// With no count the repeat block is used once and the columns keep their plain names a, b
		/// and c.
		/// </summary>
		[TestMethod]
		public void TestGetDataTypeMappingsRepeatingPartStatementDefault() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(?a, ?b, ?c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("insert"));
			ThenExistsDataTypeMapping("a", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b", "int", "Int32", 10);
			ThenExistsDataTypeMapping("c", "int", "Int32", 10);
		}

		/// <summary>
		/// Repeating only the repeat block numbers the mappings the same way as repeating the full
		/// statement: 3 times 3 gives 9.
		/// </summary>
		[TestMethod]
		public void TestGetDataTypeMappingsRepeatingPartStatementMultiple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(?a, ?b, ?c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("insert", 3));
			base.ThenIEnumerableCounts<DataTypeMapping>(9);
			ThenExistsDataTypeMapping("a1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b1", "int", "Int32", 10);
			ThenExistsDataTypeMapping("a2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b2", "int", "Int32", 10);
			ThenExistsDataTypeMapping("a3", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b3", "int", "Int32", 10);
			ThenExistsDataTypeMapping("b3", "int", "Int32", 10);
		}

		[TestMethod]
		public void TestGetDataTypeMappingsSimple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("select"));
			// The mapping's length attribute of 10 must come back as the integer Size.
			base.ThenExistsInIEnumerable<DataTypeMapping>(m =>
				m.Column == "id" && m.Mapping == "int" && m.Type == "Int32" && m.Size == 10
			);
		}

		/// <summary>
		/// A null statement name must raise exactly ArgumentNullException, not only some other
		/// ArgumentException.
		/// </summary>
		[TestMethod, ExpectedException(typeof(ArgumentNullException))]
		public void TestGetDataTypeMappingsWithoutName() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings(null));
		}

		/// <summary>
		/// MSTest matches the exact exception type here, so an unknown name such as "insert" must
		/// throw ArgumentException itself, not a subclass.
		/// </summary>
		[TestMethod, ExpectedException(typeof(ArgumentException))]
		public void TestGetDataTypeMappingsWithWrongName() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<DataTypeMapping[]>(c => c.GetDataTypeMappings("insert"));
		}

		/// <summary>
		/// With no count a full statement comes back as written, with its parameters not numbered.
		/// </summary>
		[TestMethod]
		public void TestGetSqlRepeatingFullStatementDefault() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)</sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert"));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)");
		}

		/// <summary>
		/// With a count of 3 the full statement is copied three times, the copies are joined by ";
		/// ", and copy n numbers every parameter with n.
		/// </summary>
		[TestMethod]
		public void TestGetSqlRepeatingFullStatementMultiple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)</sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert", 3));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (?a1, ?b1, ?c1); " +
				"INSERT INTO sample (a, b, c) VALUES (?a2, ?b2, ?c2); " +
				"INSERT INTO sample (a, b, c) VALUES (?a3, ?b3, ?c3)");
		}

		/// <summary>
		/// Without a count the repeat tags are removed and their content appears once, with no
		/// delimiter added.
		/// </summary>
		[TestMethod]
		public void TestGetSqlRepeatingPartStatementDefault() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(?a, ?b, ?c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert"));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)");
		}

		/// <summary>
		/// Parameters marked with @ must pass through unchanged, the same as ones marked with ?.
		/// </summary>
		[TestMethod]
		public void TestGetSqlRepeatingPartStatementDefaultAt() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(@a, @b, @c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert"));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (@a, @b, @c)");
		}

		/// <summary>
		/// Only the repeat block is copied, joined by its delimiter ", ", while the prefix up to
		/// VALUES appears once.
		/// </summary>
		[TestMethod]
		public void TestGetSqlRepeatingPartStatementMultiple() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(?a, ?b, ?c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert", 3));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (?a1, ?b1, ?c1), (?a2, ?b2, ?c2), (?a3, ?b3, ?c3)");
		}

		[TestMethod]
		public void TestGetSqlRepeatingPartStatementMultipleAt() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(@a, @b, @c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("insert", 3));
			base.ThenEquals("INSERT INTO sample (a, b, c) VALUES (@a1, @b1, @c1), (@a2, @b2, @c2), (@a3, @b3, @c3)");
		}

		/// <summary>
		/// Plain SQL with no parameters or repeat block is returned verbatim.
		/// </summary>
		[TestMethod]
		public void TestGetSqlSimple() {
			GivenXmlDocumentConfig(@"<statement name=""select""><sql>SELECT * FROM sample</sql></statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("select"));
			base.ThenEquals("SELECT * FROM sample");
		}

		/// <summary>
		/// Parameters without a declared datamapping stay in the SQL as written.
		/// </summary>
		[TestMethod]
		public void TestGetSqlWithUndefinedParameters() {
			GivenXmlDocumentConfig(@"
				<statement name=""select"">
					<sql>SELECT * FROM sample WHERE id=?id</sql>
					<datatype column=""id"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<string>(c => c.GetSql("select"));
			base.ThenEquals("SELECT * FROM sample WHERE id=?id");
		}

		/// <summary>
		/// The regex appends the index to each parameter, so "?a" with index 1 becomes "?a1".
		/// </summary>
		[TestMethod]
		public void TestRegexRepeatSimple() {
			base.Given("s", "(?a, ?b, ?c)");
			GivenRepeatRegex(1);
			ThenEquals("(?a1, ?b1, ?c1)");
		}

		[TestMethod]
		public void TestRegexRepeatSimpleAt() {
			base.Given("s", "(@a, @b, @c)");
			GivenRepeatRegex(1);
			ThenEquals("(@a1, @b1, @c1)");
		}

		/// <summary>
		/// \w* takes trailing digits into the name, so "?c9999" becomes "?c99991" and not "?c1"
		/// followed by "9999".
		/// </summary>
		[TestMethod]
		public void TestRegexRepeatWithDigits() {
			base.Given("s", "(?a, ?b, ?c9999)");
			GivenRepeatRegex(1);
			ThenEquals("(?a1, ?b1, ?c99991)");
		}

		/// <summary>
		/// The underscore is a word character, so it stays in the name and the index goes after it.
		/// </summary>
		[TestMethod]
		public void TestRegexRepeatWithUnderscore() {
			base.Given("s", "(?a, ?b, ?c_)");
			GivenRepeatRegex(1);
			ThenEquals("(?a1, ?b1, ?c_1)");
		}

		/// <summary>
		/// A statement with no repeat block can only be repeated as whole statements, so it reports
		/// a batch.
		/// </summary>
		[TestMethod]
		public void TestRepeatsAsBatchRepeatingFullStatement() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES (?a, ?b, ?c)</sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<bool>(c => c.RepeatsAsBatch("insert"));
			base.ThenIsTrue();
		}

		/// <summary>
		/// A repeat block makes one statement with several value groups, so it does not report a
		/// batch.
		/// </summary>
		[TestMethod]
		public void TestRepeatsAsBatchRepeatingPartStatement() {
			GivenXmlDocumentConfig(@"
				<datamapping name=""int"" type=""Int32"" length=""10""/>
				<statement name=""insert"">
					<sql>INSERT INTO sample (a, b, c) VALUES <repeat delimiter="", "">(?a, ?b, ?c)</repeat></sql>
					<datatype column=""a"" map=""int""/>
					<datatype column=""b"" map=""int""/>
					<datatype column=""c"" map=""int""/>
				</statement>");
			GivenConfig();
			base.WhenGet<bool>(c => c.RepeatsAsBatch("insert"));
			base.ThenIsFalse();
		}

		/// <summary>
		/// Reads back the document stored by the last Given call; if none was stored first, the
		/// Config built here has no document to work on.
		/// </summary>
		private void GivenConfig() {
			base.Given(new Config(base.Get<XmlDocument>()));
		}

		/// <summary>
		/// Works on the string stored under the current Given and replaces it with the numbered
		/// result that ThenEquals then compares.
		/// </summary>
		private void GivenRepeatRegex(int i) {
			// Matches a marker character followed by any run of letters, digits or underscores,
			// and puts the index right after that run.
			base.Given(Regex.Replace(base.Get<string>(), @"(?<PARAMETER>[\?|@]\w*)", match => match.Groups["PARAMETER"].ToString() + i));
		}

		/// <summary>
		/// LoadXml throws XmlException on malformed text, so a broken literal fails in this step
		/// before Config is built.
		/// </summary>
		private void GivenXmlDocument(string xml) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			base.Given(doc);
		}

		/// <summary>
		/// Elements in the fragment inherit the root's default namespace, so they end up in the
		/// same namespace as the hand-written documents in the constructor tests.
		/// </summary>
		private void GivenXmlDocumentConfig(string config) {
			string xml = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
				<config xmlns=""http://bellazo.de/DBConfig"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">"
				+ config + "</config>";
			GivenXmlDocument(xml);
		}

		/// <summary>
		/// Passes if any entry in the current mapping array matches all four values; it does not
		/// check how many entries there are or in what order.
		/// </summary>
		private void ThenExistsDataTypeMapping(string column, string mapping, string type, int size) {
			base.ThenExistsInIEnumerable<DataTypeMapping>(m =>
				m.Column == column && m.Mapping == mapping && m.Type == type && m.Size == size
			);
		}

		/// <summary>
		/// Uses the stored Config directly, so it is valid only after WhenCreateConfig or
		/// GivenConfig.
		/// </summary>
		private void ThenExistsStatement(string name) {
			base.ThenIsTrue(base.Get<Config>().StatementExists(name));
		}

		/// <summary>
		/// For constructor tests, building the Config is itself the action under test, so this
		/// simply delegates to GivenConfig.
		/// </summary>
		private void WhenCreateConfig() {
			GivenConfig();
		}
	}
}
