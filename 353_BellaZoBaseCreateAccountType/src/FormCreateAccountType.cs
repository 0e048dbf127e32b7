/*
 * Dialog for creating an account type: the user picks a client and an account degree in a
 * navigator control, then fills the account-type fields, and most public properties read or write
 * straight through to those two child controls. Events from the controls drive the dialog: client
 * or degree changes first run UpdateControl to set which fields are shown, then UpdateCanAccept.
 * UpdateCanAccept runs its checks in a fixed order and reports the first failure through
 * CanNotAccept, or calls CanAccept when all pass. Clients reach the navigator only through Add.
 */
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.CreateAccountType.Properties;
using System.Collections.Generic;
using System.ComponentModel;

namespace BellaZo.Base.CreateAccountType
{
  public sealed class FormCreateAccountType : FormDialog, ISettingMandatoryClient, INotifyPropertyChanged
  {
    public FormCreateAccountType ()
    {
        InitializeComponent ();
      }
      
    public AccountDegree AccountDegree
    {
      get { return _controlNavigator.AccountDegree; }
      set { _controlNavigator.AccountDegree = value;  }
    }

     public string AccountTypeName
    {
      get { return _controlAccountType.AccountTypeName; }
    }

     /// <summary>
     /// Nullable: null means the open-item choice is still open, which UpdateCanAccept rejects when
     /// the degree is Double.
     /// </summary>
     public bool? AccountTypeOpenItem
    {
      get { return _controlAccountType.AccountTypeUseOpenItems; }
      set { _controlAccountType.AccountTypeUseOpenItems = value; }
    }

    public IMainAccountType AccountTypeRuleAccountType
    {
      get { return _controlAccountType.AccountTypeMainAccountType; }
      set { _controlAccountType.AccountTypeMainAccountType = value; }
    }

    public string Description
    {
      get { return _controlAccountType.AccountTypeDescription; }
    }

    public string Number
    {
      get { return _controlAccountType.AccountTypeNumber; }
    }

    public IAccountType Predecessor
    {
      get { return _controlAccountType.AccountTypePredecessor; }
      set { _controlAccountType.AccountTypePredecessor = value; }
    }

    /// <summary>
    /// The additional and main degrees map to the navigator's fourth and third degree entries; the
    /// fifth is switched off in InitializeComponent.
    /// </summary>
    public bool ShowAccountDegreeAdditional
    {
      get {  return _controlNavigator.ShowAccountDegree4; }
      set { _controlNavigator.ShowAccountDegree4 = value; }
    }

    public bool ShowAccountDegreeMain
    {
      get {  return _controlNavigator.ShowAccountDegree3; }
      set { _controlNavigator.ShowAccountDegree3 = value; }
    }

    #region Data Managment

    /// <summary>
    /// Throws on a null sequence; otherwise only what Available() returns for the given clients is
    /// passed to the navigator.
    /// </summary>
    [AddData (AddDataEnum.Block)]
    public void Add (IEnumerable<IMandatoryClient> mandatoryClients)
    {
      Condition.ArgumentIsNotNull (mandatoryClients, "mandatoryClients");

      _controlNavigator.Add (mandatoryClients.Available ());
    }

    #endregion // Data Managment

    #region Control

