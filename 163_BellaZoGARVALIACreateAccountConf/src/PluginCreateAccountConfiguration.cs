using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAccountConfiguration
{
    /// <summary>
    /// Creates an account configuration of a proceeding (context function of the proceedings in
    /// the preferences): the dialog asks for its internal account, name, contra accounts and side,
    /// and both the configuration and its data are stored.
    /// </summary>
    public sealed class PluginCreateAccountConfiguration : TemplatePluginContextFunctionAccess<IProceeding>
    {
        public PluginCreateAccountConfiguration()
        {
            CaptionSingular = Properties.Resources.Caption;
            CaptionPlural = CaptionSingular;
            Category = ContextFunctionCategory.BasicData;
            AccessPath = Lib.Constants.ACCESS_CONFIGURATION_ACCOUNT_CONFIGURATION;
            AccessCaption = Lib.Properties.Resources.AccessCaptionConfigurationAccountConfiguration;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionConfigurationAccountConfiguration;
            Rank = "garvalia-b";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void Call(IProceeding proceeding)
        {
            using (var form = new FormCreateAccountConfiguration())
            {
                form.Set(proceeding);
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    var data = form.ValueAccountConfigurationData;
                    PluginModelFacade.Save(form.AccountConfiguration);
                    PluginModelFacade.Save(data);
                }
            }
        }

        /// <summary>
        /// Stored proceedings only (not the placeholder the preferences show when there is none).
        /// </summary>
        protected override bool Handle(IProceeding proceeding) => proceeding != null && !proceeding.IsDeleted && proceeding is IIdObject stored && stored.IsPersisted;
    }
}
