namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The state of an instruction in an export: prepared (checked and ready), success (built or
    /// sent), transmitted (its file written), canceled (left out before the export) or failure.
    /// </summary>
    public enum ExportState
    {
        Prepared,
        Canceled,
        Success,
        Failure,
        Transmitted
    }
}
