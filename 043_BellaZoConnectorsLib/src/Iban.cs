/*
 * Computes IBAN check digits with the mod-97 scheme and builds German IBANs from a bank code and
 * an account number. CalculateCheckSum removes spaces and checks the length, the check-digit
 * format and the country code. It then moves the country code plus "00" behind the remaining
 * characters, turns letters into two-digit numbers and reduces that digit string modulo 97 piece
 * by piece, because the string is far too long for an int. CreateIban builds a "DE" IBAN with
 * placeholder digits, passes it to CalculateCheckSum and puts the result in.
 */
using System;

namespace BellaZo.Connectors.Lib
{
    public static class Iban
    {
        public static int CalculateCheckSum(string iban)
        {
            var modIban = iban.Replace(" ", "");

            // Lengths are counted after spaces are removed. Anything outside 5 to 34 characters
            // yields -1, as do check digits that do not parse as an int and a country code that
            // Iso3166Country does not know; the code is compared exactly as given, without
            // upper-casing.
            if ((modIban.Length > 34) || (modIban.Length < 5))
                return -1;

            var countryCode = GetCountryCode(modIban);
            var checkSum = GetCheckSum(modIban);
            var numbersOnly = GetBankCodeNumberAndNumber(modIban);

            if (!IsNumeric(checkSum))
                return -1;
            if (!Iso3166Country.IsKnownAlpha2CountryCode(countryCode))
                return -1;

            // The stored check digits are ignored and replaced by "00" at the end, behind the
            // country code; for "DE" that tail becomes "131400" once IbanCleaner maps D to 13 and
            // E to 14. On this path the returned value lies between 1 and 98.
            var source = IbanCleaner(numbersOnly + countryCode + "00");
            var intMod = Modulo(source, 97);

            return 98 - intMod;
        }

        private static int Modulo(string sModulus, int iTeiler)
        {
            var sModPartLast = "";
            var sResult = "";
            var iPosBegin = 0;
            var iPositionCounter = 0;
            int iModPartTry;


            while (iPositionCounter <= sModulus.Length - 1)
            {
                // Digits are taken one at a time until the carried remainder joined with the new
                // digits reaches the divisor; after that only the remainder is carried on. Tracing
                // "12345" by 97: 123 leaves 26, 264 leaves 70, 705 leaves 26, so 26 is returned.
                iModPartTry = Int32.Parse(sModPartLast + sModulus.Substring(iPosBegin, iPositionCounter - iPosBegin + 1));
                if (iModPartTry >= iTeiler)
                {
                    var lTeilWert = iModPartTry / iTeiler;
                    var lModPart = iModPartTry - (lTeilWert * iTeiler);
                    sModPartLast = lModPart.ToString();
                    sResult = sResult + lTeilWert.ToString();
                    iPosBegin = iPositionCounter + 1;
                    iPositionCounter = iPosBegin;
                }
                else
                {
                    if (sResult != "")
                        sResult = sResult + "0";
                    iPositionCounter = iPositionCounter + 1;
                }
            }

            // Digits left after the loop are still below the divisor and are appended to the last
            // remainder. For "985", "98" leaves 1 and the unconsumed "5" gives "15", that is 15.
            // An empty input makes the final parse throw.
            if (iPosBegin <= sModulus.Length)
                sModPartLast = sModPartLast + sModulus.Substring(iPosBegin);

            return Int32.Parse(sModPartLast);
        }

        public static string CreateIban(String bankCodeNumber, String accountNumber)
        {
            var checkSum = "00";
            // The account number is zero-padded to ten digits, and the bank code is used as given.
            // If CalculateCheckSum returns -1, the IBAN keeps "00"; otherwise a result such as 7
            // is written as "07".
            accountNumber = accountNumber.PadLeft(10, '0');
            var iban = "DE" + checkSum + bankCodeNumber + accountNumber;
            var checkResult = CalculateCheckSum(iban);
            if (checkResult >= 0 && checkResult < 100)
            {
                checkSum = checkResult.ToString().PadLeft(2, '0');
                iban = "DE" + checkSum + bankCodeNumber + accountNumber;
            }
            return iban;
        }

        private static string IbanCleaner(string iban)
        {
            for (var zchn = 65; zchn <= 90; zchn++)
            {
                // Maps 'A' (65) to 10 through 'Z' (90) to 35. Only upper-case letters are
                // replaced, so any other non-digit left in the string makes Int32.Parse in Modulo
                // throw FormatException.
                var iUmwandelZahl = zchn - 64 + 9;
                var sUmwandelChar = ((char) zchn).ToString();
                iban = iban.Replace(sUmwandelChar, iUmwandelZahl.ToString());
            }
            return iban;
        }

        private static string GetBankCodeNumberAndNumber(string iban)
        {
            return iban.Substring(4).ToUpper();
        }

        private static string GetCheckSum(string iban)
        {
            return iban.Substring(2, 2).ToUpper();
        }

        private static string GetCountryCode(string iban)
        {
            return iban.Substring(0, 2);
        }

        private static bool IsNumeric(string value)
        {
            int n;
            return int.TryParse(value, out n);
        }
    }
}
