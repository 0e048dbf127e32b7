using System;

namespace BellaZo.MelnoFen.Lib
{
    public partial class ControlExtensionContextContainer
    {
        /// <summary>
        /// A page changed its state (edits, status); the argument is the page.
        /// </summary>
        public event EventHandler<TypedEventArgs<IExtensionContext>> StateChanged;

        /// <summary>
        /// Shows the pages of the object again, e.g. after the object changed elsewhere.
        /// </summary>
        public void UpdateExtensions(bool keepModified) => Set(_current, keepModified, false, true);

        private void OnStateChanged(IExtensionContext extension) => StateChanged?.Invoke(this, new TypedEventArgs<IExtensionContext>(extension));
    }
}
