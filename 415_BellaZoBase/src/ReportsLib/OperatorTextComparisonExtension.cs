/*
 * Tests text against a value using the chosen comparison operator, ignoring case for every
 * operator.
 */
using System;
using System.Linq;

namespace BellaZo.Base.ReportsLib
{
  public static class OperatorTextComparisonExtension
  {
    /// <summary>
    /// IsEqual compares ignoring case under the current culture. The other operators lowercase both
    /// sides first, so "Invoice 12" contains "INV" and begins with "inv". Any unhandled operator
    /// returns false.
    /// </summary>
    public static bool GetFilter(this OperatorTextComparison operatorTextComparison, string text, string value)
    {
      switch (operatorTextComparison)
      {
        case OperatorTextComparison.IsEqual:
          return string.Equals(text, value, StringComparison.CurrentCultureIgnoreCase);
        case OperatorTextComparison.Contains:
          return text.ToLower().Contains(value.ToLower());
        case OperatorTextComparison.BeginsWith:
          return text.ToLower().StartsWith(value.ToLower());
        case OperatorTextComparison.EndsWith:
          return text.ToLower().EndsWith(value.ToLower());
        case OperatorTextComparison.NotContains:
          return !text.ToLower().Contains(value.ToLower());
      }
      return false;
    }
  }
}
