namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Kind of an assessment item (stored as its number): None is the exclusive inventory card,
    /// which has no main account; Main the main item of a proceeding; Preliminary, BreakCondition
    /// and ParallelClosing the subordinate items (supplements) below a main item.
    /// </summary>
    public enum ContainerType
    {
        None = 0,
        Main = 1,
        Preliminary = 2,
        BreakCondition = 3,
        ParallelClosing = 4,
    }
}
