/*
 * Lets a user link one document to one accounting circle, either by dragging a document onto a
 * circle or through context-menu commands, and lets them remove that link again. A drop is first
 * screened by CanDrop, then ExecuteDrop and ExecuteLink run the same checks and converge on
 * CreateLinkBetweenDocumentAndAccountingCircle. That method saves an AccountingCircleLink, and for
 * external-DMS documents it also creates a local copy and updates the external status in one
 * transaction. Documents from the external DMS that were not yet transferred get a destination
 * folder before linking, and if none is found the link is not made. After a link changes, matching
 * controls in every MDI child window are refreshed.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using Constants = BellaZo.Documents.Lib.Constants;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;
using System.Windows.Forms;

namespace BellaZo.Documents.LinkAccountingCircle
{
	/// <summary>
	/// The CanExecute and Execute values are method names as strings, so they must match the public
	/// methods below exactly; renaming those methods without updating these attributes breaks the
	/// menu entries.
	/// </summary>
	[ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources), Caption = "MenuCaptionLinkToDocument", Category = ContextFunctionCategory.Relationship, CanExecute = "CanExecuteLink", Execute = "ExecuteLink", Rank = "documents-link")]
	[ContextFunction(typeof(AccountingCircle), Resources = typeof(Properties.Resources), Caption = "MenuCaptionUnlink", CanExecute = "CanExecuteUnlink", Execute = "ExecuteUnlink", Rank = "documents-unlink")]
	[AuthorizationItem(typeof(Properties.Resources), "AccessCaptionLinkDocumentAccountingCircle", "AccessDescriptionLinkDocumentAccountingCircle", "documents/q_access_document_explicit/2_link")]
	[AuthorizationItem(typeof(Properties.Resources), "AccessCaptionUnlinkDocumentAccountingCircle", "AccessDescriptionUnlinkDocumentAccountingCircle", "documents/q_access_document_explicit/3_unlink")]
	public sealed class PluginLinkAccountingCircle : global::MelnoFen.Kernel.Classes.Plugin, IPluginDragDropToAccountingCircleSolver
	{
		[Requirement] public IPluginAuth PluginAuth { get; set; }
		[Requirement] public IPluginBookNext PluginBookNext { get; set; }
		[Requirement] public IPluginFacade PluginFacade { get; set; }
		[Requirement] public IPluginMdi PluginMdi { get; set; }
		[Requirement] public IPluginModelFacade PluginModelFacade { get; set; }
		[Requirement] public IPluginShowDocument PluginShowDocument { get; set; }
		[Requirement] public IPluginTransactionDataSourceRealData PluginTransactionDataSourceRealData { get; set; }

		/// <summary>
		/// Only screens the drag, in this order: rights, then target, then allowed effect, then
		/// parsed ids, then circle state. Drag access needs either the explicit link right or
		/// general document management, which is looser than CanExecuteLink, where both rights are
		/// required.
		/// </summary>
		public DragDropEffects CanDrop(DragEventArgs dragEventArgs, AccountingCircle destination)
		{
			if (!PluginAuth.Access("documents/q_access_document_explicit/2_link")
				&& !PluginAuth.Access("documents/manage_documents"))
				return DragDropEffects.None;

			if (destination == null)
				return DragDropEffects.None;

			if ((dragEventArgs.AllowedEffect & DragDropEffects.Link) != DragDropEffects.Link)
				return DragDropEffects.None;

			Tuple<int, int?> ids = GetDocumentIdToLink(dragEventArgs.Data);
			// A parse failure yields Item1 of 0 or -1 with no external id, so such data is
			// rejected here.
			if (ids.Item1 <= 0 && !ids.Item2.HasValue)
				return DragDropEffects.None;

			if (!destination.IsPersisted
				&& !destination.IsDraft())
				return DragDropEffects.None;

			return DragDropEffects.Link;
		}

		public void ExecuteDrop(DragEventArgs dragEventArgs, AccountingCircle accountingCircle, IControlDragDropToAccountingCircle sender)
		{
			Tuple<int, int?> ids = GetDocumentIdToLink(dragEventArgs.Data);

			if (accountingCircle == null)
			{
				MessageBox.Show(Properties.Resources.MessageTextAccountingCircleNotAvailable + Environment.NewLine + Properties.Resources.MessageTextLinkCreationCanceled, Properties.Resources.MessageCaptionLinkDocumentWithAccountingCircle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// A draft circle gets no link: the dropped document is handed to booking with the
			// circle as template instead.
			if (accountingCircle.IsDraft())
			{
				DocumentInfo documentToBook = PluginFacade.GetDocumentInfo(ids.Item1, ids.Item2).Result;

				PluginBookNext.ToBookUseTemplate(documentToBook, accountingCircle);
				return;
			}

			// The link set is loaded before GetAvailable is queried, so the duplicate checks below
			// see stored links. External-DMS documents are matched by their external id, and all
			// others by their local id.
			PluginModelFacade.Load<AccountingCircleLink>();

			AccountingCircleLink[] documentsLinkedToAccountingCircle = (ids.Item2.HasValue
				? PluginModelFacade.GetAvailable<AccountingCircleLink>().Where(l => l.IdDocumentInfoExternalDms == ids.Item2)
				: PluginModelFacade.GetAvailable<AccountingCircleLink>().Where(l => l.IdDocumentInfo == ids.Item1)).ToArray();

			// When AreMultiple reports several existing links for the document, the drop ends
			// without any message.
			if (documentsLinkedToAccountingCircle.AreMultiple())
				return;

			if (documentsLinkedToAccountingCircle.Any())
			{
				// Exactly one circle is expected for the stored id; Single throws otherwise.
				AccountingCircle linkedAccountingCircle = PluginTransactionDataSourceRealData.GetAccountingCircles(new[] { documentsLinkedToAccountingCircle.Single().IdAccountingCircle }).Single();

				MessageBox.Show(GetMessageTextDocumentAlreadyLinkedToAccountingCircle(linkedAccountingCircle), Properties.Resources.MenuCaptionLinkToDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Each circle may carry only one document, so a circle that already has a link stops
			// the drop. The user is offered the linked document instead.
			if (PluginModelFacade.GetAvailable<AccountingCircleLink>().Any(l => l.IdAccountingCircle == accountingCircle.Id))
			{
				ShowMessageAccountingCircleAlreadyLinkedToDocument(accountingCircle);
				return;
			}


			DocumentInfo document = PluginFacade.GetDocumentInfo(ids.Item1, ids.Item2).Result;

			if (document.IsFromExternalDmsNotTransferred
				&& !SetDestinationFolderForNotTransferredDocumentFromExternalDms(document))
				return;


			// The confirmation question is shown here because a drop can happen by accident.
			// Columns are refreshed only on the control that received the drop.
			if (CreateLinkBetweenDocumentAndAccountingCircle(document, accountingCircle, true))
				sender.UpdateDynamicColumns(accountingCircle);
		}

		/// <summary>
		/// Returns false only when the user answers No. Exceptions from the facade calls propagate
		/// to the caller.
		/// </summary>
		private bool CreateLinkBetweenDocumentAndAccountingCircle(DocumentInfo document, AccountingCircle accountingCircle, bool showQuestion)
		{
			string amountText = accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount);
			string linkQuestionText = string.Format(Properties.Resources.QuestionCreateLinkDocumentCircleText,
				document.Name, accountingCircle.Journal, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, amountText);

			// This flag is captured before Create may assign document.Id, so the status chosen
			// below reflects the document as it was before the local copy existed.
			bool documentWasNotTransferredFromExternalDms = document.IsFromExternalDmsNotTransferred;

			if (showQuestion
				&& MessageBox.Show(linkQuestionText, Properties.Resources.QuestionCreateLinkCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return false;

			if (document.IsFromExternalDms)
			{
				// Creating the local copy, setting the external status and saving the link share
				// one TransactionScope. If any step throws, Complete is skipped and disposal rolls
				// back the enlisted work.
				using (TransactionScope scope = new TransactionScope())
				{
					if (documentWasNotTransferredFromExternalDms)
						document.Id = PluginFacade.Create(document, new byte[0], null).Result;

					if (documentWasNotTransferredFromExternalDms)
						PluginFacade.SetStatusTransferredAndBookedInExternalDms(document.IdExternalDms.GetValueOrDefault(), accountingCircle.Journal);
					else
						PluginFacade.SetStatusBookedAndBellaZoJournalNumberInExternalDms(document.IdExternalDms.GetValueOrDefault(), accountingCircle.Journal);

					PluginModelFacade.Save(new[]
					{
						new AccountingCircleLink(
							idDocumentInfo: document.Id,
							idAccountingCircle: accountingCircle.Id,
							idDocumentInfoExternalDms: document.IdExternalDms.GetValueOrDefault()),
					});

					scope.Complete();
				}
			}
			else
			{
				PluginModelFacade.Save(new[]
				{
					new AccountingCircleLink(
						idDocumentInfo: document.Id,
						idAccountingCircle: accountingCircle.Id),
				});
			}

			return true;
		}

		/// <summary>
		/// Parses the dragged text into (local id, external id). The text is split on ':' (the last
		/// character of the prefix) and the part after the last colon is split on '#'. For example,
		/// "IdDocumentInfo:42#7" gives (42, 7), "IdDocumentInfo:42#null" gives (42, null), and
		/// "IdDocumentInfo:x#7" gives (0, null) because a failed TryParse sets the out value to 0.
		/// </summary>
		private static Tuple<int, int?> GetDocumentIdToLink(IDataObject data)
		{
			int idDocumentInfo = -1;

			if (!data.GetDataPresent(typeof(string)))
				return new Tuple<int, int?>(idDocumentInfo, null);

			string dragString = (string)data.GetData(typeof(string));
			if (string.IsNullOrEmpty(dragString))
				return new Tuple<int, int?>(idDocumentInfo, null);

			string[] parts = dragString.Split(new[] { "IdDocumentInfo:".Last() }).Last().Split('#');

			if (int.TryParse(parts.First(), out idDocumentInfo))
			{
				if (parts.Last() == "null")
					return new Tuple<int, int?>(idDocumentInfo, null);

				if (int.TryParse(parts.Last(), out int idDocumentInfoExternalDms))
					return new Tuple<int, int?>(idDocumentInfo, idDocumentInfoExternalDms);
			}

			return new Tuple<int, int?>(idDocumentInfo, null);
		}

		private static string GetMessageTextAccountingCircleAlreadyLinkedToDocument()
		{
			StringBuilder messageTextBuilder = new StringBuilder(Properties.Resources.MessageTextAccountingCircleAlreadyLinkedToDocument);
			messageTextBuilder.AppendLine();
			messageTextBuilder.AppendLine(Properties.Resources.MessageTextLinkCreationCanceled);
			messageTextBuilder.AppendLine();
			messageTextBuilder.AppendLine(Properties.Resources.QuestionTextShowDocument);

			return messageTextBuilder.ToString();
		}

		private static string GetMessageTextDocumentAlreadyLinkedToAccountingCircle(AccountingCircle accountingCircle)
		{
			StringBuilder messageTextBuilder = new StringBuilder(string.Format(Properties.Resources.MessageTextDocumentAlreadyLinkedToAccountingCircle, accountingCircle.Journal));
			messageTextBuilder.AppendLine();
			messageTextBuilder.AppendLine(Properties.Resources.MessageTextLinkCreationCanceled);

			return messageTextBuilder.ToString();
		}

		/// <summary>
		/// Searches for a folder by cost center and deliverer number, starting from the folder with
		/// the highest Id whose name contains Constants.FolderToClassify. If no name matches,
		/// folderToSearch is null. On success it sets document.Folder; on failure it warns and
		/// returns false so callers abort the link.
		/// </summary>
		private bool SetDestinationFolderForNotTransferredDocumentFromExternalDms(DocumentInfo document)
		{
			Folder[] folders = PluginFacade.GetFolders().Result
				.OrderBy(f => f.Id)
				.ToArray();
			Folder folderToSearch = folders.LastOrDefault(f => f.Name.Contains(Constants.FolderToClassify));

			FolderFinderResult result = new FolderFinder(
					new FolderTreeResolver(
						folders, new DocumentInfo[0],
						new DocumentInfoFolderFilter(string.Empty)),
					folderToSearch)
				.FindByCostCenterAndDelivererNumber(document);

			if (!(result is null))
			{
				document.Folder = result.Folder.Id;
				return true;
			}

			MessageBox.Show(Properties.Resources.MessageTextDestinationFolderNotFound, Properties.Resources.MessageCaptionLinkDocumentWithAccountingCircle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

			return false;
		}

		private void ShowMessageAccountingCircleAlreadyLinkedToDocument(AccountingCircle accountingCircle)
		{
			if (MessageBox.Show(GetMessageTextAccountingCircleAlreadyLinkedToDocument(), Properties.Resources.MenuCaptionLinkToDocument, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				PluginShowDocument.ShowDocument(accountingCircle);
		}

		/// <summary>
		/// The menu link needs both the explicit link right and the right to manage unbooked
		/// documents, and the circle must be persisted with no linked document.
		/// </summary>
		public bool CanExecuteLink(IEnumerable<AccountingCircle> accountingCircles)
		{
			if (accountingCircles.AreMultiple())
				return false;

			AccountingCircle accountingCircle = accountingCircles.Single();
			return PluginAuth.Access("documents/q_access_document_explicit/2_link")
				&& PluginAuth.Access("documents/manage_documents/2_not_booked")
				&& accountingCircle.IsPersisted
				&& !PluginFacade.HasLinkedDocument(accountingCircle);
		}

		public bool CanExecuteUnlink(IEnumerable<AccountingCircle> accountingCircles)
		{
			if (accountingCircles.AreMultiple())
				return false;

			AccountingCircle accountingCircle = accountingCircles.Single();

			return PluginAuth.Access("documents/q_access_document_explicit/3_unlink")
				&& PluginFacade.HasLinkedDocument(accountingCircle);
		}

		/// <summary>
		/// Checks again with freshly loaded data, since the menu state may be stale when the
		/// command runs.
		/// </summary>
		public void ExecuteLink(AccountingCircle accountingCircle)
		{
			if (PluginFacade.HasLinkedDocumentLoadNew(accountingCircle))
			{
				ShowMessageAccountingCircleAlreadyLinkedToDocument(accountingCircle);
				return;
			}

			// The picker shows archived documents with booking and editing disabled, so it can
			// only be used to choose a document.
			FormDocuments formDocuments = new FormDocuments
			{
				ViewModel = new ViewModelExplorer(dropDownVisible: VisibleDocumentMarker.Archived)
				{
					EnableBook = false,
					EnableEdit = false,
				},
			};

			if (formDocuments.ShowDialog() == DialogResult.OK)
			{
				DocumentInfo document = formDocuments.ViewModel.Document.Create();

				if (document.IsFromExternalDmsNotTransferred
					&& !SetDestinationFolderForNotTransferredDocumentFromExternalDms(document))
					return;

				// No confirmation is asked, because picking a document in the dialog already
				// expresses the choice. All open views are refreshed, since the command has no
				// originating control.
				if (CreateLinkBetweenDocumentAndAccountingCircle(document, accountingCircle, false))
					UpdateView(accountingCircle);
			}
		}

		private void UpdateView(AccountingCircle accountingCircle)
		{
			foreach (IControlDragDropToAccountingCircle documentControl in GetControlsToUpdate())
				documentControl.UpdateDynamicColumns(accountingCircle);
		}

		private IEnumerable<IControlDragDropToAccountingCircle> GetControlsToUpdate()
		{
			return PluginMdi.MdiParent.MdiChildren.SelectMany(GetControlsToUpdate);
		}

		/// <summary>
		/// Walks the control tree depth-first, parent before children, and collects every control
		/// implementing the drop interface. Each level's child list is copied to an array when this
		/// method runs, while the recursion into children is deferred until the result is
		/// enumerated.
		/// </summary>
		private static IEnumerable<IControlDragDropToAccountingCircle> GetControlsToUpdate(Control control)
		{
			List<IControlDragDropToAccountingCircle> controls = new List<IControlDragDropToAccountingCircle>();

			if (control is IControlDragDropToAccountingCircle matchingControl)
				controls.Add(matchingControl);

			Control[] containedControls = control.Controls.OfType<Control>().ToArray();
            return controls
				.Concat(containedControls.SelectMany(GetControlsToUpdate));
		}

		/// <summary>
		/// The link state is reloaded before unlinking so that an already removed link produces a
		/// warning instead of a second delete.
		/// </summary>
		public void ExecuteUnlink(AccountingCircle accountingCircle)
		{
			if (!PluginFacade.HasLinkedDocumentLoadNew(accountingCircle))
			{
				MessageBox.Show(Properties.Resources.MessageTextDocumentAlreadyUnlinkedFromAccountingCircle, Properties.Resources.QuestionUnlinkCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The first available link for the circle is used; the document name is loaded only
			// for the confirmation text.
			AccountingCircleLink accountingCircleLink = PluginModelFacade.GetAvailable<AccountingCircleLink>().First(l => l.IdAccountingCircle == accountingCircle.Id);
			DocumentInfo document = PluginFacade.GetDocumentInfo(accountingCircleLink.IdDocumentInfo, accountingCircleLink.IdDocumentInfoExternalDms).Result;

			string amountText = accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount);
			string text = string.Format(
				Properties.Resources.QuestionUnlinkText,
				accountingCircle.Journal, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, amountText, document.Name);

			if (MessageBox.Show(text, Properties.Resources.QuestionUnlinkCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				PluginModelFacade.Delete(new[] { accountingCircleLink });
				UpdateView(accountingCircle);
			}
		}
	}
}
