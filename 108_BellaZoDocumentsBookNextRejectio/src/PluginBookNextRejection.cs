/*
 * Lets a user set the currently expected document aside as rejected from booking, then offers to
 * move on to the next document. Init registers the function under a path and computes Enabled from
 * an access right plus an expected document; Start and Stop attach and detach handlers that keep
 * Enabled current and clear the expected document when the entry form closes. Call runs Process: a
 * document whose IsFromExternalDmsNotTransferred flag is true is only flagged, while any other
 * document is moved on a worker task into a rejection folder and the result is handled back on the
 * UI thread.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Documents.BookNextRejection.Properties;
using BellaZo.Documents.Lib;
using Constants = BellaZo.Documents.Lib.Constants;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.BookNextRejection
{
    public sealed class PluginBookNextRejection : PluginFunction
    {
        public PluginBookNextRejection()
            : base()
        {
            this.Caption = Resources.MenuCaption;
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginBook PluginBook { get; set; }

        [Requirement]
        public IPluginBookNext PluginBookNext { get; set; }

        [Requirement]
        public IPluginFacade PluginFacade { get; set; }

        [Requirement]
        public IPluginPipe PluginPipe { get; set; }

        /// <summary>
        /// The context list is ignored; every call runs the same rejection flow.
        /// </summary>
        public override void Call(ArrayList context)
        {
            this.Process();
        }

        public override void Init()
        {
            // Extend /documents
            this.PluginBook.Define("/documents", Resources.MenuCaptionBase);
            // Register /documents/next-rejection
            this.PluginBook.Register("/documents/next-rejection", this);
            // Set current state
            this.Enabled = this.GetEnabled();
        }

        public override void Start()
        {
            // Stop removes these same two handlers in reverse order, so Start and Stop must be
            // paired to avoid duplicate subscriptions.
            this.PluginPipe.ExpectedChanged += this.PluginPipe_ExpectedChanged;
            this.PluginBook.FormEnterAccountingCircleClosed += this.PluginBook_FormEnterAccountingCircleClosed;
        }

        public override void Stop()
        {
            this.PluginBook.FormEnterAccountingCircleClosed -= this.PluginBook_FormEnterAccountingCircleClosed;
            this.PluginPipe.ExpectedChanged -= this.PluginPipe_ExpectedChanged;
        }

        /// <summary>
        /// Both parts must hold: a user with the access right but no expected document still gets
        /// false.
        /// </summary>
        private bool GetEnabled()
        {
            return this.PluginAuth.Access("documents/manage_documents")
                && this.PluginPipe.HasExpectedDocument();
        }

        private void PluginBook_FormEnterAccountingCircleClosed(object sender, EventArgs e)
        {
            this.PluginPipe.ResetExpectedDocumentData();
        }

        private void PluginPipe_ExpectedChanged(object sender, EventArgs e)
        {
            // Keeping the previous value means OnEnabledChanged is raised only when the state
            // really flips, not on every ExpectedChanged event.
            var current = this.Enabled;

            this.Enabled = this.GetEnabled();

            if (current != this.Enabled)
            {
                this.OnEnabledChanged();
            }
        }

        private void Process()
        {
            if (this.PluginPipe.HasExpectedDocument())
            {
                var expected = this.PluginPipe.GetExpectedDocument();
                // Comparing with true routes a null expected document to the worker branch instead
                // of throwing here.
                if (expected?.IsFromExternalDmsNotTransferred == true)
                {
                    // The flag is set on the returned object before the expected data is reset, so
                    // it is applied while the document is still the current one.
                    expected.IsRejectedFromBooking = true;
                    this.PluginPipe.ResetExpectedDocumentData();
                    this.ProcessRejectionSuccessful();
                }
                else
                {
                    // The document is read again here rather than reusing expected; the
                    // continuation runs on the UI thread, where the form is cleared and the
                    // message boxes that follow are shown. A failure of the worker is shown with
                    // its cause, and the expected document stays set.
                    Task<RejectionResult>.Factory.StartNew(this.ProcessRejectionRequest, this.PluginPipe.GetExpectedDocument()).ContinueWith(t =>
                    {
                        if (t.IsFaulted)
                        {
                            MessageBox.Show(
                                Resources.MessageRejectionOtherError + Environment.NewLine + t.Exception.GetBaseException().Message,
                                Resources.MessageRejectionNotSuccessfulCaption);
                            return;
                        }

                        this.Process(t.Result);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            else
            {
                MessageBox.Show(
                    Resources.MessageNoneDocumentToRejectText,
                    Resources.MessageNoneDocumentToRejectCaption);
            }
        }

        private void ProcessRejectionSuccessful()
        {
            this.PluginBook.Clear();
            if (this.ShowMessageAndAskBookNext())
            {
                this.PluginBookNext.Execute();
            }
        }

        /// <summary>
        /// Success is checked first, and a missing folder gets its own message naming the folder it
        /// looked for.
        /// </summary>
        private void Process(RejectionResult result)
        {
            if (result.Success)
            {
                this.ProcessRejectionSuccessful();
            }
            else if (result.RejectionFolderNotFound)
            {
                MessageBox.Show(
                    string.Format(Resources.MessageRejectionFolderNotFoundText, Constants.FolderRejectedFromBookNext),
                    Resources.MessageRejectionNotSuccessfulCaption);
            }
            else
            {
                MessageBox.Show(
                    Resources.MessageRejectionOtherError,
                    Resources.MessageRejectionNotSuccessfulCaption);
            }
        }

        /// <summary>
        /// Runs on a worker thread and blocks on the facade's tasks. The expected document is reset
        /// only after Update completes, so a missing folder or a failing update leaves it set for
        /// another try.
        /// </summary>
        private RejectionResult ProcessRejectionRequest(object parameter)
        {
            var result = new RejectionResult();
            var document = (DocumentInfo)parameter;

            // The match is by substring and the first hit wins; FirstOrDefault gives null when no
            // folder name contains the constant.
            var folder = this.PluginFacade.GetFolders().Result.FirstOrDefault(
                f => f.Name.Contains(Constants.FolderRejectedFromBookNext));

            if (folder == null)
            {
                result.RejectionFolderNotFound = true;
                return result;
            }

            // The folder is changed on the passed object itself, so the move happens by assigning
            // the folder id before updating.
            document.Folder = folder.Id;

            this.PluginFacade.Update(new[] { document }).Wait();

            this.PluginPipe.ResetExpectedDocumentData();

            result.Success = true;

            return result;
        }

        /// <summary>
        /// Returns true only when the user answers Yes; answering No leaves the form cleared
        /// without booking the next document.
        /// </summary>
        private bool ShowMessageAndAskBookNext()
        {
            return MessageBox.Show(
                Resources.QuestionRejectedBookNextText,
                Resources.QuestionRejectedBookNextCaption,
                MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
    }

    /// <summary>
    /// Both flags start false; ProcessRejectionRequest sets at most one of them, and leaving both
    /// false makes Process show the generic error.
    /// </summary>
    class RejectionResult
    {
        public bool RejectionFolderNotFound;
        public bool Success;
    }
}
