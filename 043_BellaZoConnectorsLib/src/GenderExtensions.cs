/*
 * Maps a gender to German salutation text: Frau, Herr, or Guten Tag for diverse, and an empty
 * string for any other value.
 */
namespace BellaZo.Connectors.Lib
{
    public static class GenderExtensions
    {
        public static string CommonSalutation(this Gender gender)
        {
            if (gender == Gender.Female)
            {
                return "Frau";
            }
            return gender == Gender.Male ? "Herr" : (gender == Gender.Diverse ? "Guten Tag" : string.Empty);
        }
    }
}
