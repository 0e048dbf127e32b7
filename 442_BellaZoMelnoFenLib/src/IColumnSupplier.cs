namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Supplies columns (see <see cref="ColumnDefinition"/>) to lists.
    /// </summary>
    public interface IColumnSupplier
    {
    }
}
