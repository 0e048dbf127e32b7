using System.Text;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Amounts in German words for the receipts (e.g. 1234 gives "eintausendzweihundertvierunddreißig").
    /// Internal to this part: a public BellaZo.Base.Lib.Util would collide with BellaZo.MelnoFen.Lib.Util
    /// wherever both namespaces are used.
    /// </summary>
    internal static class Util
    {
        private static readonly string[] _ones = { "null", "ein", "zwei", "drei", "vier", "fünf", "sechs", "sieben", "acht", "neun", "zehn", "elf", "zwölf", "dreizehn", "vierzehn", "fünfzehn", "sechzehn", "siebzehn", "achtzehn", "neunzehn" };

        private static readonly string[] _tens = { "", "", "zwanzig", "dreißig", "vierzig", "fünfzig", "sechzig", "siebzig", "achtzig", "neunzig" };

        /// <summary>
        /// The number in German words: "null", "eins", "einundzwanzig", "einhunderteins",
        /// "zwei Millionen dreihunderttausend", negative numbers with "minus".
        /// </summary>
        public static string ToString(int number)
        {
            if (number == 0)
            {
                return "null";
            }

            var sb = new StringBuilder();
            long rest = number;
            if (rest < 0)
            {
                sb.Append("minus ");
                rest = -rest;
            }

            var billions = rest / 1000000000;
            var millions = rest / 1000000 % 1000;
            var thousands = rest / 1000 % 1000;
            var below = rest % 1000;
            if (billions > 0)
            {
                sb.Append(billions == 1 ? "eine Milliarde" : BelowThousand(billions) + " Milliarden");
            }

            if (millions > 0)
            {
                if (billions > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(millions == 1 ? "eine Million" : BelowThousand(millions) + " Millionen");
            }

            if (thousands > 0 || below > 0)
            {
                if (billions > 0 || millions > 0)
                {
                    sb.Append(' ');
                }

                if (thousands > 0)
                {
                    sb.Append(BelowThousand(thousands) + "tausend");
                }

                if (below > 0)
                {
                    // A trailing one is spoken "eins" ("einhunderteins"), inside a number "ein".
                    sb.Append(BelowThousand(below) + (below % 100 == 1 ? "s" : string.Empty));
                }
            }

            return sb.ToString();
        }

        private static string BelowThousand(long number)
        {
            var hundreds = number / 100;
            var rest = number % 100;
            var result = hundreds > 0 ? _ones[hundreds] + "hundert" : string.Empty;
            if (rest >= 20)
            {
                result += (rest % 10 > 0 ? _ones[rest % 10] + "und" : string.Empty) + _tens[rest / 10];
            }
            else if (rest > 0)
            {
                result += _ones[rest];
            }

            return result;
        }
    }
}
