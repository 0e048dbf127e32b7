namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// How a window takes the objects of a method marked with <see cref="AddDataAttribute"/>.
    /// </summary>
    public enum AddDataEnum
    {
        Add,
        AddRange,
        AfterUpdate,
        Available,
        BeforeShown,
        Block,
        ClearAndAdd,
        DelegateToExecuteWhenReady,
        DemandRefresh,
        Dynamic,
        Foreground,
        Lock,
        MandatoryClient,
        Multiple,
        New,
        NoAdd,
        NoFocus,
        OneToOne,
        OnlyChoose,
        Optional,
        Range,
        Recreate,
        Replace,
        ResetData,
        Sequence,
        Single,
        Static,
        Subordinate,
        TEMPLATE,
        Update,
        User,
        Users,
        Values
    }
}
