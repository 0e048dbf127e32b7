/*
 * Helpers for testing context functions that a plugin class declares through
 * ContextFunctionAttribute. The attribute is read by reflection from TTest for a target type T,
 * optionally chosen by rank, then combined with the given plugin instance into a
 * ContextFunctionConnector that is stored for When steps. The attribute step must run before the
 * connector step, which the FromPlugin methods enforce.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Drawing;
using System.Linq;

namespace MelnoFen.Base.Tests
{
    public class ProviderForContextFunctions<TTest> : Test<TTest> where TTest : IPlugin
    {
        public ProviderForContextFunctions() { }

        public ProviderForContextFunctions(Cache cache) : base(cache) { }

        public bool CanExecute<T>() where T : class => Get<ContextFunctionConnector<T>>().CanExecute(Get<T>());        

        /// <summary>
        /// Uses the latest given TTest instance and the latest given attribute.
        /// </summary>
        public void GivenContextFunction<T>() where T : class => Given(new ContextFunctionConnector<T>(Get<TTest>(), Get<ContextFunctionAttribute>()));

        /// <summary>
        /// Only attributes declared directly on TTest are read (inherit is false); Single throws
        /// unless exactly one attribute for T has the given rank.
        /// </summary>
        public void GivenContextFunctionAttribute<T>(string rank) where T : class => Given(typeof(TTest).GetCustomAttributes(typeof(ContextFunctionAttribute), false).OfType<ContextFunctionAttribute>().Where(a => a.Type == typeof(T)).Single(a => a.Rank == rank));

        public void GivenContextFunctionAttribute<T>() where T : class => Given(typeof(TTest).GetCustomAttributes(typeof(ContextFunctionAttribute), false).OfType<ContextFunctionAttribute>().Where(a => a.Type == typeof(T)).Single());

        public void GivenContextFunctionFromPlugin<T>(string rank) where T : class
        {
            GivenContextFunctionAttribute<T>(rank);
            GivenContextFunction<T>();
        }

        public void GivenContextFunctionFromPlugin<T>() where T : class
        {
            GivenContextFunctionAttribute<T>();
            GivenContextFunction<T>();
        }

        /// <summary>
        /// When no T was given, the connector receives null, so caption and image can be tested
        /// without a context object.
        /// </summary>
        public void WhenGetCaption<T>() where T : class => Given(Get<ContextFunctionConnector<T>>().GetCaption(Exists<T>() ? Get<T>() : null));

        /// <summary>
        /// The explicit type argument stores the result under Image, so it can be found with
        /// Get&lt;Image&gt;() even if the result is null.
        /// </summary>
        public void WhenGetImage<T>() where T : class => Given<Image>(Get<ContextFunctionConnector<T>>().GetImage(Exists<T>() ? Get<T>() : null));
    }
}
