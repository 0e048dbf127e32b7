namespace BellaZo.Connectors.ManageSettings
{
    using System;
    using System.Windows.Forms;
    using BellaZo.Connectors.Lib;
    using BellaZo.MelnoFen.Lib;

    public partial class ControlSettings : ControlStandard
    {
        #region "private fields"
        private ContactType _originalContactType = ContactType.Organisation;
        private int _originalIdxAddressAssignment;
        #endregion

        #region "public structors"

        /// <summary>
        /// standard consturctor for create the control component
        /// </summary>
        public ControlSettings()
        {
            this.InitializeComponent();
            // event handlers
            this._checkBoxContactType.CheckedChanged += this.CheckBoxContactType_CheckedChanged;
            // Attached before the initial selection below, so OnChanged already runs once in the
            // constructor.
            this._comboBoxNameAssignment.SelectedIndexChanged += (b, c) => { this.OnChanged(); };
            // inital settings
            this._comboBoxNameAssignment.SelectedIndex = 0;
            this._labelNameAssignment.Visible = false;
            this._comboBoxNameAssignment.Visible = false;
        }
        #endregion

        #region "public properties"

        /// <summary>
        /// get the selected ContactType
        /// </summary>
        public ContactType ContactType
        {
            get
            {
                return this._checkBoxContactType.Checked ? ContactType.Individual : ContactType.Organisation;
            }
        }

        /// <summary>
        /// get the selected name assignment 
        /// </summary>
        public string NameAssignment
        {
            // The index is returned as text, for example "2" for the third entry.
            get { return this._comboBoxNameAssignment.SelectedIndex.ToString(); }
        }
        #endregion

        #region "public methods"

        /// <summary>
        /// set the settings from manage object
        /// </summary>
        /// <param name="contactType">current contactType for new contat</param>
        /// <param name="idxAddressAssignment">current index for address assignment</param>
        public void SetCurrentSettings(ContactType contactType, int idxAddressAssignment)
        {
            this._originalContactType = contactType;
            this._originalIdxAddressAssignment = idxAddressAssignment;
            this._checkBoxContactType.Checked =
                this._originalContactType == ContactType.Individual;
            // Called directly because CheckedChanged does not fire when Checked already has the
            // assigned value, so visibility could stay stale.
            this.SetNameAssignmentControlsVisible(contactType == ContactType.Individual);
            // For organizations, or an index below 0 or beyond the last item, the combo box keeps
            // its current selection (0 after construction or reset).
            if (contactType == ContactType.Individual &&
                idxAddressAssignment >= 0 &&
                idxAddressAssignment <= this._comboBoxNameAssignment.Items.Count - 1)
            {
                this._comboBoxNameAssignment.SelectedIndex = idxAddressAssignment;
            }
        }

        /// <summary>
        /// reset alle modified settings to after load
        /// </summary>
        /// <param name="contactType">current contactType for new contat</param>
        /// <param name="idxAddressAssignment">current index for address assignment</param>
        public void Reset(ContactType contactType, int idxAddressAssignment)
        {
            // Both controls are cleared first because SetCurrentSettings keeps the current
            // selection for organizations or an out-of-range index. Without this, a user's earlier
            // choice would survive the reset.
            this._checkBoxContactType.Checked = false;
            this._comboBoxNameAssignment.SelectedIndex = 0;
            this.SetCurrentSettings(contactType, idxAddressAssignment);
            // Raised explicitly because the control events fire only when a value actually
            // changes. A reset back to unchanged values would otherwise report nothing.
            OnChanged();
        }
        #endregion

        #region "private methods"
        /// <summary>
        /// changes the name assignment controls visible state 
        /// by clicking the CheckBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxContactType_CheckedChanged(object sender, EventArgs e)
        {
            this.SetNameAssignmentControlsVisible(this._checkBoxContactType.Checked);
            OnChanged();
        }

        /// <summary>
        /// changes the visiblity of the name assignment controls
        /// </summary>
        private void SetNameAssignmentControlsVisible(bool visible)
        {
            this._labelNameAssignment.Visible = visible;
            this._comboBoxNameAssignment.Visible = visible;
        }
        #endregion
    }
}
