/*
 * Formats a contact's name and an address, either as a multi-line block for letters or as a single
 * line joined with " * ". The header depends on the contact type: individuals get their salutation
 * and name, and every other type gets the contact's Name. The block and line forms share
 * GetStreetOrPostOffice and GetZipCodeAndCity for the address part. An academic degree goes in
 * front of the name in a block only when it contains one of the words in the
 * AcademicDegreesSubstitutingSalutations resource, but it always goes in front of the name in a
 * line.
 */
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public sealed class AddressStringBuilder
    {
        /// <summary>
        /// Placed between the header, the street or box, and the zip code with city in the
        /// single-line form.
        /// </summary>
        private const string _ADDRESS_PART_SEPARATOR = " * ";
        private readonly Contact _contact;

        public AddressStringBuilder(Contact contact)
        {
            _contact = contact;
        }

        public string GetAddressBlock()
        {
            return GetAddressBlock(_contact.PostAddress);
        }

        public string GetAddressBlock(Address address)
        {
            var headerBlock = GetHeaderBlock();
            // With no address, only the name header is returned and no address lines are appended.
            if (address == null)
            {
                return headerBlock;
            }
            return headerBlock + Environment.NewLine + GetUniversalAddressBlock(address);
        }

        /// <summary>
        /// Stacks the contact header, a line naming the given person, and the address lines, in
        /// that order.
        /// </summary>
        public string GetAddressBlock(Address address, Person person)
        {
            return GetHeaderBlock() + Environment.NewLine + GetHeaderBlock(person) + Environment.NewLine +
                   GetUniversalAddressBlock(address);
        }

        public string GetAddressLine()
        {
            return GetAddressLine(_contact.PostAddress);
        }

        public string GetAddressLine(Address address)
        {
            var headerLine = GetHeaderLine();
            if (address == null)
            {
                return headerLine;
            }
            // Blank parts are dropped so the line has no empty segments; for header "Dr Anna Roe",
            // street "Main 1" and zip code with city "12345 Town" the result is "Dr Anna Roe *
            // Main 1 * 12345 Town".
            var parts = new[] {headerLine, GetStreetOrPostOffice(address), GetZipCodeAndCity(address) }
                .WhereNot(string.IsNullOrWhiteSpace);
            return parts.Aggregate((name, part) => name + _ADDRESS_PART_SEPARATOR + part);
        }

        private string GetHeaderBlock()
        {
            return _contact.Type == ContactType.Individual ? GetHeaderBlockIndividual() : _contact.Name;
        }

        /// <summary>
        /// Puts the degree in front only when it replaces a salutation and a forename is present;
        /// otherwise gives the forename and surname, or the salutation and surname when there is no
        /// forename.
        /// </summary>
        private static string GetHeaderBlock(Person person)
        {
            if (!string.IsNullOrWhiteSpace(person.AcademicDegree) && IsSalutationSubstituting(person.AcademicDegree) &&
                !string.IsNullOrWhiteSpace(person.Forename))
            {
                return person.AcademicDegree + " " + person.Forename + " " + person.Surname;
            }

            return !string.IsNullOrWhiteSpace(person.Forename)
                ? person.Forename + " " + person.Surname
                : person.Salutation + " " + person.Surname;
        }

        /// <summary>
        /// A non-blank salutation goes on its own line above the name.
        /// </summary>
        private string GetHeaderBlockIndividual()
        {
            return (string.IsNullOrWhiteSpace(_contact.Salutation)
                       ? ""
                       : _contact.Salutation + Environment.NewLine) + GetIndividualName();
        }

        private string GetHeaderLine()
        {
            return _contact.Type == ContactType.Individual ? GetHeaderLineIndividual() : _contact.Name;
        }

        /// <summary>
        /// Unlike the block form, any non-blank degree is included here, and blank parts are
        /// skipped, so the words never get doubled spaces.
        /// </summary>
        private string GetHeaderLineIndividual()
        {
            var parts = new[] {_contact.AcademicDegree, _contact.Forename, _contact.Surname}.WhereNot(string.IsNullOrWhiteSpace);
            return parts.Aggregate((name, part) => name + " " + part);
        }

        /// <summary>
        /// With no forename only the surname is returned, because the salutation is already on the
        /// line above.
        /// </summary>
        private string GetIndividualName()
        {
            if (!string.IsNullOrWhiteSpace(_contact.AcademicDegree) &&
                IsSalutationSubstituting(_contact.AcademicDegree) && !string.IsNullOrWhiteSpace(_contact.Forename))
            {
                return _contact.AcademicDegree + " " + _contact.Forename + " " + _contact.Surname;
            }

            return !string.IsNullOrWhiteSpace(_contact.Forename)
                ? _contact.Forename + " " + _contact.Surname
                : _contact.Surname;
        }

        private static string GetStreetOrPostOffice(Address address)
        {
            return address.IsPostOfficeBox ? address.PostOfficeBox : address.Street;
        }

        private static string GetUniversalAddressBlock(Address address)
        {
            // The country is added as a third line only when it is not blank.
            var universalBlock = GetStreetOrPostOffice(address) + Environment.NewLine + GetZipCodeAndCity(address);
            if (!string.IsNullOrWhiteSpace(address.Country))
            {
                universalBlock += Environment.NewLine + address.Country;
            }
            return universalBlock;
        }

        private static string GetZipCodeAndCity(Address address)
        {
            return address.ZipCode + " " + address.City;
        }

        private static bool IsSalutationSubstituting(string academicDegree)
        {
            // Splits the resource text on spaces and checks whether the degree contains any of
            // those words as a substring.
            return Resources.AcademicDegreesSubstitutingSalutations.Split(' ').Any(academicDegree.Contains);
        }
    }
}
