namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// How the entries of a <see cref="ComboBoxMelnoFen"/> are drawn, as its designer code sets it.
    /// </summary>
    public enum DrawModeEnum
    {
        Normal,
        OwnerDrawFixed,
        OwnerDrawVariable
    }
}
