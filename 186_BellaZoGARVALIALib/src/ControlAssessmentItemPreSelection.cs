using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Die Klasse <see cref="ControlAssessmentItemPreSelection"/> repräsentiert das Bedienelement zur Vorauswahl eines Bewertungspostens.
    /// </summary>
    public partial class ControlAssessmentItemPreSelection : ControlStandard
    {
        private Assessment _assessmentSchema;

        /// <summary>
        /// Der Konstruktor der Klasse <see cref="ControlAssessmentItemPreSelection"/> wird aufgerufen.
        /// </summary>
        private bool _entering;

        public ControlAssessmentItemPreSelection()
        {
            this.InitializeComponent();

            _radioButtonNew.CheckedChanged += this.ControlRadioButton_CheckedChanged;
            _radioButtonExisting.CheckedChanged += this.ControlRadioButton_CheckedChanged;
            _radioButtonNewSubordinate.CheckedChanged += this.ControlRadioButton_CheckedChanged;

            _comboBoxAssessmentItem.SelectedChanged += ComboBoxAssessmentItem_SelectedChanged;

            _controlNumberNameDescription.Changed += (a, b) => this.OnChanged();
            _controlAssessmentItemSubordinate.Changed += (a, b) => this.OnChanged();
            _comboBoxAccountClass.SelectedChanged += (a, b) => this.OnChanged();

            this.Enter += ControlAssessmentItemPreselection_Enter;

            _comboBoxProceeding.ReadOnly = true;
            // Applies the layout for the designer default, where "new" is checked, before Set has
            // been called; Proceeding is still null here, so no next number is assigned yet.
            this.ProcessAssessmentItemPreselectionChanged();
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften die KOntenklasse ausgewählt ist (nach Abschluss der Vorauswahl muss eine Kotekasse ausgewählt sein).
        /// </summary>
        public bool IsAccountClassSelected
        {
            get
            {
                // Existing and subordinate items take their account class from elsewhere, so only
                // the "new" option requires a choice in the account class box.
                return this.IsExistingSelected || this.IsNewSubordinateSelected || this._comboBoxAccountClass.Selected is AccountClass;
            }
        }

        /// <summary>
        /// Gibt an, ob ein Bewertungsposten ausgewählt ist.
        /// </summary>
        public bool IsAssessmentItemSelected
        {
            get
            {
                return this._comboBoxAssessmentItem.Selected is IAssessmentItemBase;
            }
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften automatischer Abschluss das Datum für den Beginn zugewiesen ist.
        /// </summary>
        public bool IsAutomaticClosingBeginAssigned
        {
            get
            {
                return _controlAssessmentItemSubordinate.IsBeginAutomaticClosingAssigned;
            }
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften automatischer Abschluss das Datum für den Beginn korrekt ist.
        /// </summary>
        public bool IsAutomaticClosingBeginValid
        {
            get
            {
                // Outside the subordinate option this is false, while
                // IsAutomaticClosingBeginAssigned above reports the subordinate control's state
                // regardless of the option.
                return this.IsNewSubordinateSelected && _controlAssessmentItemSubordinate.IsBeginAutomaticClosingValid;
            }
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften automatischer Abschluss die Funktionskonfiguration zugewiesen ist.
        /// </summary>
        public bool IsAutomaticClosingFunctionConfigurationAssigned
        {
            get
            {
                return this.IsNewSubordinateSelected && _controlAssessmentItemSubordinate.IsFunctionConfigurationAssigned;
            }
        }

        /// <summary>
        /// Gibt an, ob die Option ein bestehender Bewertungsposten ausgewählt ist.
        /// </summary>
        public bool IsExistingSelected
        {
            get
            {
                return _radioButtonExisting.Checked;
            }
        }

        /// <summary>
        /// Gibt an, ob ein Name des Bewertungspostens zugewiesen ist.
        /// </summary>
        public bool IsNameAssigned
        {
            get
            {
                // An existing item already carries a name, so the check passes without looking at
                // any input control.
                if(this.IsExistingSelected)
                {
                    return true;
                }
                if(this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.IsNameAssigned;
                }
                return _controlNumberNameDescription.IsNameAssigned;
            }
        }

        /// <summary>
        /// Gibt an, ob die Option neuer Bewertungsposten ausgewählt ist.
        /// </summary>
        public bool IsNewSelected
        {
            get
            {
                return _radioButtonNew.Checked;
            }
        }

        /// <summary>
        /// Gibt an, ob die Option untergeodneter Bewertungsposten ausgewählt ist.
        /// </summary>
        public bool IsNewSubordinateSelected
        {
            get
            {
                return _radioButtonNewSubordinate.Checked;
            }
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften die Nummer zugewiesen ist.
        /// </summary>
        public bool IsNumberAssigned
        {
            get
            {
                if (this.IsExistingSelected)
                {
                    return true;
                }
                if (this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.IsNumberAssigned;
                }
                return _controlNumberNameDescription.IsNumberAssigned;
            }
        }

        /// <summary>
        /// Gibt an, ob bei den Eigenschaften die Nummer korrekt ist.
        /// </summary>
        public bool IsNumberValid
        {
            get
            {
                if (this.IsExistingSelected)
                {
                    return true;
                }
                if (this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.IsNumberValid;
                }
                return _controlNumberNameDescription.IsNumberValid;
            }
        }

        /// <summary>
        /// Der der mit diesem Bedienelement gewünschte unterstützede Containertyp ist Hauptcontainer.
        /// </summary>
        private bool IsOnlyAssessmentItemAllowed
        {
            get
            {
                return this.SupportedContainerClass == ContainerClass.Main;
            }
        }

        /// <summary>
        /// Der der mit diesem Bedienelement gewünschte unterstützede Containertyp ist untergeordneter Container.
        /// </summary>
        private bool IsOnlyAssessmentItemSubordinateAllowed
        {
            get
            {
                return this.SupportedContainerClass == ContainerClass.Subordinate;
            }
        }

        /// <summary>
        /// Gibt an, ob die Zeile mit dem Bewertungsschema angezeigt wird.
        /// </summary>
        [Description("Legt fest, ob das Bewertungsschema eingestellt werden kann.")]
        [DefaultValue(true)]
        public bool IsProceedingVisible
        {
            get
            {
                return !_splitContainerTop.Panel1Collapsed;
            }
            set
            {
                _splitContainerTop.Panel1Collapsed = !value;
            }
        }

        /// <summary>
        /// Gibt das Verfahren zurück.
        /// </summary>
        public IProceeding Proceeding
        {
            get
            {
                return _comboBoxProceeding.Selected as IProceeding;
            }
        }

        /// <summary>
        /// Gibt an, ob die Eingaben des Bedienelements gespeichert werden können.
        /// </summary>
        public override bool Savable
        {
            get
            {
                // Each option has its own rule; if no radio button is checked the inputs are not
                // savable.
                if (this.IsNewSelected)
                {
                    return _controlNumberNameDescription.Savable && this.IsAccountClassSelected;
                }
                else if (this.IsExistingSelected)
                {
                    return this.IsAssessmentItemSelected;
                }
                else if(this.IsNewSubordinateSelected)
                {
                    // A subordinate item also needs a parent picked in the combo box besides valid
                    // input in the subordinate control.
                    return this.IsAssessmentItemSelected && _controlAssessmentItemSubordinate.Savable;
                }
                return false;
            }
        }

        /// <summary>
        /// Gibt den ausgewählten Bewertungsposten zurück oder ordnet diesen zu.
        /// </summary>
        public IAssessmentItemBase SelectedAssessmentItem
        {
            get
            {
                if(!this.IsNewSelected)
                {
                    return _comboBoxAssessmentItem.Selected as IAssessmentItemBase;
                }
                return null;
            }
            set
            {
                // The getter returns null while "new" is checked, so assigning null in that state
                // changes nothing.
                if(this.SelectedAssessmentItem != value)
                {
                    // Switching to "existing" first raises CheckedChanged, which reloads the item
                    // combo box with the items for that option; only afterwards can the list be
                    // checked for the value.
                    _radioButtonExisting.Checked = true;

                    var availables = new List<IAssessmentItemBase>();
                    _comboBoxAssessmentItem.CopyValues(availables);
                    // A value that is not among the loaded items is ignored, so the option is
                    // still "existing" but the previous or no item stays selected.
                    if(availables.Contains(value))
                    {
                        _comboBoxAssessmentItem.Selected = (INumberNameDescriptionObject)value;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den gewünschten unterstützen Containertyp dieses Bedienelements zurück.
        /// </summary>
        private ContainerClass SupportedContainerClass
        { 
            get; set;
        }

        /// <summary>
        /// Gibt die ausgewählte Konentklasse zurück.
        /// </summary>
        public AccountClass ValueAccountClass
        {
            get
            {
                return _comboBoxAccountClass.Selected as AccountClass;
            }
        }

        /// <summary>
        /// Gibt den Wert für den automatischen Abschluss am Beginn zurück.
        /// </summary>
        public DateTime? ValueAutomaticClosingBegin
        {
            get
            {
                return _controlAssessmentItemSubordinate.ValueBegin;
            }
        }

        /// <summary>
        /// Gibt den Wert für die automatische funktionale Paramterieriung zurück.
        /// </summary>
        public IFunctionConfiguration ValueAutomaticClosingFunctionConfiguration
        {
            get
            {
                // The function configuration is only meaningful for a new subordinate item; every
                // other option yields null.
                if (!this.IsNewSubordinateSelected)
                {
                    return null;
                }
                return _controlAssessmentItemSubordinate.ValueFunctionConfiguration;
            }
        }

        /// <summary>
        /// Gibt den Wert des Typs des Containers zurück.
        /// </summary>
        public ContainerType ValueContainerType
        {
            get
            {
                return _controlAssessmentItemSubordinate.ValueContainerType;
            }
        }

        /// <summary>
        /// Gibt die Beschreibung zurück.
        /// </summary>
        public string ValueDescription
        {
            get
            {
                if(this.IsExistingSelected)
                {
                    // Requires an item to be selected; with "existing" but no selection
                    // SelectedAssessmentItem is null here.
                    return this.SelectedAssessmentItem.Description;
                }
                if(this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.ValueDescription;
                }
                return _controlNumberNameDescription.ValueDescription;
            }
        }

        /// <summary>
        /// Gibt den Wert des Zustandes zurück, der festlegt, ob der neur Bewetungsposten als parallel abgeschlossen gekennzeichnet wird.
        /// </summary>
        public bool ValueIsAutomaticClosing
        {
            get
            { 
                return _controlAssessmentItemSubordinate.ValueIsAutomaticClosing;
            }
        }

        /// <summary>
        /// Gibt die Angabe zurück, ob eine entsprechende Inventarkarte angelegt werden soll.
        /// </summary>
        public bool ValueIsCreateInventoryCard
        { 
            get
            {
                return _checkBoxCreateInventoryCard.Checked;
            }
        }

        /// <summary>
        /// Gibt den Namen zurück oder ordnet diesen zu.
        /// </summary>
        public string ValueName
        {
            get
            {
                if (this.IsExistingSelected)
                {
                    return this.SelectedAssessmentItem.Name;
                }
                if (this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.ValueName;
                }
                return _controlNumberNameDescription.ValueName;
            }
            set
            {
                // Written to both input controls so the name survives a later switch between "new"
                // and "new subordinate".
                _controlAssessmentItemSubordinate.ValueName = value;
                _controlNumberNameDescription.ValueName = value;
            }
        }

        /// <summary>
        /// Gibt die Nummer zurück.
        /// </summary>
        public string ValueNumber
        {
            get
            {
                if (this.IsExistingSelected)
                {
                    return this.SelectedAssessmentItem.Number;
                }
                if (this.IsNewSubordinateSelected)
                {
                    return _controlAssessmentItemSubordinate.ValueNumber;
                }
                return _controlNumberNameDescription.ValueNumber;
            }
        }

        /// <summary>
        /// Tritt auf, nachdem die ausgewählte Option der Vorauswahl geändert wurde.
        /// </summary>
        public event EventHandler PreselectionChanged;
        private void OnPreselectionChanged()
        {
            if(_triggerPreselectionChangedEvent && this.PreselectionChanged != null)
            {
                this.PreselectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Cleared only for the duration of ConfigureRadioButtonsNewAndNewSubordinate, so that
        /// forcing a radio button there does not raise PreselectionChanged; the finally block there
        /// always sets it back to true.
        /// </summary>
        private bool _triggerPreselectionChangedEvent = true;

        /// <summary>
        /// Tritt auf, nachdem der ausgewählte Bewertungsposten des Bedienelements <see cref="_comboBoxAssessmentItem"/> geändert wurde.
        /// </summary>
        private void ComboBoxAssessmentItem_SelectedChanged(object sender, EventArgs e)
        {
            // A new parent item decides the defaults for the subordinate item, so automatic
            // closing is reset to off and its begin date recomputed from the new parent.
            if (this.IsNewSubordinateSelected)
            {
                if (this.IsAssessmentItemSelected)
                {
                    // Without a selected item the subordinate control keeps its previous parent;
                    // SetValuesAutomaticClosing below then proposes no begin date.
                    this._controlAssessmentItemSubordinate.SetParentAssessmentItem(this.SelectedAssessmentItem as IAssessmentItem, this._assessmentSchema);
                }
                this.SetValuesAutomaticClosing(false);
            }
            this.OnChanged();
        }

        /// <summary>
        /// Tritt auf, nachdem der Eingabefokus das Bedienelementerhalten hat.
        /// </summary>
        private void ControlAssessmentItemPreselection_Enter(object sender, EventArgs e)
        {
            // Focus goes to the number field only when a name is already present, for example
            // after ValueName was assigned. Mono raises Enter of this control again while the
            // focus moves to the number field inside it; that nested Enter is ignored.
            if (IsNameAssigned && !_entering)
            {
                _entering = true;
                try
                {
                    _controlNumberNameDescription.SetFocusToNumber();
                }
                finally
                {
                    _entering = false;
                }
            }
        }

        /// <summary>
        /// Tritt auf, wenn die Markierung einer der Optionen geändert wird.
        /// </summary>
        private void ControlRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked; reacting only to the checked one runs the layout update and
            // PreselectionChanged once per switch instead of twice.
            if (((RadioButton)sender).Checked)
            {
                this.ProcessAssessmentItemPreselectionChanged();
                this.OnPreselectionChanged();
            }
        }

        /// <summary>
        /// Ordnet Bewertungsschema, Vereinbarungsverfahren und die Art des unterstögten Containers zu.
        /// </summary>
        /// <param name="proceeding">Das zuzuordnende Verfahren als Objekt des Interface <see cref="IProceeding"/>.</param>
        /// <param name="assessmentSchema">Das zuzuordnende Bewertungsschema als Objekt der Klasse <see cref="Assessment"/>.
        /// Dieser Wert kann sich noch ändern.</param>
        /// <param name="supportedContainerClass">Der Typ des Containers, der von diesme Bedienelement unterstützt wird.</param>
        public void Set(IProceeding proceeding, Assessment assessmentSchema, ContainerClass supportedContainerClass)
        {
            Condition.ArgumentIsNotNull(proceeding, "proceeding");
            Condition.ArgumentIsNotNull(assessmentSchema, "assessmentSchema");

            // The proceeding combo box is read-only and holds the proceeding handed in; Proceeding
            // reads its selection, so the later Configure calls depend on this happening first.
            _comboBoxProceeding.Add((INumberNameDescriptionObject)proceeding);
            _comboBoxProceeding.Selected = (INumberNameDescriptionObject)proceeding;

            SupportedContainerClass = supportedContainerClass;

            // Must run after SupportedContainerClass is set, because it forces the checked option
            // to one the container class allows, and that decides which items the following call
            // loads.
            this.ConfigureRadioButtonsNewAndNewSubordinate();
            this.ConfigureComboboxAssessmentItems();
            this.ConfigureComboBoxAccountClass();

            // The array is used both for the uniqueness check of the number and to derive the
            // proposed next number, so both see the same set of items.
            var all = proceeding.GetAssessmentItemsComplete().ToArray();
            _controlNumberNameDescription.KnownObjects = all;
            _controlNumberNameDescription.EnforceUniqueNumber = true;
            _controlNumberNameDescription.ValueNumber = Util.AssignNextNumber(all, true, true, 5);

            // Stored last; a radio button change triggered above while this was still unset would
            // have used the previous schema, or null on the first call.
            _assessmentSchema = assessmentSchema;
        }

        /// <summary>
        /// Ordnet das zu verwendende Bewertungsschema zu.
        /// </summary>
        /// <param name="assessmentSchema">Das zuzuordnende Bewertungsschema als Objekt der Klasse <see cref="Assessment"/>.
        /// Dieser Wert kann sich noch ändern.</param>
        public void Set(Assessment assessmentSchema)
        {
            Condition.ArgumentIsNotNull(assessmentSchema, "assessmentSchema");

            _assessmentSchema = assessmentSchema;

            // Only an existing parent item with a change in its value base allows automatic
            // closing; for any other option or no parent it is switched off.
            if (this.IsNewSubordinateSelected && this.SelectedAssessmentItem is IAssessmentItem)
            {
                _controlAssessmentItemSubordinate.SetAutomaticClosingEnabled(this.SelectedAssessmentItem.HasChangeInValueBase(_assessmentSchema));
                // Keeps the user's automatic-closing choice only while the new schema still has a
                // change in the value base; otherwise it is reset to not closing.
                this.SetValuesAutomaticClosing(this.SelectedAssessmentItem.HasChangeInValueBase(_assessmentSchema) && _controlAssessmentItemSubordinate.ValueIsAutomaticClosing);
            }
            else
            {
                _controlAssessmentItemSubordinate.SetAutomaticClosingEnabled(false);
            }
        }

        /// <summary>
        /// Konfiguriert das Bedienelement <see cref="_comboBoxAccountClass"/>.
        /// </summary>
        private void ConfigureComboBoxAccountClass()
        {
            // Cleared before refilling so that repeated calls to Set do not accumulate classes.
            _comboBoxAccountClass.Clear();
            var classes = this.Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().ToArray();
            _comboBoxAccountClass.Add(classes);
            // With exactly one available class it is preselected, so a new item can be saved
            // without touching the account class box.
            if (classes.IsSingle())
            {
                _comboBoxAccountClass.Selected = (INumberNameDescriptionObject)classes.First();
            }
        }

        /// <summary>
        /// Konfiguriert das Bedienelement <see cref="_comboBoxAssessmentItem"/>.
        /// </summary>
        private void ConfigureComboboxAssessmentItems()
        {
            // The list depends on both the option and the container class; for "new" nothing is
            // loaded and the box stays empty.
            _comboBoxAssessmentItem.Clear();
            // With "existing" and all container classes, both main and subordinate items can be
            // chosen; with "new subordinate" only main items serve as parents.
            if(this.IsExistingSelected && this.SupportedContainerClass == ContainerClass.All)
            {
                _comboBoxAssessmentItem.Add(this.Proceeding.GetAvailableAssessmentItemsSubordinateIncluded());
            }
            else if(this.IsExistingSelected && this.IsOnlyAssessmentItemAllowed)
            {
                _comboBoxAssessmentItem.Add(this.Proceeding.GetAvailableAssessmentItems());
            }
            else if(this.IsExistingSelected && this.IsOnlyAssessmentItemSubordinateAllowed)
            {
                _comboBoxAssessmentItem.Add(this.Proceeding.GetAvailableAssessmentItemsSubordinate());
            }
            else if(this.IsNewSubordinateSelected)
            {
                _comboBoxAssessmentItem.Add(this.Proceeding.GetAvailableAssessmentItems());
            }
        }

        /// <summary>
        /// Konfiguriert die Bedienelemente <see cref="_radioButtonNew"/> und <see cref="_radioButtonNewSubordinate"/>.
        /// </summary>
        private void ConfigureRadioButtonsNewAndNewSubordinate()
        {
            try
            {
                _triggerPreselectionChangedEvent = false;

                // A disabled option that was checked before is replaced by an allowed one; setting
                // Checked raises CheckedChanged, which still updates the layout while
                // PreselectionChanged is suppressed.
                if (this.IsOnlyAssessmentItemAllowed)
                {
                    if (this.IsNewSubordinateSelected)
                    {
                        _radioButtonNew.Checked = true;
                    }
                    _radioButtonNewSubordinate.Enabled = false;
                }
                else if(this.IsOnlyAssessmentItemSubordinateAllowed)
                {
                    if (this.IsNewSelected)
                    {
                        _radioButtonNewSubordinate.Checked = true;
                    }
                    _radioButtonNew.Enabled = false;
                }
                else
                {
                    _radioButtonNew.Enabled = true;
                    _radioButtonNewSubordinate.Enabled = true;
                }
            }
            finally
            { 
                _triggerPreselectionChangedEvent = true;
            }
        }

        /// <summary>
        /// Prozessiert die Änderung der ausgewählten Option.
        /// </summary>
        private void ProcessAssessmentItemPreselectionChanged()
        {
            // "New subordinate" shows both the parent combo box and the subordinate panel; "new"
            // hides the combo box and "existing" hides the input panel.
            if(this.IsNewSubordinateSelected)
            {
                _splitContainerBottom.Panel1Collapsed = false;
                _splitContainerBottom.Panel2Collapsed = false;
            }
            else
            {
                _splitContainerBottom.Panel1Collapsed = this.IsNewSelected;
                _splitContainerBottom.Panel2Collapsed = this.IsExistingSelected;
            }

            _splitContainerOnPanel2Bottom.Visible = this.IsNewSelected || this.IsExistingSelected;
            _panelSplitBottomPanel2.Visible = this.IsNewSubordinateSelected;

            // Creating an inventory card is proposed only for a brand-new item; each option change
            // overwrites a manual choice on the check box.
            _checkBoxCreateInventoryCard.Checked = _radioButtonNew.Checked;

            this.ConfigureComboboxAssessmentItems();

            // Each switch back to "new" proposes the next free number again, replacing any number
            // typed in before.
            if(this.IsNewSelected && this.Proceeding != null)
            {
                _controlNumberNameDescription.ValueNumber = Util.AssignNextNumber(this.Proceeding.GetAssessmentItemsComplete(), true, true, 5);
            }
        }

        /// <summary>
        /// Ordnet die Werte für das automatische Abschließen zu.
        /// </summary>
        /// <param name="stateClosing">Gibt an, ob der neu anzuhängende Bewertungsposten geschlossen hinzugefügt wird.</param>
        private void SetValuesAutomaticClosing(bool stateClosing)
        {
            // Stays null when no parent is selected or it has no change in its value base, so no
            // begin date is proposed for automatic closing.
            DateTime? begin = default(DateTime?);
            if (this.IsAssessmentItemSelected && this.SelectedAssessmentItem.HasChangeInValueBase(_assessmentSchema))
            {
                begin = this.SelectedAssessmentItem.GetChangeInValueBeginNextDateBegin(_assessmentSchema);
            }
            // The end date is passed as null; the parallel-closing flag follows the container type
            // currently chosen in the subordinate control.
            _controlAssessmentItemSubordinate.SetValuesAutomaticClosing(stateClosing, begin, null, _controlAssessmentItemSubordinate.ValueContainerType == ContainerType.ParallelClosing, this.SelectedAssessmentItem as IAssessmentItem, _assessmentSchema);
        }
    }
}
