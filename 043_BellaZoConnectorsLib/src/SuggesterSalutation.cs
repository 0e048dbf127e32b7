/*
 * Builds German salutation texts from contact data. One method builds a full letter opening from
 * contact type, gender, title, academic degree and names. The other gives a short form that, for
 * individuals, defers to the gender's own common salutation. Both return an empty string rather
 * than null when nothing applies.
 */
using System;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Suggests source for a salutation text for a letter.
    /// </summary>
    public static class SuggesterSalutation
    {
        public static string SuggestSalutationLetter(ContactType type, Gender? gender, string title, string academicDegrees, string lastName, string foreName)
        {
            // Organisations get the fixed plural opening whatever the other arguments are. A blank
            // last name yields an empty string, so no half-built salutation is returned.
            if (type == ContactType.Organisation)
            {
                return "Sehr geehrte Damen und Herren";
            }
            else if (string.IsNullOrWhiteSpace(lastName))
            {
                return string.Empty;
            }
            else
            {
                string salutation = string.Empty;

                // An unset gender gets the slash form that covers both genders; Diverse and
                // Unknown leave the prefix empty.
                if (!gender.HasValue)
                {
                    salutation = "Sehr geehrte/r";
                }
                else if (gender == Gender.Male)
                {
                    salutation = "Sehr geehrter";
                }
                else if (gender == Gender.Female)
                {
                    salutation = "Sehr geehrte";
                }

                if (!string.IsNullOrWhiteSpace(title))
                {
                    salutation = salutation + " " + title.Trim();
                }

                // Only one degree is added, and "Prof" wins over "Dr."; both checks are
                // case-sensitive substring tests. Example: Male, no title, degrees "Prof. Dr.",
                // last name " Muster " gives "Sehr geehrter Professor Muster".
                if (!string.IsNullOrWhiteSpace(academicDegrees))
                {
                    if (academicDegrees.Contains("Prof"))
                    {
                        salutation += " Professor";
                    }
                    else if (academicDegrees.Contains("Dr."))
                    {
                        salutation += " Dr.";
                    }
                }

                // Male, female and unset gender use the last name only, e.g. "Sehr geehrter Dr. Müller". Diverse
                // and Unknown use fore and last name untrimmed, since no gendered prefix exists
                // for them.
                if (!gender.HasValue || gender == Gender.Female || gender == Gender.Male)
                {
                    if (!string.IsNullOrWhiteSpace(lastName))
                    {
                        salutation = salutation + " " + lastName.Trim();
                    }
                }
                else if (gender == Gender.Diverse || gender == Gender.Unknown)
                {
                    if (!string.IsNullOrEmpty(foreName))
                    {
                        salutation = salutation + " " + foreName;
                    }
                    if (!string.IsNullOrEmpty(lastName))
                    {
                        salutation = salutation + " " + lastName;
                    }
                }

                return salutation;
            }
        }

        /// <summary>
        /// Individuals get the gender's common salutation; organisations and any other contact type
        /// get an empty string.
        /// </summary>
        public static string SuggestSalutation(ContactType contactType, Gender gender)
        {
            switch (contactType)
            {
                case ContactType.Organisation:
                    return string.Empty;
                case ContactType.Individual:
                    return gender.CommonSalutation();
                default:
                    return string.Empty;
            }
        }
    }
}
