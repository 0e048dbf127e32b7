/*
 * Edits an object's number, name, description and optional tags. It works in create mode when no
 * object was passed to Set, otherwise in edit mode against the object's stored values. Every field
 * change goes through ControlChanged, which refreshes the not-savable status text and raises
 * Changed unless _handleControlChangedEvent is false. Set, Clear and InitializeControl lower that
 * flag while they write into the fields, then restore its previous value. Savable combines
 * Modified with the name check and a number check, where the number must be non-empty and, when
 * EnforceUniqueNumber is on and KnownObjects is set, not used by a known object.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.Lib
{
    public class ControlNumberNameDescription : ControlStandard
    {
        /// <summary>
        /// Set by SetAllowTags; decides whether ValueDescriptionTagsIncluded appends the tags.
        /// </summary>
        private Boolean _allowTags = false;
        /// <summary>
        /// Objects whose numbers count as taken in IsNumberValid; null disables the uniqueness
        /// check.
        /// </summary>
        private IEnumerable<INumberNameDescriptionObject> _knownObjects;
        /// <summary>
        /// Object being edited; null means create mode.
        /// </summary>
        private INumberNameDescriptionObject _object;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelContent;
        private System.Windows.Forms.Label _labelNumber;
        private System.Windows.Forms.Label _labelName;
        private System.Windows.Forms.Label _labelDescription;
        private MelnoFen.Lib.ControlNumber _controlNumber;
        private System.Windows.Forms.TextBox _textBoxName;
        private System.Windows.Forms.TextBox _textBoxDescription;
        /// <summary>
        /// Gate for ControlChanged. Code that fills fields saves it, sets it to false, and restores
        /// the saved value.
        /// </summary>
        private Boolean _handleControlChangedEvent = true;
        /// <summary>
        /// Tags as given to Set, never null. Modified compares the tags box against it, and
        /// InitializeControl writes it back.
        /// </summary>
        private String _originalRawTags = String.Empty;
        private System.Windows.Forms.Label _labelTags;
        private System.Windows.Forms.Button _buttonEditTags;
        private System.Windows.Forms.TextBox _textBoxTags;

        public ControlNumberNameDescription()
        {
            this.InitializeComponent();
            // Tags stay hidden until Set receives a non-null tags string.
            this.SetAllowTags(false);
            // Users cannot type into the tags box; its text is set by code, through ValueTags,
            // Clear or Set.
            _textBoxTags.ReadOnly = true;

            // Registrieren der Ereignisbehandlungsroutinen zur Behandlung änderungen
            _controlNumber.Changed += this.ControlChanged;
            _textBoxName.TextChanged += this.ControlChanged;
            _textBoxDescription.TextChanged += this.ControlChanged;
            _textBoxTags.TextChanged += this.ControlChanged;
            // This PropertyChanged notification is not gated by _handleControlChangedEvent, so it
            // also fires while Set or Clear fill the box.
            _textBoxTags.TextChanged += new System.EventHandler((a, b) => this.OnPropertyChanged("DisplayTags"));
            _buttonEditTags.Click += this.ButtonEditTags_Click;
        }

        /// <summary>
        /// Raised by the edit-tags button. This control has no tag editor of its own, and ValueTags
        /// is the setter for the tags text.
        /// </summary>
        public event EventHandler DemandEditTags;

        #region Properties

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("Nummer")]
        public String CaptionNumber
        {
            get { return _labelNumber.Text; }
            set { _labelNumber.Text = value; }
        }

        private Boolean IsModeCreate
        {
            get { return _object == null; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob für den Namen ein gültiger Wert angegeben wurde.
        /// </summary>
        public Boolean IsNameAssigned
        {
            get { return !String.IsNullOrEmpty(this.ValueName); }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob für die Nummer ein gültiger Wert angegeben wurde.
        /// </summary>
        public Boolean IsNumberAssigned
        {
            get { return !String.IsNullOrEmpty(this.ValueNumber); }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob für die Nummer ein gültiger Wert angegeben wurde,
        /// wobei geprüft wird, ob eine Nummer bereits vergeben ist.
        /// </summary>
        public Boolean IsNumberValid
        {
            get
            {
                // In edit mode an unchanged number is valid at once, so the object's own number in
                // KnownObjects is not reported as a duplicate.
                if (!IsModeCreate && _object.Number == _controlNumber.Value)
                {
                    return true;
                }

                // Otherwise the number must at least be non-empty.
                Boolean value = this.IsNumberAssigned;
                if (_knownObjects != null)
                {
                    // Example: known numbers are A1 and A2. In create mode, entering A2 makes the
                    // None check fail, while entering A3 passes. Without KnownObjects, or with
                    // EnforceUniqueNumber off, only the non-empty check applies.
                    if (this.EnforceUniqueNumber && value)
                    {
                        // Ist die angegebene Nummer bereits vergeben?
                        value = _knownObjects.None((p) => p.Number == this.ValueNumber);
                    }
                }
                return value;
            }
        }

        public IEnumerable<INumberNameDescriptionObject> KnownObjects
        {
            set { _knownObjects = value; }
        }

        public override Boolean Modified
        {
            get
            {
                if (this.IsModeCreate)
                {
                    // Tags are not considered in create mode. The name is trimmed before its check
                    // but the description is not, so whitespace alone in the description counts as
                    // a change.
                    return this.IsNameAssigned || this.IsNumberAssigned || !String.IsNullOrEmpty(_textBoxDescription.Text);
                }

                // Edit mode compares the raw, untrimmed box texts with the object's values, and
                // the tags box with the tags passed to Set.
                return _controlNumber.Value != _object.Number
                    || _textBoxName.Text != _object.Name
                    || _textBoxDescription.Text != _object.Description
                    || _textBoxTags.Text != _originalRawTags;
            }
        }

        [System.ComponentModel.DefaultValue("")]
        public String PrefixNumber
        {
            get { return _controlNumber.Prefix; }
            set { _controlNumber.Prefix = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public virtual Boolean ReadOnly
        {
            // The getter reflects only the name box; the setter updates all three editable fields
            // together.
            get { return _textBoxName.ReadOnly; }
            set
            {
                _controlNumber.ReadOnly = value;
                _textBoxName.ReadOnly = value;
                _textBoxDescription.ReadOnly = value;

                // Tags können nur editiert werden, wenn das Label editierbar ist!
                _buttonEditTags.Enabled = !_controlNumber.ReadOnly;
            }
        }

        public override Boolean Savable
        {
            get
            {
                // Refreshes StatusNotSavable as a side effect each time Savable is read, so the
                // status text matches the answer returned.
                this.SetStatusSavable();
                return this.Modified &&
                    this.IsNameAssigned &&
                    this.IsNumberValid;
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("")]
        public String ValueDescription
        {
            // Trimmed on read, while Modified compares the untrimmed box text.
            get { return _textBoxDescription.Text.Trim(); }
            set { _textBoxDescription.Text = value; }
        }

        public String ValueDescriptionTagsIncluded
        {
            get
            {
                String value;
                // Tags are appended only when tags are enabled and the tags text is not blank.
                if (_allowTags && !this.ValueTags.IsNullOrWhiteSpace())
                {
                    // The result is the trimmed description, then TagToken, then
                    // TagTokenSeparator, then the trimmed tags; otherwise only the description is
                    // returned.
                    value = this.ValueDescription + MelnoFen.Lib.Properties.Resources.TagToken + MelnoFen.Lib.Properties.Resources.TagTokenSeparator + _textBoxTags.Text.Trim();
                }
                else
                {
                    value = this.ValueDescription;
                }
                return value;
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("")]
        public string ValueName
        {
            // Trimmed, so a name made only of spaces makes IsNameAssigned false.
            get { return _textBoxName.Text.Trim(); }
            set { _textBoxName.Text = value; }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("")]
        public String ValueNumber
        {
            get { return _controlNumber.Value; }
            set { _controlNumber.Value = value; }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("")]
        public String ValueTags
        {
            // Returned untrimmed, unlike ValueDescription and ValueName.
            get { return _textBoxTags.Text; }
            set { _textBoxTags.Text = value; }
        }

        #endregion

        /// <summary>
        /// Switches the KnownObjects duplicate check in IsNumberValid; on by default.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public Boolean EnforceUniqueNumber { get; set; } = true;

        public override void Clear()
        {
            // Keeps the caller's flag, so Clear can run inside another suppressed operation
            // without re-enabling events early.
            var handleControlChangedEvent = _handleControlChangedEvent;
            try
            {
                _handleControlChangedEvent = false;
                _controlNumber.Clear();
                _textBoxName.Clear();
                _textBoxDescription.Clear();
                _textBoxTags.Clear();
                // In edit mode this writes the object's values back, so Clear resets to the stored
                // values; only in create mode do the fields stay empty.
                this.InitializeControl();
            }
            finally
            {
                _handleControlChangedEvent = handleControlChangedEvent;
                // Produces one Changed after all fields are cleared instead of one per field. It
                // still does nothing if the restored flag is false.
                this.ControlChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gibt ein Objekt an, dessen Werte angezeigt werden sollen. Ist dieses nicht mit einem Objekt belegt,
        /// befindet sich die Nutzerschnittstelle im Erstellungsmodus.
        /// </summary>
        /// <param name="object">Objekt, dessen Werte angezeigt werden sollen.</param>
        /// <param name="tags">Eine Auflistung von Tags die für dieses Objekt festgelegt wurden.</param>
        public void Set(INumberNameDescriptionObject @object, String tags = null)
        {
            // Passing null switches to create mode. Because InitializeControl only writes when an
            // object is set, the current field texts stay as they are.
            _object = @object;
            _originalRawTags = tags ?? String.Empty;

            // Fills the fields without raising Changed; only the DisplayTags notification from the
            // tags box goes out.
            this.InitializeControl();
            // Any non-null tags string, even an empty one, shows the tags row; null hides it.
            this.SetAllowTags(tags != null);
        }

        /// <summary>
        /// The method's type parameter has the same name as the interface and hides it inside this
        /// method, so any type is accepted. The call only forwards to the base SetContext, which
        /// new hides.
        /// </summary>
        public new void SetContext<INumberNameDescriptionObject>(INumberNameDescriptionObject t)
        {
            base.SetContext<INumberNameDescriptionObject>(t);
        }

        /// <summary>
        /// Setzt den Fokus auf das Feld für die Nummer.
        /// </summary>
        public void SetFocusToNumber()
        {
            // Setting ActiveControl moves focus within this control to the number field.
            this.ActiveControl = _controlNumber;
        }

        private void ButtonEditTags_Click(Object sender, EventArgs e)
        {
            this.OnDemandEditTags();
        }

        private void ControlChanged(object sender, EventArgs e)
        {
            // Recomputes the status before raising Changed, so subscribers reading
            // StatusNotSavable see current text.
            if (_handleControlChangedEvent)
            {
                this.SetStatusSavable();
                this.OnChanged();
            }
        }

        private void InitializeControl()
        {
            var handleControlChangedEvent = _handleControlChangedEvent;
            try
            {
                _handleControlChangedEvent = false;
                // With no object, the fields keep their current contents.
                if (_object != null)
                {
                    _controlNumber.Value = _object.Number;
                    _textBoxName.Text = _object.Name;
                    _textBoxDescription.Text = _object.Description;
                    _textBoxTags.Text = _originalRawTags;
                }
            }
            finally
            {
                _handleControlChangedEvent = handleControlChangedEvent;
            }
        }

        private void OnDemandEditTags()
        {
            if (this.DemandEditTags != null) this.DemandEditTags(this, EventArgs.Empty);
        }

        private void SetAllowTags(Boolean allowed)
        {
            _allowTags = allowed;
            _textBoxTags.Visible = allowed;
            // Hides the tags row in the layout as well as the box itself.
            _tableLayoutPanelContent.SetRowVisible(_textBoxTags, allowed, 24);
            // The button is enabled only when the control is editable and tags are allowed;
            // ReadOnly is read from the name box.
            _buttonEditTags.Enabled = !this.ReadOnly & allowed; /*wenn nicht sichtbar dann falsch*/
        }

        private void SetStatusSavable()
        {
            // Checks run in this order and the first failure sets the text: missing number, then
            // invalid or duplicate number, then missing name. An empty string means savable.
            if (!this.IsNumberAssigned)
            {
                this.StatusNotSavable = Properties.Resources.StatusEnterNumber;
            }
            else if (!this.IsNumberValid)
            {
                this.StatusNotSavable = Properties.Resources.StatusUniqueNumberRequired;
            }
            else if (!this.IsNameAssigned)
            {
                this.StatusNotSavable = Properties.Resources.StatusEnterName;
            }
            else
            {
                this.StatusNotSavable = String.Empty;
            }
        }

        #region IDispose

        /// <summary>
        /// Bereinigt verwendete Ressourcen
        /// </summary>
        /// <param name="disposing">Gibt <c>true</c> zurück, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal; the base call follows
            // in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNumberNameDescription));
            this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            this._buttonEditTags = new System.Windows.Forms.Button();
            this._textBoxTags = new System.Windows.Forms.TextBox();
            this._labelTags = new System.Windows.Forms.Label();
            this._textBoxDescription = new System.Windows.Forms.TextBox();
            this._textBoxName = new System.Windows.Forms.TextBox();
            this._controlNumber = new MelnoFen.Lib.ControlNumber();
            this._labelDescription = new System.Windows.Forms.Label();
            this._labelName = new System.Windows.Forms.Label();
            this._labelNumber = new System.Windows.Forms.Label();
            this._tableLayoutPanelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelContent
            // 
            resources.ApplyResources(this._tableLayoutPanelContent, "_tableLayoutPanelContent");
            this._tableLayoutPanelContent.Controls.Add(this._buttonEditTags, 3, 3);
            this._tableLayoutPanelContent.Controls.Add(this._textBoxTags, 1, 3);
            this._tableLayoutPanelContent.Controls.Add(this._labelTags, 0, 3);
            this._tableLayoutPanelContent.Controls.Add(this._textBoxDescription, 1, 2);
            this._tableLayoutPanelContent.Controls.Add(this._textBoxName, 1, 1);
            this._tableLayoutPanelContent.Controls.Add(this._controlNumber, 1, 0);
            this._tableLayoutPanelContent.Controls.Add(this._labelDescription, 0, 2);
            this._tableLayoutPanelContent.Controls.Add(this._labelName, 0, 1);
            this._tableLayoutPanelContent.Controls.Add(this._labelNumber, 0, 0);
            this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            // 
            // _buttonEditTags
            // 
            resources.ApplyResources(this._buttonEditTags, "_buttonEditTags");
            this._buttonEditTags.Name = "_buttonEditTags";
            this._buttonEditTags.UseVisualStyleBackColor = true;
            // 
            // _textBoxTags
            // 
            this._textBoxTags.BackColor = System.Drawing.SystemColors.Window;
            this._tableLayoutPanelContent.SetColumnSpan(this._textBoxTags, 2);
            resources.ApplyResources(this._textBoxTags, "_textBoxTags");
            this._textBoxTags.Name = "_textBoxTags";
            // 
            // _labelTags
            // 
            resources.ApplyResources(this._labelTags, "_labelTags");
            this._labelTags.Name = "_labelTags";
            // 
            // _textBoxDescription
            // 
            this._textBoxDescription.BackColor = System.Drawing.SystemColors.Window;
            this._tableLayoutPanelContent.SetColumnSpan(this._textBoxDescription, 3);
            resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
            this._textBoxDescription.Name = "_textBoxDescription";
            // 
            // _textBoxName
            // 
            this._textBoxName.BackColor = System.Drawing.SystemColors.Window;
            this._tableLayoutPanelContent.SetColumnSpan(this._textBoxName, 3);
            resources.ApplyResources(this._textBoxName, "_textBoxName");
            this._textBoxName.Name = "_textBoxName";
            // 
            // _controlNumber
            // 
            resources.ApplyResources(this._controlNumber, "_controlNumber");
            this._controlNumber.Name = "_controlNumber";
            this._controlNumber.Prefix = "";
            this._controlNumber.ReadOnly = false;
            this._controlNumber.SelectionLength = 0;
            this._controlNumber.SelectionStart = 0;
            this._controlNumber.Value = "";
            // 
            // _labelDescription
            // 
            resources.ApplyResources(this._labelDescription, "_labelDescription");
            this._labelDescription.Name = "_labelDescription";
            // 
            // _labelName
            // 
            resources.ApplyResources(this._labelName, "_labelName");
            this._labelName.Name = "_labelName";
            // 
            // _labelNumber
            // 
            resources.ApplyResources(this._labelNumber, "_labelNumber");
            this._labelNumber.Name = "_labelNumber";
            // 
            // ControlNumberNameDescription
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanelContent);
            this.Name = "ControlNumberNameDescription";
            this._tableLayoutPanelContent.ResumeLayout(false);
            this._tableLayoutPanelContent.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
