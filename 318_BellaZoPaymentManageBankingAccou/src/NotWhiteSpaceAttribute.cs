using System;

namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// Marks a parameter: The argument (a text) must not be null, empty or white space only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NotWhiteSpaceAttribute : Attribute
    {
    }
}
