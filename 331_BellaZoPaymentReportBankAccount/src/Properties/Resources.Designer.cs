namespace BellaZo.Payment.ReportBankAccount.Properties
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Resources
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((resourceMan is null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Payment.ReportBankAccount.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string AccessCaption
    {
      get
      {
        return ResourceManager.GetString("AccessCaption", resourceCulture);
      }
    }

    internal static string AccessCaptionExecute
    {
      get
      {
        return ResourceManager.GetString("AccessCaptionExecute", resourceCulture);
      }
    }

    internal static string AccessCaptionPrint
    {
      get
      {
        return ResourceManager.GetString("AccessCaptionPrint", resourceCulture);
      }
    }

    internal static string AccessDescriptionExecute
    {
      get
      {
        return ResourceManager.GetString("AccessDescriptionExecute", resourceCulture);
      }
    }

    internal static string AccessDescriptionPrint
    {
      get
      {
        return ResourceManager.GetString("AccessDescriptionPrint", resourceCulture);
      }
    }

    internal static string Caption
    {
      get
      {
        return ResourceManager.GetString("Caption", resourceCulture);
      }
    }

    internal static string CaptionCheckBalanceContinuity
    {
      get
      {
        return ResourceManager.GetString("CaptionCheckBalanceContinuity", resourceCulture);
      }
    }

    internal static string CaptionOnAccountingCircle
    {
      get
      {
        return ResourceManager.GetString("CaptionOnAccountingCircle", resourceCulture);
      }
    }

    internal static string CaptionOnBankingAccount
    {
      get
      {
        return ResourceManager.GetString("CaptionOnBankingAccount", resourceCulture);
      }
    }

    internal static string CaptionShowBankContact
    {
      get
      {
        return ResourceManager.GetString("CaptionShowBankContact", resourceCulture);
      }
    }

    internal static string MenuCaptionBaseManagementBankContacts
    {
      get
      {
        return ResourceManager.GetString("MenuCaptionBaseManagementBankContacts", resourceCulture);
      }
    }

    internal static string MenuCaptionManagementBankContacts
    {
      get
      {
        return ResourceManager.GetString("MenuCaptionManagementBankContacts", resourceCulture);
      }
    }

    internal static string MessageCaptionUpdateBankMovementsNotPossible
    {
      get
      {
        return ResourceManager.GetString("MessageCaptionUpdateBankMovementsNotPossible", resourceCulture);
      }
    }

    internal static string MessageTextCheckBalanceContinuityNotSuccessful
    {
      get
      {
        return ResourceManager.GetString("MessageTextCheckBalanceContinuityNotSuccessful", resourceCulture);
      }
    }

    internal static string MessageTextCheckBalanceContinuitySuccessful
    {
      get
      {
        return ResourceManager.GetString("MessageTextCheckBalanceContinuitySuccessful", resourceCulture);
      }
    }

    internal static string MessageTextUpdateBankMoventsNotPossible
    {
      get
      {
        return ResourceManager.GetString("MessageTextUpdateBankMoventsNotPossible", resourceCulture);
      }
    }

    internal static string QuestingTextSyncBankAccountsOfBankContact
    {
      get
      {
        return ResourceManager.GetString("QuestingTextSyncBankAccountsOfBankContact", resourceCulture);
      }
    }

    internal static string ReportBankMovements
    {
      get
      {
        return ResourceManager.GetString("ReportBankMovements", resourceCulture);
      }
    }

    internal static string TextAccountingCirclesNotCorrespondingToBankMovement
    {
      get
      {
        return ResourceManager.GetString("TextAccountingCirclesNotCorrespondingToBankMovement", resourceCulture);
      }
    }

    internal static string TextAccountingCirclesNotLinkedToBankMovement
    {
      get
      {
        return ResourceManager.GetString("TextAccountingCirclesNotLinkedToBankMovement", resourceCulture);
      }
    }

    internal static string TextPartDot
    {
      get
      {
        return ResourceManager.GetString("TextPartDot", resourceCulture);
      }
    }

    internal static string TextPartExisting
    {
      get
      {
        return ResourceManager.GetString("TextPartExisting", resourceCulture);
      }
    }

    internal static string TextPartHints
    {
      get
      {
        return ResourceManager.GetString("TextPartHints", resourceCulture);
      }
    }
  }
}
