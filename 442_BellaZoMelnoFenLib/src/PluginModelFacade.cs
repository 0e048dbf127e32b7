using System;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The model facade: finds for each type the model plugins (<see cref="PluginModel{T}"/>)
    /// that hold it and hands reads, lookups, saves and deletions to them; models that did not
    /// read their objects yet read them at the first request.
    /// </summary>
    public sealed class PluginModelFacade : Plugin, IPluginModelFacade, IPluginModelFacadeUnsafe
    {
        private readonly List<KeyValuePair<Type, Delegate>> _observers = new List<KeyValuePair<Type, Delegate>>();

        public void Delete(params object[] objects) => ForEachModel(objects, (model, list, user, time) => model.Delete(list, user, time));

        public void Delete<T>(params T[] objects) => Delete(objects.Cast<object>().ToArray());

        public T Default<T>() => GetAvailable<T>().Where(o => o is IDefaultObject d && d.IsDefault).FirstOrDefault();

        /// <summary>
        /// True when every one of the objects may be deleted, as its model decides.
        /// </summary>
        public bool ExecuteAllowDeletePredicate<T>(params T[] objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            return objects.Cast<object>().GroupBy(o => GetModel(o.GetType())).All(g => g.Key.ExecuteAllowDeletePredicate(g.ToList()));
        }

        public List<T> GetAvailable<T>() => Select<T>(o => !(o is IUserDeletableObject deletable && deletable.IsDeleted));

        public void Load<T>()
        {
            foreach (var model in GetModels(typeof(T)))
            {
                model.Load();
            }
        }

        public T Lookup<T>(int id) => GetModels(typeof(T)).Select(m => m.LookupObject(id)).OfType<T>().FirstOrDefault();

        public void ObserveCreated<T>(EventHandler<TypedEnumerableEventArgs<T>> handler)
        {
            Condition.ArgumentIsNotNull(handler, nameof(handler));
            lock (_observers)
            {
                _observers.Add(new KeyValuePair<Type, Delegate>(typeof(T), handler));
            }
        }

        public void RemoveObserver<T>(EventHandler<TypedEnumerableEventArgs<T>> handler)
        {
            lock (_observers)
            {
                _observers.RemoveAll(o => o.Key == typeof(T) && Equals(o.Value, handler));
            }
        }

        public void Save(params object[] objects) => ForEachModel(objects, (model, list, user, time) => model.Insert(list, user, time));

        public void Save<T>(params T[] objects) => Save(objects.Cast<object>().ToArray());

        public List<T> Select<T>(Predicate<T> predicate = null) => GetModels(typeof(T))
            .SelectMany(LoadedObjects)
            .OfType<T>()
            .Where(o => predicate == null || predicate(o))
            .ToList();

        private static IEnumerable<object> LoadedObjects(IModel model)
        {
            if (!model.Loaded)
            {
                model.Load();
            }
            return model.Objects;
        }

        /// <summary>
        /// Hands the objects to their models, the objects of one model together, in the order the
        /// models first appear.
        /// </summary>
        private void ForEachModel(object[] objects, Action<IModel, IList<object>, User, DateTime> action)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            Condition.ArgumentsAreNotNull(objects, nameof(objects));
            var user = Kernel.GetPlugin<IPluginAuth>()?.Current;
            var now = DateTime.Now;
            var time = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            foreach (var group in objects.GroupBy(o => GetModel(o.GetType())))
            {
                action(group.Key, group.ToList(), user, time);
            }
        }

        /// <summary>
        /// The model of the type: of the models whose objects the type can be, the most special
        /// one.
        /// </summary>
        private IModel GetModel(Type type)
        {
            var candidates = GetAllModels().Where(m => m.ObjectType.IsAssignableFrom(type)).ToList();
            var model = candidates.FirstOrDefault(m => candidates.All(o => o == m || o.ObjectType.IsAssignableFrom(m.ObjectType)));
            Condition.IsValidOperationIf(model != null, "Es gibt kein Modell für " + type.FullName + ".");
            return model;
        }

        private IEnumerable<IModel> GetAllModels() => Kernel.GetPlugins<IPlugin>().OfType<IModel>();

        private IEnumerable<IModel> GetModels(Type type) =>
            GetAllModels().Where(m => type.IsAssignableFrom(m.ObjectType) || m.ObjectType.IsAssignableFrom(type)).ToList();
    
        /// <summary>
        /// Hands the objects a model stored or read anew to the observers of their types.
        /// </summary>
        internal void OnCreated(IList<object> objects)
        {
            List<KeyValuePair<Type, Delegate>> observers;
            lock (_observers)
            {
                observers = _observers.ToList();
            }
            foreach (var observer in observers)
            {
                var matching = objects.Where(o => observer.Key.IsInstanceOfType(o)).ToList();
                if (matching.Count == 0)
                {
                    continue;
                }
                var typed = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast)).MakeGenericMethod(observer.Key).Invoke(null, new object[] { matching });
                var args = Activator.CreateInstance(typeof(TypedEnumerableEventArgs<>).MakeGenericType(observer.Key), typed);
                observer.Value.DynamicInvoke(this, args);
            }
        }
    }
}
