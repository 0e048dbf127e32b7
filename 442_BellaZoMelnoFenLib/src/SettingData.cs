namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// One value of a <see cref="Setting"/> at its array index.
    /// </summary>
    public class SettingData : UserCreatedObject
    {
        public SettingData(Setting parent, int arrayIndex, string value)
        {
            Condition.ArgumentIsNotNull(parent, nameof(parent));
            Parent = parent;
            ArrayIndex = arrayIndex;
            Value = value;
        }

        public int ArrayIndex { get; }

        public Setting Parent { get; }

        public string Value { get; }
    }
}
