/*
 * Fills a plugin control with extensions when it is prepared, taking them from every visible
 * utilities extension plugin and ordering them by rank; UnPrepare leaves them in place.
 */
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Utilities
{
    public class PluginControlUtilities : TemplatePluginControl<ControlUtilities>, IPluginControlImportExport
    {
        public PluginControlUtilities()
        {
            Group = BellaZo.IO.Datev.Lib.Properties.Resources.CaptionGroupIODatev;
            Caption = BellaZo.IO.Datev.Utilities.Properties.Resources.Caption;
            Description = BellaZo.IO.Datev.Utilities.Properties.Resources.Description;
            Rank = 100;
        }

        public bool Available => true;

        protected override void Prepare()
        {
            AddExtensions();
        }

        protected override void UnPrepare()
        {
        }

        private void AddExtensions()
        {
            // OrderBy sorts by ascending Rank and is stable, so extensions with equal Rank keep
            // the order the plugins returned them.
            BaseControl.Add(GetVisibleExtensions()
                .OrderBy(ex => ex.Rank)
                .ToList());
        }

        private IEnumerable<IExtension> GetVisibleExtensions()
        {
            // Hidden plugins are skipped, and each remaining plugin can contribute several
            // extensions, flattened into one sequence.
            return Kernel
                .GetPlugins<IPluginExtensionUtilities>()
                .Where(ext => ext.Visible)
                .SelectMany(p => ((IPluginControl<IExtension>)p).GetExtensions());
        }
    }
}
