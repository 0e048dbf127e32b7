/*
 * Import and export window that is shown at most once. The constructor sets the menu and access
 * data for the base PluginFunctionForm and allows only one form. Prepare fills the form with the
 * pages of every available IPluginControlImportExport plugin. Activate shows the window and
 * switches to the first page that belongs to the given plugin.
 */
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ManageImportExport
{
    /// <summary>
    /// The import and export window (/x_system/3_import_export): one window holding the pages of
    /// every available IPluginControlImportExport plugin; Activate opens it at a plugin's page.
    /// </summary>
    public sealed class PluginManageImportExport : PluginFunctionForm<FormImportExport>, IPluginImportExport
    {
        public PluginManageImportExport()
        {
            Caption = "Import && Export";
            MultipleForms = false;
            AccessPath = "io";
            AccessCaption = "Import & Export";
            AccessDescription = "Daten importieren und exportieren";
            MenuCaptionBase = "System";
            MenuPathBase = "/x_system";
            MenuPath = "/x_system/3_import_export";
        }

        public IExtension Activate(IPluginControlImportExport plugin)
        {
            Condition.ArgumentIsNotNull(plugin, nameof(plugin));

            var form = Show();
            // First throws when none of the plugin's pages is in the form. This happens for a
            // plugin that was not Available when Prepare filled the form.
            var extension = form.GetExtensions().First(e => plugin.GetExtensions().Contains(e));
            form.Activate(extension);
            return extension;
        }

        protected override void Prepare(FormImportExport form)
        {
            // Unavailable plugins are filtered out here, so their pages never reach the form.
            form.Add(Kernel.GetPlugins<IPluginControlImportExport>()
                .Where(p => p.Available)
                .SelectMany(p => p.GetExtensions())
                .ToList());
        }
    }
}
