/*
 * A test fixture store of given values, keyed by static type and an optional name. A root instance
 * (parameterless constructor) owns the list; an instance built over another Cache keeps no list
 * and forwards every call to it, so several test helpers can share one store. Lookups filter
 * entries by type compatibility, then by name, and take the most recently added match. The Then
 * methods wrap the lookups in MSTest assertions, and Get runs them first so a missing value fails
 * with a readable message rather than a LINQ exception.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelnoFen.Base.Tests
{
    public class Cache
    {
        /// <summary>
        /// Wrapping constructor: _list stays null, so every public method must take the delegating
        /// branch.
        /// </summary>
        public Cache(Cache cache) => _cache = cache;

        public Cache() => _list = new();

        /// <summary>
        /// A null name matches entries stored without a name, because those keep Name as null.
        /// </summary>
        public bool Exists<T>(string name) => _cache == null ? GetGivenValues<T>().Any(g => g.Name == name) : _cache.Exists<T>(name);

        public bool Exists<T>() =>  _cache == null ? GetGivenValues<T>().Any() : _cache.Exists<T>();

        public T Get<T>(string name)
        {
            ThenExists<T>(name);

            // Duplicates are allowed; when a type and name were given twice, the later value wins
            // because lookup uses Last.
            return (T)(_cache == null ? GetGivenValue<T>(name).Value : _cache.Get<T>(name));
        }

        public T Get<T>()
        {
            if (_cache != null)
                return _cache.Get<T>();
            else
            {
                ThenExists<T>();

                return (T)GetGivenValue<T>().Value;
            }
        }

        public IEnumerable<T> GetAll<T>() => _cache == null ? GetGivenValues<T>().Select(g => g.Value).Cast<T>() : _cache.GetAll<T>();

        public IEnumerable<T> GetAll<T>(string name) => _cache == null ? GetGivenValues<T>(name).Select(g => g.Value).Cast<T>() : _cache.GetAll<T>(name);

        public void Given<T>(T t)
        {
            if (_cache != null)
                _cache.Given<T>(t);
            else
            {
                Type type = typeof(T);

                _list.Add(new() { Type = type, Value = t });

                WriteToConsole(type, t);
            }
        }

        public void Given<T>(string name, T t)
        {
            if (_cache != null)
                _cache.Given(name, t);
            else
            {
                Type type = typeof(T);

                _list.Add(new() { Name = name, Type = type, Value = t });

                WriteToConsole(type, t, name);
            }
        }

        public void ThenEquals<T>(string name)
        {
            if (_cache != null)
                _cache.ThenEquals<T>(name);
            else
            {
                // Compares the stored entries by reference: the named entry must not be the latest
                // entry of type T, so the check below compares two separately given values rather
                // than one entry with itself.
                Assert.AreNotEqual(GetGivenValue<T>(name), GetGivenValue<T>());
                Assert.AreEqual(Get<T>(name), Get<T>());
            }
        }

        /// <summary>
        /// Checks against the latest matching value regardless of name, typically one stored by a
        /// When step.
        /// </summary>
        public void ThenEquals<T>(T t) => Assert.AreEqual(t, Get<T>());

        public void ThenExists<T>()
        {
            if (_cache != null)
                _cache.ThenExists<T>();
            else
            {
                Type type = typeof(T);

                Assert.IsTrue(Exists<T>(), $"Es gibt kein {type.Name}.");
            }
        }

        public void ThenExists<T>(string name)
        {
            if (_cache != null)
                _cache.ThenExists<T>(name);
            else
            {
                Type type = typeof(T);

                Assert.IsTrue(Exists<T>(name), $"Es gibt kein {type.Name} mit dem Namen '{name}'.");
            }
        }

        private GivenValue GetGivenValue<T>(string name) => GetGivenValues<T>().Last(g => g.Name == name);

        private GivenValue GetGivenValue<T>() => GetGivenValues<T>().Last();

        private IEnumerable<GivenValue> GetGivenValues<T>(string name) => GetGivenValues<T>().Where(g => g.Name == name);

        /// <summary>
        /// An entry matches if its declared type is assignable to T or its runtime value is a T;
        /// for example, Given&lt;object&gt;("x") is found by Get&lt;string&gt;(), and a null stored
        /// under string is found by Get&lt;object&gt;().
        /// </summary>
        private IEnumerable<GivenValue> GetGivenValues<T>() => _list.Where(g => typeof(T).IsAssignableFrom(g.Type) || g.Value is T);

        private static void WriteToConsole(Type type, object value, string name = null)
        {
        }

        private class GivenValue
        {
            public string Name;
            public Type Type;
            public object Value;
        }

        private readonly Cache _cache;
        private readonly List<GivenValue> _list;
    }
}
