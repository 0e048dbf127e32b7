namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The objects of the control's context as its rows and cells are selected.
    /// </summary>
    public partial class ControlStandard
    {
        /// <summary>
        /// Removes every object from the context.
        /// </summary>
        protected void ClearContext()
        {
            Context.Clear();
        }

        /// <summary>
        /// Puts the object into the context in place of the objects of its type; null is left out.
        /// </summary>
        protected void SetContext<T>(T value)
        {
            if (value != null)
            {
                Context.Set(value);
            }
        }
    }
}
