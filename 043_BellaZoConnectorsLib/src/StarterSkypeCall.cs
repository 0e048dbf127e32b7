/*
 * Places a call through a running Skype client via its COM library, to either a Skype name or a
 * phone number. If no client is running, nothing happens, and any exception is traced and shown in
 * a message box.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// A starter that tries to call a number or skype name using skype.
    /// </summary>
    /// <seealso cref="BellaZo.Connectors.Lib.Starter" />
    public sealed class StarterSkypeCall : Starter
    {
        public override void Start(ViewModelCommunication communication)
        {
            try
            {
                SKYPE4COMLib.Skype skype = new SKYPE4COMLib.Skype();
                if (skype.Client.IsRunning)
                {
                    // Non-Skype numbers are only dialled when the profile balance is above zero;
                    // Skype names are dialled regardless of the balance.
                    if (skype.CurrentUserProfile.Balance > 0
                     || communication.Type == CommunicationType.Skype)
                    {
                        string target = communication.Type == CommunicationType.Skype
                            ? communication.Value
                            : communication.Value.Replace(" ", "").Replace("-", "");

                        // A single ongoing call is put on hold before the new one is placed.
                        if (skype.ActiveCalls.Count == 1)
                            skype.ActiveCalls[0].Hold();

                        skype.PlaceCall(target);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                System.Windows.MessageBox.Show("Es konnte kein Anruf gestartet werden:\n" + ex.Message);
            }
        }
    }
}
