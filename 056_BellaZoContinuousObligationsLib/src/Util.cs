/*
 * Doubles each ampersand, so "A&B" becomes "A&&B" and displays literally.
 */
using System;

namespace BellaZo.ContinuousObligations.Lib
{
    public static class Util
    {
        public static String FixMnemonic(string s)
        {
            return s.Replace("&", "&&");
        }
    }
}
