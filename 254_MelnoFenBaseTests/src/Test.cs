/*
 * Fixes the subject type T of a test so that steps can take one-argument lambdas over the stored
 * T. Each member forwards to the matching generic TestBase method with T filled in. Test itself
 * adds only constructors, one of which passes an existing Cache to the base.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

using System;

namespace MelnoFen.Base.Tests
{
   public class Test<T> : Test
   {
      public Test(Cache cache) : base(cache) { }
      public Test()
      {
      }

      public T Get()
         => Get<T>();

      public T Get(String name)
         => Get<T>(name);

      public void Given(Action<T> action)
         => action(Get<T>());

      public void ThenEquals<TValue>(Func<T, TValue> func, TValue value)
         => Assert.AreEqual(value, func(Get<T>()));

      public void ThenIsFalse(Func<T, Boolean> func)
        => ThenIsFalse<T>(func);

      public void ThenIsTrue(Func<T, Boolean> func)
        => ThenIsTrue<T>(func);

      /// <summary>
      /// TResult is only constrained to class, so == here compares references, and the check goes
      /// through ThenIsTrue, so a failure has no custom message.
      /// </summary>
      public void ThenIsNull<TResult>(Func<T, TResult> func)
        where TResult : class
        => ThenIsTrue(func(Get<T>()) == null);

      public void ThenIsNotNull<TResult>(Func<T, TResult> func)
        where TResult : class
        => ThenIsTrue(func(Get<T>()) != null);

      public void When(Action<T> action)
         => When<T>(action);

      public void WhenGet<TResult>(Func<T, TResult> func)
        => WhenGet<T, TResult>(func);

      public void WhenGet<TResult>(String name, Func<T, TResult> func)
        => WhenGet<T, TResult>(name, func);
   }

   public class Test : TestBase
   {
      public Test(Cache cache) : base(cache) { }
      public Test() { }
   }
}
