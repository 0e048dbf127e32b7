using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A stored object whose values are kept as versions of data: each change adds a new data
    /// object, the last one holds the current values.
    /// </summary>
    public abstract class VersionedDataObject<TData> : UserDeletableObject, IVersionedDataObject<TData> where TData : class
    {
        private readonly List<TData> _data = new List<TData>();

        protected VersionedDataObject()
        {
        }

        protected VersionedDataObject(User userCreation)
        {
            UserCreation = userCreation;
            TimeCreation = DateTime.Now;
        }

        protected VersionedDataObject(int id, User userCreation, DateTime timeCreation)
        {
            Id = id;
            UserCreation = userCreation;
            TimeCreation = timeCreation;
        }

        public IList<TData> Data => _data.AsReadOnly();

        public bool HasData => _data.Any();

        public virtual void Add(TData data)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            _data.Add(data);
            OnDataAdded(data);
        }

        public bool Contains(TData data) => _data.Contains(data);

        public TData GetLast() => _data.LastOrDefault();

        public void Remove(TData data)
        {
            _data.Remove(data);
        }

        /// <summary>
        /// The value taken from the last data; the default without data.
        /// </summary>
        protected T FromLastData<T>(Func<TData, T> selector, T defaultValue = default(T)) =>
            HasData ? selector(GetLast()) : defaultValue;

        protected virtual void OnDataAdded(TData data)
        {
        }
    }
}