    /// <summary>
    /// Each failing check sets its status and returns, so only one message shows at a time. For
    /// example, with no client chosen the degree is never inspected. Because the client check comes
    /// first, every later use of MandatoryClient sees a non-null value.
    /// </summary>
    protected override void UpdateCanAccept()
    {
      if (MandatoryClient == null)
      {
        CanNotAccept (Resources.StatusSelectMandatoryClient);

        return;
      }

      if (AccountDegree == AccountDegree.Undefined)
      {
        CanNotAccept (Resources.StatusSelectAccountDegree);

        return;
      }

      if (AccountDegree == AccountDegree.Double)
      {
        if (AccountTypeOpenItem == null)
        {
          CanNotAccept (Resources.StatusSelectOpenItem);

          return;
        }
      }

      // Degrees other than Double and Internal only need a number and a name.
      if (AccountDegree == AccountDegree.Internal)
      {
        if (AccountTypeRuleAccountType == null)
        {
         CanNotAccept (Resources.StatusSelectRuleAccountType);

          return;
        }

        if (Predecessor == null)
       {
          CanNotAccept (Resources.StatusSelectPredecessor);

          return;
        }
      }

      if (string.IsNullOrEmpty (Number))
      {
        CanNotAccept (Resources.StatusEnterNumber);

        return;
      }

      // Runs only on a non-empty number, because the emptiness check above returns first.
      if (!Util.IsValidNumber(Number))
      {
        CanNotAccept (ReportsLib.Properties.Resources.StatusInvalidNumber);

        return;
      }

      // A number already used by one of the client's available account types blocks acceptance,
      // and the message names the colliding type.
      if (MandatoryClient.HasAvailableAccountTypeWithNumber (_controlAccountType.AccountTypeNumber))
      {
        CanNotAccept (string.Format (Resources.StatusNumberCollision, MandatoryClient.GetAvailableAccountTypeByNumber (_controlAccountType.AccountTypeNumber)));

        return;
      }

      // Unlike the number, a name made only of spaces is rejected here.
      if (string.IsNullOrWhiteSpace (AccountTypeName))
      {
        CanNotAccept (Resources.StatusEnterName);

        return;
      }
      
      CanAccept (Resources.StatusReady);
    }

    private void UpdateControl ()
    {
      // Degrees other than Double and Internal leave the field layout as it was.
      if (_controlNavigator.AccountDegree == AccountDegree.Double)
      {
        _controlAccountType.ShowMainAccountType = false;
        _controlAccountType.ShowUseOpenItems = true;
        _controlAccountType.ShowPredecessor = false;
      }
      else if (_controlNavigator.AccountDegree == AccountDegree.Internal)
      {
        _controlAccountType.ShowMainAccountType = true;
        _controlAccountType.ShowUseOpenItems = false;
        _controlAccountType.ShowPredecessor = true;
        // Open items are forced off because that field is hidden for Internal.
        _controlAccountType.AccountTypeUseOpenItems = false;
        // Switching to Internal resets the input and reloads the main types from the current
        // client. Without a client, no main types are loaded.
        _controlAccountType.Clear ();

        if (_controlNavigator.MandatoryClient != null)
        {
          _controlAccountType.Add (_controlNavigator.MandatoryClient.GetAvailableMainTypes ());
        }
      }
    }

    private void _comboNavigator_AccountDegreeChanged(object sender, System.EventArgs e)
    {
      // Layout runs before validation, so after a switch to Internal the checks see the cleared
      // fields and the reloaded main types.
      UpdateControl ();
      UpdateCanAccept ();
    }

    private void _comboNavigator_MandatoryClientChanged(object sender, System.EventArgs e)
    {
      UpdateControl ();
      UpdateCanAccept ();
    }

    private void _controlAccountType_Changed(object sender, System.EventArgs e)
    {
      // Field edits only revalidate, since the field layout depends only on the degree and the
      // client.
      UpdateCanAccept ();
    }

    /// <summary>
    /// Changing the client through the navigator raises MandatoryClientChanged, which reloads the
    /// main types when the degree is Internal.
    /// </summary>
    public IMandatoryClient MandatoryClient
    {
      get { return _controlNavigator.MandatoryClient; }
      set { _controlNavigator.MandatoryClient = value; }
    }


    public bool VisibleMandatoryClient 
    {
      get { return _controlNavigator.ShowMandatoryClient; }
      set { _controlNavigator.ShowMandatoryClient = value; }
    }
    #endregion // Control

      /// <summary>
      /// Releases the component container when it is set, then lets the base form dispose the rest.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
        if (disposing && (components != null))
        {
          components.Dispose ();
        }
        base.Dispose (disposing);
      }
      
