/*
 * Links a contact, given as a string, to an account. The account is required and checked in the
 * constructor, and neither value can be changed from outside after construction.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class ContactAccountLink : UserDeletableObject, IContactAccountLink
    {
        public ContactAccountLink(string contact, IAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            Contact = contact;
            Account = account;
        }

        public IAccount Account { get; private set; }

        public string Contact { get; private set; }
    }
}
