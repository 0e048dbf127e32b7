/*
 * Dialog for choosing a document in the explorer control, allowing acceptance only once a document
 * is selected that has no accounting circle link creation time. The view model is held as the
 * explorer's DataContext, and its PropertyChanged events re-run the acceptance check.
 */
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.Documents.LinkAccountingCircle.Properties;

namespace BellaZo.Documents.LinkAccountingCircle
{
    public partial class FormDocuments : FormDialog
    {
        public FormDocuments()
        {
            InitializeComponent();
        }

        public ViewModelExplorer ViewModel
        {
            // The view model is kept only in the explorer's DataContext, so the cast fails if
            // DataContext holds another type.
            get => (ViewModelExplorer)_controlExplorer.DataContext;

            set
            {
                {
                    // Detaching from the old model first stops a replaced model from still
                    // triggering acceptance updates.
                    if (ViewModel != null)
                    {
                        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    }

                    _controlExplorer.DataContext = value;

                    if (ViewModel != null)
                    {
                        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                    }
                }
            }
        }

        protected override void UpdateCanAccept()
        {
            if (ViewModel.Document == null)
            {
                CanNotAccept(Resources.StatusSelectDocument);
                return;
            }

            // A set creation time means the document is already linked, so it cannot be chosen
            // again.
            if (ViewModel.Document.AccountingCircleLinkTimeCreation.HasValue)
            {
                CanNotAccept(Resources.StatusSelectedDocumentIsLinked);
                return;
            }
            CanAccept(Resources.StatusReady);
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change re-runs the check, whatever property name the event carries.
            UpdateCanAccept();
        }
    }
}
