/*
 * Lets the user add a function configuration to one account configuration that is not deleted.
 * Call fills a modal dialog with the account configuration and every working-function plugin the
 * kernel reports. When the dialog is confirmed, it saves the new configuration and then its name
 * data.
 */
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateFunctionConfiguration
{
    /// <summary>
    /// Creates a function configuration of an account configuration (context function in the
    /// preferences): the dialog asks for its name and working function (e.g. the linear
    /// depreciation), and the configuration and its data are stored.
    /// </summary>
    public sealed class PluginCreateFunctionConfiguration : TemplatePluginContextFunctionAccess<IAccountConfiguration>
    {
        /// <summary>
        /// Both captions share one resource text, the access entry is set up here, and
        /// RestrictToSingleObject limits the function to a single selected object.
        /// </summary>
        public PluginCreateFunctionConfiguration()
        {
            CaptionSingular = Properties.Resources.Caption;
            CaptionPlural = CaptionSingular;
            Category = ContextFunctionCategory.BasicData;
            AccessPath = Lib.Constants.ACCESS_CONFIGURATION_FUNCTION_CONFIGURATION;
            AccessCaption = Lib.Properties.Resources.AccessCaptionConfigurationFunctionConfiguration;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionConfigurationFunctionConfiguration;
            Rank = "garvalia-c";
            RestrictToSingleObject = true;
        }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void Call(IAccountConfiguration accountConfiguration)
        {
            using (var form = new FormCreateFunctionConfiguration())
            {
                form.AccountConfiguration = accountConfiguration;
                // The dialog's choice of working function comes from whatever
                // IPluginWorkingFunction plugins the kernel returns at call time.
                form.Add(Kernel.GetPlugins<IPluginWorkingFunction>());
                if (form.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    // The data is read before either save, and the configuration is stored first,
                    // then the name data that refers to it.
                    var data = form.ValueFunctionConfigurationData;
                    PluginModelFacade.Save(form.ValueFunctionConfiguration);
                    PluginModelFacade.Save(data);
                }
            }
        }

        protected override bool Handle(IAccountConfiguration accountConfiguration) => accountConfiguration != null && !accountConfiguration.IsDeleted;
    }
}
