namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        private int _updateLevel;

        /// <summary>
        /// True between BeginUpdate and EndUpdate.
        /// </summary>
        public bool Updating => _updateLevel > 0;

        /// <summary>
        /// The window starts a longer update of its content (a report it builds); EndUpdate ends it.
        /// </summary>
        public virtual void BeginUpdate()
        {
            _updateLevel++;
        }

        public virtual void EndUpdate()
        {
            if (_updateLevel > 0)
            {
                _updateLevel--;
            }
        }
    }
}
