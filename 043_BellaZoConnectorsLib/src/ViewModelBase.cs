/*
 * Base for view models that edit one item of type T at a list position, keeping the item as
 * Original together with its original position. Subclasses fill their fields from Original or
 * clear them, and rebuild an item through Create. The item counts as modified when there is no
 * Original, when the position has moved, or when Original.Equals(Create()) is false. Fix commits
 * the current state as the new Original, and Reset returns to it.
 */
using System;
using System.ComponentModel;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public abstract class ViewModelBase<T> : ViewModel, IDataErrorInfo where T : class
    {
        private bool _default;

        private int _originalPosition;
        protected ViewModelBase(int position, T t)
        {
            Condition.ArgumentIsNotNull(t, "t");
            Condition.ArgumentIsInRangeIf(position, position >= 0, "position");
            Original = t;
            _originalPosition = position;
            _position = position;
            // Init runs here before any derived constructor body, so fields that a subclass
            // assigns in its own constructor are still unset during this first pass.
            Init();
        }

        protected ViewModelBase()
        {
            Init();
        }

        public bool Default
        {
            get { return _default; }
            set
            {
                if (_default != value)
                {
                    _default = value;
                    OnPropertyChanged("Default");
                }
            }
        }

        #region IDataErrorInfo Members

        public abstract string this[string propertyName] { get; }

        public string Error
        {
            get { return null; }
        }

        #endregion

        protected abstract void Clear();

        public abstract T Create();

        protected abstract void Fill();

        public override void Fix()
        {
            Original = Create();
            _originalPosition = _position;
            UpdateIsModified();
        }

        protected override bool GetIsModified()
        {
            if (Original == null)
                return true;
            if (_originalPosition != _position)
                return true;

            return !Original.Equals(Create());
        }

        public override void Reset()
        {
            // The position is restored through the field, so no Position change notification is
            // raised.
            _position = _originalPosition;
            Init();
            UpdateIsModified();
        }

        protected void Init()
        {
            if (Original != null)
                Fill();
            else
                Clear();
            UpdateIsModified();
            UpdateIsValid();
        }

        public T Original { get; private set; }

        private int _position;
        public int Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged("Position");
                }
            }
        }
    }
}
