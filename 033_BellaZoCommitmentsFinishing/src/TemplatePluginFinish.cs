/*
 * Shared base for the finish plugins: it declares service properties marked Requirement and the
 * one check both subclasses run before booking. VerifyIsWellFormed tests an accounting circle and,
 * on failure, tells the user why.
 */
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Finishing
{
    public abstract class TemplatePluginFinish<T> : TemplatePluginContextFunctionAccess<T> where T : class
    {
        [Requirement]         public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }
        [Requirement]         public IPluginHelpFile                      PluginHelpFile                      { get; set; }
        [Requirement]         public IPluginMdi                           PluginMdi                           { get; set; }
        [Requirement]         public IPluginModelFacade                   PluginModelFacade                   { get; set; }
        [Requirement]         public IPluginServiceCreateOpenItem         PluginServiceCreateOpenItem         { get; set; }
        [Requirement]         public IPluginTransactionDataFacade         PluginTransactionDataFacade         { get; set; }

        protected bool VerifyIsWellFormed(AccountingCircle accountingCircle)
        {
            // AllowDynamicOpenItems is switched on for every finish check, since both subclasses
            // call this same method.
            var verifier = new AccountingCircleVerifier { AllowDynamicOpenItems = true };
            var wellFormed = verifier.IsWellFormed(accountingCircle);
            // The verifier's errors are appended to the message text and shown before false is
            // returned, so callers only need to skip booking.
            if (!wellFormed) { MessageBox.Show(PluginMdi.MdiParent, Properties.Resources.TextBookingsNotWellFormed + verifier.GetErrors(), Properties.Resources.CaptionBookingsNotWellFormed); }
            return wellFormed;
        }
    }
}
