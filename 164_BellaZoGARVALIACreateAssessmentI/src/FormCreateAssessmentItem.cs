/*
 * A dialog that wraps one ControlCreateAssessmentItem, showing it in the content panel and
 * exposing its entered values through read-only properties for the caller to read after the dialog
 * closes. Each Changed event from the control re-runs UpdateCanAccept, so the accept state follows
 * every edit. When the form is shown, focus moves into the control. Set passes the proceeding on
 * to the control.
 */
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.CreateAssessmentItem.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.CreateAssessmentItem
{
  public class FormCreateAssessmentItem : FormDialog
  {
    private IContainer components;
    private ControlCreateAssessmentItem _controlCreateAssessmentItem;

    public FormCreateAssessmentItem()
    {
      this.InitializeComponent();
      // Focus is set on Shown rather than in the constructor because WinForms only takes focus on
      // a visible control.
      this.Shown += new EventHandler(this.FormCreateAssessmentItem_Shown);
      this._controlCreateAssessmentItem.Changed += new EventHandler(this.ControlCreateAssessmentItem_Changed);
    }

    public AccountClass ValueAccountClass
    {
      get
      {
        return this._controlCreateAssessmentItem.ValueAccountClass;
      }
    }

    public string ValueDescription
    {
      get
      {
        return this._controlCreateAssessmentItem.ValueDescription;
      }
    }

    public bool ValueIsExclusiveAssessmentItem
    {
      get
      {
        return this._controlCreateAssessmentItem.ValueIsExclusiveAssessmentItem;
      }
    }

    public string ValueName
    {
      get
      {
        return this._controlCreateAssessmentItem.ValueName;
      }
    }

    public string ValueNumber
    {
      get
      {
        return this._controlCreateAssessmentItem.ValueNumber;
      }
    }

    /// <summary>
    /// Number, name and description are checked before the account class, so the control's own
    /// status message takes priority. The dialog becomes acceptable only when both checks pass.
    /// </summary>
    protected override void UpdateCanAccept()
    {
      if (!this._controlCreateAssessmentItem.AreNumberNameDescriptionSavable)
      {
        this.CanNotAccept(this._controlCreateAssessmentItem.StatusNotSavable);
      }
      else if (!this._controlCreateAssessmentItem.IsAccountClassAssigned)
      {
        this.CanNotAccept(Resources.StatusEnterAccountClass);
      }
      else
      {
        this.CanAccept(Resources.StatusREady);
      }
    }

    private void ControlCreateAssessmentItem_Changed(object sender, EventArgs e)
    {
      this.UpdateCanAccept();
    }

    private void FormCreateAssessmentItem_Shown(object sender, EventArgs e)
    {
      this._controlCreateAssessmentItem.SetFocus();
    }

    public void Set(IProceeding proceeding)
    {
      this._controlCreateAssessmentItem.Set(proceeding);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this._controlCreateAssessmentItem = new ControlCreateAssessmentItem();
      this._panelContent.SuspendLayout();
      this.SuspendLayout();
      this._panelButtons.Location = new System.Drawing.Point(0, 184);
      this._panelButtons.Size = new System.Drawing.Size(584, 40);
      this._panelContent.Controls.Add((Control) this._controlCreateAssessmentItem);
      this._panelContent.Size = new System.Drawing.Size(584, 184);
      this._controlCreateAssessmentItem.ContextMain = (Type) null;
      this._controlCreateAssessmentItem.DefaultContextMenuStrip = (ContextMenuStrip) null;
      this._controlCreateAssessmentItem.Dock = DockStyle.Fill;
      this._controlCreateAssessmentItem.Location = new System.Drawing.Point(8, 16);
      this._controlCreateAssessmentItem.Name = "_controlCreateAssessmentItem";
      this._controlCreateAssessmentItem.Size = new System.Drawing.Size(568, 160);
      this._controlCreateAssessmentItem.TabIndex = 1;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CanAcceptDialog = true;
      this.ClientSize = new System.Drawing.Size(584, 246);
      this.MinimumSize = new System.Drawing.Size(600, 272);
      this.Name = "FormCreateAssessmentItem";
      this.Text = "Bewertungsposten anlegen";
      this._panelContent.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
