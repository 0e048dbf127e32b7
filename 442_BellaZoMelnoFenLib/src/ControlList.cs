namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A list of the application: the objects in columns of a ListView filling the control (the one
    /// a drag and drop over the control hits), optionally with check boxes, ordered by a column.
    /// </summary>
    public class ControlList : ControlUserDeletableObjectList
    {
    }
}
