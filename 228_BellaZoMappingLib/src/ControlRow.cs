/*
 * Edits one row's number, name and description, together with a switch setting and, unless that
 * switch is Never, an alternative row, number and name. Rows offered as alternatives are wrapped
 * and held both in a list and in the combo box, so a chosen row can be mapped back to its wrapper.
 * Each child edit is passed on through OnChanged. A change to the switch first shows or hides the
 * alternative fields. Setting AllowSwitch to false hides the switch and forces it to Never.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.Lib {
    public partial class ControlRow:ControlStandard {
        /// <summary>
        /// Holds the same wrappers as the combo box; the RowAlternativeRow setter searches this
        /// list to find the wrapper for a given row.
        /// </summary>
        private readonly List<RowWrapper> _wrapper = new List<RowWrapper>();
        private bool _allowSwitch = true;
        
        public ControlRow() {
            InitializeComponent();
            // The designer starts the switch at Never, so this call hides the alternative fields
            // from the start.
            UpdateEnabledAlternative();
        }

        public bool AllowSwitch {
            get {
                return _allowSwitch;
            }

            set {
                _allowSwitch = value;
                _labelSwitch.Visible = _allowSwitch;
                _controlSwitchParent.Visible = _allowSwitch;
                if (!_allowSwitch) {
                    _controlSwitchParent.Selected = Switch.Never;
                }
            }
        }

        public string RowAlternativeName {
            get {
                // Trimmed on read, so "  abc " comes back as "abc"; the setter stores the text as
                // given.
                return _textBoxAlternativeName.Text.Trim();
            }

            set {
                _textBoxAlternativeName.Text = value;
            }
        }

        public string RowAlternativeNumber {
            get {
                return _controlAlternativeNumber.Value;
            }

            set {
                _controlAlternativeNumber.Value = value;
            }
        }

        public IRow RowAlternativeRow {
            get {

                RowWrapper wrapper = (RowWrapper)_comboBoxAlternativeRow.Selected;
                if (wrapper == null) {
                    return null;
                }

                return wrapper.Row;
            }

            set {
                // Single throws if the row was not added through AddRange, or if it was added more
                // than once; null clears the selection.
                _comboBoxAlternativeRow.Selected = value!=null ? _wrapper.Single(w=>w.Row==value) : null;
            }
        }

        public string RowDescription {
            get {
                return _controlNumberNameDescription.DisplayDescription;
            }

            set {
                _controlNumberNameDescription.DisplayDescription = value;
            }
        }

        public string RowName {
            get {
                return _controlNumberNameDescription.DisplayName;
            }

            set {
                _controlNumberNameDescription.DisplayName = value;
            }
        }

        public string RowNumber {
            get {
                return _controlNumberNameDescription.DisplayNumber;
            }

            set {
                _controlNumberNameDescription.DisplayNumber = value;
            }
        }

        public Switch RowSwitch {
            get {
                return _controlSwitchParent.Selected;
            }

            set {
                _controlSwitchParent.Selected = value;
            }
        }

        private void _comboBoxAlternativeRow_Changed(object sender, EventArgs e) {
            OnChanged();
        }

        private void _controlAlternativeNumber_Changed(object sender, EventArgs e) {
            OnChanged();
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e) {
            OnChanged();
        }

        private void _controlSwitchParent_Changed(object sender, EventArgs e) {
            // Visibility is brought in line with the new switch value before OnChanged is raised.
            UpdateEnabledAlternative();
            OnChanged();
        }

        private void _textBoxAlternativeName_TextChanged(object sender, EventArgs e) {
            OnChanged();
        }

        public void AddRange(IEnumerable<IRow> rows) {
            Condition.ArgumentIsNotNull(rows, "rows");
            // The same wrapper objects go into both _wrapper and the combo box, which keeps the
            // reference lookup in RowAlternativeRow working.
            List<RowWrapper> wrappers = RowWrapper.Create(rows);
            _wrapper.AddRange(wrappers);
            _comboBoxAlternativeRow.Add(wrappers);
        }

        public void Clear() {
            // Removes the offered rows from both the list and the combo box, then resets the child
            // editors.
            _wrapper.Clear();
            _comboBoxAlternativeRow.Clear();
            _controlNumberNameDescription.Clear();
            _controlSwitchParent.Clear();
            _controlAlternativeNumber.Clear();
        }

        private void UpdateEnabledAlternative() {
            // Any value other than Never shows all six alternative controls; Never hides them all.
            var enabledAlternative = RowSwitch!=Switch.Never;
            _labelAlternativeRow.Visible = enabledAlternative;
            _comboBoxAlternativeRow.Visible = enabledAlternative;
            _labelAlternativeNumber.Visible = enabledAlternative;
            _controlAlternativeNumber.Visible = enabledAlternative;
            _labelAlternativeName.Visible = enabledAlternative;
            _textBoxAlternativeName.Visible = enabledAlternative;
        }
    }
}
