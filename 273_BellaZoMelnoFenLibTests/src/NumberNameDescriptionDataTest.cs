/*
 * Unit tests for NumberNameDescriptionData, written with the Given/When/Then helpers of the Test
 * base class. GivenSuT builds an instance and registers it, WhenGet reads a property or call
 * result from it, and the Then methods assert on that result. Most cases build a description of
 * plain text followed by the tag token and its separator. Tag names then follow, split by the tag
 * separator, and each may carry the value separator and a value. Every token comes from the
 * library resources, so the tests follow any change to those strings.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Base.Tests;
using System;
using System.Linq;

namespace BellaZo.MelnoFen.Lib.Tests
{
    [TestClass()]
    public class NumberNameDescriptionDataTest
        : Test<NumberNameDescriptionData>
    {
        /// <summary>
        /// Key under which GivenSuT registers the instance with the base class.
        /// </summary>
        private const string _SUT = "SuT";

        [TestMethod]
        public void TestAnyTagIsFalse()
        {
            GivenSuT(description: $"xyz");
            WhenGet<bool>(sut => sut.AnyTag);
            ThenIsFalse();
        }

        [TestMethod]
        public void TestAnyTagIsTrue()
        {
            // The token, its separator and a single name are enough for AnyTag to report true.
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1");
            WhenGet<bool>(sut => sut.AnyTag);
            ThenIsTrue();
        }

        [TestMethod]
        public void TestCreateTagsRemoveTagsFromDescription()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}" +
                $"Merkmal 1{Lib.Properties.Resources.TagSeparator}Merkmal 2");
            // Everything from the tag token on is cut from Description, so "xyz " keeps its
            // trailing space.
            WhenGet<string>(sut => sut.Description);
            ThenEquals("xyz ");
        }

        [TestMethod]
        public void TestCreateTagsTagTokenExistButNoTags()
        {
            // A token with nothing after it still gets stripped from Description, but it yields an
            // empty Tags sequence rather than a tag with an empty name.
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}");
            WhenGet<string>(sut => sut.Description);
            WhenGet<System.Collections.Generic.IEnumerable<Tag>>(sut => sut.Tags);
            ThenEquals("xyz ");
            ThenCount<Tag>(0);
        }

        [TestMethod]
        public void TestCreateTagsTagValueExist()
        {
            // Only the first name carries a value, and the interpolated 100 enters the text as
            // "100", so Value is compared as a string while the second tag has no value part.
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1" +
                $"{Lib.Properties.Resources.TagValueSeparator}{100}" +
                $"{Lib.Properties.Resources.TagSeparator}Merkmal 2");
            WhenGet<System.Collections.Generic.IEnumerable<Tag>>(sut => sut.Tags);
            ThenCount<Tag>(2);
            // First and Last show that Tags keeps the order in which the names appear in the
            // description.
            Then(Enumerable.First(Get<System.Collections.Generic.IEnumerable<Tag>>()).Name == "Merkmal 1");
            Then(Enumerable.First(Get<System.Collections.Generic.IEnumerable<Tag>>()).HasValue);
            Then(Enumerable.First(Get<System.Collections.Generic.IEnumerable<Tag>>()).Value == "100");
            Then(Enumerable.Last(Get<System.Collections.Generic.IEnumerable<Tag>>()).Name == "Merkmal 2");
        }

        [TestMethod]
        public void TestCreateTagsTagValueNotExist()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}" +
                $"Merkmal 1{Lib.Properties.Resources.TagSeparator}Merkmal 2");
            WhenGet<System.Collections.Generic.IEnumerable<Tag>>(sut => sut.Tags);
            ThenCount<Tag>(2);
            Then(Enumerable.First(Get<System.Collections.Generic.IEnumerable<Tag>>()).Name == "Merkmal 1");
            Then(Enumerable.Last(Get<System.Collections.Generic.IEnumerable<Tag>>()).Name == "Merkmal 2");
            // With no value separator anywhere, no tag reports a value.
            Then(Enumerable.All(Get<System.Collections.Generic.IEnumerable<Tag>>(),
                t => !t.HasValue));
        }

        [TestMethod]
        public void TestCtor()
        {
            WhenCreateSuT();
            ThenExists<NumberNameDescriptionData>();
        }

        [TestMethod]
        public void TestCtorDeaultAllowTags()
        {
            // GivenSuT passes true for the tag flag unless told otherwise, so this checks that the
            // constructor keeps the value it is given.
            GivenSuT();
            WhenGet<bool>(sut => sut.AllowTags);
            ThenIsTrue();
        }

        [TestMethod]
        public void TestCtorDeaultTagsNotAllowed()
        {
            GivenSuT(allowTasgs: false);
            WhenGet<bool>(sut => sut.AllowTags);
            ThenIsFalse();
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestCtorDescriptionIsNull()
        {
            // GivenSuT defaults every text argument to an empty string, so only the argument set
            // to null here can trigger the exception, and empty strings are accepted.
            GivenSuT(description: null);
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestCtorNameIsNull()
        {
            GivenSuT(name: null);
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestCtorNumberIsNull()
        {
            GivenSuT(number: null);
        }

        [TestMethod]
        public void TestHasNotTagTagsNotAllowed()
        {
            // With tags disallowed, HasTag finds nothing even though the description holds a
            // well-formed tag.
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1",
                allowTasgs: false);
            WhenGet<bool>(sut => sut.HasTag("Merkmal 1"));
            ThenIsFalse();
        }

        [TestMethod]
        public void TestHasTagIsFalse()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1");
            WhenGet<bool>(sut => sut.HasTag("Merkmal 2"));
            ThenIsFalse();
        }

        [TestMethod]
        public void TestHasTagIsTrue()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1");
            WhenGet<bool>(sut => sut.HasTag("Merkmal 1"));
            ThenIsTrue();
        }

        /// <summary>
        /// ExpectedException matches the exact type by default, so an empty or null tag name must
        /// throw ArgumentException itself, while the null value case below expects
        /// ArgumentNullException.
        /// </summary>
        [TestMethod]
        [ExpectedException(typeof(ArgumentException))]
        public void TestHasTagTagNameIsEmpty()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1");
            WhenGet<bool>(sut => sut.HasTag(string.Empty));
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentException))]
        public void TestHasTagTagNameIsNull()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1");
            WhenGet<bool>(sut => sut.HasTag(null));
        }

        [TestMethod]
        public void TestHasTagWithValueTag()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1" +
                $"{Lib.Properties.Resources.TagValueSeparator}Wert 1");
            // The two-argument HasTag has to match both the name and the value parsed after the
            // value separator.
            WhenGet<bool>(sut => sut.HasTag("Merkmal 1", "Wert 1"));
            ThenIsTrue();
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentException))]
        public void TestHasTagWithValueTagNameIsNull()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1" +
                $"{Lib.Properties.Resources.TagValueSeparator}Wert 1");
            WhenGet<bool>(sut => sut.HasTag(null, "Wert 1"));
        }

        [TestMethod]
        [ExpectedException(typeof(ArgumentNullException))]
        public void TestHasTagWithValueTagValueIsNull()
        {
            GivenSuT(description: $"xyz {Lib.Properties.Resources.TagToken}" +
                $"{Lib.Properties.Resources.TagTokenSeparator}Merkmal 1" +
                $"{Lib.Properties.Resources.TagValueSeparator}Wert 1");
            WhenGet<bool>(sut => sut.HasTag("Merkmal 1", null));
        }

        /// <summary>
        /// Builds the instance with empty-string defaults and stores it under _SUT; the fifth
        /// constructor argument is always true in these tests.
        /// </summary>
        private void GivenSuT(string number = "", string name = "",
            string description = "", bool allowTasgs = true)
        {
            Given(_SUT,
                new NumberNameDescriptionData(number, name, description,
                    allowTasgs, true));
        }

        /// <summary>
        /// In TestCtor, creating the instance is the action under test, so the When step reuses the
        /// Given helper.
        /// </summary>
        private void WhenCreateSuT()
        {
            GivenSuT();
        }
    }
}
