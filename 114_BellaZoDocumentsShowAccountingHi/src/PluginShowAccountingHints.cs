using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.Documents.ShowAccountingHints.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Windows.Forms;

namespace BellaZo.Documents.ShowAccountingHints
{
    /// <summary>
    /// Information on the accounting circle
    /// </summary>
    [ContextFunction(typeof(AccountingCircle), Category = ContextFunctionCategory.MRU, Rank = SINGLE_RANK)]
    public class PluginShowAccountingHints :Plugin
    {
        /// <summary>
        /// Must be a constant because it is passed to the attribute.
        /// </summary>
        private const string SINGLE_RANK = "documents-show-accounting-hints";

        /// <summary>
        /// Taken from resources so the menu text follows the UI culture.
        /// </summary>
        public string Caption => Resources.Caption;
         
        /// <remarks>
        /// <para>You <b>do not need</b> to implement this property separately in your plugins.</para>
        /// <para>You can simply declare this communication property in the code, and the MelnoFen system will make
        /// sure it is automatically connected with the actual implementation of the service exposed from the
        /// communication plugin.</para>
        /// </remarks>
        [RequirementAttribute]
        public IPluginFacade PluginFacade { get; set; }

        /// <summary>
        /// The plugin must be visible only when the selected accounting circle is linked to a document
        /// </summary>
        /// <param name="accountingCircle">The selected accounting circle</param>
        public bool CanExecute(AccountingCircle accountingCircle)
        {
            // Execute relies on this check having passed, so it assumes the record has a linked
            // document.
            return PluginFacade.HasLinkedDocument(accountingCircle);
        }

        /// <summary>
        /// Shows the accounting hint to the user
        /// </summary>
        /// <param name="accountingCircle">The selected accounting circle</param>
        public void Execute(AccountingCircle accountingCircle)
        {
            // Result blocks the caller until the document info is available, so the box appears
            // only after loading ends. A failure surfaces here wrapped in an AggregateException.
            DocumentInfo di= PluginFacade.GetDocumentInfo(accountingCircle).Result;

            // A null, empty or whitespace-only hint counts as missing, so the user sees the notice
            // instead of a blank message box. The return value is discarded because the box only
            // offers OK.
            if (string.IsNullOrWhiteSpace(di.AccountingHint))
                _=MessageBox.Show(Resources.MessageTextNoAccountingHintsAvailable, Resources.MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                _=MessageBox.Show(di.AccountingHint, Resources.MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
