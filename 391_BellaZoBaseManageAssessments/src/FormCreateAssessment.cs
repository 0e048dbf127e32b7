/*
 * Dialog that edits a ModelCreateAssessment by binding number, name and description, and enables
 * OK only while the model reports itself valid.
 */
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Base.ManageAssessments
{
    public partial class FormCreateAssessment : FormDialog
    {
        public FormCreateAssessment()
        {
            InitializeComponent();

            _controlNumberNameDescription.Changed += _controlNumberNameDescription_Changed;
        }

        public ModelCreateAssessment Model
        {
            get => (ModelCreateAssessment)_modelCreateAssessmentBindingSource.DataSource;
            set => _modelCreateAssessmentBindingSource.DataSource = value;
        }

        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            // Re-checked on every Changed event of the editor, so Model must be set before
            // editing, as it is read here.
            _buttonOK.Enabled = Model.IsValid;
        }
    }
}
