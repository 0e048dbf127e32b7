using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Connectors.Lib
{
	/// <summary>
	/// Provide an interface for a contact connect to receive and manage contacts
	/// </summary>
	public interface IPluginContactConnector : IPlugin
	{
		#region Enumerations

		/// <summary>
		/// Get all contact from the system
		/// </summary>
		/// <returns>Enumeration of contacts</returns>
		IEnumerable<Contact> GetContacts();

		/// <summary>
		/// Get a contact from the system via its id
		/// </summary>
		/// <param name="id">Id</param>
		/// <returns>Contact</returns>
		Contact GetContact(string id);

		/// <summary>
		/// Create a contact
		/// </summary>
		/// <param name="contact">Contact</param>
		///<returns>Id of the contact</returns>
		string Create(Contact contact);

		/// <summary>
		/// Update a contact
		/// </summary>
		/// <param name="contact">Contact</param>
		void Update(Contact contact);

		/// <summary>
		/// Delete a contact
		/// </summary>
		/// <param name="contact">Contact</param>
		void Delete(Contact contact);

        /// <summary>
        /// Check if a change of the type of contact (person / organsiation) can be changed
        /// </summary>
        bool CanChangeType { get; }
		#endregion
	}
}
