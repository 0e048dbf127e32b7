/*
 * Shows modal error boxes with resource texts saying that deleting or saving a contact is not
 * supported.
 */
using System.Windows.Forms;
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public static class Messages
    {
        public static void ShowDeleteNotSupportedMessage(Contact contact)
        {
            MessageBox.Show(Resources.MessageErrorTextDeleteNotSupported,
                Resources.MessageErrorCaptionDeleteNotSupported, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowSaveNotSupportedMessage(Contact contact)
        {
            MessageBox.Show(Resources.MessageErrorTextSaveNotSupported,
                Resources.MessageErrorCaptionSaveNotSupported, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
