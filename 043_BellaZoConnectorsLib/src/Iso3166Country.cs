/*
 * Holds country names and two-letter codes parsed once from an embedded resource, and answers
 * lookups in both directions. The static constructor fills the shared list before any member is
 * used. Each lookup scans the list linearly, comparing names case-insensitively through ToLower
 * and codes exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class Iso3166Country
    {
        private static readonly List<Iso3166Country> _Countries;

        static Iso3166Country()
        {
            _Countries = new List<Iso3166Country>();
            TextReader reader = new StringReader(Properties.Resources.ISO_3166_1_ALPHA_2);
            string line = reader.ReadLine();
            while (line != null)
            {
                // Lines starting with "#" are skipped. The rest are split on ';', the trimmed
                // first field becomes the name and the second the code, and a line is kept only
                // with a non-empty name and a code of exactly two characters. Fields past the
                // second are ignored.
                if (!line.StartsWith("#"))
                {
                    string[] parts = line.Split(';');
                    if (parts.Length >= 2)
                    {
                        string name = parts[0].Trim();
                        string alpha2 = parts[1].Trim();
                        if ((name.Length > 0) && (alpha2.Length == 2))
                            _Countries.Add(new Iso3166Country
                            {
                                Name = name,
                                Alpha2 = alpha2
                            });
                    }
                }
                line = reader.ReadLine();
            }
            reader.Close();
        }

        public string Alpha2 { get; private set; }
        public string Name { get; private set; }

        public static string GetAlpha2CountryCode(string country)
        {
            if (!IsKnownCountry(country))
                return string.Empty;
            var toCompare = country.ToLower();
            // When several entries share a name, First returns the earliest one in resource order.
            return _Countries.First(c => c.Name.ToLower() == toCompare).Alpha2;
        }

        public static IEnumerable<Iso3166Country> GetCountries()
        {
            // Callers get a read-only wrapper over the shared list, not a copy of it.
            return _Countries.AsReadOnly();
        }

        public static string GetCountryName(string alpha2Code)
        {
            if (!IsKnownAlpha2CountryCode(alpha2Code))
                return string.Empty;
            return _Countries.First(c => c.Alpha2 == alpha2Code).Name;
        }

        public static bool IsKnownCountry(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            var toCompare = name.ToLower();
            return _Countries.Any(c => c.Name.ToLower() == toCompare);
        }

        public static bool IsKnownAlpha2CountryCode(string alpha2Code)
        {
            if (string.IsNullOrEmpty(alpha2Code))
                return false;
            return _Countries.Any(c => c.Alpha2 == alpha2Code);
        }
    }
}
