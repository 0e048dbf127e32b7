// Stand-in for Subsembly's account type class, written for this project from its callers (318
// compares a banking account's class with the contact's accounts); not the real library. The
// values are the account kind groups of the FinTS standard (kind 1-9 current accounts, 10-19
// savings, and so on).
namespace Subsembly.FinTS
{
    public enum FinAcctTypeClass
    {
        Unknown = 0,
        Current = 1,
        Savings = 10,
        TimeDeposit = 20,
        Securities = 30,
        Loan = 40,
        CreditCard = 50,
        Funds = 60,
        HomeSavings = 70,
        Insurance = 80,
        Other = 90
    }
}
