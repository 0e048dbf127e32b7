// Stand-in for Subsembly's administration of FinTS contacts, written for this project from its
// callers (318 AddFinContact and EditFinContact); not the real library, whose wizard sets a contact
// up with a real bank. Here a plain dialog takes the access data and the contact is synchronised
// with the stand-in bank on this machine (FinDialog; in-process, no network) before it is taken.
using System;
using System.Windows.Forms;

namespace Subsembly.FinTS.Forms
{
    public sealed class FinAdmin
    {
        private readonly FinContactFolder _folder;

        /// <param name="folder">The contacts; a new contact is added to it.</param>
        /// <param name="banksFile">The bank directory of the real library; the stand-in bank needs none, so it is not read.</param>
        public FinAdmin(FinContactFolder folder, string banksFile)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        /// <summary>
        /// Asks for the access data of a new contact and synchronises it.
        /// </summary>
        /// <returns>The new, synchronised contact; null when the dialog was cancelled.</returns>
        public FinContact NewContact(IWin32Window owner)
        {
            var contact = new FinContact();
            using (var form = new FinContactForm("Neuer Bankkontakt", null, f => Synchronise(f, contact)))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return null;
            }

            _folder.Add(contact);
            return contact;
        }

        /// <summary>
        /// Lets the user change the contact's access data; on OK the contact takes them and the
        /// state of a new synchronisation, on cancel it stays as it was.
        /// </summary>
        public DialogResult EditContact(IWin32Window owner, FinContact contact)
        {
            var edited = new FinContact();
            edited.LoadXml(contact.SaveXml());
            using (var form = new FinContactForm("Bankkontakt bearbeiten", contact, f => Synchronise(f, edited)))
            {
                var result = form.ShowDialog(owner);
                if (result == DialogResult.OK)
                    contact.LoadXml(edited.SaveXml());
                return result;
            }
        }

        /// <summary>
        /// The dialog's check: the contact with the data entered must synchronise.
        /// </summary>
        private static string Synchronise(FinContactForm form, FinContact contact)
        {
            if (form.BankCode.Length == 0 || form.UserId.Length == 0)
                return "Bitte Bankleitzahl und Benutzerkennung angeben.";

            form.Apply(contact);
            try
            {
                using (var dialog = FinDialog.Open(contact))
                {
                    dialog.Synchronise();
                }

                return null;
            }
            catch (InvalidOperationException exception)
            {
                return exception.Message;
            }
        }
    }
}
