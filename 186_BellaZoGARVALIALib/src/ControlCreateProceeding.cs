/*
 * A WinForms control that gathers the input for a new proceeding: number, name and description, a
 * document type and a depreciation account. After the designer layout is built, the constructor
 * narrows the account navigator and turns each child's change event into this control's own
 * OnChanged call. Callers offer the choices through the two Add overloads, which select an entry
 * on their own when the first batch holds exactly one. The entered values are read back through
 * the read-only properties.
 */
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
        /// <summary>
        /// Holds designer components; Dispose releases it only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelContent;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
        private System.Windows.Forms.Label _labelDocumentType;
        
        /// <summary>
        /// AccountDepreciation reads the account chosen in this navigator.
        /// </summary>
        private BellaZo.Base.Lib.ControlNavigator _controlNavigatorAccountDepreciation;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Constructs a new instance of <see cref="ControlCreateProceeding"/>.
        /// </summary>
        public ControlCreateProceeding()
        {
            // Must come first, because the lines below use the child controls it creates.
            this.InitializeComponent();
            
            this._controlNavigatorAccountDepreciation.AccountDegree = AccountDegree.Double;
            // Only account types whose IsManaged is false pass this predicate.
            this._controlNavigatorAccountDepreciation.PredicateAccountType = at => !at.IsManaged;
            
            // Edits in any of the three children surface as a single change notification of this
            // control.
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
            
            // True when the navigator held no mandatory clients before this call. A first call
            // with one client selects it; a later call with another leaves that selection.
            var configured = this._controlNavigatorAccountDepreciation.GetMandatoryClients().None();
            this._controlNavigatorAccountDepreciation.Add(mandatoryClients);
            
            if(configured && mandatoryClients.IsSingle())
                this._controlNavigatorAccountDepreciation.MandatoryClient = mandatoryClients.Single();
            
            // Two or more clients in total, from this call and earlier ones together, show the
            // client chooser; a single client keeps it hidden.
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
            
            // Copying into an empty list shows whether the combo box held any document types
            // before this call.
            var none = this._comboBoxDocumentType.CopyValues(new List<IDocumentType>()).None();
            this._comboBoxDocumentType.Add<IDocumentType>(documentTypes);
            
            // A first Add([A]) selects A. A later Add([B]) leaves the selection as it was.
            if(none && documentTypes.IsSingle())
                this._comboBoxDocumentType.Selected = (INumberNameDescriptionObject)documentTypes.First();
        }
        
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
                this.components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The number, name and description control spans the first three rows. The label and combo
        /// box share row 3. The navigator starts at row 4 and spans three rows across all four
        /// columns.
        /// </summary>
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
                // The as cast yields null when no account is chosen or it is not an IMainAccount.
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
                // Null while nothing is selected, for example after several types were added at
                // once.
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
                // Read from the child control at call time, without further checks.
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
