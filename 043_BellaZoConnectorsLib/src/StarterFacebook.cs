/*
 * Appends the value to the Facebook site address and starts it as a process.
 */
using System.Diagnostics;
using System.Windows;
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public sealed class StarterFacebook : Starter
    {
        public override void Start(ViewModelCommunication communication)
        {
            Process.Start("http://www.facebook.com/" + communication.Value);
        }
    }
}
