/*
 * Hosts the explorer control and mirrors its view model's notifications into the form's Status and
 * Details text. Assigning ViewModel binds the control, subscribes to PropertyChanged and shows an
 * initial summary. _updatePending marks that a rebuild is in progress: it is set when the form is
 * shown, on filter changes or on a folder change. It is cleared by the first ChildrenAdded or
 * FolderTreeSolver notification, which also empties the status. GetTextDetails builds the summary
 * from the visible marker, the date limit and the document volume.
 */
using System;
using System.Windows.Forms;

using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Documents.Explorer.Properties;

using ClassLibraryResources = BellaZo.Documents.Lib.Properties.Resources;

namespace BellaZo.Documents.Explorer
{
    public partial class FormExplorer : FormStandard
    {
        /// <summary>
        /// Stays true from the start of a rebuild until the first completion event, so a later
        /// Folder change cannot replace the status while a rebuild is still pending.
        /// </summary>
        private bool _updatePending;

        public FormExplorer()
        {
            InitializeComponent();
        }

        public ViewModelExplorer ViewModel
        {
            get => (ViewModelExplorer)_controlExplorer.DataContext;

            // The value must not be null, because it is dereferenced to subscribe to its events.
            set
            {
                _controlExplorer.DataContext = value;

                value.PropertyChanged += ViewModelExplorer_PropertyChanged;

                UpdateDetails(GetTextDetails(value));
            }
        }

        /// <summary>
        /// Marks a rebuild as pending, so the first completion notification clears this status.
        /// </summary>
        private void FormExplorer_Shown(object sender, EventArgs e)
        {
            Status = Resources.StatusBuildingView;

            _updatePending = true;
        }

        private void UpdateDetails(string details)
            => Details = details;

        private void ViewModelExplorer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ViewModelExplorer viewModelExplorer = (ViewModelExplorer)sender;

            if ((e.PropertyName == "VisibleDocumentMarker") ||
                (e.PropertyName == "Filter") ||
                (e.PropertyName == "AcceptOnlyDocumentsNotOlderThan"))
            {
                // Invoke runs the clear on the form's UI thread and waits for it to finish before
                // the flag and the status are set.
                Invoke((MethodInvoker)delegate ()
                {
                    ViewModel.Folders.Clear();
                });

                _updatePending = true;

                UpdateDetails(GetTextDetails(viewModelExplorer));

                Status = Resources.StatusBuildingView;
            }
            else if ((e.PropertyName == "Folder") && (!_updatePending))
            {
                _updatePending = true;

                Status = Resources.StatusBuildingFolderView;
            }
            else if ((e.PropertyName == "ChildrenAdded") && (_updatePending))
            {
                Status = string.Empty;

                _updatePending = false;
            }
            else if ((e.PropertyName == "FolderTreeSolver") && (_updatePending))
            {
                Status = string.Empty;

                _updatePending = false;

                UpdateDetails(GetTextDetails(viewModelExplorer));
            }
        }

        private static string GetTextDetails(ViewModelExplorer viewModelExplorer)
        {
            string textDateLimit = string.Empty;
            string textVolume = string.Empty;

            // A negative value leaves the date limit text empty; 0 gives today, 1 gives yesterday,
            // and 5 formats 5 into the text and appends TextDays.
            if (viewModelExplorer.AcceptOnlyDocumentsNotOlderThan >= 0)
            {
                if (viewModelExplorer.AcceptOnlyDocumentsNotOlderThan == 0)
                {
                    textDateLimit = string.Format(
                        ClassLibraryResources.TextAcceptDocumentsNotOlderThan,
                        ClassLibraryResources.TextToday);
                }
                else if (viewModelExplorer.AcceptOnlyDocumentsNotOlderThan == 1)
                {
                    textDateLimit = string.Format(
                    ClassLibraryResources.TextAcceptDocumentsNotOlderThan,
                    ClassLibraryResources.TextYesterday);
                }
                else
                {
                    textDateLimit =
                        string.Format(
                            ClassLibraryResources.TextAcceptDocumentsNotOlderThan,
                            viewModelExplorer.AcceptOnlyDocumentsNotOlderThan) +
                        ClassLibraryResources.TextDays;
                }
            }

            // The volume part, a size followed by a space and its unit, appears only when a solver
            // is set.
            if (viewModelExplorer.FolderTreeSolver != null)
            {
                DocumentVolume documentVolume = viewModelExplorer.FolderTreeSolver.GetBellaZoDocumentVolume();

                textVolume =
                    ", " +
                    Resources.TextCurrentDocumentVolumeInBellaZo + ": " +
                    documentVolume.SizeOfDocuments + " " + documentVolume.UnitOfMeasurementSizeOfDocuments;
            }

            // The date limit is prefixed with a space only when it is not empty.
            return
                Resources.TextCurrentView + ": " + viewModelExplorer.VisibleDocumentMarker.ToDisplayName() +
                (string.IsNullOrWhiteSpace(textDateLimit) ? "" : " " + textDateLimit) +
                textVolume;
        }
    }
}
