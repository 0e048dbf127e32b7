/*
 * A Windows Forms user control for editing the header fields of one accounting entry: mandatory
 * client, assessment, period and document dates, document type and number, booking text and memo,
 * all arranged in one table layout panel. Most public properties read and write straight through
 * to the child controls, so the control itself keeps only the option lists, the text templates and
 * the read-only flags. AddRange appends to the option lists and rebuilds the matching combo box
 * from the whole list. UpdateReadOnly applies all read-only flags in one pass, and the document
 * number's editability also depends on the selected document type. Each child change is forwarded
 * as Changed, and text and document-type changes also raise their own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Controls
{
   public class ControlAccountingCircle : UserControl
   {
      #region Fields

      /// <summary>
      /// These lists hold the combo box contents; each AddRange call appends here and then refills
      /// its combo from the whole list, and UpdateReadOnly uses their counts to lock selectors.
      /// </summary>
      private readonly List<Assessment> _assessments = new List<Assessment>();
      private readonly List<IDocumentType> _documentTypes = new List<IDocumentType>();
      /// <summary>
      /// Besides AddRange, the MandatoryClient setter also appends to this list when it is given a
      /// client the list does not yet hold.
      /// </summary>
      private readonly List<IMandatoryClient> _mandatoryClients = new List<IMandatoryClient>();
      /// <summary>
      /// Holds the booking text templates as strings; the TextTemplates setter replaces the whole
      /// content.
      /// </summary>
      private readonly ArrayList _textTemplates = new ArrayList();

      /// <summary>
      /// Per-field read-only flags, stored by the ReadOnly properties and SetFullReadOnly and
      /// applied to the child controls by UpdateReadOnly.
      /// </summary>
      private bool _readOnlyAccountingUnit;
      private bool _readOnlyAssessment;
      private bool _readOnlyAccountingDate;
      private bool _readOnlyDocumentDate;
      private bool _readOnlyDocumentNumber;
      private bool _readOnlyDocumentType;
      private bool _readOnlyMandatoryClient;
      private bool _readOnlyMemo;
      private bool _readOnlyOperationNumber;
      private bool _readOnlyText;
      /// <summary>
      /// Mirrors ShowMemo, whose default is true.
      /// </summary>
      private bool _showMemo = true;
      // required designer variable
      private System.ComponentModel.IContainer components;
      protected ControlDatePicker _datePickerPeriodDate;
      private Label _labelText;
      private TextBox _textBoxMemo;
      private TextBox _textBoxDocNumber;
      private Label _labelDocumentNumber;
      private Label _labelDocumentDate;
      private Label _labelDate;
      private ComboBoxMelnoFen _comboBoxText;
      private ControlDatePicker _datePickerDocumentDate;
      private Label _labelDocumentType;
      private ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;
      private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
      private Label _labelAssessment;
      private TableLayoutPanel _tableLayoutPanel;
      private ComboBoxVisibleUniqueObjectExtended _comboBoxMandatoryClient;
      private Label _labelMandatoryClient;

      #endregion

      #region Constructor

      public ControlAccountingCircle()
      {
         InitializeComponent();
         // Both dates start out unassigned (null). The pickers only exist once InitializeComponent
         // has run, so this must come after it.
         this._datePickerPeriodDate.Date = null;
         this._datePickerDocumentDate.Date = null;

         // TextBox.MaxLength limits what the user types, not text assigned through DocumentNumber.
         this._textBoxDocNumber.MaxLength = 32;
      }

      #endregion

      #region Events

      /// <summary>
      /// Raised right after Changed whenever the booking text combo reports a change.
      /// </summary>
      public event EventHandler AccountingTextChanged;
      /// <summary>
      /// Raised when the document type combo changes, after the document number's lock has been
      /// refreshed and before Changed.
      /// </summary>
      public event EventHandler DocumentTypeNumberChanged;
      /// <summary>
      /// Raised for a change in any editable child: client, assessment, both dates, document type,
      /// document number, booking text or memo.
      /// </summary>
      public event EventHandler Changed;

      #endregion

      #region Properties

      public string AccountingHint { get; set; } = string.Empty;

      [Browsable(false)]
      [DefaultValue(null)]
      public DateTime? AccountingDate
      {
         // A null value means no period date is set.
         get { return this._datePickerPeriodDate.Date; }
         set { this._datePickerPeriodDate.Date = value; }
      }

      [Browsable(false)]
      [DefaultValue(null)]
      public Assessment Assessment
      {
         // The cast requires the combo's selection to be an Assessment or null.
         get { return (Assessment)this._comboBoxAssessment.Selected; }
         set { this._comboBoxAssessment.Selected = value; }
      }

      [DefaultValue(null)]
      [Browsable(false)]
      public DateTime? DocumentDate
      {
         get { return this._datePickerDocumentDate.Date; }
         set { this._datePickerDocumentDate.Date = value; }
      }

      public string DocumentNumber
      {
         get { return this._textBoxDocNumber.Text; }
         set { this._textBoxDocNumber.Text = value; }
      }

      public IDocumentType DocumentType
      {
         // The document number lock is refreshed by ComboBoxDocumentType_Changed or
         // UpdateReadOnly, not by this setter.
         get { return (IDocumentType)this._comboBoxDocumentType.Selected; }
         set { this._comboBoxDocumentType.Selected = value; }
      }

      [Browsable(false)]
      [DefaultValue(null)]
      public IMandatoryClient MandatoryClient
      {
         get { return (IMandatoryClient)this._comboBoxMandatoryClient.Selected; }
         set
         {
            // A non-null client that is not yet known is added to both the backing list and the
            // combo, so it can be selected. For example, with only A present, setting B leaves A
            // and B in the list with B selected. UpdateReadOnly is not called here, so the combo
            // keeps the lock it got from the earlier count.
            if (!this._mandatoryClients.Contains(value) && value != null)
            {
               this._mandatoryClients.Add(value);
               this._comboBoxMandatoryClient.Add(value);
            }

            this._comboBoxMandatoryClient.Selected = value;
         }
      }

      public string Memo
      {
         get { return this._textBoxMemo.Text; }
         set { this._textBoxMemo.Text = value; }
      }

      /// <summary>
      /// This setter and the other ReadOnly setters store one flag and then reapply every flag
      /// through UpdateReadOnly.
      /// </summary>
      [DefaultValue(false)]
      public bool ReadOnlyAccountingUnit
      {
         get { return this._readOnlyAccountingUnit; }
         set
         {
            this._readOnlyAccountingUnit = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyAssessment
      {
         get { return this._readOnlyAssessment; }
         set
         {
            this._readOnlyAssessment = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyAccountingDate
      {
         get { return this._readOnlyAccountingDate; }
         set
         {
            this._readOnlyAccountingDate = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyDocumentDate
      {
         get { return this._readOnlyDocumentDate; }
         set
         {
            this._readOnlyDocumentDate = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyDocumentNumber
      {
         get { return this._readOnlyDocumentNumber; }
         set
         {
            this._readOnlyDocumentNumber = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyDocumentType
      {
         get { return this._readOnlyDocumentType; }
         set
         {
            this._readOnlyDocumentType = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyMandatoryClient
      {
         get { return this._readOnlyMandatoryClient; }
         set
         {
            this._readOnlyMandatoryClient = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyMemo
      {
         get { return this._readOnlyMemo; }
         set
         {
            this._readOnlyMemo = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyOperationNumber
      {
         get { return this._readOnlyOperationNumber; }
         set
         {
            this._readOnlyOperationNumber = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(false)]
      public bool ReadOnlyText
      {
         get { return this._readOnlyText; }
         set
         {
            this._readOnlyText = value;
            this.UpdateReadOnly();
         }
      }

      [DefaultValue(true)]
      public bool ShowMemo
      {
         get { return this._showMemo; }
         set
         {
            this._showMemo = value;

            this._textBoxMemo.Visible = this._showMemo;

            // The memo box sits in column 4 and spans six rows. When it is shown, column 3 is
            // fixed at 96 pixels and column 4 takes the remaining width. When it is hidden, column
            // 3 takes all the width and column 4 collapses to zero. The panel therefore needs at
            // least five column styles.
            if (this._showMemo == true)
            {
               this._tableLayoutPanel.ColumnStyles[3].SizeType = SizeType.Absolute;
               this._tableLayoutPanel.ColumnStyles[3].Width = 96F;
               this._tableLayoutPanel.ColumnStyles[4].SizeType = SizeType.Percent;
               this._tableLayoutPanel.ColumnStyles[4].Width = 100F;
            }
            else
            {
               this._tableLayoutPanel.ColumnStyles[3].SizeType = SizeType.Percent;
               this._tableLayoutPanel.ColumnStyles[3].Width = 100F;
               this._tableLayoutPanel.ColumnStyles[4].SizeType = SizeType.Absolute;
               this._tableLayoutPanel.ColumnStyles[4].Width = 0F;
            }
         }
      }

      /// <summary>
      /// Control.Text is redirected to the booking text combo, so it returns the booking text, not
      /// a caption.
      /// </summary>
      public override string Text
      {
         get { return this._comboBoxText.Text; }
         set { this._comboBoxText.Text = value; }
      }

      public string TextDocumentDateNotAssigned
      {
         get { return this._datePickerDocumentDate.TextNotAssigned; }
         set { this._datePickerDocumentDate.TextNotAssigned = value; }
      }

      public string TextPeriodDateNotAssigned
      {
         get { return this._datePickerPeriodDate.TextNotAssigned; }
         set { this._datePickerPeriodDate.TextNotAssigned = value; }
      }

      public string[] TextTemplates
      {
         // The getter returns a new string array each time, so changes to it do not reach the
         // control.
         get { return (string[])this._textTemplates.ToArray(typeof(string)); }
         set
         {
            // The current booking text is saved before the combo is cleared and restored after
            // refilling, so typed text survives a template change. ArrayList.AddRange throws on a
            // null array. Each template becomes a one-column row that shows the template itself.
            string text = this.Text;

            this._textTemplates.Clear();
            this._comboBoxText.Clear();
            this._textTemplates.AddRange(value);
            foreach (string item in this._textTemplates)
            {
               this._comboBoxText.Add(item, new[] {item});
            }

            this.Text = text;
         }
      }

      /// <summary>
      /// Both validity checks are delegated to the respective date picker.
      /// </summary>
      public bool ValidDate => this._datePickerPeriodDate.IsDateValid;

      public bool ValidDocumentDate => this._datePickerDocumentDate.IsDateValid;

      /// <summary>
      /// Like the other Visible properties, the getter reads the child's visibility, while the
      /// setter hides or shows the child's whole table row through SetVisibility and resizes the
      /// control.
      /// </summary>
      [Category("Appearance")]
      [DefaultValue(true)]
      public bool VisibleAssessment
      {
         get { return this._comboBoxAssessment.Visible; }
         set { this.SetVisibility(this._comboBoxAssessment, value); }
      }

      [Category("Appearance")]
      [DefaultValue(true)]
      public bool VisibleDateControls
      {
         get { return this._datePickerPeriodDate.Visible; }
         set { this.SetVisibility(this._datePickerPeriodDate, value); }
      }

      [Category("Appearance")]
      [DefaultValue(true)]
      public bool VisibleDocumentNumber
      {
         get { return this._textBoxDocNumber.Visible; }
         set { this.SetVisibility(this._textBoxDocNumber, value); }
      }

      [Category("Appearance")]
      [DefaultValue(true)]
      public bool VisibleDocumentType
      {
         get { return this._comboBoxDocumentType.Visible; }
         set { this.SetVisibility(this._comboBoxDocumentType, value); }
      }

      [Category("Appearance")]
      [DefaultValue(true)]
      public bool VisibleMandatoryClient
      {
         get { return this._comboBoxMandatoryClient.Visible; }
         set { this.SetVisibility(this._comboBoxMandatoryClient, value); }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Items are appended, not replaced, and duplicates are not filtered, so passing the same
      /// items twice lists them twice. Read-only locks based on the list counts change only on the
      /// next UpdateReadOnly call, for example through a ReadOnly property.
      /// </summary>
      public void AddRange(IEnumerable<Assessment> assessments)
      {
         this._assessments.AddRange(assessments);

         this._comboBoxAssessment.Clear();
         this._comboBoxAssessment.Add(this._assessments);
      }

      public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
      {
         this._mandatoryClients.AddRange(mandatoryClients);

         this._comboBoxMandatoryClient.Clear();
         this._comboBoxMandatoryClient.Add(this._mandatoryClients);
      }

      public void AddRange(IEnumerable<IDocumentType> documentTypes)
      {
         this._documentTypes.AddRange(documentTypes);

         this._comboBoxDocumentType.Clear();
         this._comboBoxDocumentType.Add(this._documentTypes);
      }

      /// <summary>
      /// Resets the typed fields only. The option lists, the client, assessment and type selections
      /// and all read-only flags stay as they are, and the dates are cleared only when clearDates
      /// is true.
      /// </summary>
      public void Clear(bool clearDates)
      {
         if (clearDates)
         {
            this._datePickerPeriodDate.Date = null;
            this._datePickerDocumentDate.Date = null;
         }

         this._textBoxDocNumber.Clear();

         // Both the selection and the text are cleared, because the combo's text can differ from
         // its selected item.
         this._comboBoxText.Selected = null;
         this._comboBoxText.Text = string.Empty;

         this._textBoxMemo.Clear();
      }

      public void FocusDate()
      {
         this._datePickerPeriodDate.Focus();
      }

      /// <summary>
      /// Writes the fields directly so that UpdateReadOnly runs once instead of eight times. The
      /// accounting unit and operation number flags are left unchanged.
      /// </summary>
      public void SetFullReadOnly(bool isReadOnly)
      {
         this._readOnlyMandatoryClient = isReadOnly;
         this._readOnlyAssessment = isReadOnly;
         this._readOnlyDocumentType = isReadOnly;
         this._readOnlyAccountingDate = isReadOnly;
         this._readOnlyDocumentDate = isReadOnly;
         this._readOnlyDocumentNumber = isReadOnly;
         this._readOnlyText = isReadOnly;
         this._readOnlyMemo = isReadOnly;

         this.UpdateReadOnly();
      }

      #endregion

      #region  Methods: Private

      private void OnAccountingTextChanged()
      {
         this.AccountingTextChanged?.Invoke(this, EventArgs.Empty);
      }

      private void OnChanged()
      {
         this.Changed?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Moves focus forward in the form's tab order, skipping non-tab-stop controls, entering
      /// nested containers and wrapping at the end. It does nothing while the control is not on a
      /// form.
      /// </summary>
      private void SelectNextControl(Control control)
      {
         Form form = this.FindForm();

         if (form != null)
         {
            form.SelectNextControl(control, true, true, true, true);
         }
      }

      private void SetVisibility(Control control, bool visible)
      {
         this._tableLayoutPanel.SetRowVisible(control, visible, 24);

         // Recomputes the control's height from the panel's preferred height plus vertical
         // padding, so the control shrinks or grows with the hidden or shown rows.
         this.Height = this._tableLayoutPanel.GetPreferredHeight(true) + this.Padding.Top + this.Padding.Bottom;
      }

      private void UpdateReadOnly()
      {
         // A selector is locked by its flag or when there is nothing to choose. Client and
         // document type lock at zero or one entry, and assessment only when empty. For example, a
         // single document type leaves that combo read-only even with the flag false.
         this._comboBoxMandatoryClient.ReadOnly = this._readOnlyMandatoryClient || this._mandatoryClients.Count <= 1;
         this._comboBoxAssessment.ReadOnly = this._readOnlyAssessment || this._assessments.Any() == false;
         this._comboBoxDocumentType.ReadOnly = this._readOnlyDocumentType || this._documentTypes.Count <= 1;

         this._datePickerPeriodDate.ReadOnly = this._readOnlyAccountingDate;
         this._datePickerDocumentDate.ReadOnly = this._readOnlyDocumentDate;
         this._textBoxDocNumber.ReadOnly = this._readOnlyDocumentNumber;

         this._comboBoxText.ReadOnly = this._readOnlyText;

         this._textBoxMemo.ReadOnly = this._readOnlyMemo;

         // Must run last, because it recomputes the document number's ReadOnly and overrides the
         // plain flag set a few lines above.
         this.UpdateReadOnlyDocumentType();
      }

      private void UpdateReadOnlyDocumentType()
      {
         // The document number is editable only when a type is selected, that type has
         // AutoGeneration false, and the number's own flag is false. A type with AutoGeneration
         // true therefore greys the box and removes it from the tab order.
         bool noEdit = this.DocumentType == null || this.DocumentType.AutoGeneration || this._readOnlyDocumentNumber;

         this._textBoxDocNumber.ReadOnly = noEdit;
         // The background is switched explicitly because the box otherwise keeps its designer-set
         // white background even when it is read-only.
         this._textBoxDocNumber.BackColor = noEdit ? SystemColors.Control : Color.White;
         this._textBoxDocNumber.TabStop = !noEdit;
      }

      #endregion

      #region  Event-Handler

      private void ComboBoxAccountingUnit_Changed(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      private void ComboBoxDocumentType_Changed(object sender, EventArgs e)
      {
         // The lock is refreshed before the events are raised, so handlers see the current
         // editability.
         this.UpdateReadOnlyDocumentType();

         this.OnDocumentTypeNumberChanged();
         this.OnChanged();
      }

      private void OnDocumentTypeNumberChanged()
      {
         this.DocumentTypeNumberChanged?.Invoke(this, EventArgs.Empty);
      }

      private void ComboBoxMandatoryClient_Changed(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      private void ComboBoxText_Changed(object sender, EventArgs e)
      {
         this.OnChanged();
         this.OnAccountingTextChanged();
      }

      private void Control_KeyDown(object sender, KeyEventArgs e)
      {
         // Shared by the document number box and the three selector combos, Return moves focus on
         // like Tab.
         if (e.KeyCode == Keys.Return)
         {
            this.SelectNextControl((Control)sender);
         }
      }

      private void DatePickerDocumentDate_Changed(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      private void DatePickerDocumentDate_Enter(object sender, EventArgs e)
      {
         // Entering an empty document date proposes the period date as a default; an existing
         // document date is never overwritten.
         if (this._datePickerDocumentDate.Date.HasValue == false
             && this._datePickerPeriodDate.Date.HasValue)
         {
            this._datePickerDocumentDate.Date = this._datePickerPeriodDate.Date;
         }
      }

      private void DatePickerPeriodDate_Changed(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      /// <summary>
      /// Both date pickers route EnterPressed here, so the sender is whichever picker raised it.
      /// </summary>
      private void DatePickerPeriodDate_EnterPressed(object sender, EventArgs e)
      {
         this.SelectNextControl((Control)sender);
      }

      private void TextBoxDocNumber_KeyPress(object sender, KeyPressEventArgs e)
      {
         // Marks Return as handled so the box does no default handling of that character; focus
         // moves on through Control_KeyDown instead.
         if (e.KeyChar == '\r')
         {
            e.Handled = true;
         }
      }

      private void TextBoxDocNumber_TextChanged(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      private void TextBoxMemo_TextChanged(object sender, EventArgs e)
      {
         this.OnChanged();
      }

      #endregion

      #region  Windows Form Designer generated code

      /// <summary>
      ///    Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Only the designer component container is disposed here; child controls in Controls are
         // disposed by the base class.
         if (disposing)
         {
            if (this.components != null)
            {
               this.components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      /// <summary>
      ///    This method is required for Windows Forms designer support.
      ///    Do not change the method contents inside the source code editor. The Forms designer &
      ///    performance
      ///    analyser might
      ///    not be able to load this method if it was changed manually.
      /// </summary>
      private void InitializeComponent()
      {
         var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccountingCircle));
         this._textBoxMemo = new TextBox();
         this._textBoxDocNumber = new TextBox();
         this._labelText = new Label();
         this._labelDocumentNumber = new Label();
         this._labelDocumentDate = new Label();
         this._labelDate = new Label();
         this._tableLayoutPanel = new TableLayoutPanel();
         this._labelMandatoryClient = new Label();
         this._comboBoxMandatoryClient = new ComboBoxVisibleUniqueObjectExtended();
         this._labelAssessment = new Label();
         this._comboBoxText = new ComboBoxMelnoFen();
         this._comboBoxDocumentType = new ComboBoxVisibleUniqueObjectExtended();
         this._labelDocumentType = new Label();
         this._datePickerDocumentDate = new ControlDatePicker();
         this._comboBoxAssessment = new ComboBoxVisibleUniqueObjectExtended();
         this._datePickerPeriodDate = new ControlDatePicker();
         this._tableLayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _textBoxMemo
         // 
         this._textBoxMemo.BackColor = Color.White;
         resources.ApplyResources(this._textBoxMemo, "_textBoxMemo");
         this._textBoxMemo.Name = "_textBoxMemo";
         this._tableLayoutPanel.SetRowSpan(this._textBoxMemo, 6);
         this._textBoxMemo.TabStop = false;
         this._textBoxMemo.TextChanged += new EventHandler(this.TextBoxMemo_TextChanged);
         // 
         // _textBoxDocNumber
         // 
         this._textBoxDocNumber.BackColor = Color.White;
         this._tableLayoutPanel.SetColumnSpan(this._textBoxDocNumber, 3);
         resources.ApplyResources(this._textBoxDocNumber, "_textBoxDocNumber");
         this._textBoxDocNumber.Name = "_textBoxDocNumber";
         this._textBoxDocNumber.TextChanged += new EventHandler(this.TextBoxDocNumber_TextChanged);
         this._textBoxDocNumber.KeyDown += new KeyEventHandler(this.Control_KeyDown);
         this._textBoxDocNumber.KeyPress += new KeyPressEventHandler(this.TextBoxDocNumber_KeyPress);
         // 
         // _labelText
         // 
         this._labelText.AutoEllipsis = true;
         resources.ApplyResources(this._labelText, "_labelText");
         this._labelText.Name = "_labelText";
         // 
         // _labelDocumentNumber
         // 
         this._labelDocumentNumber.AutoEllipsis = true;
         resources.ApplyResources(this._labelDocumentNumber, "_labelDocumentNumber");
         this._labelDocumentNumber.Name = "_labelDocumentNumber";
         //
         // _labelDocumentDate
         //  
         resources.ApplyResources(this._labelDocumentDate, "_labelDocumentDate");
         this._labelDocumentDate.Name = "_labelDocumentDate";
         // 
         // _labelDate
         // 
         this._labelDate.AutoEllipsis = true;
         resources.ApplyResources(this._labelDate, "_labelDate");
         this._labelDate.Name = "_labelDate";
         // 
         // _tableLayoutPanel
         //
         resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");

         this._tableLayoutPanel.Controls.Add(this._labelMandatoryClient, 0, 0);
         this._tableLayoutPanel.Controls.Add(this._comboBoxMandatoryClient, 1, 0);

         this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 1);

         this._tableLayoutPanel.Controls.Add(this._comboBoxText, 1, 5);
         this._tableLayoutPanel.Controls.Add(this._comboBoxDocumentType, 1, 3);
         this._tableLayoutPanel.Controls.Add(this._textBoxDocNumber, 1, 4);
         this._tableLayoutPanel.Controls.Add(this._labelDocumentType, 0, 3);

         this._tableLayoutPanel.Controls.Add(this._datePickerDocumentDate, 3, 2);
         this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 1);
         this._tableLayoutPanel.Controls.Add(this._datePickerPeriodDate, 1, 2);
         this._tableLayoutPanel.Controls.Add(this._labelDocumentDate, 2, 2);
         this._tableLayoutPanel.Controls.Add(this._labelDate, 0, 2);
         this._tableLayoutPanel.Controls.Add(this._labelDocumentNumber, 0, 4);
         this._tableLayoutPanel.Controls.Add(this._labelText, 0, 5);
         this._tableLayoutPanel.Controls.Add(this._textBoxMemo, 4, 0);
         this._tableLayoutPanel.Name = "_tableLayoutPanel";
         // 
         // _labelMandatoryClient
         // 
         this._labelMandatoryClient.AutoEllipsis = true;
         resources.ApplyResources(this._labelMandatoryClient, "_labelMandatoryClient");
         this._labelMandatoryClient.Name = "_labelMandatoryClient";
         // 
         // _comboBoxMandatoryClient
         // 
         this._tableLayoutPanel.SetColumnSpan(this._comboBoxMandatoryClient, 3);
         resources.ApplyResources(this._comboBoxMandatoryClient, "_comboBoxMandatoryClient");
         this._comboBoxMandatoryClient.MinDropDownWidth = 200;
         this._comboBoxMandatoryClient.Name = "_comboBoxMandatoryClient";
         this._comboBoxMandatoryClient.SelectedIndex = -1;
         this._comboBoxMandatoryClient.Changed += new EventHandler(this.ComboBoxMandatoryClient_Changed);
         this._comboBoxMandatoryClient.KeyDown += new KeyEventHandler(this.Control_KeyDown);
         // 
         // _labelAssessment
         // 
         this._labelAssessment.AutoEllipsis = true;
         resources.ApplyResources(this._labelAssessment, "_labelAssessment");
         this._labelAssessment.Name = "_labelAssessment";
         // 
         // _comboBoxText
         // 
         this._comboBoxText.Alignments = new C1.Win.C1List.AlignHorzEnum[] {C1.Win.C1List.AlignHorzEnum.Left};
         this._comboBoxText.Captions = new string[] {"Buchungstext"};
         this._tableLayoutPanel.SetColumnSpan(this._comboBoxText, 3);
         this._comboBoxText.DisplayLimit = 0;
         resources.ApplyResources(this._comboBoxText, "_comboBoxText");
         this._comboBoxText.MaxLength = 100;
         this._comboBoxText.Name = "_comboBoxText";
         this._comboBoxText.SelectedIndex = -1;
         this._comboBoxText.Widths = new int[] {100};
         this._comboBoxText.Changed += new EventHandler(this.ComboBoxText_Changed);
         this._comboBoxText.KeyDown += new KeyEventHandler(this.Control_KeyDown);
         // 
         // _comboBoxDocumentType
         // 
         this._tableLayoutPanel.SetColumnSpan(this._comboBoxDocumentType, 3);
         resources.ApplyResources(this._comboBoxDocumentType, "_comboBoxDocumentType");
         this._comboBoxDocumentType.MinDropDownWidth = 200;
         this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
         this._comboBoxDocumentType.SelectedIndex = -1;
         this._comboBoxDocumentType.Changed += new EventHandler(this.ComboBoxDocumentType_Changed);
         this._comboBoxDocumentType.KeyDown += new KeyEventHandler(this.Control_KeyDown);
         // 
         // _labelDocumentType
         // 
         this._labelDocumentType.AutoEllipsis = true;
         resources.ApplyResources(this._labelDocumentType, "_labelDocumentType");
         this._labelDocumentType.Name = "_labelDocumentType";
         // 
         // _datePickerDocumentDate
         // 
         resources.ApplyResources(this._datePickerDocumentDate, "_datePickerDocumentDate");
         this._datePickerDocumentDate.Name = "_datePickerDocumentDate";
         this._datePickerDocumentDate.TextNotAssigned = "-- fehlt --";
         this._datePickerDocumentDate.Changed += new EventHandler(this.DatePickerDocumentDate_Changed);
         this._datePickerDocumentDate.EnterPressed += new EventHandler(this.DatePickerPeriodDate_EnterPressed);
         this._datePickerDocumentDate.Enter += new EventHandler(this.DatePickerDocumentDate_Enter);
         // 
         // _comboBoxAssessment
         // 
         this._tableLayoutPanel.SetColumnSpan(this._comboBoxAssessment, 3);
         resources.ApplyResources(this._comboBoxAssessment, "_comboBoxAssessment");
         this._comboBoxAssessment.MinDropDownWidth = 200;
         this._comboBoxAssessment.Name = "_comboBoxAssessment";
         this._comboBoxAssessment.SelectedIndex = -1;
         this._comboBoxAssessment.Changed += new EventHandler(this.ComboBoxAccountingUnit_Changed);
         this._comboBoxAssessment.KeyDown += new KeyEventHandler(this.Control_KeyDown);
         // 
         // _datePickerPeriodDate
         // 
         resources.ApplyResources(this._datePickerPeriodDate, "_datePickerPeriodDate");
         this._datePickerPeriodDate.Name = "_datePickerPeriodDate";
         this._datePickerPeriodDate.TextNotAssigned = "-- fehlt --";
         this._datePickerPeriodDate.Changed += new EventHandler(this.DatePickerPeriodDate_Changed);
         this._datePickerPeriodDate.EnterPressed += new EventHandler(this.DatePickerPeriodDate_EnterPressed);
         // 
         // ControlAccountingCircle
         // 
         this.Controls.Add(this._tableLayoutPanel);
         this.Name = "ControlAccountingCircle";
         resources.ApplyResources(this, "$this");
         this._tableLayoutPanel.ResumeLayout(false);
         this._tableLayoutPanel.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion
   }
}
