namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        /// <summary>
        /// Whether the window can still be worked on: created and neither closed nor disposed.
        /// </summary>
        public bool CanAccess => IsHandleCreated && !IsDisposed && !Disposing;
    }
}
