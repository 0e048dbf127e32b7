/*
 * A context-menu action that opens the template export dialog for a client, an account type or an
 * account. The action applies only when Handle accepts the object. Call then activates the export
 * control through the import/export plugin and passes the object on to the matching OpenExport
 * overload.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.ExportTemplate.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ExportTemplate
{
    public sealed class PluginContextFunctionCreateTemplate : TemplatePluginContextFunctionAccess<IUserDeletableObject>
    {
        public PluginContextFunctionCreateTemplate()
        {
            AccessPath = "io/accounting-create_template";
            AccessCaption = Resources.AccessCaptionCreateTemplate;
            AccessDescription = Resources.AccessDescriptionCreateTemplate;
            CaptionSingular = Resources.MenuCaptionSingularCreateTemplate;
            CaptionPlural = Resources.MenuCaptionPluralCreateTemplate;
            Category = ContextFunctionCategory.Mutation;
            Rank = "base-create_template";
        }

        /// <summary>
        /// Both requirement properties must be filled before Call runs, because Call uses both of
        /// them without a null check.
        /// </summary>
        [RequirementAttribute]
        public IPluginControlImportExportTemplate PluginControlImportExportTemplate { get; set; }

        [RequirementAttribute]
        public IPluginImportExport PluginImportExport { get; set; }

        protected override void Call(IUserDeletableObject obj)
        {
            // Handle runs again here, so an unsupported object fails with an exception instead of
            // reaching a cast below.
            if (!Handle(obj))
            {
                throw new System.ArgumentException("obj");
            }
            // The activated control is cast to IExtensionExport, so the template control must
            // implement that interface.
            var ext = (IExtensionExport)PluginImportExport.Activate(PluginControlImportExportTemplate);
            // IMandatoryClient is tested before IAccountType, so an object that implements both
            // goes to the client overload. Any object that is neither is cast to IAccount.
            if (obj is IMandatoryClient)
            {
                ext.OpenExport((IMandatoryClient)obj);
            }
            else if (obj is IAccountType)
            {
                ext.OpenExport((IAccountType)obj);
            }
            else
            {
                ext.OpenExport((IAccount)obj);
            }
        }

        protected override bool Handle(IUserDeletableObject obj)
        {
            // Main and internal accounts are accepted here but have no branch of their own in
            // Call. They reach the last branch there, which casts them to IAccount.
            return obj is IMainAccount ||
                obj is IInternalAccount ||
                obj is IAccountType ||
                obj is IMandatoryClient;
        }
    }
}
