using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// A class of DATEV accounts: the accounts of a type whose numbers begin with Number.
    /// </summary>
    public class DatevAccountClass : UserDeletableObject, IDatevAccountClass
    {
        public DatevAccountClass(string number, string name, DatevAccountType accountType)
        {
            Number = number;
            Name = name;
            AccountType = accountType;
        }

        public DatevAccountType AccountType { get; }

        public string Description => string.Empty;

        public string Name { get; }

        public string Number { get; }

        public override string ToString() => string.IsNullOrEmpty(Name) ? Number : Number + " " + Name;
    }
}
