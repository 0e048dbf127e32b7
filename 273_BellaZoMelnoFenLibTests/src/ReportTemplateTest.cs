/*
 * MSTest tests for ReportTemplate built on the inherited Test helpers, which carry given values
 * and results between the Given, When and Then steps. String keys such as RESULT and
 * RESULT_EXPECTED name those stored values. A template is built from a string key. The tests
 * expect its Template and HasTemplate to reflect a Moq-mocked IReportTemplateData that is added
 * through the IVersionedDataObject interface.
 */
using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using MelnoFen.Base.Tests;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass]
    public class ReportTemplateTest : global::MelnoFen.Base.Tests.Test
    {
        [TestMethod]
        public void TestCtor()
        {
            GivenRandomString();
            WhenCreateReportTemplate();
            ThenExists<IReportTemplate>();
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestCtorKeyIsEmpty()
        {
            // An empty key is expected to throw ArgumentNullException, the same exception as a
            // null key.
            GivenEmptyString();
            WhenCreateReportTemplate();
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestCtorKeyIsNull()
        {
            GivenNull<string>();
            WhenCreateReportTemplate();
        }

        [TestMethod]
        public void TestGetKey()
        {
            GivenReportTemplate();
            Given("RESULT_EXPECTED", Get<string>());
            WhenGet((IReportTemplate rt) => rt.Key);
            ThenAreEqual<string>("RESULT", "RESULT_EXPECTED");
        }

        [TestMethod]
        public void TestGetTemplate()
        {
            GivenReportTemplate();

            // The random template string is stored under RESULT_EXPECTED, so the mock below can
            // return it and the assertion can compare against it.
            GivenTemplate("RESULT_EXPECTED");
            GivenReportTemplateData(Get<string>("RESULT_EXPECTED"));

            WhenGet((IReportTemplate rt) => rt.Template);
            ThenAreEqual<string>("RESULT", "RESULT_EXPECTED");
        }

        [TestMethod]
        public void TestHasTemplate()
        {
            GivenReportTemplate();
            GivenTemplate();
            GivenReportTemplateData(Get<string>());
            WhenGet((IReportTemplate rt) => rt.HasTemplate);
            ThenIsTrue();
        }

        [TestMethod]
        public void TestValidateMaxLengthEvinceFalse()
        {
            // 1048577 is one more than 1048576 (2^20), the largest length for which
            // ValidateMaxLength is expected to return true, so the limit is inclusive.
            GivenTemplate(1048577);
            base.WhenGet(ReportTemplate.ValidateMaxLength(Get<string>()));
            ThenIsFalse();
        }

        [TestMethod]
        public void TestValidateMaxLengthEvinceTrue()
        {
            GivenTemplate(1048576);
            base.WhenGet(ReportTemplate.ValidateMaxLength(Get<string>()));
            ThenIsTrue();
        }

        private void CreateReportTemplate()
        {
            Given<IReportTemplate>(new ReportTemplate(Get<string>()));
        }

        private void GivenReportTemplate()
        {
            GivenRandomString();
            CreateReportTemplate();
        }

        private void GivenReportTemplateData(string template)
        {
            // Requires GivenReportTemplate first, since the cast reads the template already given.
            GivenMock<IReportTemplateData>().SetupGet(data => data.Template).Returns(template);
            ((IVersionedDataObject<IReportTemplateData>)Get<IReportTemplate>()).Add(Get<IReportTemplateData>());
        }

        private void GivenTemplate(string name = null)
        {
            // A missing name becomes the empty string before it reaches GivenRandomString.
            name = name ?? string.Empty;
            GivenRandomString(name);
        }

        private void GivenTemplate(int length)
        {
            GivenRandomString(length);
        }

        private void WhenCreateReportTemplate()
        {
            CreateReportTemplate();
        }

        private void WhenGet<T>(Func<IReportTemplate, T> func)
        {
            base.WhenGet<IReportTemplate, T>("RESULT", func);
        }
    }
}
