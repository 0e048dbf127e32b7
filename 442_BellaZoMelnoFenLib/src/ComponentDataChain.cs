using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A link of a chain of components that objects pass through: each link announces what it
    /// receives (ToAdd, ToAddRange, ToRemove, ToClear) and hands it on to the next link; derived
    /// links filter or keep what passes.
    /// </summary>
    public class ComponentDataChain : Component
    {
        public delegate void DataChainEventHandler(object sender, DataChainEventArgs e);

        public ComponentDataChain()
        {
        }

        public ComponentDataChain(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event DataChainEventHandler ToAdd;

        public event DataChainEventHandler ToAddRange;

        public event EventHandler ToClear;

        public event DataChainEventHandler ToRemove;

        /// <summary>
        /// Raised when an object of the chain has changed.
        /// </summary>
        public event DataChainEventHandler ToUpdate;

        /// <summary>
        /// The link that receives what passes this one.
        /// </summary>
        [DefaultValue(null)]
        public ComponentDataChain Next { get; set; }

        public void Add(object obj)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            OnAdd(obj);
        }

        public void Add(IEnumerable objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            OnAddRange(objects.Cast<object>().ToList());
        }

        public void Clear() => OnClear();

        public void Remove(object obj)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            OnRemove(new[] { obj });
        }

        public void Remove(IEnumerable objects)
        {
            Condition.ArgumentIsNotNull(objects, nameof(objects));
            OnRemove(objects.Cast<object>().ToList());
        }

        protected virtual void OnAdd(object obj)
        {
            ToAdd?.Invoke(this, new DataChainEventArgs(obj));
            Next?.OnAdd(obj);
        }

        protected virtual void OnAddRange(IList objects)
        {
            ToAddRange?.Invoke(this, new DataChainEventArgs(objects));
            Next?.OnAddRange(objects);
        }

        protected virtual void OnClear()
        {
            ToClear?.Invoke(this, EventArgs.Empty);
            Next?.OnClear();
        }

        protected virtual void OnRemove(IList objects)
        {
            ToRemove?.Invoke(this, new DataChainEventArgs(objects));
            Next?.OnRemove(objects);
        }

        protected virtual void OnUpdate(object obj)
        {
            ToUpdate?.Invoke(this, new DataChainEventArgs(obj));
            Next?.OnUpdate(obj);
        }
    }
}
