/*
 * Links a contact, given as a string, to a mandatory client. The client must not be null, and the
 * constructor throws ArgumentNullException if it is; neither value can be changed from outside
 * afterwards.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class ContactMandatoryClientLink : UserDeletableObject, IContactMandatoryClientLink
    {
        public ContactMandatoryClientLink(string contact, IMandatoryClient mandatoryClient)
        {
            if (mandatoryClient == null)
            {
                throw new ArgumentNullException(nameof(mandatoryClient));
            }
            Contact = contact;
            MandatoryClient = mandatoryClient;
        }

        public string Contact { get; private set; }

        public IMandatoryClient MandatoryClient { get; private set; }
    }
}
