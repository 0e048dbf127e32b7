/*
 * Provides a Given/When/Then vocabulary for unit tests on top of the inherited Cache. Given
 * methods store values, mocks and random data. When methods run actions or store a function's
 * result. Then methods assert with MSTest against what is stored. Lookups go through the inherited
 * Get, GetAll and Given, typed by T and optionally keyed by a name. Mocks are stored twice, as
 * Mock<T> and as its Object, so later steps can reach either the configurable mock or the instance
 * handed to code under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using Moq;
using Moq.Language;

using MelnoFen.Kernel.Classes;

namespace MelnoFen.Base.Tests
{
   public class TestBase : Cache
   {
      /// <summary>
      /// Entry names for tests to pass to the named Given and Get overloads; RESULT is the name
      /// WhenGetResult stores under.
      /// </summary>
      protected const String EVENT_TRIGGERED = "EVENT_TRIGGERED";
      protected const String RESULT = "RESULT";
      protected const String RESULT_EXPECTED = "RESULT_EXPECTED";

      public TestBase(Cache cache) : base(cache) { }
      public TestBase()
      {
      }

      public int Count<T>()
         => GetAll<T>().Count();

      /// <summary>
      /// Counts individually stored T values that match, not elements inside a stored
      /// IEnumerable&lt;T&gt;.
      /// </summary>
      public int Count<T>(Predicate<T> predicate)
         => GetAll(predicate).Count();

      /// <summary>
      /// Next() yields a non-negative value below Int32.MaxValue.
      /// </summary>
      public int CreateRandomInt()
         => _Random.Next();

      /// <summary>
      /// Each character is drawn uniformly from 26 lowercase letters and 10 digits. A length of 0
      /// gives an empty string, and a negative length makes the StringBuilder constructor throw.
      /// </summary>
      public String CreateRandomString(int length)
      {
         var sb = new StringBuilder(length);
         for (var i = 0; i < length; i++)
         {
            sb.Append(@"abcdefghijklmnopqrstuvwxyz1234567890"[_Random.Next(@"abcdefghijklmnopqrstuvwxyz1234567890".Length)]);
         }
         return sb.ToString();
      }

      /// <summary>
      /// Adds a mock only when no T at all is stored, so an existing plain T leaves no
      /// Mock&lt;T&gt; behind; EnsureExistsMock checks for the Mock&lt;T&gt; itself instead.
      /// </summary>
      public void EnsureExists<T>() where T : class
      {
         if (!Exists<T>())
         {
            GivenMock<T>();
         }
      }

      public void EnsureExists<T>(String name) where T : class
      {
         if (!Exists<T>(name))
         {
            GivenMock<T>(name);
         }
      }

      public void EnsureExistsMock<T>() where T : class
      {
         if (!Exists<Mock<T>>())
         {
            GivenMock<T>();
         }
      }

      public void EnsureExistsMock<T>(String name) where T : class
      {
         if (!Exists<Mock<T>>(name))
         {
            GivenMock<T>(name);
         }
      }

      /// <summary>
      /// With no predicates, All over an empty array is true, so this is true as soon as any T is
      /// stored. With several predicates, one single entry must satisfy every one of them.
      /// </summary>
      public Boolean Exists<T>(params Predicate<T>[] predicates)
         => GetAll<T>().Any(g => predicates.All(p => p.Invoke(g)));

      /// <summary>
      /// True when at least i values of T are stored, and for any i of zero or below.
      /// </summary>
      public Boolean Exists<T>(Int32 i) 
         => GetAll<T>().Count() >= i;

      /// <summary>
      /// Negative i counts from the newest entry: with five stored values, i = -1 skips 5 - 1 =
      /// 4 and returns the fifth, i = -2 the fourth. Positive i is 1-based, so i = 1 is the oldest.
      /// Zero passes the existence check but then reads beyond the end, so First throws.
      /// </summary>
      public T Get<T>(Int32 i)
      {
         this.ThenExists<T>(Math.Abs(i));
         if (i > 0)
         {
            return GetAll<T>().Skip(i - 1).First();
         }
         return GetAll<T>().Skip(Count<T>() + i).First();
      }

      /// <summary>
      /// The assertion runs first so that a miss fails with a readable message rather than an
      /// exception from Last. With several matches, the last one in GetAll order wins.
      /// </summary>
      public T Get<T>(Predicate<T> predicate)
      {
         ThenExists<T>(predicate);
         return GetAll<T>().Last(g => predicate.Invoke(g));
      }

      public IEnumerable<T> GetAll<T>(Predicate<T> predicate)
         => GetAll<T>().Where(predicate.Invoke);

      public Mock<T> GetMock<T>() where T : class
         => Get<Mock<T>>();

      public Mock<T> GetMock<T>(String name) where T : class
         => Get<Mock<T>>(name);

      /// <summary>
      /// Select is lazy, so the named lookups run only when the result is enumerated, and again on
      /// every enumeration.
      /// </summary>
      public IEnumerable<T> GetMultiple<T>(params String[] names)
         => names.Select(Get<T>);

      public void GivenEmptyString(String name)
         => Given(name, String.Empty);

      public void GivenEmptyString()
         => Given(String.Empty);

      public void GivenKernel()
         => Given(MicroKernel.Singleton ?? new MicroKernel());

      /// <summary>
      /// Stores both the Mock&lt;T&gt; and its Object, so code under test can receive the T while
      /// the test configures and verifies through GetMock&lt;T&gt;.
      /// </summary>
      public Mock<T> GivenMock<T>() where T : class
      {
         var mock = new Mock<T>();
         Given(mock);
         Given(mock.Object);
         return mock;
      }

      public void GivenMock<T>(String name) where T : class
      {
         var mock = new Mock<T>();
         Given(name, mock);
         Given(name, mock.Object);
      }

      /// <summary>
      /// Makes sure mocks of both types exist, then makes the T1 call return whatever Get&lt;T2&gt;
      /// yields at setup time. A T2 stored afterwards does not change the configured return value.
      /// </summary>
      public void GivenMockWithMockedMethodCall<T1, T2>(Expression<Func<T1, T2>> expression)
         where T1 : class where T2 : class
      {
         EnsureExistsMock<T1>();
         EnsureExistsMock<T2>();
         _ = GetMock<T1>().Setup(expression).Returns(Get<T2>());
      }

      /// <summary>
      /// Only T1 needs a mock here, because the returned value is passed in directly.
      /// </summary>
      public void GivenMockWithMockedMethodCall<T1, T2>(Expression<Func<T1, T2>> expression, T2 t2)
         where T1 : class where T2 : class
      {
         EnsureExistsMock<T1>();
         _ = GetMock<T1>().Setup(expression).Returns(t2);
      }

      /// <summary>
      /// Same flow as the method-call variant, but uses SetupGet to configure a property getter.
      /// </summary>
      public void GivenMockWithMockedProperty<T1, T2>(Expression<Func<T1, T2>> expression)
        where T1 : class where T2 : class
      {
         EnsureExistsMock<T1>();
         EnsureExistsMock<T2>();
         GetMock<T1>().SetupGet(expression).Returns(Get<T2>());
      }

      public void GivenMultiple<T>(IEnumerable<T> ts)
      {
         foreach (var t in ts)
         {
            Given(t);
         }
      }

      public void GivenNew<T>(String name) where T : new()
         => Given(name, new T());

      public void GivenNew<T>() where T : new()
         => Given(new T());

      /// <summary>
      /// Unlike EnsureExistsMock, this always adds a fresh mock even if one already exists. Which
      /// stored Mock&lt;T&gt; GetMock then returns is decided by the inherited Get.
      /// </summary>
      public Mock<T> GivenNewMock<T>() where T : class
      {
         GivenMock<T>();
         return GetMock<T>();
      }

      public void GivenNewMockWithMockedProperty<T1, T2>(Expression<Func<T1, T2>> expression)
         where T1 : class where T2 : class
      {
         GivenNewMock<T1>();
         GivenNewMock<T2>();
         GetMock<T1>().SetupGet(expression).Returns(Get<T2>());
      }

      /// <summary>
      /// Stores null typed as T?, which gives tests an entry of that type whose value is null.
      /// </summary>
      public void GivenNull<T>(String name) where T : class
         => Given<T?>(name, null);

      public void GivenNull<T>() where T : class
         => Given<T?>(null);

      public void GivenRandom<T>(params T[] ts)
         => Given(SelectRandom(ts));

      public void GivenRandom<T>(String name, params T[] ts)
         => Given(name, SelectRandom(ts));

      public void GivenRandomBool()
         => Given(SelectRandom([true, false]));

      /// <summary>
      /// Next(-360, 360) excludes its upper bound, so the date lies between 360 days before today
      /// and 359 days after it.
      /// </summary>
      public void GivenRandomDate(String name)
         => Given(name, DateTime.Today.AddDays(_Random.Next(-360, 360)));

      /// <summary>
      /// The second date is the first date plus 0 to 359 days, so it is never earlier. The first
      /// date must be stored before it is read back here.
      /// </summary>
      public void GivenRandomDates(String firstName, String secondName)
      {
         Given(firstName, DateTime.Today.AddDays(_Random.Next(-360, 360)));
         Given(secondName, Get<DateTime>(firstName).AddDays(_Random.Next(360)));
      }

      /// <summary>
      /// Enum.GetValues lists every defined member, including members that share a value. An enum
      /// with no members makes SelectRandom throw.
      /// </summary>
      public void GivenRandomEnum<TEnum>() where TEnum : struct
         => Given(SelectRandom([.. Enum.GetValues(typeof(TEnum)).Cast<TEnum>()]));

      public void GivenRandomEnum<TEnum>(String name) where TEnum : struct
         => Given(name, SelectRandom([.. Enum.GetValues(typeof(TEnum)).Cast<TEnum>()]));

      /// <summary>
      /// Uses a default length of 10 characters.
      /// </summary>
      public void GivenRandomString()
      {
         GivenRandomString(10);
      }

      public void GivenRandomString(String name)
      {
         GivenRandomString(name, 10);
      }

      public void GivenRandomString(int length)
      {
         Given(CreateRandomString(length));
      }

      public void GivenRandomString(String name, int length)
      {
         Given(name, CreateRandomString(length));
      }

      /// <summary>
      /// position is 0-based here, unlike the 1-based Get&lt;T&gt;(Int32). A position at or past
      /// the end makes First throw.
      /// </summary>
      public void GivenSingleFromIEnumerable<T>(int position)
         => Given(Get<IEnumerable<T>>().Skip(position).First());
      /// <summary>
      /// Next(n) returns 0 to n - 1, so every element is equally likely. An empty array still
      /// indexes element 0 and throws IndexOutOfRangeException.
      /// </summary>
      public T SelectRandom<T>(params T[] ts)
         => ts[_Random.Next(ts.Length)];

      public void Then(Boolean condition)
        => Assert.IsTrue(condition);

      /// <summary>
      /// Uses the first value's Equals, so a null first value throws NullReferenceException instead
      /// of failing the assertion.
      /// </summary>
      public void ThenAreEqual<T>(String tid1, String tid2)
         => ThenIsTrue(Get<T>(tid1).Equals(Get<T>(tid2)));

      public void ThenAreNotEqual<T>(String tid1, String tid2)
         => Assert.AreNotEqual(Get<T>(tid1), Get<T>(tid2));

      /// <summary>
      /// Counts the elements of the stored IEnumerable&lt;T&gt;, whereas the predicate overload
      /// counts individually stored T values.
      /// </summary>
      public void ThenCount<T>(Int32 count)
         => ThenIEnumerableCounts<T>(count);

      public void ThenCount<T>(Int32 count, Predicate<T> predicate)
         => Assert.AreEqual(count, Count(predicate));

      /// <summary>
      /// Each name is resolved to its stored T, which must not be contained in the stored
      /// enumerable. The failure message names both the type and the name.
      /// </summary>
      public void ThenDoesNotExistInIEnumerable<T>(params String[] tids)
      {
         ThenExists<IEnumerable<T>>();
         var ts = Get<IEnumerable<T>>();
         foreach (var i in tids)
         {
            var t = Get<T>(i);
            Assert.IsFalse(ts.Contains(t), @"In der Aufzählung existiert ein {0} mit dem Namen {1}", typeof(T), i);
         }
      }

      public void ThenDoesNotExistInIEnumerable<T>(Func<T, Boolean> predicate)
      {
         ThenExists<IEnumerable<T>>();
         Assert.IsFalse(Get<IEnumerable<T>>().Any(predicate));
      }

      public void ThenDoesNotExists<T>()
      {
         var type = typeof(T);
         Assert.IsFalse(Exists<T>(), string.Format("Es gibt {0}.", type.Name));
      }

      public void ThenDoesNotExists<T>(String name)
      {
         var type = typeof(T);
         Assert.IsFalse(Exists<T>(name), string.Format("Es gibt {0} mit dem Namen '{1}'.", type.Name, name));
      }

      /// <summary>
      /// SequenceEqual compares elements in order with default equality, so the same elements in a
      /// different order fail.
      /// </summary>
      public void ThenEnumerationsAreEquals<T>(String name1, String name2)
      {
         ThenExists<IEnumerable<T>>(name1);
         ThenExists<IEnumerable<T>>(name2);
         Assert.IsTrue(Get<IEnumerable<T>>(name1).SequenceEqual(Get<IEnumerable<T>>(name2)));
      }

      public void ThenEquals(String s)
         => Assert.AreEqual(s, Get<String>());

      public void ThenExists<T>(params Predicate<T>[] predicates)
      {
         var type = typeof(T);
         Assert.IsTrue(Exists(predicates), string.Format("Es gibt kein {0}, das das Prädikat erfüllt.", type.Name));
      }

      public void ThenExists<T>(Int32 i)
      {
         var type = typeof(T);
         Assert.IsTrue(Exists<T>(i), string.Format("Es gibt nicht {0} mal {1}.", i, type.Name));
      }

      public void ThenExistsInIEnumerable<T>()
      {
         ThenExists<IEnumerable<T>>();
         Assert.IsTrue(Get<IEnumerable<T>>().Contains(Get<T>()));
      }

      /// <summary>
      /// On failure, the message lists every element's ToString, and a null element would throw
      /// while the message is being built.
      /// </summary>
      public void ThenExistsInIEnumerable<T>(Func<T, Boolean> predicate)
      {
         ThenExists<IEnumerable<T>>();
         if (!Get<IEnumerable<T>>().Any(predicate))
         {
            var sb = new StringBuilder();
            sb.AppendFormat("Kein Objekt in der Auflistung vom Typ '{0}' erfüllt das übergebene Prädikat.\n", typeof(T));
            sb.AppendFormat("In der Auflistung existieren folgende Objekte vom Typ '{0}':\n", typeof(T));
            foreach (var t in Get<IEnumerable<T>>())
            {
               sb.AppendLine(t.ToString());
            }
            Assert.Fail(sb.ToString());
         }
      }

      public void ThenExistsInIEnumerable<T>(Int32 position, T t)
         => Assert.AreEqual(t, Get<IEnumerable<T>>().Skip(position).First());

      public void ThenExistsInIEnumerable<T>(params Func<T, Boolean>[] predicates)
      {
         ThenExists<IEnumerable<T>>();
         if (!Get<IEnumerable<T>>().Any(t => predicates.All(p => p.Invoke(t))))
         {
            var sb = new StringBuilder();
            sb.AppendFormat("Kein Objekt in der Auflistung vom Typ '{0}' erfüllt die übergebene Prädikate.\n", typeof(T));
            sb.AppendFormat("In der Auflistung existieren folgende Objekte vom Typ '{0}':\n", typeof(T));
            foreach (var t in Get<IEnumerable<T>>())
            {
               sb.AppendLine(t.ToString());
            }
            Assert.Fail(sb.ToString());
         }
      }

      /// <summary>
      /// position is 0-based. Predicates are checked in order, and the first one that fails ends
      /// the test. Each element is listed with its 0-based index so it can be matched against
      /// position.
      /// </summary>
      public void ThenExistsInIEnumerable<T>(Int32 position, params Func<T, Boolean>[] predicates)
      {
         ThenExists<IEnumerable<T>>();
         var t = Get<IEnumerable<T>>().Skip(position).First();
         foreach (var p in predicates)
         {
            if (!p(t))
            {
               var sb = new StringBuilder();
               sb.AppendFormat("Das Objekt an Position {0} in der Auflistung vom Typ '{1}' erfüllt das übergebene Prädikat nicht.\n", position, typeof(T));
               sb.AppendFormat("In der Auflistung existieren folgende Objekte vom Typ '{0}':\n", typeof(T));
               var l = 0;
               foreach (var t1 in Get<IEnumerable<T>>())
               {
                  sb.AppendLine(l++ + " " + t1);
               }
               Assert.Fail(sb.ToString());
            }
         }
      }

      public void ThenExistsInIEnumerable<T>(params String[] tids)
      {
         ThenExists<IEnumerable<T>>();
         var ts = Get<IEnumerable<T>>();
         foreach (var i in tids)
         {
            var t = Get<T>(i);
            Assert.IsTrue(ts.Contains(t), @"In der Aufzählung existiert kein {0} mit dem Namen {1}", typeof(T), i);
         }
      }

      /// <summary>
      /// Every given value must be contained in the stored enumerable, and an empty ts passes
      /// trivially.
      /// </summary>
      public void ThenExistsInIEnumerable<T>(params T[] ts)
      {
         ThenExists<IEnumerable<T>>();
         Assert.IsTrue(ts.All(t => Get<IEnumerable<T>>().Contains(t)));
      }

      public void ThenGotBack<T>(String name)
      {
         var t = Get<T>(name);
         Assert.IsTrue(GetAll<T>().Any(n => t.Equals(n)));
      }

      /// <summary>
      /// Counts all stored T values, not the elements of an IEnumerable&lt;T&gt; as
      /// ThenCount&lt;T&gt;(Int32) does.
      /// </summary>
      public void ThenGotBack<T>(Int32 count)
      {
         Assert.AreEqual(count, GetAll<T>().Count());
      }

      public void ThenGotNotBack<T>(String name)
      {
         var t = Get<T>(name);
         Assert.IsFalse(GetAll<T>().Any(n => n.Equals(t)));
      }

      public void ThenHaveMultipleInEnumerable<T>()
      {
         ThenExists<IEnumerable<T>>();
         Assert.IsTrue(Get<IEnumerable<T>>().Count() > 1, @"Anzahl der Objekte in der Auflistung: " + Get<IEnumerable<T>>().Count());
      }

      /// <summary>
      /// Unlike ThenExistsInIEnumerable&lt;T&gt;(), this skips the ThenExists assertion on the
      /// enumerable.
      /// </summary>
      public void ThenIEnumerableContains<T>()
      {
         Assert.IsTrue(Get<IEnumerable<T>>().Contains(Get<T>()));
      }

      public void ThenIEnumerableCounts<T>(Int32 count)
      {
         ThenIEnumerableExists<T>();
         Assert.AreEqual(count, Get<IEnumerable<T>>().Count());
      }

      public void ThenIEnumerableExists<T>()
         => ThenExists<IEnumerable<T>>();

      public void ThenIEnumerableIsEmpty<T>()
      {
         ThenExists<IEnumerable<T>>();
         Assert.IsFalse(Get<IEnumerable<T>>().Any());
      }

      /// <summary>
      /// Performs the same check as ThenIEnumerableIsEmpty, but without its ThenExists assertion
      /// first.
      /// </summary>
      public void ThenIsEmptyIEnumerable<T>()
         => Assert.IsFalse(Get<IEnumerable<T>>().Any());

      public void ThenIsFalse()
         => Assert.IsFalse(Get<Boolean>());

      public void ThenIsFalse(Boolean b)
        => Assert.IsFalse(b);

      public void ThenIsFalse<T>(Func<T, Boolean> func)
        => Assert.IsFalse(func(Get<T>()));

      public void ThenIsNull<T>()
         => Assert.IsNull(Get<T>());

      public void ThenIsTrue()
         => Assert.IsTrue(Get<Boolean>());

      public void ThenIsTrue(Boolean b)
        => Assert.IsTrue(b);

      public void ThenIsTrue<T>(Func<T, Boolean> func)
        => Assert.IsTrue(func(Get<T>()));

      public void When(Action action)
         => action.Invoke();

      public void When<T>(Action<T> action)
         => action.Invoke(Get<T>());

      public void WhenCreate<T>(T t)
         => Given(t);

      public void WhenCreate<T>() where T : new()
         => Given(new T());

      /// <summary>
      /// Reads the stored T1, applies func and stores the result without a name, so a following
      /// Then step can read it by type.
      /// </summary>
      public void WhenGet<T1, T2>(Func<T1, T2> func)
        => Given(func(Get<T1>()));

      public void WhenGet<T1, T2>(String name, Func<T1, T2> func)
        => Given(name, func(Get<T1>()));

      public void WhenGet<T>(T t)
         => Given(t);

      public void WhenGet<T>(String name, T t)
         => Given(name, t);

      public void WhenGetResult<T>(T t)
         => Given(RESULT, t);

      /// <summary>
      /// Reads the T1 stored under name and stores each element of func's result separately, so
      /// Count and GetAll on T2 see them one by one.
      /// </summary>
      protected void WhenGet<T1, T2>(String name, Func<T1, IEnumerable<T2>> func)
         => GivenMultiple(func(Get<T1>(name)));

      /// <summary>
      /// One unseeded generator shared by all instances, so random values differ from run to run.
      /// </summary>
      private static readonly Random _Random = new Random();
   }
}
