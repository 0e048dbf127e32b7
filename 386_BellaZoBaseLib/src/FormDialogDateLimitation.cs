/*
 * Dialog with one labelled date picker: callers fill date, caption and label through Customize
 * before showing it, then read the chosen date from DateAssignment.
 */
using System;

namespace BellaZo.Base.Lib
{
    public partial class FormDialogDateLimitation : global::BellaZo.MelnoFen.Lib.FormDialog
    {
        // Constructor
        public FormDialogDateLimitation()
        {
            this.InitializeComponent();
        }

        // Public methods
        public DateTime DateAssignment
        {
            get { return this._dateTimePickerAssignment.Value; }
        }

        public void Customize(DateTime dateAssignment, string formCaption, string labelText)
        {
            // The picker throws ArgumentOutOfRangeException for dates outside its MinDate and
            // MaxDate.
            this._dateTimePickerAssignment.Value = dateAssignment;
            this.Text = formCaption;
            this._labelDueDateAssignment.Text = labelText;
        }
    }
}
