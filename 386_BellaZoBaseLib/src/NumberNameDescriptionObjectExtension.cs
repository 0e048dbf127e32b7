using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Number, name and description of an object shown in a <see cref="ControlNumberNameDescription"/>
    /// and compared with what the control holds.
    /// </summary>
    public static class NumberNameDescriptionObjectExtension
    {
        public static bool IsNumberNameDescriptionModifiedIn(this INumberNameDescriptionObject obj, ControlNumberNameDescription control)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            Condition.ArgumentIsNotNull(control, nameof(control));
            return obj.Number != control.DisplayNumber || obj.Name != control.DisplayName || obj.Description != control.DisplayDescription;
        }

        public static void WriteNumberNameDescriptionTo(this INumberNameDescriptionObject obj, ControlNumberNameDescription control)
        {
            Condition.ArgumentIsNotNull(obj, nameof(obj));
            Condition.ArgumentIsNotNull(control, nameof(control));
            control.Set(obj);
        }
    }
}
