using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the stored objects that are marked as deleted instead of being removed. An object
    /// also counts as deleted once one of its deletion guides (e.g. what it belongs to) is deleted.
    /// </summary>
    public abstract partial class UserDeletableObject : UserCreatedObject, IUserDeletableObject, IComparable
    {
        private readonly List<IUserDeletableObject> _deletionGuides = new List<IUserDeletableObject>();
        private DateTime _timeDeletion;
        private User _userDeletion;

        /// <summary>
        /// Raised when the object is marked as deleted.
        /// </summary>
        public event EventHandler Deleted;

        /// <summary>
        /// Deleted itself or through a deletion guide.
        /// </summary>
        public bool IsDeleted => IsExplicitDeleted || IsImplicitDeleted;

        /// <summary>
        /// Marked as deleted itself.
        /// </summary>
        public bool IsExplicitDeleted { get; private set; }

        /// <summary>
        /// Deleted because a deletion guide is deleted.
        /// </summary>
        public virtual bool IsImplicitDeleted => _deletionGuides.Any(g => g.IsDeleted);

        /// <summary>
        /// The time of the deletion; DateTime.MinValue while not deleted.
        /// </summary>
        public virtual DateTime TimeDeletion => IsExplicitDeleted
            ? _timeDeletion
            : _deletionGuides.Where(g => g.IsDeleted).Select(g => g.TimeDeletion).DefaultIfEmpty(_timeDeletion).Min();

        public virtual User UserDeletion => IsExplicitDeleted
            ? _userDeletion
            : _deletionGuides.Where(g => g.IsDeleted).OrderBy(g => g.TimeDeletion).Select(g => g.UserDeletion).FirstOrDefault();

        /// <summary>
        /// The object this one belongs to; null for none.
        /// </summary>
        internal virtual object ParentObject => Parent;

        /// <summary>
        /// Orders by id.
        /// </summary>
        public virtual int CompareTo(object obj) => obj is IIdObject other ? Id.CompareTo(other.Id) : 1;

        public void Delete(User user) => Delete(user, DateTime.Now);

        internal void Delete(User user, DateTime time)
        {
            _userDeletion = user;
            _timeDeletion = time;
            IsExplicitDeleted = true;
            Deleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The object counts as deleted as well once the guide is deleted.
        /// </summary>
        protected void AddImplicitDeletionGuide(IUserDeletableObject guide)
        {
            if (guide != null && !_deletionGuides.Contains(guide))
            {
                _deletionGuides.Add(guide);
            }
        }
    }
}
