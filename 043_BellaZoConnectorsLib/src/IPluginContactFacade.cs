using System;
using System.Collections.Generic;

using MelnoFen.Kernel.Interfaces;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Connectors.Lib
{
	/// <summary>
	/// Provide an interface to access a contact adapter
	/// </summary>
	public interface IPluginContactFacade : IPluginContactConnector
	{
		#region Methods

        /// <summary>
        /// Try to create a contact
        /// </summary>
        /// <param name="contact">Contact</param>
        /// <returns>Id of the contact</returns>
        string TryCreate(Contact contact);

        /// <summary>
		/// Try to update a contact
		/// </summary>
		/// <param name="contact">Contact</param>
		void TryUpdate(Contact contact);

		/// <summary>
		/// Try to delete a contact
		/// </summary>
		/// <param name="contact">Contact</param>
		void TryDelete(Contact contact);

        /// <summary>
        /// Connect a contact with an account
        /// </summary>
        /// <param name="contact">Contact</param>
        /// <param name="account">Account</param>
        void Connect(Contact contact, IAccount account);

        /// <summary>
        /// Connect a contact with a mandatory client
        /// </summary>
        /// <param name="contact">Contact</param>
        /// <param name="mandatoryClient">Mandatory client</param>
        void Connect(Contact contact, IMandatoryClient mandatoryClient);

        /// <summary>
        /// Release a contact from an account
        /// </summary>
        /// <param name="account">Account</param>
        void Release(IAccount account);

        /// <summary>
        /// Release a contact from a mandatory client
        /// </summary>
        /// <param name="mandatoryClient">Mandatory client</param>
        void Release(IMandatoryClient mandatoryClient);

        /// <summary>
        /// Get a contact from an account
        /// </summary>
        /// <param name="account">Account</param>
        /// <returns>Contact</returns>
        Contact GetContact(IAccount account);

        /// <summary>
        /// Get a contact from a mandatory client
        /// </summary>
        /// <param name="mandatoryClient">Mandatory client</param>
        /// <returns>Contact</returns>
        Contact GetContact(IMandatoryClient mandatoryClient);

        /// <summary>
        /// Get all available contact mappings
        /// </summary>
        /// <returns>List of mappings</returns>
        Dictionary<IAccount, Contact> GetAvailableAccountContactMappings();
        #endregion

        #region Events

        /// <summary>
        /// Called when a mandatory client had been released
        /// </summary>
        event EventHandler<TypedEventArgs<IMandatoryClient>> ReleasedMandatoryClient;

        /// <summary>
        /// Called when a mandatory client had been connected
        /// </summary>
        event EventHandler<TypedEventArgs<IMandatoryClient>> ConnectedMandatoryClient;

        /// <summary>
        /// Called when an account had been released
        /// </summary>
        event EventHandler<TypedEventArgs<IAccount>> ReleasedAccount;

        /// <summary>
        /// Called when an account had been connected
        /// </summary>
        event EventHandler<TypedEventArgs<IAccount>> ConnectedAccount;
        #endregion
    }
}
