/*
 * A dialog that gathers an account class number, name and description under a selected mandatory
 * client, account degree and account type. Its properties only forward to two child controls: the
 * navigator holds the client, degree and type selection, and the number-name-description control
 * holds the text fields. Whenever the account type or any text field changes, UpdateCanAccept
 * checks the inputs again and allows acceptance only once every check passes.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.CreateAccountClass
{
  public class FormCreateAccountClass : FormDialog, ISettingMandatoryClient, INotifyPropertyChanged
  {
    private IContainer components;
    private ControlNavigator _controlNavigator;
    private ControlNumberNameDescription _controlNumberNameDescription;
    public FormCreateAccountClass()
    {
      this.InitializeComponent();
    }
    public string AccountClassName
    {
      get
      {
        return this._controlNumberNameDescription.DisplayName;
      }
    }
    public string AccountClassNumber
    {
      get
      {
        return this._controlNumberNameDescription.DisplayNumber;
      }
    }
    public AccountDegree AccountDegree
    {
      get
      {
        return this._controlNavigator.AccountDegree;
      }
      set
      {
        this._controlNavigator.AccountDegree = value;
      }
    }
    public IAccountType AccountType
    {
      get
      {
        return this._controlNavigator.AccountType;
      }
      set
      {
        this._controlNavigator.AccountType = value;
      }
    }
    public string Description
    {
      get
      {
        return this._controlNumberNameDescription.DisplayDescription;
      }
    }
    [AddData(AddDataEnum.Multiple)]
    public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
    {
      Condition.ArgumentIsNotNull<IEnumerable<IMandatoryClient>>(mandatoryClients, nameof (mandatoryClients));
      // A null sequence is rejected before anything reaches the navigator, and only the clients
      // that pass Available are added.
      this._controlNavigator.Add(mandatoryClients.Available<IMandatoryClient>());
    }
    protected override void UpdateCanAccept()
    {
      // Checks run in a fixed order (client, degree, type, number, name, collision) and stop at
      // the first failure, so the status line always names the earliest missing input.
      if (this.MandatoryClient == null)
      {
        this.CanNotAccept(Properties.Resources.StatusSelectMandatoryClient);
      }
      else
      {
        if (this.AccountDegree == AccountDegree.Undefined)
          this.CanNotAccept(Properties.Resources.StatusSelectAccountDegree);
        else if (this.AccountType == null)
        {
          this.CanNotAccept(Properties.Resources.StatusSelectAccountType);
        }
        else
        {
          // The number uses IsNullOrEmpty but the name uses IsNullOrWhiteSpace, so a number made
          // only of spaces passes here while such a name does not.
          if (string.IsNullOrEmpty(this.AccountClassNumber))
          {
            this.CanNotAccept(Properties.Resources.StatusEnterNumber);
            return;
          }
          if (string.IsNullOrWhiteSpace(this.AccountClassName))
          {
            this.CanNotAccept(Properties.Resources.StatusEnterName);
            return;
          }
          // The lookup for the status message reaches this point only after IsOccupied has found a
          // class with this number, and that class is formatted into the collision text.
          if (this.AccountType.GetAvailableAccountClasses().IsOccupied<AccountClass>(this.AccountClassNumber))
          {
            this.CanNotAccept(string.Format(Properties.Resources.StatusNumberCollision, this.AccountType.GetAvailableAccountClasses().ByNumber<AccountClass>(this.AccountClassNumber)));
            return;
          }
          this.CanAccept(Properties.Resources.StatusReady);
        }
      }
    }
    private void _controlNavigator_AccountTypeChanged(object sender, EventArgs e)
    {
      this.UpdateCanAccept();
    }
    private void _controlNavigator_PreferredHeightChanged(object sender, EventArgs e)
    {
      // The navigator is docked to the top, so matching its preferred height leaves the remaining
      // space to the fill-docked text control.
      this._controlNavigator.Height = this._controlNavigator.PreferredHeight;
    }
    private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
    {
      this.UpdateCanAccept();
    }
    public IMandatoryClient MandatoryClient
    {
      get
      {
        return this._controlNavigator.MandatoryClient;
      }
      set
      {
        this._controlNavigator.MandatoryClient = value;
      }
    }
    public bool VisibleMandatoryClient
    {
      get
      {
        return this._controlNavigator.ShowMandatoryClient;
      }
      set
      {
        this._controlNavigator.ShowMandatoryClient = value;
      }
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
    /// <summary>
    /// Layout is suspended while the docking is set up. The text control is added first, so the
    /// top-docked navigator is laid out before the fill area is sized.
    /// </summary>
    private void InitializeComponent()
    {
      this._controlNavigator = new ControlNavigator();
      this._controlNumberNameDescription = new ControlNumberNameDescription();
      this._panelContent.SuspendLayout();
      this.SuspendLayout();
      this._panelButtons.Location = new Point(0, 181);
      this._panelContent.Controls.Add((Control) this._controlNumberNameDescription);
      this._panelContent.Controls.Add((Control) this._controlNavigator);
      this._panelContent.Size = new Size(434, 181);
      ((ControlStandard) this._controlNavigator).AutoCreateMenuForContext = false;
      ((ControlStandard) this._controlNavigator).ContextMain = (Type) null;
      ((ControlStandard) this._controlNavigator).DefaultContextMenuStrip = (ContextMenuStrip) null;
      ((Control) this._controlNavigator).Dock = DockStyle.Top;
      ((Control) this._controlNavigator).Location = new Point(8, 16);
      ((Control) this._controlNavigator).Margin = new Padding(0);
      ((Control) this._controlNavigator).Name = "_controlNavigator";
      this._controlNavigator.ShowAccount = false;
      this._controlNavigator.ShowAccountDegree5 = false;
      ((Control) this._controlNavigator).Size = new Size(418, 72);
      ((Control) this._controlNavigator).TabIndex = 8;
      this._controlNavigator.TextLabelAccountType = "Konten&art:";
      this._controlNavigator.AccountTypeChanged += new EventHandler(this._controlNavigator_AccountTypeChanged);
      this._controlNavigator.PreferredHeightChanged += new EventHandler(this._controlNavigator_PreferredHeightChanged);
      ((ControlStandard) this._controlNumberNameDescription).AutoCreateMenuForContext = false;
      this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
      ((ControlStandard) this._controlNumberNameDescription).ContextMain = (Type) null;
      ((ControlStandard) this._controlNumberNameDescription).DefaultContextMenuStrip = (ContextMenuStrip) null;
      ((Control) this._controlNumberNameDescription).Dock = DockStyle.Fill;
      ((Control) this._controlNumberNameDescription).Location = new Point(8, 88);
      ((Control) this._controlNumberNameDescription).Margin = new Padding(0);
      ((Control) this._controlNumberNameDescription).Name = "_controlNumberNameDescription";
      ((Control) this._controlNumberNameDescription).Size = new Size(418, 85);
      ((Control) this._controlNumberNameDescription).TabIndex = 9;
      this._controlNumberNameDescription.UseEnterAsTab = false;
      ((ControlStandard) this._controlNumberNameDescription).Changed += new EventHandler(this._controlNumberNameDescription_Changed);
      this.AutoScaleBaseSize = new Size(5, 13);
      this.CanAcceptDialog = true;
      this.ClientSize = new Size(434, 243);
      this.MinimumSize = new Size(440, 268);
      this.Name = nameof (FormCreateAccountClass);
      this.Text = " Kontenklasse anlegen";
      this._panelContent.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
