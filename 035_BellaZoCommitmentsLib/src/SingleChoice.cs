using System;
using System.Collections.Generic;

namespace BellaZo.Commitments.Lib
{
    /// <summary>
    /// A choice of at most one of its options. Selecting raises <see cref="SelectedChanged"/>,
    /// and a change of the options (or of which of them are offered) raises
    /// <see cref="OptionsChanged"/>.
    /// </summary>
    public abstract class SingleChoice<T> where T : class
    {
        protected List<T> _options = new List<T>();

        private T _selected;

        public event EventHandler OptionsChanged;

        public event EventHandler SelectedChanged;

        public List<T> Options
        {
            get { return _options; }
            protected set
            {
                _options = value ?? new List<T>();
                OnOptionsChanged();
            }
        }

        public T Selected
        {
            get { return _selected; }
            set
            {
                if (!ReferenceEquals(value, _selected))
                {
                    _selected = value;
                    OnSelectedChanged();
                }
            }
        }

        public bool Contains(T option) => _options.Contains(option);

        protected void OnOptionsChanged() => OptionsChanged?.Invoke(this, EventArgs.Empty);

        protected void OnSelectedChanged() => SelectedChanged?.Invoke(this, EventArgs.Empty);
    }
}
