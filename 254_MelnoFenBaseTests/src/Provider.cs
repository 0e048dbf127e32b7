/*
 * Test helpers that build Moq mocks and domain objects and store them through the base class's
 * Given, or read back earlier values with Get, so a test is written as Given/When/Then steps. Many
 * steps depend on what was given before: several read the latest stored string, T1 or T2, or the
 * latest User. When steps store their result as a new given value, so a following Then can assert
 * on it.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoFen.Base.Tests
{
    public class Provider<TSut> : Test<TSut>
    {
        public Provider() { }

        public Provider(Cache cache) : base(cache) { }

        /// <summary>
        /// Expects a stored IEnumerable&lt;T&gt; and stores its only element; Single throws if the
        /// sequence is empty or has more than one element.
        /// </summary>
        public void GivenSingle<T>() => Given(Get<IEnumerable<T>>().Single());               

        public void GivenSingle<T>(string name) => Given(name, Get<IEnumerable<T>>().Single());

        public void GivenSingle<T>(Func<T, bool> predicate) => Given(Get<IEnumerable<T>>().Single(predicate));

        public void GivenSingle<T>(string name, Func<T, bool> predicate) => Given(name, Get<IEnumerable<T>>().Single(predicate));

        /// <summary>
        /// Adds the latest T1 to the latest T2 container, so a T2 must already be given.
        /// </summary>
        public void GivenMockDataIn<T1, T2>() where T1 : class, INumberNameDescriptionObject, IUserCreatedObject where T2 : IVersionedDataObject<T1>, INumberNameDescriptionObject
        {
            GivenMock<T1>();

            Get<T2>().Add(Get<T1>());
        }

        public void GivenMockWithNameIn<T1, T2>() where T1 : class, INumberNameDescriptionObject, IUserCreatedObject where T2 : IVersionedDataObject<T1>
        {
            // The latest stored string becomes the name; number and description are empty and the
            // mock is stored without a name.
            GivenNumberNameDescription<T1>(null, "", Get<string>(), "");

            Get<T2>().Add(Get<T1>());
        }

        public void GivenMockWithNumberIn<T1, T2>() where T1 : class, INumberNameDescriptionObject, IUserCreatedObject where T2 : IVersionedDataObject<T1>
        {
            GivenNumberNameDescription<T1>(null, Get<string>(), "", "");

            Get<T2>().Add(Get<T1>());
        }

        public void GivenMockWithDescriptionIn<T1, T2>() where T1 : class, INumberNameDescriptionObject, IUserCreatedObject where T2 : IVersionedDataObject<T1>
        {
            GivenNumberNameDescription<T1>(null, "", "", Get<string>());

            Get<T2>().Add(Get<T1>());
        }

        /// <summary>
        /// IsPersisted returns false unless persisted is passed as true.
        /// </summary>
        public void GivenPersitedMock<T>(string name = null, bool persisted = false) where T : class, IIdObject
        {
            Mock<T> mock = new();

            mock.SetupGet(t => t.IsPersisted).Returns(persisted);

            Given(name, mock.Object);
        }

        /// <summary>
        /// Requires a User to be given first, for example by GivenUser.
        /// </summary>
        public void GivenDeletion<T>(string tid = null) where T : IUserDeletableObject => Get<T>(tid).Delete(Get<User>());

        public void GivenDeletedMock<T>(string name = null) where T : class, IUserDeletableObject
        {
            Mock<T> mock = new();

            mock.SetupGet(t => t.IsDeleted).Returns(true);

            Given(name, mock.Object);
        }

        public void GivenNumberNameDescription<T>(string tid = null, string number = "", string name = "", string description = "") where T : class, INumberNameDescriptionObject
        {
            Mock<T> mock = new();

            mock.SetupGet(t => t.Number).Returns(number);
            mock.SetupGet(t => t.Name).Returns(name);
            mock.SetupGet(t => t.Description).Returns(description);

            Given(tid, mock.Object);
        }

        public void GivenMockWithNumber<T>() where T : class, INumberNameDescriptionObject
        {
            Mock<T> mock = new();

            // Uses the latest given string, so a string must be given before this step.
            mock.SetupGet(t => t.Number).Returns(Get<string>());

            Given(mock.Object);
        }

        public void GivenMockWithNumber<T>(string number) where T : class, INumberNameDescriptionObject
        {
            Mock<T> mock = new();

            mock.SetupGet(t => t.Number).Returns(number);

            Given(mock.Object);
        }

        public void GivenUser() => Given(new User(string.Empty));        

        public void ThenIsDeleted<T>() where T : class, IUserDeletableObject => Assert.IsTrue(Get<T>().IsDeleted);

        /// <summary>
        /// The result is stored as a string, which makes it the latest string for
        /// ThenEquals&lt;string&gt; and for later steps that read Get&lt;string&gt;().
        /// </summary>
        public void WhenGetDescription<T>() where T : INumberNameDescriptionObject => Given(Get<T>().Description);        

        public void WhenGetName<T>() where T : INumberNameDescriptionObject => Given(Get<T>().Name);

        public void WhenGetNumber<T>() where T : INumberNameDescriptionObject => Given(Get<T>().Number);
    }
}
