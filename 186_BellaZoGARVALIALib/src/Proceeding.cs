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
            this._controlCreateAssessmentItemBase.Changed += this.ControlCreateAssessmentItemBase_Changed;
            this._comboBoxAssessmentItems.SelectedChanged += this.ComboBoxAssessmentItems_SelectedChanged;
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// A change of assessment-item selection does not alter StatusNotSavable; it only notifies
        /// listeners.
        /// </summary>
        private void ComboBoxAssessmentItems_SelectedChanged(Object sender, EventArgs e)
        {
            this.OnChanged();
        }
        
        private void ControlCreateAssessmentItemBase_Changed(Object sender, EventArgs e)
        {
            // The savable status is taken from the inner control before OnChanged is raised, so
            // listeners read the updated flag.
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
            // The assessment item must be null or exclusive. The combo box below lists only
            // exclusive items, so a non-exclusive one could not match any entry.
            Condition.ArgumentIs(assessmentItem, ai => ai == null || ai.IsExclusiveAssessmentItem, nameof(assessmentItem));
            
            this._controlCreateAssessmentItemBase.Set(proceeding);
            // Items are appended, not replaced. Calling Set twice adds the proceeding's exclusive
            // items a second time.
            this._comboBoxAssessmentItems.Add<IAssessmentItem>(proceeding.GetAvailableAssessmentItems().Where(ai => ai.IsExclusiveAssessmentItem));
            
            // With a null item nothing is selected and IsAssessmentItemLinkAssigned stays false.
            if(assessmentItem != null)
                this._comboBoxAssessmentItems.Selected = (INumberNameDescriptionObject)assessmentItem;
        }
        
        /// <summary>
        /// Focus goes to the number field of the inner control, the first input in the tab order.
        /// </summary>
        public void SetFocus()
        {
            this._controlCreateAssessmentItemBase.SetFocusToNumber();
        }
        
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are docked Top inside _panelContent in reverse add order, so the 96-pixel base
        /// control sits above the 24-pixel assessment-item row, for a total height of 120.
        /// </summary>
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
                // Reading this property copies the inner control's StatusNotSavable onto this
                // control, so a getter call changes state. The flag stays in step even when the
                // inner control's Changed event has not fired since the last edit.
                this.StatusNotSavable = this._controlCreateAssessmentItemBase.StatusNotSavable;
                return this._controlCreateAssessmentItemBase.AreNumberNameDescriptionSavable;
            }
        }
        
        public Boolean IsAssessmentItemLinkAssigned
        {
            get
            {
                return this._comboBoxAssessmentItems.Selected != null;
            }
        }
        
        public AssessmentItem ValueAssessmentItemLink
        {
            get
            {
                // The as-cast yields null when the selected object is an IAssessmentItem but not
                // an AssessmentItem, even though IsAssessmentItemLinkAssigned is true.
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
namespace BellaZo.GARVALIA.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    
    /// <summary>
    /// Contains a complex to create a <see cref="Proceeding"/>.
    /// </summary>
    /// <remarks>
    /// Inherits from <see cref="ControlStandard"/>.
    /// </remarks>
    public class ControlCreateProceeding : ControlStandard
    {
        #region Fields
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelContent;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private System.Windows.Forms.Label _labelDocumentType;
        
        private BellaZo.Base.Lib.ControlNavigator _controlNavigatorAccountDepreciation;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Constructs a new instance of <see cref="ControlCreateProceeding"/>.
        /// </summary>
        public ControlCreateProceeding()
        {
            this.InitializeComponent();
            
            // The account navigator is fixed to degree 3 and offers only account types that are
            // not managed. This pairs with the degree selectors hidden in the designer settings.
            this._controlNavigatorAccountDepreciation.AccountDegree = AccountDegree.Double;
            this._controlNavigatorAccountDepreciation.PredicateAccountType = at => !at.IsManaged;
            
            // Edits in any of the three inputs raise this control's single Changed event.
            this._controlNumberNameDescription.Changed += (a, b) => this.OnChanged();
            this._comboBoxDocumentType.Changed += (a, b) => this.OnChanged();
            this._controlNavigatorAccountDepreciation.AccountChanged += (a, b) => this.OnChanged();
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Adds a set of <paramref name="mandatoryClients"/>.
        /// </summary>
        /// <param name="mandatoryClients"><paramref name="mandatoryClients"/> must not be null and must not contain deleted mandatory clients.</param>
        public void Add(IMandatoryClient[] mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
            Condition.ArgumentIs(mandatoryClients, emd => emd.All(md => !md.IsDeleted), nameof(mandatoryClients));
            
            // This is true only while the navigator has no mandatory clients yet. It must be read
            // before Add, because afterwards the list is never empty when the new array is not.
            var configured = this._controlNavigatorAccountDepreciation.GetMandatoryClients().None();
            this._controlNavigatorAccountDepreciation.Add(mandatoryClients);
            
            // A single client is preselected only on the first fill. A later call never overrides
            // the user's choice, and an empty array selects nothing.
            if(configured && mandatoryClients.IsSingle())
                this._controlNavigatorAccountDepreciation.MandatoryClient = mandatoryClients.Single();
            
            // The client selector is shown only when more than one client is loaded. It is
            // evaluated after Add, so the count includes both earlier and new clients.
            this._controlNavigatorAccountDepreciation.ShowMandatoryClient = this._controlNavigatorAccountDepreciation.GetMandatoryClients().AreMultiple();
        }
        
        /// <summary>
        /// Adds a set of <paramref name="documentTypes"/>.
        /// </summary>
        /// <param name="documentTypes"><paramref name="documentTypes"/> must not be null, must not contain deleted document types and
        /// each contained document type must be an automatically managed document type.</param>
        public void Add(IDocumentType[] documentTypes)
        {
            Condition.ArgumentIsNotNull(documentTypes, nameof(documentTypes));
            Condition.ArgumentIs(documentTypes, edt => edt.All(dt => !dt.IsDeleted), nameof(documentTypes));
            Condition.ArgumentIs(documentTypes, edt => edt.All(dt => dt.AutoGeneration), nameof(documentTypes));
            
            // CopyValues fills a fresh list with the current items, so this is true only when the
            // combo box held no document types before this call. It is taken before Add for the
            // same reason as in the mandatory-client overload.
            var none = this._comboBoxDocumentType.CopyValues(new List<IDocumentType>()).None();
            this._comboBoxDocumentType.Add<IDocumentType>(documentTypes);
            
            // A lone document type is selected automatically only on the first fill. An empty
            // array leaves the selection at -1.
            if(none && documentTypes.IsSingle())
                this._comboBoxDocumentType.Selected = (INumberNameDescriptionObject)documentTypes.First();
        }
        
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxDocumentType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelDocumentType = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._controlNavigatorAccountDepreciation = new BellaZo.Base.Lib.ControlNavigator();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelContent
            // 
            this._tableLayoutPanelContent.ColumnCount = 4;
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.Controls.Add(this._comboBoxDocumentType, 1, 3);
            this._tableLayoutPanelContent.Controls.Add(this._labelDocumentType, 0, 3);
            this._tableLayoutPanelContent.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanelContent.Controls.Add(this._controlNavigatorAccountDepreciation, 0, 4);
            this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            this._tableLayoutPanelContent.RowCount = 8;
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanelContent.Size = new System.Drawing.Size(558, 171);
            this._tableLayoutPanelContent.TabIndex = 0;
            // 
            // _comboBoxDocumentType
            // 
            this._tableLayoutPanelContent.SetColumnSpan(this._comboBoxDocumentType, 3);
            this._comboBoxDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxDocumentType.Location = new System.Drawing.Point(104, 72);
            this._comboBoxDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxDocumentType.MinDropDownWidth = 200;
            this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
            this._comboBoxDocumentType.SelectedIndex = -1;
            this._comboBoxDocumentType.Size = new System.Drawing.Size(454, 24);
            this._comboBoxDocumentType.TabIndex = 10;
            // 
            // _labelDocumentType
            // 
            this._labelDocumentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDocumentType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentType.Location = new System.Drawing.Point(0, 72);
            this._labelDocumentType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelDocumentType.Name = "_labelDocumentType";
            this._labelDocumentType.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentType.TabIndex = 9;
            this._labelDocumentType.Text = "Belegart:";
            this._labelDocumentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanelContent.SetColumnSpan(this._controlNumberNameDescription, 4);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanelContent.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(558, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            // 
            // _controlNavigatorAccountDepreciation
            // 
            this._controlNavigatorAccountDepreciation.AutoCreateMenuForContext = false;
            this._tableLayoutPanelContent.SetColumnSpan(this._controlNavigatorAccountDepreciation, 4);
            this._controlNavigatorAccountDepreciation.ContextMain = null;
            this._controlNavigatorAccountDepreciation.DefaultContextMenuStrip = null;
            this._controlNavigatorAccountDepreciation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigatorAccountDepreciation.Location = new System.Drawing.Point(0, 96);
            this._controlNavigatorAccountDepreciation.Margin = new System.Windows.Forms.Padding(0);
            this._controlNavigatorAccountDepreciation.Name = "_controlNavigatorAccountDepreciation";
            this._tableLayoutPanelContent.SetRowSpan(this._controlNavigatorAccountDepreciation, 3);
            this._controlNavigatorAccountDepreciation.ShowAccountDegree = false;
            this._controlNavigatorAccountDepreciation.ShowAccountDegree3 = false;
            this._controlNavigatorAccountDepreciation.ShowAccountDegree4 = false;
            this._controlNavigatorAccountDepreciation.ShowAccountDegree5 = false;
            this._controlNavigatorAccountDepreciation.Size = new System.Drawing.Size(558, 72);
            this._controlNavigatorAccountDepreciation.TabIndex = 11;
            this._controlNavigatorAccountDepreciation.TextLabelAccountType = "Abschreibung:";
            // 
            // ControlCreateProceeding
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanelContent);
            this.Name = "ControlCreateProceeding";
            this.Size = new System.Drawing.Size(558, 171);
            this._tableLayoutPanelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        
        #region Properties
        /// <summary>
        /// The <see cref="IMainAccount"/> being depreciated.
        /// </summary>
        public IMainAccount AccountDepreciation
        {
            get
            {
                // This returns null when no account is chosen or when the chosen account is not an
                // IMainAccount.
                return this._controlNavigatorAccountDepreciation.Account as IMainAccount;
            }
        }
        
        /// <summary>
        /// The <see cref="IDocumentType"/> assigned to the new proceeding or null, if not assigned.
        /// </summary>
        public IDocumentType DocumentType
        {
            get
            {
                return this._comboBoxDocumentType.Selected as IDocumentType;
            }
        }

        /// <summary>
        /// Gets the description, which is assigned to the new proceeding.
        /// </summary>
        public String ProceedingDescription
        {
            get
            {
                return this._controlNumberNameDescription.DisplayDescription;
            }
        }
        
        /// <summary>
        /// Gets the name, which is assigned to the new proceeding.
        /// </summary>
        public String ProceedingName
        {
            get
            {
                return this._controlNumberNameDescription.DisplayName;
            }
        }
        
        /// <summary>
        /// Gets the number, which is assigned to the new proceeding.
        /// </summary>
        public String ProceedingNumber
        {
            get
            {
                return this._controlNumberNameDescription.DisplayNumber;
            }
        }
        #endregion
    }
}
namespace BellaZo.GARVALIA.Lib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// Contains a complex for the configuration of a date-persistence.
    /// </summary>
    /// <remarks>
    /// Inherits from <see cref="MelnoFen.Lib.ControlStandard"/>.
    /// </remarks>
    public class ControlDatePersistence : ControlStandard
    {
        #region Fields
        private IContainer components;

        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelDocumentDate;
        private Label _labelPersistenceDate;
        private ControlDatePicker _controlDatePickerAccountingDate;
        private ControlDatePicker _controlDatePickerDocumentDate;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="ControlDatePersistence"/>.
        /// </summary>
        public ControlDatePersistence()
        {
            InitializeComponent();

            _controlDatePickerAccountingDate.Changed += ControlDatePicker_Changed;
            _controlDatePickerDocumentDate.Changed += ControlDatePicker_Changed;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both date pickers share this handler, so any date edit raises one Changed event for the
        /// whole panel.
        /// </summary>
        private void ControlDatePicker_Changed(Object sender, EventArgs e)
        {
            OnChanged();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Is date-persistence-to assigned?
        /// </summary>
        public Boolean IsDatePersistenceToAssigned
        {
            get
            {
                // The "issue until" date is held by the picker named AccountingDate, which sits in
                // row 0 beneath the label "ausfertigen bis:".
                return _controlDatePickerAccountingDate.Date.HasValue;
            }
        }

        /// <summary>
        /// Is document date assigned?
        /// </summary>
        public Boolean IsDocumentDateAssigned
        {
            get
            {
                return _controlDatePickerDocumentDate.Date.HasValue;
            }
        }

        /// <summary>
        /// Gets the assigned date-persistence-to or <see cref="DateTime.MinValue"/>, if not assigned.
        /// </summary>
        public DateTime SelectedDatePersistenceTo
        {
            get
            {
                // DateTime.MinValue marks an unassigned date. Callers should test
                // IsDatePersistenceToAssigned rather than compare against the value.
                return IsDatePersistenceToAssigned ? _controlDatePickerAccountingDate.Date.Value : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the assigned document date or <see cref="DateTime.MinValue"/>, if not assigned.
        /// </summary>
        public DateTime SelectedDocumentDate
        {
            get
            {
                // DateTime.MinValue here likewise means no document date. Use
                // IsDocumentDateAssigned to tell it apart.
                return IsDocumentDateAssigned ? _controlDatePickerDocumentDate.Date.Value : DateTime.MinValue;
            }
        }
        #endregion

        #region Construction
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            _tableLayoutPanel = new TableLayoutPanel();
            _labelDocumentDate = new Label();
            _labelPersistenceDate = new Label();
            _controlDatePickerAccountingDate = new ControlDatePicker();
            _controlDatePickerDocumentDate = new ControlDatePicker();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_labelDocumentDate, 0, 1);
            _tableLayoutPanel.Controls.Add(_labelPersistenceDate, 0, 0);
            _tableLayoutPanel.Controls.Add(_controlDatePickerAccountingDate, 1, 0);
            _tableLayoutPanel.Controls.Add(_controlDatePickerDocumentDate, 1, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(209, 50);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _labelDocumentDate
            // 
            _labelDocumentDate.Dock = DockStyle.Fill;
            _labelDocumentDate.ImeMode = ImeMode.NoControl;
            _labelDocumentDate.Location = new Point(0, 25);
            _labelDocumentDate.Margin = new Padding(0, 0, 0, 4);
            _labelDocumentDate.Name = "_labelDocumentDate";
            _labelDocumentDate.Size = new Size(104, 21);
            _labelDocumentDate.TabIndex = 2;
            _labelDocumentDate.Text = "Belegdatum:";
            _labelDocumentDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _labelPersistenceDate
            // 
            _labelPersistenceDate.Dock = DockStyle.Fill;
            _labelPersistenceDate.ImeMode = ImeMode.NoControl;
            _labelPersistenceDate.Location = new Point(0, 0);
            _labelPersistenceDate.Margin = new Padding(0, 0, 0, 4);
            _labelPersistenceDate.Name = "_labelPersistenceDate";
            _labelPersistenceDate.Size = new Size(104, 21);
            _labelPersistenceDate.TabIndex = 0;
            _labelPersistenceDate.Text = "ausfertigen bis:";
            _labelPersistenceDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _controlDatePickerAccountingDate
            // 
            _controlDatePickerAccountingDate.Location = new Point(104, 0);
            _controlDatePickerAccountingDate.Margin = new Padding(0);
            _controlDatePickerAccountingDate.Name = "_controlDatePickerAccountingDate";
            _controlDatePickerAccountingDate.Size = new Size(96, 19);
            _controlDatePickerAccountingDate.TabIndex = 1;
            _controlDatePickerAccountingDate.TextNotAssigned = "-- fehlt --";
            // 
            // _controlDatePickerDocumentDate
            // 
            _controlDatePickerDocumentDate.Location = new Point(104, 25);
            _controlDatePickerDocumentDate.Margin = new Padding(0);
            _controlDatePickerDocumentDate.Name = "_controlDatePickerDocumentDate";
            _controlDatePickerDocumentDate.Size = new Size(96, 19);
            _controlDatePickerDocumentDate.TabIndex = 3;
            _controlDatePickerDocumentDate.TextNotAssigned = "-- fehlt --";
            // 
            // ControlDatePersistence
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "ControlDatePersistence";
            Size = new Size(209, 50);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
