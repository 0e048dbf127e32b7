using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A deletable master-data object whose number, name and description come from the last of
    /// its data versions; it may belong to a parent object and then counts as deleted with it.
    /// </summary>
    public abstract class NumberNameDescriptionObject<TData> : VersionedDataObject<TData>,
        INumberNameDescriptionObject, IChild, IChangeableObject, ITagHolderObject
        where TData : class, INumberNameDescriptionObject
    {
        protected NumberNameDescriptionObject()
        {
        }

        protected NumberNameDescriptionObject(IUserDeletableObject parent)
        {
            Condition.ArgumentIsNotNull(parent, nameof(parent));
            Parent = parent;
            AddImplicitDeletionGuide(parent);
        }

        /// <summary>
        /// Raised when the object changes, e.g. by a new data version.
        /// </summary>
        public event EventHandler Changed;

        public virtual string Description => FromLastData(d => d.Description, string.Empty);

        public virtual string Name => FromLastData(d => d.Name, string.Empty);

        public virtual string Number => FromLastData(d => d.Number, string.Empty);

        /// <summary>
        /// The object this one belongs to; null for none.
        /// </summary>
        public virtual IUserDeletableObject Parent { get; }

        internal override object ParentObject => Parent;

        /// <summary>
        /// The tags of the last data.
        /// </summary>
        public IEnumerable<Tag> Tags => FromLastData(d => (d as ITagHolderObject)?.Tags, null) ?? Enumerable.Empty<Tag>();

        /// <summary>
        /// Orders by number, then by id.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (!(obj is INumberNameDescriptionObject other))
            {
                return 1;
            }
            var result = string.CompareOrdinal(Number, other.Number);
            return result != 0 || !(obj is IIdObject idObject) ? result : Id.CompareTo(idObject.Id);
        }

        public override string ToString() => Number + " " + Name;

        protected void OnChanged() => OnChanged(EventArgs.Empty);

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        protected override void OnDataAdded(TData data)
        {
            OnChanged();
        }
    }
}
