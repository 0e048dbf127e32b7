using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// The view model base class to allow generic base types, a readable/editable switch,
    /// a valid flag and matching a filter to all members
    /// </summary>
    public abstract class ViewModel : TemplateModel
    {
        #region Fields

        /// <summary>
        /// Everything starts read-only and valid until a subclass or the user changes it.
        /// </summary>
        private bool _isReadOnly = true;
        private bool _isValid = true;
        private bool _complexStyle = true;

        #endregion Fields

        #region Constructors

        protected ViewModel()
        {
            IsReadOnly = true;
        }

        #endregion Constructors

        #region Properties

        public bool IsEditable
        {
            get { return Get<bool>(() => IsEditable); }
            set { Set(value, () => IsEditable); }
        }

        public bool IsModified
        {
            get { return Get<bool>(() => IsModified); }
            protected set { Set(value, () => IsModified); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly != value)
                {
                    _isReadOnly = value;
                    OnPropertyChanged(nameof(IsReadOnly));
                }
            }
        }

        public bool IsValid
        {
            get { return _isValid; }

            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }

        public ViewModel Parent { get; set; }

        public bool ComplexStyle
        {
            get { return _complexStyle; }
            set
            {
                if (_complexStyle != value)
                {
                    _complexStyle = value;
                    OnPropertyChanged(nameof(ComplexStyle));
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// IsEditable and IsReadOnly mirror each other; the setters raise the event only on change,
        /// so the pair settles after one round. Every property change also updates IsModified and
        /// IsValid.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(IsEditable):
                    IsReadOnly = !IsEditable;
                    break;

                case nameof(IsReadOnly):
                    IsEditable = !IsReadOnly;
                    break;
            }

            // This runs after each property change, including the constructor's IsReadOnly set,
            // before subclass state may be filled.
            UpdateIsModified();
            UpdateIsValid();
        }

        protected bool HaveAnyMatchIn(string filter, IEnumerable<string> strings)
        {
            return strings.Any(s => HaveMatchIn(filter, s));
        }

        /// <summary>
        /// Returns true, if the filter is null or whitespace or if the filter matches a
        /// non-whitespace part of s.
        /// </summary>
        protected bool HaveMatchIn(string filter, string s)
        {
            if (filter.IsNullOrWhiteSpace())
            {
                return true;
            }
            if (s.IsNullOrWhiteSpace())
            {
                return false;
            }
            // The match ignores case and looks for any substring, e.g. filter "ber" matches
            // "Berlin".
            return s.ToLower().Contains(filter.ToLower());
        }

        protected void UpdateIsModified()
        {
            this.IsModified = this.GetIsModified();
        }

        protected void UpdateIsValid()
        {
            this.IsValid = this.GetIsValid();
        }

        /// <summary>
        /// Restores original data.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Corrects/Sets all data to allow saving without problems.
        /// </summary>
        public abstract void Fix();

        /// <summary>
        /// Returns true if the base model is modified.
        /// </summary>
        protected abstract bool GetIsModified();

        /// <summary>
        /// Gets valid state.
        /// </summary>
        protected abstract bool GetIsValid();

        /// <summary>
        /// Returns true if any member matches the filter.
        /// </summary>
        public abstract bool IsMatch(string filter);

        #endregion Methods
    }
}
