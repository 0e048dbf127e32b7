/*
 * Connects each ViewModelExplorer created after Init to the document, folder and accounting
 * services. On creation it sets permission flags, picks a default view, subscribes handlers to the
 * explorer's Demand events and starts loading the folder tree. Explorers are also kept in _vms
 * through weak references, so that notifications about created or deleted AccountingCircleLink
 * records can refresh any live explorer that shows an affected document, without keeping closed
 * explorers alive. Most service calls run on tasks or block on task results off the UI thread.
 * Changes to view-model collections are sent back through PluginMdi.MdiParent.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.IO;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Documents.ViewModelConnector.Properties;
using ViewModelMain = BellaZo.Documents.Lib.Properties.Resources;

namespace BellaZo.Documents.ViewModelConnector
{
    [AuthorizationItem(typeof (Resources), "AccessCaptionShowDocumentsAll", "AccessDescriptionShowDocumentsAll", "documents/manage_documents/1_all")]
    [AuthorizationItem(typeof (Resources), "AccessCaptionShowDocumentsNotBooked", "AccessDescriptionShowDocumentsNotBooked", "documents/manage_documents/2_not_booked")]
    [AuthorizationItem(typeof (Resources), "AccessCaptionShowDocumentsMissingExpectedMetadata", "AccessDescriptionShowDocumentsMissingExpectedMetadata", "documents/manage_documents/3_missing_expected_metadata")]
    public sealed partial class PluginViewModelConnector : Plugin
    {
        /// <summary>
        /// None of the [Requirement] properties is assigned in this class, so every handler relies
        /// on them being set from outside before it runs.
        /// </summary>
        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        [Requirement]
        public IPluginTrackAccountingCircle PluginTrackAccountingCircle { get; set; }
        
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginFacade PluginFacade { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginPipe PluginPipe { get; set; }

        [Requirement]
        public IPluginBookNext PluginBookNext { get; set; }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataSourceDynamicData PluginTransactionDataSourceDynamicData { get; set; }

        [Requirement]
        public IPluginUtil PluginUtil { get; set; }

        /// <summary>
        /// Only explorers created after this subscription are registered and connected; an explorer
        /// raised before Init never gets its Demand handlers.
        /// </summary>
        public override void Init()
        {
            ViewModelExplorer.ViewModelCreated += ViewModelExplorer_ViewModelCreated;
        }

        /// <summary>
        /// Both observers walk _vms and refresh only explorers whose visible documents are touched
        /// by the changed links.
        /// </summary>
        public override void Start()
        {
            PluginModelFacade.ObserveCreated<AccountingCircleLink>(ObserveCreatedLink);
            PluginModelFacade.ObserveDeleted<AccountingCircleLink>(ObserveDeletedLink);
        }

        /// <summary>
        /// Only the creation handler is detached, so explorers created later stay unconnected.
        /// Explorers already connected keep their Demand subscriptions and stay in _vms.
        /// </summary>
        public override void Stop()
        {
            ViewModelExplorer.ViewModelCreated -= ViewModelExplorer_ViewModelCreated;
        }

        /// <summary>
        /// Every flag except one comes from PluginAuth.Access on a path. The folder-linking flag
        /// comes from a setting that must equal the string "1" exactly, so a missing or different
        /// value leaves it off.
        /// </summary>
        private void SetGrants(ViewModelExplorer vm)
        {
            vm.EnableFullManageDocuments = PluginAuth.Access("documents/manage_documents");
            // These three paths are the ones declared by the AuthorizationItem attributes on this
            // class, and SetDefaultView reads the resulting flags in this same order.
            vm.EnableViewAllDocuments = PluginAuth.Access("documents/manage_documents/1_all");
            vm.EnableViewDocumentsNotBooked = PluginAuth.Access("documents/manage_documents/2_not_booked");
            vm.EnableViewDocumentsMissingExpextedMetaData = PluginAuth.Access("documents/manage_documents/3_missing_expected_metadata");
            vm.EnableBook = PluginAuth.Access("accounting/accounting/1book");
            vm.EnableUnlinkDocumentAccountingCircle = PluginAuth.Access("documents/q_access_document_explicit/3_unlink");
            vm.EnableLinkDocumentAccountingCircle = PluginAuth.Access("documents/q_access_document_explicit/2_link");
            vm.EnableLinkDocumentsAccountingCirclesOnFolder = PluginSettingsManagement.GetValue("BellaZo.Documents.Enable.ContextFunction.LinkDocumentsToAccountingCircles") == "1";
            vm.EnableShowDocument = PluginAuth.Access("documents/q_access_document_explicit/1_show");
            // True if the report permission from PluginUtil is set, or if either the link right or
            // the unlink right is granted.
            vm.EnableShowAccountingCircle = PluginUtil.AccessReportAccountingCircle || PluginAuth.Access("documents/q_access_document_explicit/2_link")
                || PluginAuth.Access("documents/q_access_document_explicit/3_unlink");
        }

        private void Connect(ViewModelExplorer vm)
        {
            // Grants must be set first, because SetDefaultView chooses the view from the Enable
            // flags written here.
            SetGrants(vm);

            // Only an explorer still at the enum's zero value gets a default view. If the user has
            // none of the three view rights, SetDefaultView throws and none of the Demand handlers
            // below is attached.
            if (vm.VisibleDocumentMarker == default(VisibleDocumentMarker))
            {
                SetDefaultView(vm);
            }

            // Several handlers cast sender back to ViewModelExplorer, so these events must be
            // raised with the explorer itself as sender.
            vm.DemandDocuments += vm_DemandDocuments;

            vm.DemandSave += vm_DemandSave;
            vm.DemandDeleteFolder += vm_DemandDeleteFolder;
            vm.DemandDeleteDocument += vm_DemandDeleteDocument;
            vm.DemandOpenDocument += vm_DemandOpenDocument; ;
            vm.DemandCreateFolder += vm_DemandCreateFolder;
            vm.DemandUpdateFolder += vm_DemandUpdateFolder;
            vm.DemandUpdateDocuments += vm_DemandUpdateDocuments;
            vm.DemandUpdateDocumentInfos += vm_DemandUpdateDocumentInfos;
            vm.DemandDeleteLink += vm_DemandDeleteLink;
            vm.DemandBookDocument += vm_DemandBookDocument;
            vm.DemandBookDocumentResolveDraft += vm_DemandBookDocumentResolveDraft;
            vm.DemandShowAccountingCircle += vm_DemandShowAccountingCircle;
            vm.DemandTrackAccountingCircle += vm_DemandTrackAccountingCircle;
            vm.DemandExportDocuments += vm_DemandExportDocuments;
            vm.DemandReadFolders += vm_DemandReadFolders;
            vm.DemandLinkDocumentsToAccountingCircles += vm_DemandLinkDocumentsToAccountingCircles;
            vm.DemandTransferDocumentsFromExternalDms += vm_DemandTransferDocumentsFromExternalDms;

            // ReadFolders comes last and returns at once; the folder tree is filled in later by a
            // task continuation.
            vm.DefaultAccountingUnit = PluginModelFacade.Default<IAccountingUnit>();

            ReadFolders(vm);
        }

        /// <summary>
        /// Creates local copies only of listed documents that come from the external DMS and are
        /// not yet transferred; the others are left alone. For a one-item list the user is asked
        /// whether to book, and Yes books the explorer's current Document through the same path as
        /// the plain book command, without draft resolution.
        /// </summary>
        private void vm_DemandTransferDocumentsFromExternalDms(object sender, TypedEventArgs<List<ViewModelDocument>> e)
        {
            List<ViewModelDocument> arg = e.Argument;

            foreach (var vmd in arg.Where(vmd => vmd.IsFromExternalDmsNotTransferred))
            {
                TransferToBellaZo(vmd);
            }

            if (arg.IsSingle())
            {
                if (MessageBox.Show("Möchten Sie den Beelg buchen?", "Beleg buchen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    ProcessDemandBookDocument((ViewModelExplorer) sender, false);
                }
            }
        }

        private void TransferToBellaZo(ViewModelDocument vmDocument)
        {
            // Creates the local record with empty content, blocking on the task, then writes the
            // returned Id back into the view model. After that the external record is marked as
            // transferred, and a null IdExternalDms is passed as 0.
            DocumentInfo di = vmDocument.Create();
            di.Id = this.PluginFacade.Create(di, new byte[0], null).Result;
            vmDocument.UpdateDocumentInfo(di);
            PluginFacade.SetStatusTransferredInExternalDms(di.IdExternalDms.GetValueOrDefault());
        }

        private IEnumerable<DocumentInfo> LoadDocumentInfos(Folder folder)
        {
            // Blocks until the folder query finishes and hands back only the DocumentInfos of its
            // result.
            var documentInfoResult = PluginFacade.GetDocumentInfos(folder.Id).Result;
            return documentInfoResult.DocumentInfos;
        }

        /// <summary>
        /// Explorers registered on creation, held weakly so an explorer the UI drops can be
        /// collected. Dead entries are removed only when one of the two link observers runs.
        /// </summary>
        private readonly List<WeakReference> _vms = new List<WeakReference>();

        private void ObserveCreatedLink(object sender, TypedEnumerableEventArgs<AccountingCircleLink> e)
        {
            // Iterates over a copy, because dead references are removed from _vms inside the loop.
            foreach (var reference in _vms.ToList())
            {
                // Target is read before IsAlive is checked. For a collected explorer the cast
                // yields null, and that entry is then removed and skipped.
                var vm = (ViewModelExplorer) reference.Target;

                if (!reference.IsAlive)
                {
                    _vms.Remove(reference);
                    continue;
                }

                // A created link affects the explorer if it matches a shown document by local Id
                // or by external DMS id. For example, a link with IdDocumentInfo 7 while document
                // 7 is listed reloads the current folder.
                var links = e.Enumerable.ToList();

                if (vm.Children.OfType<ViewModelDocument>().Any(c => links.Any(l => l.IdDocumentInfo == c.Id || l.IdDocumentInfoExternalDms == c.IdExternalDms)))
                    SetDocumentsForCurrentFolder(vm);
            }
        }

        private void ObserveDeletedLink(object sender, TypedEnumerableEventArgs<AccountingCircleLink> e)
        {
            foreach (var reference in _vms.ToList())
            {
                var vm = (ViewModelExplorer) reference.Target;

                if (!reference.IsAlive)
                {
                    _vms.Remove(reference);
                    continue;
                }

                // ObserveLinkDeletion is false until the first folder load has run, and while
                // vm_DemandDeleteLink deletes a link itself. That handler refreshes on its own, so
                // this check avoids a second reload.
                if (!vm.ObserveLinkDeletion)
                {
                    continue;
                }

                // Unlike the created-link check, only the local IdDocumentInfo is compared here,
                // through DocumentIsVisibleInView.
                var links = e.Enumerable.Where(link => DocumentIsVisibleInView(link, vm)).ToArray();

                var now = DateTime.Now;

                // Reloads only if at least one matching link was deleted less than 5 seconds
                // before the local clock reading. A link deleted 3 s ago triggers a reload, one
                // deleted 10 s ago is ignored.
                if (links.ToArray().Where(l => now.Subtract(l.TimeDeletion).TotalSeconds < 5).Any())
                {
                    SetDocumentsForCurrentFolder(vm);
                }
            }
        }

        private static bool DocumentIsVisibleInView(AccountingCircleLink link, ViewModelExplorer vm)
        {
            // True if any listed document has the link's local document Id; external DMS ids are
            // not considered.
            return vm.Children.OfType<ViewModelDocument>().Any(vmd => vmd.Id == link.IdDocumentInfo);
        }

        private void ReadFolders(ViewModelExplorer vm)
        {
            // Both continuations run on the thread pool. No continuation options are given, so the
            // second one sets ObserveLinkDeletion to true even if loading the folders faulted.
            PluginFacade.GetFolders().ContinueWith(t => { ProcessFolders(t.Result.ToArray(), vm); }).ContinueWith(t => vm.ObserveLinkDeletion = true);
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. The resolver is kept on the explorer because
        /// ProcessDemandBookDocument later hands it to FolderFinder.
        /// </summary>
        private static void AddRootFolders(IEnumerable<Folder> folders, ViewModelExplorer vmExplorer, FolderTreeResolver resolver)
        {
            vmExplorer.Folders.AddRange(folders.Select(f => new ViewModelFolder(f)));
            vmExplorer.FolderTreeSolver = resolver;
        }

        private void ProcessFolders(Folder[] folders, ViewModelExplorer vm)
        {
            // Runs on a worker thread and blocks on a query for all DocumentInfos, which the
            // resolver uses together with the folders to decide which folders are visible for the
            // current marker and filter.
            var documentInfos = PluginFacade.GetDocumentInfos().Result.ToArray();
            DateTime? maximumAge = null;
            
            // A negative AcceptOnlyDocumentsNotOlderThan means no age limit. A value of 30 gives a
            // cutoff of midnight 30 days before today, and 0 gives midnight today.
            if (vm.AcceptOnlyDocumentsNotOlderThan >= 0)
            {
                maximumAge = DateTime.Today.AddDays(-vm.AcceptOnlyDocumentsNotOlderThan);
            }

            var resolver = new FolderTreeResolver(folders, documentInfos, new DocumentInfoFolderFilter(vm.Filter, maximumAge));
            var visible = resolver.GetVisibleRootFolders(vm.VisibleDocumentMarker).ToList();

            // Clearing and adding are two separate Invoke calls. Each blocks the worker until the
            // UI thread has run it.
            PluginMdi.MdiParent.Invoke(new MethodInvoker(() => vm.Folders.Clear()));

            // Visible folders that have a Parent are not added as roots here.
            var roots = visible.Where(f => !f.Parent.HasValue).ToList();
            PluginMdi.MdiParent.Invoke(new MethodInvoker(() => AddRootFolders(roots, vm, resolver)));
        }

        private static void SaveExportInitialFolder(string path)
        {
            // Saves at once, so the chosen export folder is kept in user settings after the
            // application ends.
            Settings.Default.ExportFolder = path;
            Settings.Default.Save();
        }
        
        private void SetDefaultView(ViewModelExplorer vm)
        {
            // Picks the first granted view in the fixed order All, NotBooked,
            // MissingExpectedMetadata. A user with only the metadata right gets
            // MissingExpectedMetadata, and a user with none gets an exception.
            if (vm.EnableViewAllDocuments)
            {
                vm.VisibleDocumentMarker = VisibleDocumentMarker.All;
            }
            else if (vm.EnableViewDocumentsNotBooked)
            {
                vm.VisibleDocumentMarker = VisibleDocumentMarker.NotBooked;
            }
            else if (vm.EnableViewDocumentsMissingExpextedMetaData)
            {
                vm.VisibleDocumentMarker = VisibleDocumentMarker.MissingExpectedMetadata;
            }
            else
            {
                throw new InvalidOperationException("Missing user rights");
            }
        }

        private void SetDocumentsForCurrentFolder(ViewModelExplorer vmExplorer)
        {
            // With no current folder the list is emptied at once on the calling thread. Otherwise
            // the filter and age cutoff are captured now and the query runs asynchronously.
            if ((vmExplorer.Folder != null))
            {
                var folderId = vmExplorer.Folder.Id;

                DateTime? maximumAge = null;

                if (vmExplorer.AcceptOnlyDocumentsNotOlderThan >= 0)
                {
                    maximumAge = DateTime.Today.AddDays(-vmExplorer.AcceptOnlyDocumentsNotOlderThan);
                }

                var filter = new DocumentInfoFolderFilter(vmExplorer.Filter, maximumAge);

                PluginFacade.GetDocumentInfos(folderId).ContinueWith(t =>
                {
                    List<ViewModelDocument> vmDocuments;

                    // Folder is read again inside the continuation, so the branch follows the
                    // folder that is current when the result arrives, while the documents always
                    // come from folderId.
                    if (vmExplorer.Folder?.IsSpecialFolderOtherDms ?? false)
                    {   // Alle Dokumente des Mandanten aus OTHER_DMS anzeigen
                        // Documents of the special external-DMS folder are ordered by document
                        // date and then by gross amount.
                        vmDocuments = t.Result.DocumentInfos.Where(d => filter.Match(d) && vmExplorer.VisibleDocumentMarker.IsVisible(d)).OrderBy(d => d.DocumentDate).ThenBy(d => d.AmountGross).Select(d => new ViewModelDocument(d)).ToList();

                        DocumentInfo[] allDocuments = PluginFacade.GetDocumentInfosSimpleSynchron();
                        // External documents whose IdExternalDms already appears among all local
                        // documents are taken out of the list; only those that were not yet
                        // transferred stay visible.
                        ViewModelDocument[] transferredDocuments = vmDocuments.Where(vm => allDocuments.Any(d => d.IdExternalDms == vm.IdExternalDms)).ToArray();
                        vmDocuments = vmDocuments.Except(transferredDocuments).ToList();

                        if (transferredDocuments.Any())
                        {
                            // Not awaited: the list is shown without waiting for the external
                            // status update, and its exceptions never reach this continuation.
                            SetIndexToTransferredJournalNumberBookedAsync(transferredDocuments.Select(vm => vm.Create()).ToArray());
                        }
                    }
                    else
                    {
                        // Ordinary folders are sorted by name, then date, then Id, so documents
                        // with equal name and date still keep a stable order.
                        vmDocuments = t.Result.DocumentInfos.Where(d => filter.Match(d) && vmExplorer.VisibleDocumentMarker.IsVisible(d)).OrderBy(d => d.Name).ThenBy(d => d.DocumentDate).ThenBy(d => d.Id).Select(d => new ViewModelDocument(d)).ToList();
                    }

                    // SetCurrentDocuments touches UI-bound state, so it is run on the MDI parent's
                    // thread.
                    PluginMdi.MdiParent.Invoke(new MethodInvoker(() => vmExplorer.SetCurrentDocuments(vmDocuments)));

                });
            }
            else
            {
                vmExplorer.SetCurrentDocuments(new List<ViewModelDocument>());
            }
        }
        
        private async void SetIndexToTransferredJournalNumberBookedAsync(DocumentInfo[] toProcess)
        {
            // Moves the blocking status update onto the thread pool so the calling continuation is
            // not held up.
            await Task.Run(() => SetIndexToTransferredJournalNumberBooked(toProcess));
        }

        private void SetIndexToTransferredJournalNumberBooked(DocumentInfo[] toProcess)
        {
            // Reloads the links before reading them, so links saved since the last load are
            // included.
            PluginModelFacade.Load<AccountingCircleLink>();
            var links = PluginModelFacade.GetAvailable<AccountingCircleLink>().ToArray();

            List<DocumentInfo> newLinksOnly = new List<DocumentInfo>();
            Dictionary<DocumentInfo, AccountingCircleLink> docInfosWithLinks = new Dictionary<DocumentInfo, AccountingCircleLink>();
            Dictionary<DocumentInfo, AccountingCircle> docInfosWithAc = new Dictionary<DocumentInfo, AccountingCircle>();

            foreach (DocumentInfo documentInfo in toProcess)
            {
                // If several links share the external id, the last one in the order returned by
                // GetAvailable wins.
                var link = links.LastOrDefault(l => l.IdDocumentInfoExternalDms == documentInfo.IdExternalDms);

                if (link == null)
                {
                    newLinksOnly.Add(documentInfo);
                }
                else
                {
                    // Add throws if toProcess holds the same DocumentInfo twice under
                    // DocumentInfo's equality.
                    docInfosWithLinks.Add(documentInfo, link);
                }

                if (docInfosWithLinks.Any())
                {
                    var accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(docInfosWithLinks.Select(kvp => kvp.Value.IdAccountingCircle).ToArray());
                    // Each link must match exactly one fetched accounting circle by Id; otherwise
                    // Single throws and no status is sent.
                    docInfosWithAc = docInfosWithLinks.ToDictionary(toKey => toKey.Key, toValue => accountingCircles.Single(ac => ac.Id == toValue.Value.IdAccountingCircle));
                }
            }

            foreach (var docInfoWithLink in docInfosWithLinks)
            {
                // Marks the external record as transferred and booked with the journal of the
                // linked circle; a null IdExternalDms is sent as 0.
                PluginFacade.SetStatusTransferredAndBookedInExternalDms(docInfoWithLink.Key.IdExternalDms ?? default(int), docInfosWithAc[docInfoWithLink.Key].Journal);
            }
        }

        private void ViewModelExplorer_ViewModelCreated(object sender, EventArgs e)
        {
            var vm = (ViewModelExplorer) sender;
            // Registered before Connect, so an explorer whose Connect throws for missing view
            // rights is still in _vms and still reached by the link observers.
            _vms.Add(new WeakReference(vm));
            Connect(vm);
        }

        private void vm_DemandBookDocument(object sender, EventArgs e)
        {
            // Plain booking: no draft is resolved.
            ProcessDemandBookDocument((ViewModelExplorer) sender, false);
        }

        private void vm_DemandBookDocumentResolveDraft(object sender, EventArgs e)
        {
            // Same booking path, but the builder is also given the drafts to resolve.
            ProcessDemandBookDocument((ViewModelExplorer) sender, true);
        }

        private void ProcessDemandBookDocument(ViewModelExplorer viewModelExplorer, Boolean resolveDraft)
        {
            var vmDocument = viewModelExplorer.Document;

            // Nothing happens when no document is selected.
            if (vmDocument == null)
            {
                return;
            }

            // A document that already has a linked accounting circle (checked by local or external
            // id) is not booked again. The user is warned and shown that circle instead.
            if (PluginFacade.HasLinkedAccountingCircleLoadNew(vmDocument.Id, vmDocument.IdExternalDms))
            {
                AccountingCircle accountingCicle = PluginFacade.GetLinkedAccountingCircle(vmDocument.Id, vmDocument.IdExternalDms);
                MessageBox.Show(string.Format(ViewModelMain.MessageTextDocumentAlreadyBooked, vmDocument.Name),
                    ViewModelMain.MessageCaptionBookDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                PluginReportAccountingCircles.ShowAsync(new[] {accountingCicle}, string.Format(ViewModelMain.DetailBookedDocument,vmDocument.Name));
                return;
            }

            if (vmDocument.IsFromExternalDmsNotTransferred)
            {
                // An external document not yet transferred needs a target folder. It is searched
                // in the tree kept by AddRootFolders, using cost center and deliverer number.
                var folderFinderResult = new FolderFinder(viewModelExplorer.FolderTreeSolver).FindByCostCenterAndDelivererNumber(vmDocument.Create());
            
                if (folderFinderResult.Folder == null)
                {   // Not found folder with correct settings
                    MessageBox.Show(
                        string.Format(Lib.Properties.Resources.MessageTextUnableToBookDocumentNoneDestinationFolderFound, vmDocument.Name),
                        Lib.Properties.Resources.MessageCaptionBookDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A fallback folder needs confirmation, and No is the default button, so pressing
                // Enter cancels the booking.
                if (folderFinderResult.IsFallbackFolder && (MessageBox.Show(
                    string.Format(Lib.Properties.Resources.QuestionTextDestinationFolderForTemplateNotFound, vmDocument.Name, folderFinderResult.Folder.Name),
                    Lib.Properties.Resources.MessageCaptionBookDocument, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) ==
                    DialogResult.No))
                {   // Fallback Folder: Auf Nachfrage bestätigen
                        return;
                    }

                // The folder is assigned before the builder runs, and the builder calls
                // vmDocument.Create() only afterwards.
                vmDocument.SetFolder(folderFinderResult.Folder);
            }
            
            // The builder gets its data sources as delegates. ReceiveLinks reloads links from the
            // model facade each time it is called.
            DocumentAccountingCircleBuilder builder = new DocumentAccountingCircleBuilder(this.PluginAuth.Current, resolveDraft)
            {
                ReceiveAccountingCircle = id => PluginTransactionDataFacade.GetAccountingCircles(new[] { id }).Single(),
                ReceiveDefaultAccountingUnit = () => this.PluginModelFacade.Default<IAccountingUnit>(),
                ReceiveDefaultDocumentType = () => this.PluginModelFacade.Default<IDocumentType>(),
                ReceiveDocuments = folder => PluginFacade.GetDocumentInfos(folder).Result.DocumentInfos,
                ReceiveLinks = () =>
                {
                    this.PluginModelFacade.Load<AccountingCircleLink>();
                    return this.PluginModelFacade.GetAvailable<AccountingCircleLink>().ToList();
                },
                SendResult = (document, accountingCircle, message, draftToResolve) =>
                {
                    // An empty or whitespace message books without asking; any other message must
                    // be confirmed with OK.
                    if (string.IsNullOrWhiteSpace(message) ||
                        MessageBoxEx.Show(message, Lib.Properties.Resources.MessageCaptionBookDocument, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // The DocumentInfo passed on is rebuilt from the view model rather than
                        // taken from the callback's document argument.
                        var documentInfo = vmDocument.Create();
                        this.PluginBookNext.ToBookUseTemplate(documentInfo, accountingCircle, draftToResolve);
                    }
                }
            };

            if (resolveDraft)
            {
                // Drafts are supplied only when resolving them: one date-field query per available
                // mandatory client.
                builder.ReceiveDrafts = () => PluginTransactionDataSourceDynamicData.GetAccountingCircles(this.PluginModelFacade.GetAvailable<IMandatoryClient>().Select(mandatoryClient => new QueryByDateFieldParameter(mandatoryClient)).ToArray());
            }

            builder.CreateAccountingCircle(vmDocument.Create());
        }

        private void vm_DemandCreateFolder(object sender, TypedEventArgs<ViewModelFolder> e)
        {
            var vm = e.Argument;

            var folder = vm.Create();

            // Persist runs only if the create task ran to completion, on the task's thread,
            // reading Id and TimeCreation from the folder object afterwards.
            PluginFacade.Create(folder).ContinueWith(_ => { vm.Persist(folder.Id, folder.TimeCreation); }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        private void vm_DemandDeleteDocument(object sender, TypedEventArgs<ViewModelDocument> e)
        {
            var di = e.Argument.Create();
            // The deletion call is not awaited. The pipe's expected document is cleared only if it
            // equals the deleted one under DocumentInfo.Equals.
            PluginFacade.DeleteDocument(di);

            var expectedDocument = this.PluginPipe.GetExpectedDocument();

            if (di.Equals(expectedDocument))
            {
                this.PluginPipe.ResetExpectedDocumentData();
            }
        }

        private void vm_DemandDeleteFolder(object sender, TypedEventArgs<ViewModelFolder> e)
        {
            var vm = (ViewModelExplorer) sender;

            var vmFolder = e.Argument;

            var folder = vmFolder.Create();

            PluginFacade.DeleteFolder(folder).ContinueWith(t =>
            {
                // A false result means the folder could not be deleted; the explorer is told so on
                // the UI thread.
                if (!t.Result)
                {
                    PluginMdi.MdiParent.Invoke(new MethodInvoker(() => vm.DeletionImpossible(vmFolder)));
                }
            });
        }

        private void vm_DemandDeleteLink(object sender, TypedEventArgs<ViewModelDocument> e)
        {
            // Links are reloaded first, so a link already removed elsewhere leads to the warning
            // below instead of a second delete.
            PluginModelFacade.Load<AccountingCircleLink>();

            var link = PluginModelFacade.GetAvailable<AccountingCircleLink>().FirstOrDefault(l => l.IdDocumentInfo == e.Argument.Id);

            if (link == null)
            {
                System.Windows.Forms.MessageBox.Show(Resources.MessageTextDocumentAlreadyUnlinkedFromAccountingCircle, Resources.QuestionUnlinkCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var vm = (ViewModelExplorer) sender;

            // Observation is switched off around the delete so ObserveDeletedLink skips this
            // explorer if it is raised during Delete; the folder is then reloaded once explicitly.
            vm.ObserveLinkDeletion = false;
            PluginModelFacade.Delete(new[] { link });
            vm.ObserveLinkDeletion = true;
            SetDocumentsForCurrentFolder(vm);
        }

        private void vm_DemandDocuments(object sender, TypedEventArgs<ViewModelFolder> e)
        {
            var vm = (ViewModelExplorer) sender;

            // Reloads the explorer's current Folder; the folder passed in the event argument is
            // not read.
            SetDocumentsForCurrentFolder(vm);
        }

        private async void UpdateDocumentNameAsync(ViewModelExplorer vm)
        {
            try
            {
                // Any exception from the refresh is caught and only written to the console.
                await Task.Run(() => UpdateDocumentInfo(vm));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private void UpdateDocumentInfo(ViewModelExplorer vm)
        {
            // When this setting is "1", names are not refreshed here at all.
            if (this.PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.QualifiedDocumentName.FromSearchResult") == "1") return;

            // Each document is fetched again one by one, blocking on each task. UpdateDocumentInfo
            // is called on the worker thread, not through Invoke.
            foreach (var vmDocument in vm.Documents)
            {
                var di = PluginFacade.GetDocumentInfo(vmDocument.Id, vmDocument.IdExternalDms).Result;
                vmDocument.UpdateDocumentInfo(di);
            }
        }

        private void vm_DemandOpenDocument(object sender, TypedEventArgs<ViewModelDocument> e)
        {
            var documentInfo = e.Argument.Create();

            // Fetches the content synchronously on the thread that raised the event, then hands it
            // to Services.ShowDocument.
            var fileContainer = PluginFacade.GetDocument(documentInfo, null);

            Services.ShowDocument(documentInfo, fileContainer);
        }

        private void vm_DemandReadFolders(object sender, EventArgs e)
        {
            ReadFolders((ViewModelExplorer) sender);
        }

        private void vm_DemandSave(object sender, TypedEventArgs<Tuple<ViewModelFolder, List<string>>> e)
        {
            var vm = (ViewModelExplorer) sender;

            // The argument carries the target folder and a list of strings that is passed
            // unchanged to Uploader.Upload.
            var dialog = new DialogProgress(true);

            var wrapper = new DialogProgressWrapper(dialog);

            // GetFolder and GetExistingDocuments query the facade again on every call, and
            // SaveDocument blocks until each create finishes.
            Uploader uploader = new Uploader
            {
                GetFolder = id => PluginFacade.GetFolders().Result.FirstOrDefault(d => d.Id == id),

                GetExistingDocuments = () => PluginFacade.GetDocumentInfos().Result,

                ReportProgress = wrapper.Progress,

                SaveDocument = (d, bytes, p) => PluginFacade.Create(d, bytes, p).Wait(),

                ShowError = arg =>
                {
                    bool cancel = false;
                    // Invoke blocks until the message box closes, so the returned cancel holds the
                    // user's answer: true for Cancel.
                    dialog.Invoke((MethodInvoker) (() => { cancel = MessageBox.Show(dialog, arg, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel; }));

                    return cancel;
                }
            };

            // The upload starts only once the dialog has loaded. When it finishes, the dialog is
            // closed and the list is reloaded if the target folder is the one shown.
            dialog.Load += delegate
            {
                Folder folder = e.Argument.Item1.Create();

                uploader.Upload(folder, e.Argument.Item2).ContinueWith(c =>
                {
                    dialog.Invoke((MethodInvoker) dialog.Close);

                    if (((vm.Folder != null) && (folder.Id == vm.Folder.Id)))
                    {
                        SetDocumentsForCurrentFolder(vm);
                    }
                });
            };

            // ShowDialog is started from a task that Invokes onto the MDI parent's thread, so this
            // handler returns before the modal dialog opens.
            Task.Factory.StartNew(() => { PluginMdi.MdiParent.Invoke(new MethodInvoker(() => dialog.ShowDialog(PluginMdi.MdiParent))); });
        }

        private void vm_DemandLinkDocumentsToAccountingCircles(object sender, EventArgs e)
        {
            var vmExplorer = (ViewModelExplorer) sender;
            TryLinkDocumentsToAccountingCircles(vmExplorer);
        }

        private void TryLinkDocumentsToAccountingCircles(ViewModelExplorer vmExplorer)
        {
            // Only documents without a link timestamp are considered. The dictionary is keyed by a
            // new DocumentInfo per document, with the journal number parsed from its name, and 0
            // means none was found.
            var toProcess = vmExplorer.Documents.Where(vm => !vm.AccountingCircleLinkTimeCreation.HasValue).ToDictionary(di => di.Create(), di => ExtractJournalNumberByName(di.Name));
            var journalNumbers = toProcess.Select(kvp => kvp.Value).Where(va => va != 0).ToArray();

            // DefaultIfEmpty makes Min and Max return 0 for an empty list instead of throwing, and
            // a minimum of 0 stops here. For parsed numbers 120, 0 and 95 the range is 95 to 120.
            var minimum = journalNumbers.DefaultIfEmpty().Min();
            var maximum = journalNumbers.DefaultIfEmpty().Max();

            if (minimum == 0)
            {
                return;
            }

            // The user must pick a mandatory client; cancelling the dialog returns null and ends
            // the process.
            var mc = GetMandatoryClient();

            if (mc == null)
            {
                return;
            }

            var queryByRange = new QueryByJournalParameter(mc);
            queryByRange.SetRange(minimum, maximum);
            // One range query fetches all circles whose journals may match, instead of one query
            // per document.
            var accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(queryByRange).ToArray();

            var links = GetLinksToCreate(toProcess, accountingCircles).ToArray();

            if (links.None())
            {
                MessageBox.Show(string.Format(Resources.MessageTextNoRelevantAccountingCirclesFoundToLink, mc), Resources.CreateLinksCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (links.Any())
            {
                // The message reports all documents considered, including those without a journal
                // number, against the number of links found.
                var result = MessageBox.Show(
                    string.Format(Resources.MessageQuestionCreateLinks, toProcess.Count, links.Length),
                    Resources.CreateLinksCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                var matchedAccountingCircles = accountingCircles.Where(c => links.Any(l => l.IdAccountingCircle == c.Id)).ToArray();

                // No only shows the candidate circles without saving. Yes saves every link and
                // then shows the circles that were linked.
                if (result == DialogResult.No)
                {
                    PluginReportAccountingCircles.ShowAsync(matchedAccountingCircles, Resources.TextPossibleAccountingCirlesToLink);
                    return;
                }

                PluginModelFacade.Save(links);

                PluginReportAccountingCircles.ShowAsync(matchedAccountingCircles, Resources.TextLinkedAccountingCircles);
            }
        }

        private IMandatoryClient GetMandatoryClient()
        {
            var dlg = new FormDialogSelectMandatoryClient();

            dlg.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToArray());

            // Selected is returned only when the dialog closes with OK.
            if (dlg.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
            {
                return null;
            }

            return dlg.Selected;
        }

        private static IEnumerable<AccountingCircleLink> GetLinksToCreate(Dictionary<DocumentInfo, uint> dictionary, AccountingCircle[] accountingCircles)
        {
            // Each document is matched to the first circle whose JournalMin equals its number, and
            // documents with no such circle get no link. Links use the document's local Id.
            return dictionary.Select(kvp => new
            {
                kvp,
                accountingCircle = accountingCircles.FirstOrDefault(ac => ac.JournalMin == kvp.Value)
            }).Where(c => c.accountingCircle != null).Select(c => new AccountingCircleLink(c.kvp.Key.Id, c.accountingCircle.Id)).ToList();
        }

        private static uint ExtractJournalNumberByName(string documentName)
        {
            // Splits on the capital letter J and on hyphens. "J123-Invoice" gives "", "123",
            // "Invoice", so 123 is returned. "J123" gives only two parts and returns 0. "Jan
            // J12-a" gives "", "an ", "12", "a", and because "an " does not parse the result is 0.
            string[] parts = documentName.Split(new[] {"J", "-"}, StringSplitOptions.None);

            if (parts.Length < 3)
            {
                return 0;
            }

            uint result;

            if (uint.TryParse(parts[1], out result))
            {
                return result;
            }

            return 0;
        }

        private void vm_DemandShowAccountingCircle(object sender, EventArgs e)
        {
            var vmExplorer = (ViewModelExplorer) sender;
            var document = vmExplorer.Document;

            // The selected document is captured before the task starts. Inside it, First throws if
            // no link exists, and that exception stays inside the task.
            Task.Factory.StartNew(() =>
            {
                var link = PluginModelFacade.GetAvailable<AccountingCircleLink>().First(l => l.IdDocumentInfo == document.Id);

                var accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(new[] { link.IdAccountingCircle });

                PluginReportAccountingCircles.Show(accountingCircles);
            });
        }

        private AccountingCircle GetAccountingCircle(int documentId)
        {
            // Single requires exactly one link for the document and exactly one circle for that
            // link.
            var link = PluginModelFacade.GetAvailable<AccountingCircleLink>().Single(l => l.IdDocumentInfo == documentId);

            return PluginTransactionDataFacade.GetAccountingCircles(new[] { link.IdAccountingCircle }).Single();
        }

        private void vm_DemandTrackAccountingCircle(object sender, EventArgs e)
        {
            var vmExplorer = (ViewModelExplorer) sender;
            var document = vmExplorer.Document;

            // Tracking runs on a task, so the handler returns before the circle has been fetched.
            Task.Factory.StartNew(() =>
            {
                PluginTrackAccountingCircle.Track(GetAccountingCircle(document.Id));
            });
        }

        private void vm_DemandUpdateDocumentInfos(object sender, EventArgs e)
        {
            var vm = (ViewModelExplorer) sender;

            // The refresh is started but not awaited.
            UpdateDocumentNameAsync(vm);
        }

        private void vm_DemandUpdateDocuments(object sender, TypedEventArgs<List<ViewModelDocument>> e)
        {
            // Documents with an Id of zero or less are never sent to the facade. Fix() is called
            // on each of them instead.
            ViewModelDocument[] vmToUpdate = e.Argument.Where(vm => vm.Id <= 0).ToArray();

            var toUpdate = e.Argument.Where(vm => vm.Id > 0).Select(vm => vm.Create()).ToArray();

            ViewModelExplorer vmExplorer = (ViewModelExplorer) sender;

            if (vmToUpdate.Any())
            {
                foreach (var vmd in vmToUpdate)
                {
                    vmd.Fix();
                }
            }

            if (toUpdate.None())
            {
                return;
            }

            this.PluginFacade.Update(toUpdate).ContinueWith(c =>
            {
                // A reload happens only in the missing-metadata view, and only when at least one
                // updated document now reports sufficient metadata, since that view's list may
                // change.
                if (vmExplorer.VisibleDocumentMarker == VisibleDocumentMarker.MissingExpectedMetadata)
                {
                    if (toUpdate.Any(di => di.HasSufficientMetaData))
                    {
                        SetDocumentsForCurrentFolder(vmExplorer);
                    }
                }
            });
        }

        private void vm_DemandUpdateFolder(object sender, TypedEventArgs<List<ViewModelFolder>> e)
        {
            // The update is not awaited and does not reload the document list.
            PluginFacade.Update(e.Argument.Select(vm => vm.Create()).ToArray());
        }
    }
}
