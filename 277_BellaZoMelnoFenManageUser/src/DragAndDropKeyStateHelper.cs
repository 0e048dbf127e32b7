namespace BellaZo.MelnoFen.ManageUser
{
    /// <summary>
    /// Reads the key state of a drag and drop (DragEventArgs.KeyState).
    /// </summary>
    internal static class DragAndDropKeyStateHelper
    {
        private const int _KEY_STATE_CTRL = 8;

        public static bool IsKeyCtrlPressed(int keyState) => (keyState & _KEY_STATE_CTRL) == _KEY_STATE_CTRL;
    }
}
