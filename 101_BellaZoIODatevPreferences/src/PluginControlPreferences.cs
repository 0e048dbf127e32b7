/*
 * Builds a preferences page from the editable extensions that every IPluginExtensionPreferences
 * plugin from Kernel supplies, and shows the selected extension's status and progress on the page
 * itself. Prepare collects the extensions, gives them to BaseControl ordered by Rank, and
 * subscribes to their events and to the selection change. UnPrepare removes those handlers. A
 * mandatory client chosen in one extension is passed on to the others. The page never reports
 * changes, and its Save does nothing.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.IO.Datev.Preferences.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Preferences
{
    public sealed class PluginControlPreferences : TemplatePluginControlEditable<ControlPreferencesBase>, IPluginControlImportExport
    {
        public PluginControlPreferences()
            : base()
        {
            _extensions = new List<IExtensionEditable>();
            Group = BellaZo.IO.Datev.Lib.Properties.Resources.CaptionGroupIODatev;
            Caption = BellaZo.IO.Datev.Preferences.Properties.Resources.Caption;
            Description = BellaZo.IO.Datev.Preferences.Properties.Resources.Description;
            Rank = 10;
        }

        #region "Private fields"
        private readonly List<IExtensionEditable> _extensions;
        #endregion

        #region "Private methods"

        # region Extension handling 
        /// <summary>
        /// The page shows only in the import and export window, not in the windows that set their
        /// objects on every page.
        /// </summary>
        public override bool Handle(object context) => false;

        public override void Reset()
        {
        }

        /// <summary>
        /// On a new selection, every extension first refreshes its base settings, and then the page
        /// takes the selected extension's status. With nothing selected, Status keeps its old
        /// value.
        /// </summary>
        private void BaseControl_SelectedExtensionChanged(object sender, EventArgs e)
        {
            if (BaseControl.IsAnyExtensionSelected)
            {
                UpdateBaseSettings();
                Status = BaseControl.SelectedExtension.Status;
            }
        }

        /// <summary>
        /// Any extension may raise this, but the page always reads the selected extension's
        /// progress. An event from an extension that is not selected therefore just rereads the
        /// selected one's value.
        /// </summary>
        private void Extension_ProgressChanged(object sender, EventArgs e)
        {
            if (BaseControl.IsAnyExtensionSelected)
            {
                Progress = BaseControl.SelectedExtension.Progress;
            }
        }

        private void Extension_StatusChanged(object sender, EventArgs e)
        {
            if (BaseControl.IsAnyExtensionSelected)
            {
                Status = BaseControl.SelectedExtension.Status;
            }
        }

        private void AssignPluginsControlExtension()
        {
            _extensions.AddRange(Kernel.GetPlugins<IPluginExtensionPreferences>().SelectMany(p => p.GetExtensions()).ToList());
        }

        private void PreparePluginsControlExtension()
        {
            foreach (var item in _extensions)
            {
                item.StatusChanged += Extension_StatusChanged;
                item.ProgressChanged += Extension_ProgressChanged;
                ((IPluginExtensionPreferences)item).MandatoryClientChanged += Extension_MandatoryClientChanged;
            }
        }

        /// <summary>
        /// A null client is not passed on. The sender is skipped because it already holds this
        /// client. The ToList copy is taken before Set is called on the others.
        /// </summary>
        private void Extension_MandatoryClientChanged(object sender, TypedEventArgs<IMandatoryClient> e)
        {
            if (e.Argument != null)
            {
                _extensions
                    .OfType<IPluginExtensionPreferences>()
                    .Where(ex => ex != sender)
                    .ToList()
                    .ForEach(ex =>
                    {
                        ex.Set(e.Argument);
                    });
            }
        }

        private void UnPreparePluginsControlExtension()
        {
            foreach (var item in _extensions)
            {
                ((IPluginExtensionPreferences)item).MandatoryClientChanged -= Extension_MandatoryClientChanged;
                item.StatusChanged -= Extension_StatusChanged;
                item.ProgressChanged -= Extension_ProgressChanged;
            }
        }

        /// <summary>
        /// Refreshes all extensions, not only the selected one.
        /// </summary>
        private void UpdateBaseSettings()
        {
            _extensions
                    .OfType<IPluginExtensionPreferences>()
                    .ToList()
                    .ForEach(plugin => plugin.UpdateBaseSettings());
        }

        protected override bool IsModified()
        {
            return false;
        }

        protected override bool IsSavable()
        {
            return true;
        }

        #endregion

        #endregion

        #region "Public properties, Indexers"

        public bool Available => true;

        #endregion

        #region "Public methods, Operators"

        protected override void Prepare()
        {
            Status = BellaZo.IO.Datev.Preferences.Properties.Resources.StatusLoadingData;
            AssignPluginsControlExtension();
            // OrderBy is stable, so equal ranks keep plugin order: ranks 20, 5, 5 become 5, 5, 20,
            // with the two 5s in the order they were found.
            BaseControl.Add(_extensions
                .OrderBy(ext => ext.Rank)
                .ToList());
            PreparePluginsControlExtension();

            BaseControl.SelectedExtensionChanged += BaseControl_SelectedExtensionChanged;
            Status = string.Empty;
        }

        protected override void Save()
        {

        }

        protected override void UnPrepare()
        {
            // Detaches in reverse order of Prepare, so no handler stays bound to the extensions
            // after the page is unprepared.
            BaseControl.SelectedExtensionChanged -= BaseControl_SelectedExtensionChanged;

            UnPreparePluginsControlExtension();
        }
        #endregion
    }
}
