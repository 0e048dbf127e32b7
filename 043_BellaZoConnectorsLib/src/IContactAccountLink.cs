using System;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Provide information about the link of a contact and account
    /// </summary>
    public interface IContactAccountLink : IUserDeletableObject
    {
        #region Properties

        /// <summary>
        /// Get the contact
        /// </summary>
        String Contact { get; }

        /// <summary>
        /// Get the account
        /// </summary>
        IAccount Account { get; }
        #endregion
    }
}
