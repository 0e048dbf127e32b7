using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using System;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Provide information about the link of a contact and a mandatory client
    /// </summary>
    public interface IContactMandatoryClientLink : IUserDeletableObject
    {
        #region Properties

        /// <summary>
        /// Get the contact
        /// </summary>
        String Contact { get; }

        /// <summary>
        /// Get the mandatory Client
        /// </summary>
        IMandatoryClient MandatoryClient { get; }
        #endregion
    }
}
