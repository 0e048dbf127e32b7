/*
 * Gathers the data for a new assessment item in one composite form control. The number, name and
 * description come from an embedded base control, and this control adds an "inventory card"
 * checkbox and an account-class combo box. Each child's change event is passed on through
 * OnChanged, and the base control's StatusNotSavable is copied up. Set must run before an account
 * class can be picked.
 */
namespace BellaZo.GARVALIA.Lib
{
    using System;
    using System.Windows.Forms;
    using BellaZo.MelnoFen.Lib;

    public class ControlCreateAssessmentItem : ControlStandard
    {
        private System.ComponentModel.IContainer components = null;
        private Panel _panelContent;
        private ControlCreateAssessmentItemBase _controlCreateAssessmentItemBase;
        private Panel _panelContentInventoryCard;
        private CheckBox _checkBoxCreateInventoryCard;
        private Label _labelCreateInventoryCard;
        private Panel _panelAccountClass;
        private Label _labelAccountClass;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAccountClass;

        public ControlCreateAssessmentItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading this also copies the base control's StatusNotSavable onto this control, so the
        /// getter refreshes that status as a side effect.
        /// </summary>
        public bool AreNumberNameDescriptionSavable
        {
            get
            {
                StatusNotSavable = _controlCreateAssessmentItemBase.StatusNotSavable;
                return _controlCreateAssessmentItemBase.AreNumberNameDescriptionSavable;
            }
        }

        public bool IsAccountClassAssigned
        {
            get
            {
                return (_comboBoxAccountClass.Selected != null);
            }
        }

