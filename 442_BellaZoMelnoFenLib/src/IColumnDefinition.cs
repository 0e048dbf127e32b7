namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A column of a list as exports see it: its name and its caption.
    /// </summary>
    public interface IColumnDefinition
    {
        string ColumnCaption { get; }

        string ColumnName { get; }
    }
}
