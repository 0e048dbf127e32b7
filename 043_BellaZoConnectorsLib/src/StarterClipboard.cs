/*
 * Copies the communication value to the clipboard and then shows it in a message box with a
 * copied-to-clipboard caption.
 */
using System.Windows;
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public sealed class StarterClipboard : Starter
    {
        public override void Start(ViewModelCommunication communication)
        {
            Clipboard.SetText(communication.Value);
            MessageBox.Show(communication.Value, Resources.MessageCaptionCopiedToClipboard, MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
        }
    }
}
