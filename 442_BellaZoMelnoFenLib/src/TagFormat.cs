namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The format in which the value of a tag is entered or shown.
    /// </summary>
    public enum TagFormat
    {
        Text,
        Date,
        Numeric,
        Checkbox,
        Note
    }
}
