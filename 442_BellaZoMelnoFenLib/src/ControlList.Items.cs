namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlList
    {
        /// <summary>
        /// Selecting more than one object at a time.
        /// </summary>
        public bool MultiSelect
        {
            get { return _list.MultiSelect; }
            set { _list.MultiSelect = value; }
        }

        /// <summary>
        /// Adds one object of any kind (see AddRange).
        /// </summary>
        public void Add(object obj)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            AddRange(new[] { obj });
        }

        public void Clear() => _list.Clear();

        public bool Contains(object obj) => _list.Contains(obj);
    }
}
