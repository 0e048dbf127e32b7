namespace BellaZo.Base.Lib
{
  partial class ControlMandatoryClient
  {
    private System.ComponentModel.IContainer components;
    private ControlNumberNameDescription _controlNumberNameDescription;
    private System.Windows.Forms.Label _labelDateFinish;
    private System.Windows.Forms.Label _labelDateLock;
    private System.Windows.Forms.DateTimePicker _dateTimePickerLock;
    private System.Windows.Forms.DateTimePicker _dateTimePickerFinish;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMandatoryClient));
      this._labelDateFinish = new System.Windows.Forms.Label();
      this._labelDateLock = new System.Windows.Forms.Label();
      this._dateTimePickerLock = new System.Windows.Forms.DateTimePicker();
      this._controlNumberNameDescription = new ControlNumberNameDescription();
      this._dateTimePickerFinish = new System.Windows.Forms.DateTimePicker();
      this.SuspendLayout();
      // 
      // _labelDateFinish
      // 
      resources.ApplyResources(this._labelDateFinish, "_labelDateFinish");
      this._labelDateFinish.Name = "_labelDateFinish";
      // 
      // _labelDateLock
      // 
      resources.ApplyResources(this._labelDateLock, "_labelDateLock");
      this._labelDateLock.Name = "_labelDateLock";
      // 
      // _dateTimePickerLock
      // 
      this._dateTimePickerLock.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      resources.ApplyResources(this._dateTimePickerLock, "_dateTimePickerLock");
      this._dateTimePickerLock.Name = "_dateTimePickerLock";
      this._dateTimePickerLock.ValueChanged += new System.EventHandler(this._dateTimePickerLock_ValueChanged);
      // 
      // _controlNumberNameDescription
      // 
      this._controlNumberNameDescription.AllowTags = true;
      resources.ApplyResources(this._controlNumberNameDescription, "_controlNumberNameDescription");
      this._controlNumberNameDescription.AutoCreateMenuForContext = false;
      this._controlNumberNameDescription.CaptionNumber = "Nummer:";
      this._controlNumberNameDescription.ContextMain = null;
      this._controlNumberNameDescription.DefaultContextMenuStrip = null;
      this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
      this._controlNumberNameDescription.UseEnterAsTab = false;
      this._controlNumberNameDescription.Changed += new System.EventHandler(this._control_Changed);
      // 
      // _dateTimePickerFinish
      // 
      this._dateTimePickerFinish.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      resources.ApplyResources(this._dateTimePickerFinish, "_dateTimePickerFinish");
      this._dateTimePickerFinish.Name = "_dateTimePickerFinish";
      this._dateTimePickerFinish.ValueChanged += new System.EventHandler(this._dateTimePickerFinish_ValueChanged);
      // 
      // ControlMandatoryClient
      // 
      this.AutoCreateMenuForContext = false;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this._dateTimePickerFinish);
      this.Controls.Add(this._dateTimePickerLock);
      this.Controls.Add(this._controlNumberNameDescription);
      this.Controls.Add(this._labelDateFinish);
      this.Controls.Add(this._labelDateLock);
      this.Name = "ControlMandatoryClient";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