      /// <summary>
      /// Builds both child controls inside the inherited content panel and hooks their events to
      /// the handlers above, with layout suspended while properties are set. The navigator is
      /// docked at the top and the account-type control fills the rest of the panel.
      /// </summary>
      private void InitializeComponent()
    {
        _controlAccountType = new BellaZo.Base.Lib.ControlAccountType();
        _controlNavigator = new BellaZo.Base.Lib.ControlNavigator();
        _panelContent.SuspendLayout();
        SuspendLayout();
        
        // 
        // _panelButtons
        // 
        _panelButtons.Location = new System.Drawing.Point(0, 250);
        _panelButtons.Size = new System.Drawing.Size(548, 40);
        
        // 
        // _panelContent
        // 
        _panelContent.AutoScroll = true;
        _panelContent.Controls.Add(_controlAccountType);
        _panelContent.Controls.Add(_controlNavigator);
        _panelContent.Size = new System.Drawing.Size(548, 250);
        
        // 
        // _controlAccountType
        // 
        _controlAccountType.AccountTypeMainAccountType = null;
        _controlAccountType.AccountTypePredecessor = null;
        _controlAccountType.AutoCreateMenuForContext = false;
        _controlAccountType.ContextMain = null;
        _controlAccountType.DefaultContextMenuStrip = null;
        _controlAccountType.DisplayTags = "";
        _controlAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
        _controlAccountType.AccountTypeUseOpenItems = false;
        _controlAccountType.Location = new System.Drawing.Point(8, 64);
        _controlAccountType.MinimumSize = new System.Drawing.Size(400, 0);
        _controlAccountType.Name = "_controlAccountType";
        _controlAccountType.ShowMainAccountType = true;
        _controlAccountType.ShowPredecessor = false;
        _controlAccountType.ShowUseOpenItems = true;
        _controlAccountType.Size = new System.Drawing.Size(532, 178);
        _controlAccountType.TabIndex = 0;
        _controlAccountType.Changed += new System.EventHandler(_controlAccountType_Changed);
        
        // 
        // _controlNavigator
        // 
        _controlNavigator.AutoCreateMenuForContext = false;
        _controlNavigator.ContextMain = null;
        _controlNavigator.DefaultContextMenuStrip = null;
        _controlNavigator.Dock = System.Windows.Forms.DockStyle.Top;
        _controlNavigator.Location = new System.Drawing.Point(8, 16);
        _controlNavigator.Name = "_controlNavigator";
        _controlNavigator.ShowAccount = false;
        _controlNavigator.ShowAccountDegree5 = false;
        _controlNavigator.ShowAccountType = false;
        _controlNavigator.Size = new System.Drawing.Size(532, 48);
        _controlNavigator.TabIndex = 1;
        _controlNavigator.TextLabelAccountType = "Konten&art:";
        _controlNavigator.AccountDegreeChanged += new System.EventHandler(_comboNavigator_AccountDegreeChanged);
        _controlNavigator.MandatoryClientChanged += new System.EventHandler(_comboNavigator_MandatoryClientChanged);
        _controlNavigator.PreferredHeightChanged += new System.EventHandler(_controlNavigator_PreferredHeightChanged);
        
        // 
        // FormCreateAccountType
        // 
        AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        CanAcceptDialog = true;
        ClientSize = new System.Drawing.Size(548, 312);
        MinimumSize = new System.Drawing.Size(440, 282);
        Name = "FormCreateAccountType";
        Text = "Kontenart anlegen";
        _panelContent.ResumeLayout(false);
        ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private ControlAccountType _controlAccountType;
    private ControlNavigator _controlNavigator;

    /// <summary>
    /// Keeps the top-docked navigator at its preferred height, so the account-type control below
    /// gets the remaining space.
    /// </summary>
    private void _controlNavigator_PreferredHeightChanged(object sender, System.EventArgs e)
    {
      _controlNavigator.Height = _controlNavigator.PreferredHeight;
    }
  }
}