        /// <summary>
        /// The defaults are a checked box and no account class. Unchecking the box or picking any
        /// class therefore counts as modified even when the base fields are untouched.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return _controlCreateAssessmentItemBase.Modified
                    || !_checkBoxCreateInventoryCard.Checked
                    || (_comboBoxAccountClass.Selected != null);
            }
        }

        /// <summary>
        /// Null when nothing is selected or when the selected item is not an AccountClass.
        /// </summary>
        public Base.Lib.AccountClass ValueAccountClass
        {
            get
            {
                return _comboBoxAccountClass.Selected as Base.Lib.AccountClass;
            }
        }

        public string ValueDescription
        {
            get
            {
                return _controlCreateAssessmentItemBase.ValueDescription;
            }
        }

        /// <summary>
        /// The checkbox asks whether to create an inventory card, so the item is exclusive exactly
        /// when the box is unchecked.
        /// </summary>
        public bool ValueIsExclusiveAssessmentItem
        {
            get
            {
                return !_checkBoxCreateInventoryCard.Checked;
            }
        }

        public string ValueName
        {
            get
            {
                return _controlCreateAssessmentItemBase.ValueName;
            }
        }

        public string ValueNumber
        {
            get
            {
                return _controlCreateAssessmentItemBase.ValueNumber;
            }
        }

        /// <summary>
        /// Resets the checkbox to its initial checked state and leaves the combo box selection as
        /// it is.
        /// </summary>
        public override void Clear()
        {
            _controlCreateAssessmentItemBase.Clear();
            _checkBoxCreateInventoryCard.Checked = true;
        }

        private void CheckBoxCreateInventoryCard_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void ComboBoxAccountClass_SelectedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// The status is copied before Changed is raised, so handlers already see the current
        /// StatusNotSavable.
        /// </summary>
        private void ControlCreateAssessmentItemBase_Changed(object sender, EventArgs e)
        {
            StatusNotSavable = _controlCreateAssessmentItemBase.StatusNotSavable;
            OnChanged();
        }

        /// <summary>
        /// This is the only place the combo box receives items. Proceeding is dereferenced, so it
        /// must not be null.
        /// </summary>
        public void Set(IProceeding proceeding)
        {
            _controlCreateAssessmentItemBase.Set(proceeding);
            _comboBoxAccountClass.Add(proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses());
        }

        public void SetFocus()
        {
            _controlCreateAssessmentItemBase.SetFocusToNumber();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls added later to _panelContent are placed first. The base control
        /// therefore sits at the top, the account-class row below it at 96 and the inventory-card
        /// row at 120, matching the locations set here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _panelContent = new Panel();
            _panelContentInventoryCard = new Panel();
            _checkBoxCreateInventoryCard = new CheckBox();
            _labelCreateInventoryCard = new Label();
            _panelAccountClass = new Panel();
            _comboBoxAccountClass = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            _labelAccountClass = new Label();
            _controlCreateAssessmentItemBase = new ControlCreateAssessmentItemBase();
            _panelContent.SuspendLayout();
            _panelContentInventoryCard.SuspendLayout();
            _panelAccountClass.SuspendLayout();
            SuspendLayout();


            _panelContent.Controls.Add(_panelContentInventoryCard);
            _panelContent.Controls.Add(_panelAccountClass);
            _panelContent.Controls.Add(_controlCreateAssessmentItemBase);
            _panelContent.Dock = DockStyle.Fill;
            _panelContent.Location = new System.Drawing.Point(0, 0);
            _panelContent.Name = "_panelContent";
            _panelContent.Size = new System.Drawing.Size(714, 168);
            _panelContent.TabIndex = 0;


            _panelContentInventoryCard.Controls.Add(_checkBoxCreateInventoryCard);
            _panelContentInventoryCard.Controls.Add(_labelCreateInventoryCard);
            _panelContentInventoryCard.Dock = DockStyle.Top;
            _panelContentInventoryCard.Location = new System.Drawing.Point(0, 120);
            _panelContentInventoryCard.Name = "_panelContentInventoryCard";
            _panelContentInventoryCard.Size = new System.Drawing.Size(714, 40);
            _panelContentInventoryCard.TabIndex = 4;

            _checkBoxCreateInventoryCard.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            _checkBoxCreateInventoryCard.Checked = true;
            _checkBoxCreateInventoryCard.CheckState = System.Windows.Forms.CheckState.Checked;
            _checkBoxCreateInventoryCard.Location = new System.Drawing.Point(0, 20);
            _checkBoxCreateInventoryCard.Name = "_checkBoxCreateInventoryCard";
            _checkBoxCreateInventoryCard.Size = new System.Drawing.Size(118, 17);
            _checkBoxCreateInventoryCard.TabIndex = 6;
            _checkBoxCreateInventoryCard.Text = "anlegen:";
            _checkBoxCreateInventoryCard.UseVisualStyleBackColor = true;
            _checkBoxCreateInventoryCard.CheckedChanged += CheckBoxCreateInventoryCard_CheckedChanged;

            _labelCreateInventoryCard.AutoSize = true;
            _labelCreateInventoryCard.Location = new System.Drawing.Point(0, 4);
            _labelCreateInventoryCard.Name = "_labelCreateInventoryCard";
            _labelCreateInventoryCard.Size = new System.Drawing.Size(70, 13);
            _labelCreateInventoryCard.TabIndex = 5;
            _labelCreateInventoryCard.Text = "Inventarkarte";

            _panelAccountClass.Controls.Add(_comboBoxAccountClass);
            _panelAccountClass.Controls.Add(_labelAccountClass);
            _panelAccountClass.Dock = DockStyle.Top;
            _panelAccountClass.Location = new System.Drawing.Point(0, 96);
            _panelAccountClass.Name = "_panelAccountClass";
            _panelAccountClass.Size = new System.Drawing.Size(714, 24);
            _panelAccountClass.TabIndex = 1;

            _comboBoxAccountClass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _comboBoxAccountClass.Location = new System.Drawing.Point(104, 0);
            _comboBoxAccountClass.Margin = new Padding(0);
            _comboBoxAccountClass.MinDropDownWidth = 200;
            _comboBoxAccountClass.Name = "_comboBoxAccountClass";
            _comboBoxAccountClass.SelectedIndex = -1;
            _comboBoxAccountClass.Size = new System.Drawing.Size(610, 21);
            _comboBoxAccountClass.TabIndex = 3;
            _comboBoxAccountClass.SelectedChanged += ComboBoxAccountClass_SelectedChanged;

            _labelAccountClass.Location = new System.Drawing.Point(0, 0);
            _labelAccountClass.Margin = new Padding(0, 0, 0, 4);
            _labelAccountClass.Name = "_labelAccountClass";
            _labelAccountClass.Size = new System.Drawing.Size(104, 20);
            _labelAccountClass.TabIndex = 2;
            _labelAccountClass.Text = "Kontenklasse:";
            _labelAccountClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _controlCreateAssessmentItemBase.ContextMain = null;
            _controlCreateAssessmentItemBase.DefaultContextMenuStrip = null;
            _controlCreateAssessmentItemBase.Dock = DockStyle.Top;
            _controlCreateAssessmentItemBase.Location = new System.Drawing.Point(0, 0);
            _controlCreateAssessmentItemBase.Name = "_controlCreateAssessmentItemBase";
            _controlCreateAssessmentItemBase.Size = new System.Drawing.Size(714, 96);
            _controlCreateAssessmentItemBase.TabIndex = 0;
            _controlCreateAssessmentItemBase.Changed += ControlCreateAssessmentItemBase_Changed;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_panelContent);
            Name = "ControlCreateAssessmentItem";
            Size = new System.Drawing.Size(714, 168);
            _panelContent.ResumeLayout(false);
            _panelContentInventoryCard.ResumeLayout(false);
            _panelContentInventoryCard.PerformLayout();
            _panelAccountClass.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
