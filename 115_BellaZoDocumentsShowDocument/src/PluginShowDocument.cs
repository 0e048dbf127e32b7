namespace BellaZo.Documents.ShowDocument
{
    using global::BellaZo.Base.Lib;
    using global::BellaZo.Documents.Lib;
    using global::BellaZo.Documents.ShowDocument.Properties;
    using global::BellaZo.MelnoFen.Lib;
    using global::BellaZo.MelnoFen.Lib.Attributes;
    using System;
    using System.Collections.Generic;
    using global::MelnoFen.Kernel.Attributes;
    using global::MelnoFen.Kernel.Classes;
    using System.Windows.Forms;
    using global::MelnoFen.Kernel.Interfaces;

    /// <summary>
    /// Ein Klasse, die das BellaZo-Plugin für die Anzeige von BellaZo-Dokumenten repräsentiert.
    /// </summary>
    [AuthorizationItem(typeof(Resources), nameof(Resources.AccessCaptionShowDocument), nameof(Resources.AccessDescriptionShowDocument), "documents/q_access_document_explicit/1_show")]
    [AuthorizationItem(typeof(Resources), nameof(Resources.AccessCaptionAdditionalDocumentActions), nameof(Resources.AccessDescriptionAdditionalDocumentActions), "documents/q_access_document_explicit")]
    [ContextFunction(typeof(AccountingCircle), Category = ContextFunctionCategory.Services, Shortcut = (Keys.Control | Keys.O), Rank = "documents-show")]
    public sealed class PluginShowDocument : Plugin, IPluginShowDocument, IPlugin
    {
        #region IPluginShowDocument Member

        /// <summary>
        /// Liefert den Anzeigenamen.
        /// </summary>
        public string Caption
        {
            // Text shown for the action in the UI; it comes from Resources, so it follows the
            // resource culture.
            get { return Resources.Caption; }
        }

        #endregion

        #region Required 

        /// <summary>
        /// Supplied by the host before use; CanExecute dereferences it without a null check.
        /// </summary>
        [Requirement]
        public IPluginAuth PluginAuth
        {
            get; set;
        }

        [Requirement]
        public IPluginFacade PluginFacade
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Prüft ob es sich um einen erlaubten Kontext handelt
        /// </summary>
        /// <param name="accountingCircle"></param>
        /// <returns>Gibt true zurück wenn es sich um einen erlaubten Kontext handelt</returns>
        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // Both the show right and a linked document are required. The right is checked first,
            // so HasLinkedDocument is only queried for users who may view documents.
            return this.PluginAuth.Access("documents/q_access_document_explicit/1_show")
                && PluginFacade.HasLinkedDocument(accountingCircle);
        }

        /// <summary>
        /// Prüft ob es sich um einen erlaubten Kontext handelt
        /// </summary>
        /// <param name="accountingCircles"></param>
        /// <returns>Gibt true zurück wenn es sich um einen erlaubten Kontext handelt</returns>
        public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
        {
            // Multi-selection is never allowed, so the action only runs on a single accounting
            // record.
            return false;
        }

        /// <summary>
        /// Führt den Vorgang aus.
        /// </summary>
        /// <param name="accountingCircle"></param>
        public void Execute(AccountingCircle accountingCircle)
        {
            // GetDocumentInfo may return null, and then no continuation is scheduled and nothing
            // is shown. The continuation reads t.Result, so a faulted task rethrows there inside
            // the continuation instead of in the caller.
            PluginFacade.GetDocumentInfo(accountingCircle)?.ContinueWith(t =>
            {
                return Lib.Services.ShowDocument(t.Result, this.PluginFacade.GetDocument(t.Result, null));
            });
        }

        /// <summary>
        /// Zeigt den Eintrag an
        /// </summary>
        /// <param name="accountingCircle"></param>
        public void ShowDocument(AccountingCircle accountingCircle)
        {
            // Execute itself does no checks, so this guard is the only place where rights and the
            // linked document are verified before opening.
            if (!CanExecute(accountingCircle)) return;
            else Execute(accountingCircle);
        }

        /// <summary>
        /// Prüft ob ein verlinktes Dokument existiert
        /// </summary>
        /// <param name="accountingCircle"></param>
        /// <returns></returns>
        public bool HasLinkedDocument(AccountingCircle accountingCircle)
        {
            // Rejects null here, while CanExecute passes its argument on unchecked.
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

            return PluginFacade.HasLinkedDocument(accountingCircle);
        }
    }
}
