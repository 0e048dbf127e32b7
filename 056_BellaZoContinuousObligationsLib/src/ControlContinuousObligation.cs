/*
 * A Windows Forms user control for editing one recurring obligation: mandatory client, document
 * type, number, name and description, accounting text, memo, begin and end dates, recurring due
 * dates, tags, and a grid of template accounting rows. Most public properties pass straight
 * through to a child control, so callers read and write the obligation through this control alone.
 * Change events from the child controls all end in OnChanged. The grid's save and delete requests
 * are raised again as this control's own events. Picking a mandatory client passes it to the grid
 * and moves the earliest allowed begin date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.BookLib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public partial class ControlContinuousObligation : ControlStandard
    {
        public ControlContinuousObligation()
        {
            InitializeComponent();

            // The grid's requests are re-raised through OnDemandSave and OnDemandDelete, so
            // subscribers get this control as the sender instead of the inner grid.
            _controlBookGridExtended.DemandSave += (sender, e) => OnDemandSave(e);
            _controlBookGridExtended.DemandDelete += (sender, e) => OnDemandDelete(e);

            _controlTags.MaxLengthTags = 255;
            // The tag control's Changed event is wired here rather than in InitializeComponent, so
            // tag edits mark the obligation as changed like the other fields do.
            _controlTags.Changed += (c, d) => OnChanged();
        }

        #region Events

        public event EventHandler<TypedEventArgs<IUserDeletableObject[]>> DemandDelete;
        public event EventHandler<TypedEventArgs<IIdObject[]>> DemandSave;

        #endregion

        #region Public properties

        public bool AllowManageRules
        {
            get
            {
                return _controlBookGridExtended.AllowManageRules;
            }
            set
            {
                _controlBookGridExtended.AllowManageRules = value;
            }
        }

        /// <summary>
        /// Reports the grid's IsComplete state. HasSufficientTemplate reports the separate
        /// IsSufficient state, and only that state decides whether GetTemplateAccountingRows
        /// returns rows.
        /// </summary>
        public bool HasCompleteTemplate
        {
            get
            {
                return _controlBookGridExtended.IsComplete;
            }
        }

        public bool HasSufficientTemplate
        {
            get
            {
                return _controlBookGridExtended.IsSufficient;
            }
        }

        public DateTime? ObligationBegin
        {
            get
            {
                return _controlDatePickerBegin.Date;
            }
            set
            {
                _controlDatePickerBegin.Date = value;
            }
        }

        public RecurringDates ObligationDates
        {
            get
            {
                return _controlRecurringDates.Dates;
            }
            set
            {
                _controlRecurringDates.Dates = value;
            }
        }

        public string ObligationDescription
        {
            get { return _controlNumberNameDescription.DisplayDescription; }
            set { _controlNumberNameDescription.DisplayDescription = value; }
        }

        public IDocumentType ObligationDocumentType
        {
            get { return (IDocumentType)_comboBoxDocumentType.Selected; }
            set
            {
                _comboBoxDocumentType.Selected = (INumberNameDescriptionObject)value;
            }
        }

        public DateTime? ObligationEnd
        {
            get
            {
                return _controlDatePickerEnd.Date;
            }
            set
            {
                _controlDatePickerEnd.Date = value;
            }
        }

        public IMandatoryClient ObligationMandatoryClient
        {
            get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
            set
            {
                _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject)value;
                // Raises OnChanged directly after the selection is set from code.
                OnChanged();
            }
        }

        public string ObligationMemo
        {
            get { return _textBoxMemo.Text; }
            set { _textBoxMemo.Text = value; }
        }

        public string ObligationName
        {
            get { return _controlNumberNameDescription.DisplayName; }
            set { _controlNumberNameDescription.DisplayName = value; }
        }

        public string ObligationNumber
        {
            get { return _controlNumberNameDescription.DisplayNumber; }
            set { _controlNumberNameDescription.DisplayNumber = value; }
        }


        public bool AreTagsValid => _controlTags.AreTagsValid;

        /// <summary>
        /// Tags travel as one comma-separated string. Reading sorts the selected tags with the
        /// default string comparer, so tags "b" and "a" give "a,b".
        /// </summary>
        public string ObligationTags
        {
            get
            {
                return string.Join(",", _controlTags.GetSelectedTags().OrderBy(t => t));
            }
            set
            {
                // Each piece is trimmed, so "x, y" becomes "x" and "y". A null value throws at
                // Split.
                var values = value.Split(new[] { ',' }).
                    Select(t => t.Trim()).
                        ToArray();

                // An empty string splits into one empty entry. This branch turns that into an
                // empty tag list instead of assigning a blank tag.
                if (values.IsSingle() && string.IsNullOrEmpty(values.First()))
                {
                    _controlTags.SetTagsAssigned(new string[0]);
                }
                else
                {
                    _controlTags.SetTagsAssigned(values);
                }
            }
        }

        public string ObligationText
        {
            get { return _textBoxAccountingText.Text; }
            set { _textBoxAccountingText.Text = value; }
        }

        public bool ReadOnlyObligationBegin
        {
            get
            {
                return _controlDatePickerBegin.ReadOnly;
            }
            set
            {
                _controlDatePickerBegin.ReadOnly = value;
            }
        }

        public bool VisibleMandatoryClient
        {
            get
            {
                return _tableLayoutPanel.IsVisibleRow(_comboBoxMandatoryClient);
            }
            set
            {
                // Hides or shows the whole table row holding the client combo box, using the
                // 24-pixel row height. UpdateHeight then shrinks or grows the top-docked table, so
                // the fill-docked grid panel takes up or gives back that space.
                _tableLayoutPanel.SetRowVisible(_comboBoxMandatoryClient, value, 24);
                UpdateHeight();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each AddRange overload checks its argument for null before filling its target: grid
        /// accounting units, document type list, client list or available tags.
        /// </summary>
        public void AddRange(IAccountingUnit[] accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));

            _controlBookGridExtended.AddRange(accountingUnits);
        }

        public void AddRange(IDocumentType[] documentTypes)
        {
            Condition.ArgumentIsNotNull(documentTypes, nameof(documentTypes));

            _comboBoxDocumentType.Add(documentTypes);
        }

        public void AddRange(IMandatoryClient[] mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));

            _comboBoxMandatoryClient.Add(mandatoryClients);
        }

        public void AddRange(string[] tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));

            // ToArray hands the tag control a new array, so later changes to the caller's array do
            // not reach it.
            _controlTags.SetTagsAvailable(tags.ToArray());
        }

        /// <summary>
        /// Empties only the client and document type lists. Grid rows, tags, dates and text fields
        /// are left as they are.
        /// </summary>
        public void Clear()
        {
            _comboBoxMandatoryClient.Clear();
            _comboBoxDocumentType.Clear();
        }

        public IEnumerable<TemplateAccountingRow> GetTemplateAccountingRows()
        {
            // An insufficient template returns an empty array, so callers never receive rows from
            // a grid that is not yet usable.
            if (!_controlBookGridExtended.IsSufficient)
            {
                return new TemplateAccountingRow[0];
            }
            return _controlBookGridExtended.GetAccountingRows<TemplateAccountingRow>();
        }

        public void SetTemplateAccountingRows(IEnumerable<TemplateAccountingRow> accountingRows)
        {
            _controlBookGridExtended.Set(accountingRows, false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Enter in a date picker moves focus to the next control on the form, so the begin and end
        /// dates can be typed in sequence like with Tab.
        /// </summary>
        private void ControlDatePicker_EnterPressed(object sender, EventArgs e)
        {
            SelectNextControlOnForm((Control)sender, true);
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in the combo boxes and the accounting text box moves focus onward the same
            // way.
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControlOnForm((Control)sender, true);
            }
        }

        private void OnDemandDelete(TypedEventArgs<IUserDeletableObject[]> e)
        {
            DemandDelete?.Invoke(this, e);
        }

        private void OnDemandSave(TypedEventArgs<IIdObject[]> e)
        {
            DemandSave?.Invoke(this, e);
        }

        private void UpdateHeight()
        {
            _tableLayoutPanel.Height = _tableLayoutPanel.GetPreferredHeight(true);
        }

        private void UpdateMandatoryClient()
        {
            _controlBookGridExtended.MandatoryClient = (IMandatoryClient)_comboBoxMandatoryClient.Selected;
        }

        private void UpdateMinBegin()
        {
            // Without a selected client the current minimum stays in place. With one, the begin
            // must fall after the client's finish date: a finish on a month's last day makes the
            // next month's first day the earliest begin.
            if (ObligationMandatoryClient != null)
            {
                _controlDatePickerBegin.MinDate = ObligationMandatoryClient.DateFinish.AddDays(1);
            }
        }

        private void _comboBoxDocumentType_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _comboBoxMandatoryClient_Changed(object sender, EventArgs e)
        {
            // The grid receives the client before the minimum begin is updated and before
            // OnChanged is raised, so listeners reacting to the change see the grid and date
            // limits already matching the new client.
            UpdateMandatoryClient();
            UpdateMinBegin();
            OnChanged();
        }

        private void _controlBookGridExtended_CompleteChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _controlDatePickerBegin_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _controlDatePickerEnd_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _controlRecurringDates_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _controlRecurringDates_Enter(object sender, EventArgs e)
        {
            // Entering the due-date editor gives it the current begin date. With no begin set,
            // DateTime's default value is passed instead.
            _controlRecurringDates.SetBegin(ObligationBegin.GetValueOrDefault());
        }

        private void _textBoxAccountingText_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _textBoxMemo_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion
    }
}
