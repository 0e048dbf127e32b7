// Stand-in for Subsembly's script that synchronises a contact with its bank, written for this
// project from its caller (318 SyncFinContact keeps the contact's new state only when IsSynchronised
// is true afterwards); not the real library. A real bank cannot be had here: the contact is
// synchronised through FinDialog with the stand-in bank on this machine (in-process, no network).
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Subsembly.FinTS.Forms
{
    public static class FinScriptSyncContact
    {
        /// <summary>
        /// Synchronises the contact; a failure (no bank of its bank code, unknown user id) is traced
        /// and leaves the contact not synchronised.
        /// </summary>
        /// <returns>True when synchronised.</returns>
        public static bool Execute(Form owner, FinContact contact)
        {
            try
            {
                using (var dialog = FinDialog.Open(contact))
                {
                    dialog.Synchronise();
                }

                return true;
            }
            catch (InvalidOperationException exception)
            {
                Trace.WriteLine(exception.Message);
                contact.IsSynchronised = false;
                return false;
            }
        }
    }
}
