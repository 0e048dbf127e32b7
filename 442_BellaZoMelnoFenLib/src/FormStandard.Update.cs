namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        /// <summary>
        /// The window starts a longer update of its content (a report it builds); EndUpdate ends it.
        /// </summary>
        public virtual void BeginUpdate()
        {
        }

        public virtual void EndUpdate()
        {
        }
    }
}
