/*
 * Shows a list of Assessment objects beside an editor for number, name, description and tags. The
 * editor is filled from the list's selection and is read-only unless an item is selected and
 * AllowEdit is true. Changes from either child control are re-raised as this control's Changed.
 * The create menu item only raises DemandNew, so the host does the creating. Most display
 * properties and two events pass straight through to the inner controls.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BellaZo.Base.ManageAssessments
{
    public partial class ControlAssessments : ControlStandard, IControlDisplayTags
    {
        private bool _allowEdit = true;

        public ControlAssessments()
        {
            InitializeComponent();

            _controlAssessmentList.Context.Main = typeof(Assessment);
            _controlAssessmentList.Changed += ControlAssessmentList_Changed;

            // Nothing is selected yet, so this leaves the editor read-only from the start.
            UpdateReadOnly();
        }

        /// <summary>
        /// Handlers are added to and removed from the inner list's ItemUnSelected event rather than
        /// stored here.
        /// </summary>
        public event EventHandler AssessmentUnSelected
        {
            add
            {
                _controlAssessmentList.ItemUnSelected += value;
            }
            remove
            {
                _controlAssessmentList.ItemUnSelected -= value;
            }
        }
        public event EventHandler DemandEditTags
        {
            add
            {
                _controlNumberNameDescription.DemandEditTags += value;
            }
            remove
            {
                _controlNumberNameDescription.DemandEditTags -= value;
            }
        }
        public event EventHandler DemandNew;

        /// <summary>
        /// Backed by the menu item's Enabled flag, which the designer sets to false, so creation
        /// stays off until the host enables it.
        /// </summary>
        public bool AllowCreate
        {
            get => _toolStripMenuItemCreate.Enabled;
            set => _toolStripMenuItemCreate.Enabled = value;
        }

        [DefaultValue(true)]
        public bool AllowEdit
        {
            get => _allowEdit;
            // Re-evaluates the read-only state at once, so toggling this while an item is selected
            // takes effect without a new selection.
            set
            {
                _allowEdit = value;
                UpdateReadOnly();
            }
        }

        public string DescriptionTagsIncluded => _controlNumberNameDescription.DescriptionTagsIncluded;

        public string DisplayDescription
        {
            get => _controlNumberNameDescription.DisplayDescription;
            set => _controlNumberNameDescription.DisplayDescription = value;
        }
        public string DisplayName
        {
            get => _controlNumberNameDescription.DisplayName;
            set => _controlNumberNameDescription.DisplayName = value;
        }
        public string DisplayNumber
        {
            get => _controlNumberNameDescription.DisplayNumber;
            set => _controlNumberNameDescription.DisplayNumber = value;
        }
        public string DisplayTags
        {
            get => _controlNumberNameDescription.DisplayTags;
            set => _controlNumberNameDescription.DisplayTags = value;
        }

        public Assessment Selected
        {
            // A null selection casts to null; ResetValues and UpdateReadOnly treat that as nothing
            // selected.
            get => (Assessment)_controlAssessmentList.Selected;
            set => _controlAssessmentList.Selected = value;
        }

        private void OnDemandNew()
        {
            DemandNew?.Invoke(this, EventArgs.Empty);
        }

        private void _controlAssessmentData_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }
        /// <summary>
        /// The editor is refilled before Changed is raised, so listeners reading the Display
        /// properties see the newly selected item's values.
        /// </summary>
        private void ControlAssessmentList_Changed(object sender, EventArgs e)
        {
            ResetValues();
            OnChanged();
        }
        private void _toolStripMenuItemCreate_Click(object sender, EventArgs e)
        {
            OnDemandNew();
        }

        public void Add(Assessment assessment)
        {
            Add(new List<Assessment>() { assessment });
        }
        /// <summary>
        /// Except drops items already in the list and also duplicates within the argument, using
        /// Assessment's equality; with A listed, adding A, B, B appends only B.
        /// </summary>
        public void Add(List<Assessment> assessments)
        {
            _controlAssessmentList.AddRange(assessments.Except(_controlAssessmentList.GetValues<Assessment>()));
        }
        public void Clear()
        {
            _controlAssessmentList.Clear();
            _controlNumberNameDescription.Clear();
        }
        public void Remove(Assessment assessment)
        {
            _controlAssessmentList.Remove(assessment);
        }
        public void Reset()
        {
            ResetValues();
        }
        private void ResetValues()
        {
            // Clearing first leaves the fields empty when no item is selected; the field writes
            // are bracketed by BeginUpdate and EndUpdate.
            _controlNumberNameDescription.BeginUpdate();
            _controlNumberNameDescription.Clear();

            Assessment assessment = Selected;
            if (assessment != null)
            {
                _controlNumberNameDescription.DisplayName = assessment.Name;
                _controlNumberNameDescription.DisplayNumber = assessment.Number;
                _controlNumberNameDescription.DisplayDescription = assessment.Description;
                _controlNumberNameDescription.DisplayTags = assessment.TagsToString();
            }

            _controlNumberNameDescription.EndUpdate();

            UpdateReadOnly();
        }
        private void UpdateReadOnly()
        {
            // With AllowEdit true but nothing selected the editor is read-only, and with AllowEdit
            // false it is read-only even when an item is selected.
            _controlNumberNameDescription.ReadOnly = Selected == null || !_allowEdit;
        }
    }
}
