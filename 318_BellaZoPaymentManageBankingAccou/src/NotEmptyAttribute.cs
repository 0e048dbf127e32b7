using System;

namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// Marks a parameter: The argument (a collection) must hold at least one element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NotEmptyAttribute : Attribute
    {
    }
}
