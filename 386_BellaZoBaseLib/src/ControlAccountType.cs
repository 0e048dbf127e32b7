/*
 * Builds a form control for editing an account type: a number, name and description block, a main
 * account type picker, a predecessor picker and an open items setting, laid out in one table. Most
 * public properties read and write straight through to these child controls. Every child's change
 * is funnelled into OnChanged; a change of the main account type first refills the predecessor
 * list from that main type. The three Show flags hide or show their table rows through Arrange,
 * which reapplies all three flags on each call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontrollelement zur Auswahl der Kontenart.
    /// </summary>
    public class ControlAccountType : ControlStandard, IControlDisplayTags
    {
        /// <summary>
        /// Defaults to false, while the other two Show flags start as true.
        /// </summary>
        private bool _showPredecessor;
        private System.ComponentModel.IContainer components;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxMainAccountType;
        private System.Windows.Forms.Label _labelMainAccountType;
        private ControlUseOpenItem _controlUseOpenItem;
        private System.Windows.Forms.Label _labelOpenItem;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxPredecessor;
        private System.Windows.Forms.Label _labelPredecessor;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ControlAccountType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ereignis, wenn eine Aktion zur Bearbeitung der Bezeichnung ausgelöst wurde.
        /// </summary>
        public event EventHandler DemandEditTags
        {
            // Handlers are attached to the child control itself, so the sender they receive is
            // that child, not this control.
            add { _controlNumberNameDescription.DemandEditTags += value; }

            remove { _controlNumberNameDescription.DemandEditTags -= value; }
        }

        /// <summary>
        /// Beschreibung der Kontenart
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        public string AccountTypeDescription
        {
            get
            {
                return _controlNumberNameDescription.DisplayDescription;
            }

            set
            {
                _controlNumberNameDescription.DisplayDescription = value;
            }
        }

        /// <summary>
        /// Id der Kontenart
        /// </summary>
        [Browsable(false)]
        public int AccountTypeId
        {
            // Write-only: the id is handed to the number, name and description control and cannot
            // be read back here.
            set
            {
                _controlNumberNameDescription.Id = value;
            }
        }

        /// <summary>
        /// Hauptkontenart
        /// </summary>
        public IMainAccountType AccountTypeMainAccountType
        {
            get
            {
                // A direct cast, so an empty selection comes back as null, but a selected item
                // that is not an IMainAccountType throws InvalidCastException.
                return (IMainAccountType) _comboBoxMainAccountType.Selected;
            }

            set
            {
                _comboBoxMainAccountType.Selected = value;
            }
        }

        /// <summary>
        /// Name der Kontenart
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        public string AccountTypeName
        {
            get
            {
                return _controlNumberNameDescription.DisplayName;
            }

            set
            {
                _controlNumberNameDescription.DisplayName = value;
            }
        }

        /// <summary>
        /// Nummer der Kontenart
        /// </summary>
        [Category("Data")]
        [DefaultValue("")]
        public string AccountTypeNumber
        {
            get { return _controlNumberNameDescription.DisplayNumber; }

            set { _controlNumberNameDescription.DisplayNumber = value; }
        }

        /// <summary>
        /// Vorgängerkontenart
        /// </summary>
        public IAccountType AccountTypePredecessor
        {
            get
            {
                // Same cast rule as the main account type: null passes, and a selection of another
                // type throws.
                return (IAccountType)_comboBoxPredecessor.Selected;
            }

            set
            {
                _comboBoxPredecessor.Selected = value;
            }
        }

        /// <summary>
        /// Eigenschaften in der Bezeichnung
        /// </summary>
        public string DisplayTags
        {
            get
            {
                return _controlNumberNameDescription.DisplayTags;
            }

            set 
            { 
                _controlNumberNameDescription.DisplayTags = value; 
            }
        }

        /// <summary>
        /// Offene Posten verwenden
        /// </summary>
        public bool? AccountTypeUseOpenItems
        {
            get
            {
                return _controlUseOpenItem.UseOpenItems;
            }

            set
            {
                _controlUseOpenItem.UseOpenItems = value;
            }
        }

        /// <summary>
        /// Ruft die Eigenschaften in der in der Bezeichnung auf, die zur Beschreibung benutzt wurden.
        /// </summary>
        public string DescriptionTagsIncluded
        {
            get
            {
                return _controlNumberNameDescription.DescriptionTagsIncluded;
            }
        }

        /// <summary>
        /// Legt fest, ob das Kontrollelement nur lesbar ist.
        /// </summary>
        [DefaultValue(false)]
        public virtual bool ReadOnly
        {
            get
            {
                // Only the number, name and description block follows this flag; both pickers and
                // the open items control keep their own state.
                return _controlNumberNameDescription.ReadOnly;
            }

            set
            {
                _controlNumberNameDescription.ReadOnly = value;
            }
        }

        /// <summary>
        /// Legt fest, ob die Vorgängerkontenart nur lesbar ist.
        /// </summary>
        [Description("Legt fest, ob die Vorgängerkontenart nur lesbar ist")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnlyRuleAccountType
        {
            get
            {
                // Reads and writes the ReadOnly state of the main account type picker, not the
                // predecessor picker.
                return _comboBoxMainAccountType.ReadOnly;
            }

            set
            {
                _comboBoxMainAccountType.ReadOnly = value;
            }
        }

        private bool _showMainAccountType = true;

        /// <summary>
        /// Legt fest, ob die Hauptkontenart angezeigt werden soll.
        /// </summary>
        public bool ShowMainAccountType
        {
            get
            {
                return _showMainAccountType;
            }

            set
            {
                _showMainAccountType = value;

                // Arrange reapplies all three Show flags, so setting any one of them refreshes the
                // whole layout.
                Arrange();
            }
        }

        /// <summary>
        /// Legt fest, ob der Vorgänger angezeigt werden soll.
        /// </summary>
        public bool ShowPredecessor
        {
            get
            {
                return _showPredecessor;
            }

            set
            {
                _showPredecessor = value;

                Arrange();
            }
        }

        private bool _showUseOpenItems = true;

        /// <summary>
        /// Legt fest, ob zur Verbuchung offene Posten herangezogen und verwaltet werden sollen.
        /// </summary>
        public bool ShowUseOpenItems
        {
            get
            {
                return _showUseOpenItems;
            }

            set
            {
                _showUseOpenItems = value;

                Arrange();
            }
        }

        private void _comboBoxMainAccountType_Changed(object sender, EventArgs e)
        {
            // The predecessor list is rebuilt before OnChanged, so listeners already see the new
            // predecessor choices and selection.
            UpdatePredecessor();

            OnChanged();
        }

        private void _control_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Fügt eine Hauptkontenart dem Kontrollelement hinzu.
        /// </summary>
        /// <param name="accountTypes">Hauptkontenartobjekte.</param>
        public void Add(System.Collections.Generic.IEnumerable<IMainAccountType> accountTypes)
        {
            Condition.ArgumentIsNotNull(accountTypes, "accountTypes");

            // Appends to whatever the picker already holds; unlike the assessment selector,
            // nothing is cleared first.
            _comboBoxMainAccountType.Add(accountTypes);
        }

        /// <summary>
        /// Löscht die Anzeige im Kontrollelement.
        /// </summary>
        public void Clear()
        {
            // The predecessor picker is not cleared directly here.
            _controlNumberNameDescription.Clear();
            _comboBoxMainAccountType.Clear();
            // Null puts the open items setting into its undecided state, distinct from true or
            // false.
            _controlUseOpenItem.UseOpenItems = null;
        }

        /// <summary>
        /// Prüft, ob alle erforderlichen Eigenschaften erfühllt sind.
        /// </summary>
        /// <returns>True, wenn alle Eigenschaften ausreichend sind, sonst falsch.</returns>
        public bool IsSufficient()
        {
            // Only the number, name and description block is checked; an empty main account type
            // or predecessor does not make the input insufficient.
            return _controlNumberNameDescription.IsSufficient();
        }

        /// <summary>
        /// Ordnet die Kontrollelemente neu an.
        /// </summary>
        private void Arrange()
        {
            // Rows 0 to 3 hold the number, name and description block, and rows 4, 5 and 6 hold
            // the main account type, predecessor and open items rows; row 7 takes the remaining
            // space.
            _labelMainAccountType.Visible = _showMainAccountType;
            _comboBoxMainAccountType.Visible = _showMainAccountType;

            if (_showMainAccountType)
            {
                // A shown row gets a fixed 24 pixels, the same height the table starts with.
                _tableLayoutPanel.RowStyles[4].SizeType = SizeType.Absolute;
                _tableLayoutPanel.RowStyles[4].Height = 24F;
            }
            else
            {
                // A hidden row switches to AutoSize, so with its label and picker invisible it
                // shrinks to nothing. Height stays at 24, so showing it again returns it to the
                // same fixed size.
                _tableLayoutPanel.RowStyles[4].SizeType = SizeType.AutoSize;
                _tableLayoutPanel.RowStyles[4].Height = 24F;
            }

            _labelPredecessor.Visible = _showPredecessor;
            _comboBoxPredecessor.Visible = _showPredecessor;

            if (_showPredecessor)
            {
                _tableLayoutPanel.RowStyles[5].SizeType = SizeType.Absolute;
                _tableLayoutPanel.RowStyles[5].Height = 24F;
            }
            else
            {
                _tableLayoutPanel.RowStyles[5].SizeType = SizeType.AutoSize;
                _tableLayoutPanel.RowStyles[5].Height = 24F;
            }

            _labelOpenItem.Visible = _showUseOpenItems;
            _controlUseOpenItem.Visible = _showUseOpenItems;

            if (_showUseOpenItems)
            {
                _tableLayoutPanel.RowStyles[6].SizeType = SizeType.Absolute;
                _tableLayoutPanel.RowStyles[6].Height = 24F;
            }
            else
            {
                _tableLayoutPanel.RowStyles[6].SizeType = SizeType.AutoSize;
                _tableLayoutPanel.RowStyles[6].Height = 24F;
            }
        }

        /// <summary>
        /// Aktualisiert die Füllung der Vorgängerkontenart entsprechend der Kontenart gesetzmäßigkeit der Hauptkontenart.
        /// </summary>
        private void UpdatePredecessor()
        {
            // Cleared first so choices from the previous main type never remain when the new one
            // has no set or is null.
            _comboBoxPredecessor.Clear();

            if (AccountTypeMainAccountType != null)
            {
                // The main type is cast to IAccountType to obtain its set; a main type that does
                // not also implement IAccountType makes this cast throw.
                _comboBoxPredecessor.Add(((IAccountType)AccountTypeMainAccountType).GetSet());
                // Selects the main type itself as the default predecessor, for example switching
                // to main type A leaves A selected among the entries of A's set.
                _comboBoxPredecessor.Selected = AccountTypeMainAccountType;
            }
        }

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container holds the non-visual parts created in InitializeComponent;
            // child controls on the table are released by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the children and places them on a table of two columns, a fixed 104 pixel label
        /// column and a stretching input column, with seven 24 pixel rows plus a filler row. The
        /// number, name and description block spans both columns and rows 0 to 3, which accounts
        /// for its 96 pixel height. The main account type picker is wired to its own handler so
        /// that it can refresh the predecessor list, and the other children are wired to the plain
        /// change handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxPredecessor = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelPredecessor = new System.Windows.Forms.Label();
            this._controlUseOpenItem = new BellaZo.Base.Lib.ControlUseOpenItem();
            this._controlNumberNameDescription = new ControlNumberNameDescription();
            this._labelOpenItem = new System.Windows.Forms.Label();
            this._labelMainAccountType = new System.Windows.Forms.Label();
            this._comboBoxMainAccountType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxPredecessor, 1, 5);
            this._tableLayoutPanel.Controls.Add(this._labelPredecessor, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._controlUseOpenItem, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelOpenItem, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._labelMainAccountType, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._comboBoxMainAccountType, 1, 4);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 8;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(416, 171);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _comboBoxPredecessor
            // 
            this._comboBoxPredecessor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxPredecessor.Location = new System.Drawing.Point(104, 120);
            this._comboBoxPredecessor.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxPredecessor.MinDropDownWidth = 200;
            this._comboBoxPredecessor.Name = "_comboBoxPredecessor";
            this._comboBoxPredecessor.SelectedIndex = -1;
            this._comboBoxPredecessor.Size = new System.Drawing.Size(312, 24);
            this._comboBoxPredecessor.TabIndex = 14;
            this._comboBoxPredecessor.Changed += new System.EventHandler(this._control_Changed);
            // 
            // _labelPredecessor
            // 
            this._labelPredecessor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPredecessor.Location = new System.Drawing.Point(0, 120);
            this._labelPredecessor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelPredecessor.Name = "_labelPredecessor";
            this._labelPredecessor.Size = new System.Drawing.Size(104, 20);
            this._labelPredecessor.TabIndex = 13;
            this._labelPredecessor.Text = "&Vorgängerkontenart:";
            this._labelPredecessor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlUseOpenItem
            // 
            this._controlUseOpenItem.ContextMain = null;
            this._controlUseOpenItem.DefaultContextMenuStrip = null;
            this._controlUseOpenItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlUseOpenItem.Location = new System.Drawing.Point(104, 144);
            this._controlUseOpenItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._controlUseOpenItem.Name = "_controlUseOpenItem";
            this._controlUseOpenItem.Size = new System.Drawing.Size(312, 20);
            this._controlUseOpenItem.TabIndex = 12;
            this._controlUseOpenItem.UseOpenItems = false;
            this._controlUseOpenItem.Changed += new System.EventHandler(this._control_Changed);
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AllowTags = true;
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 4);
            this._controlNumberNameDescription.Size = new System.Drawing.Size(416, 96);
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._control_Changed);
            // 
            // _labelOpenItem
            // 
            this._labelOpenItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelOpenItem.Location = new System.Drawing.Point(0, 144);
            this._labelOpenItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelOpenItem.Name = "_labelOpenItem";
            this._labelOpenItem.Size = new System.Drawing.Size(104, 20);
            this._labelOpenItem.TabIndex = 11;
            this._labelOpenItem.Text = "&Offene Posten:";
            this._labelOpenItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelMainAccountType
            // 
            this._labelMainAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelMainAccountType.Location = new System.Drawing.Point(0, 96);
            this._labelMainAccountType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelMainAccountType.Name = "_labelMainAccountType";
            this._labelMainAccountType.Size = new System.Drawing.Size(104, 20);
            this._labelMainAccountType.TabIndex = 7;
            this._labelMainAccountType.Text = "&Hauptkontenart:";
            this._labelMainAccountType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxMainAccountType
            // 
            this._comboBoxMainAccountType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxMainAccountType.Location = new System.Drawing.Point(104, 96);
            this._comboBoxMainAccountType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxMainAccountType.MinDropDownWidth = 200;
            this._comboBoxMainAccountType.Name = "_comboBoxMainAccountType";
            this._comboBoxMainAccountType.SelectedIndex = -1;
            this._comboBoxMainAccountType.Size = new System.Drawing.Size(312, 24);
            this._comboBoxMainAccountType.TabIndex = 8;
            this._comboBoxMainAccountType.Changed += new System.EventHandler(this._comboBoxMainAccountType_Changed);
            // 
            // ControlAccountType
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Account;
            this.Controls.Add(this._tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(400, 0);
            this.Name = "ControlAccountType";
            this.Size = new System.Drawing.Size(416, 171);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
