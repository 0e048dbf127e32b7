/*
 * A user control for entering a new inventory card: it stacks the shared number, name and
 * description control above a combo box of the proceeding's exclusive assessment items, from which
 * the card's parent is chosen. Set must be called first, since it fills both parts from the
 * proceeding and may preselect a parent. Edits in either part raise this control's Changed event.
 * The form reads the entered values and the chosen item through the properties below.
 */
namespace BellaZo.GARVALIA.Lib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    
    public class ControlCreateInventoryCard : BellaZo.MelnoFen.Lib.ControlStandard
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        
        private ControlCreateAssessmentItemBase _controlCreateAssessmentItemBase;
        
        private System.Windows.Forms.Panel _panelContent;
        
        private System.Windows.Forms.Panel _panelAssessmentItem;
        
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentItems;
        
        private System.Windows.Forms.Label _labelAssessmentItem;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="ControlCreateInventoryCard"/>.
        /// </summary>
        public ControlCreateInventoryCard()
        {
            this.InitializeComponent();
            // Base edits also carry over the base control's not-savable status, so the host sees
            // the state of the number, name and description fields; combo changes only raise
            // Changed.
            this._controlCreateAssessmentItemBase.Changed += this.ControlCreateAssessmentItemBase_Changed;
            this._comboBoxAssessmentItems.SelectedChanged += this.ComboBoxAssessmentItems_SelectedChanged;
        }
        #endregion
        
        #region Methods
        private void ComboBoxAssessmentItems_SelectedChanged(Object sender, EventArgs e)
        {
            this.OnChanged();
        }
        
        private void ControlCreateAssessmentItemBase_Changed(Object sender, EventArgs e)
        {
            this.StatusNotSavable = this._controlCreateAssessmentItemBase.StatusNotSavable;
            this.OnChanged();
        }
        
        /// <summary>
        /// Sets <paramref name="proceeding"/> and <paramref name="assessmentItem"/>.
        /// </summary>
        /// <param name="proceeding">Must not be null.</param>
        /// <param name="assessmentItem"><paramref name="assessmentItem"/> must be null or a managed assessment item.</param>
        public void Set(IProceeding proceeding, IAssessmentItem assessmentItem)
        {
            // Fails before anything is filled in when a non-null item is not exclusive; only
            // exclusive items are offered as parents in the combo box.
            Condition.ArgumentIs(assessmentItem, ai => ai == null || ai.IsExclusiveAssessmentItem, nameof(assessmentItem));
            
            this._controlCreateAssessmentItemBase.Set(proceeding);
            // Only exclusive items of the proceeding are listed, so a card can be placed only
            // under such an item.
            this._comboBoxAssessmentItems.Add<IAssessmentItem>(proceeding.GetAvailableAssessmentItems().Where(ai => ai.IsExclusiveAssessmentItem));
            
            if(assessmentItem != null)
                this._comboBoxAssessmentItems.Selected = (INumberNameDescriptionObject)assessmentItem;
        }
        
        public void SetFocus()
        {
            // Focus goes to the number field of the base control, the first value to enter.
            this._controlCreateAssessmentItemBase.SetFocusToNumber();
        }
        
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._panelContent = new System.Windows.Forms.Panel();
            this._panelAssessmentItem = new System.Windows.Forms.Panel();
            this._comboBoxAssessmentItems = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessmentItem = new System.Windows.Forms.Label();
            this._controlCreateAssessmentItemBase = new BellaZo.GARVALIA.Lib.ControlCreateAssessmentItemBase();
            this._panelContent.SuspendLayout();
            this._panelAssessmentItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._panelAssessmentItem);
            this._panelContent.Controls.Add(this._controlCreateAssessmentItemBase);
            this._panelContent.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelContent.Location = new System.Drawing.Point(0, 0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Size = new System.Drawing.Size(400, 120);
            this._panelContent.TabIndex = 0;
            // 
            // _panelAssessmentItem
            // 
            this._panelAssessmentItem.Controls.Add(this._comboBoxAssessmentItems);
            this._panelAssessmentItem.Controls.Add(this._labelAssessmentItem);
            this._panelAssessmentItem.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelAssessmentItem.Location = new System.Drawing.Point(0, 96);
            this._panelAssessmentItem.Name = "_panelAssessmentItem";
            this._panelAssessmentItem.Size = new System.Drawing.Size(400, 24);
            this._panelAssessmentItem.TabIndex = 1;
            // 
            // _comboBoxAssessmentItems
            // 
            this._comboBoxAssessmentItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxAssessmentItems.Location = new System.Drawing.Point(104, 0);
            this._comboBoxAssessmentItems.MinDropDownWidth = 200;
            this._comboBoxAssessmentItems.Name = "_comboBoxAssessmentItems";
            this._comboBoxAssessmentItems.SelectedIndex = -1;
            this._comboBoxAssessmentItems.Size = new System.Drawing.Size(296, 21);
            this._comboBoxAssessmentItems.TabIndex = 2;
            // 
            // _labelAssessmentItem
            // 
            this._labelAssessmentItem.Location = new System.Drawing.Point(0, 0);
            this._labelAssessmentItem.Name = "_labelAssessmentItem";
            this._labelAssessmentItem.Size = new System.Drawing.Size(104, 21);
            this._labelAssessmentItem.TabIndex = 4;
            this._labelAssessmentItem.Text = "Bewertungsposten:";
            this._labelAssessmentItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlCreateAssessmentItemBase
            // 
            this._controlCreateAssessmentItemBase.ContextMain = null;
            this._controlCreateAssessmentItemBase.DefaultContextMenuStrip = null;
            this._controlCreateAssessmentItemBase.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlCreateAssessmentItemBase.Location = new System.Drawing.Point(0, 0);
            this._controlCreateAssessmentItemBase.Name = "_controlCreateAssessmentItemBase";
            this._controlCreateAssessmentItemBase.Size = new System.Drawing.Size(400, 96);
            this._controlCreateAssessmentItemBase.TabIndex = 0;
            // 
            // ControlCreateInventoryCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._panelContent);
            this.Name = "ControlCreateInventoryCard";
            this.Size = new System.Drawing.Size(400, 120);
            this._panelContent.ResumeLayout(false);
            this._panelAssessmentItem.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        
        #region Properties
        public Boolean AreNumberNameDescriptionSavable
        {
            get
            {
                // Reading this property also refreshes this control's StatusNotSavable from the
                // base control, so callers get the current status as a side effect.
                this.StatusNotSavable = this._controlCreateAssessmentItemBase.StatusNotSavable;
                return this._controlCreateAssessmentItemBase.AreNumberNameDescriptionSavable;
            }
        }
        
        public Boolean IsAssessmentItemLinkAssigned
        {
            get
            {
                // With no selection, no parent is chosen and ValueAssessmentItemLink returns null.
                return this._comboBoxAssessmentItems.Selected != null;
            }
        }
        
        public AssessmentItem ValueAssessmentItemLink
        {
            get
            {
                // The as cast also yields null when the selected object is not an AssessmentItem
                // instance.
                return this.IsAssessmentItemLinkAssigned ? this._comboBoxAssessmentItems.Selected as AssessmentItem : null;
            }
        }
        
        public String ValueDescription
        {
            get
            {
                return this._controlCreateAssessmentItemBase.ValueDescription;
            }
        }
        
        public String ValueName
        {
            get
            {
                return this._controlCreateAssessmentItemBase.ValueName;
            }
        }
        
        public String ValueNumber
        {
            get
            {
                return this._controlCreateAssessmentItemBase.ValueNumber;
            }
        }
        #endregion
    }
}
