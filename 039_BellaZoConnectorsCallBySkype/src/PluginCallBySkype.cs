/*
 * Offers a Skype call as a context action on accounts and mandatory clients. The CanExecute
 * overloads ask the injected contact facade for the item's contact and report whether it has a
 * Skype communication entry. The Execute overloads pass the data of that entry to TryStartCall,
 * which places the call through the Skype COM library. Execute expects CanExecute to have returned
 * true, since it neither checks for a null contact nor handles a missing Skype entry.
 */
using System.Linq;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Connectors.CallBySkype.Properties;
using BellaZo.Connectors.Lib;

namespace BellaZo.Connectors.CallBySkype 
{
  [ContextFunction(typeof (IAccount), Resources = typeof (Resources), Image = "skype_16x16")]
  [ContextFunction(typeof (IMandatoryClient), Resources = typeof (Resources), Image = "skype_16x16")]
  public class PluginCallBySkype : global::MelnoFen.Kernel.Classes.Plugin
  {
    [Requirement]
    public IPluginContactFacade PluginContactFacade { get; set; }

    #region CanExecute and Execute
    public bool CanExecute(IAccount account)
    {
      var contact = PluginContactFacade.GetContact(account);
      // A missing contact disables the action rather than throwing.
      if (contact == null) return false;

      return contact.Communications.Any(c => c.Type == CommunicationType.Skype);
    }

    public bool CanExecute(IMandatoryClient mandatoryClient)
    {
      var contact = PluginContactFacade.GetContact(mandatoryClient);
      if (contact == null) return false;

      return contact.Communications.Any(c => c.Type == CommunicationType.Skype);
    }

    public void Execute(IAccount account)
    {
      // When several Skype entries exist, First takes the earliest one, and its Data is dialled as
      // the Skype name.
      TryStartCall(PluginContactFacade.GetContact(account).Communications.First(c => c.Type == CommunicationType.Skype).Data);
    }

    public void Execute(IMandatoryClient mandatoryClient)
    {
      TryStartCall(PluginContactFacade.GetContact(mandatoryClient).Communications.First(c => c.Type == CommunicationType.Skype).Data);
    }

    #endregion

    private static void TryStartCall(string skypeName)
    {
      // Any exception from creating the COM object or placing the call is shown in an error dialog
      // and not rethrown.
      try
      {
        var skype = new SKYPE4COMLib.Skype();
        skype.PlaceCall(skypeName);
      }
      catch (System.Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.ToString(), string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

  }
}
