/*
 * Turns a bool into the German words for yes and no, for display.
 */
namespace BellaZo.MelnoFen.Lib
{
    public static class BoolExtension
    {
        public static string ToYesNoString(this bool value) => value ? "Ja" : "Nein";
    }
}
