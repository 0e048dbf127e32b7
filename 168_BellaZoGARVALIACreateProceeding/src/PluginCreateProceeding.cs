/*
 * Collects the details of a new proceeding in a modal dialog and passes them to the shared
 * proceeding-creator plugin. Call fills the dialog's choice lists from the model facade. After the
 * dialog is confirmed, it sets number, name, description and document type on the creator and then
 * calls Create with the chosen depreciation account. The creator's properties work as state shared
 * across calls, so they are cleared again in a finally block.
 */
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateProceeding
{
    /// <summary>
    /// Creates a proceeding (context function of the proceedings in the preferences, also of the
    /// placeholder shown while there is none): the dialog asks for number, name, description,
    /// document type and depreciation account; the proceeding creator (198) makes it with its
    /// account types and configurations.
    /// </summary>
    public sealed class PluginCreateProceeding : TemplatePluginContextFunctionAccess<IProceeding>
    {
        public PluginCreateProceeding()
        {
            CaptionSingular = Properties.Resources.Caption;
            CaptionPlural = CaptionSingular;
            Category = ContextFunctionCategory.BasicData;
            AccessPath = Lib.Constants.ACCESS_CONFIGURATION_PROCEEDING;
            AccessCaption = Lib.Properties.Resources.AccessCaptionConfigurationProceeding;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionConfigurationProceeding;
            Rank = "garvalia-a";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginProceedingCreator PluginProceedingCreator { get; set; }

        protected override void Call(IProceeding proceeding)
        {
            using (var form = new FormCreateProceeding())
            {
                // The dialog offers all available mandatory clients, only those document types
                // with AutoGeneration set, and the existing proceedings.
                form.Add(PluginModelFacade.GetAvailable<IMandatoryClient>());
                form.Add(PluginModelFacade.GetAvailable<IDocumentType>().Where(dt => dt.AutoGeneration));
                form.Add(PluginModelFacade.GetAvailable<IProceeding>());
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    // These four values must be set on the creator before Create, because Create
                    // receives only the depreciation account as an argument.
                    PluginProceedingCreator.ProceedingNumber = form.ProceedingNumber;
                    PluginProceedingCreator.ProceedingName = form.ProceedingName;
                    PluginProceedingCreator.ProceedingDescription = form.ProceedingDescription;
                    PluginProceedingCreator.DocumentType = form.DocumentType;
                    try
                    {
                        PluginProceedingCreator.Create(form.AccountDepreciation);
                    }
                    finally
                    {
                        // The finally block resets the creator even when Create throws. A later
                        // caller therefore never sees this proceeding's number, name, description
                        // or document type. Strings go back to empty and the document type goes
                        // back to null.
                        PluginProceedingCreator.ProceedingNumber = string.Empty;
                        PluginProceedingCreator.ProceedingName = string.Empty;
                        PluginProceedingCreator.ProceedingDescription = string.Empty;
                        PluginProceedingCreator.DocumentType = null;
                    }
                }
            }
        }
    }
}
