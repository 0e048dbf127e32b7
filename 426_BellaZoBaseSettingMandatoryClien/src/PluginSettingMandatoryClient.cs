/*
 * Remembers which mandatory client a form implementing ISettingMandatoryClient uses, keeping its
 * number in user settings between sessions. Init hooks creation of both form kinds, and each
 * matching form gets Load, PropertyChanged and Closed handlers. Load preselects the stored client
 * and sets selector visibility; changes update the number in memory and closing persists it.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.SettingMandatoryClient
{
    public sealed class PluginSettingMandatoryClient : Plugin
    {
        public PluginSettingMandatoryClient() : base()
        {
            // Upgrade pulls user settings from a previous application version; the cleared flag is
            // only written when Save runs in form_Closed.
            if (Properties.Settings.Default.UpgradeRequired is true)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
            }
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public override void Init()
        {
            FormStandard.FormCreated += FormStandard_FormCreated;
            FormDialog.FormCreated += FormDialog_FormCreated;
        }

        public override void Stop()
        {
            // Forms already wired keep their handlers after Stop.
            FormStandard.FormCreated -= FormStandard_FormCreated;
            FormDialog.FormCreated -= FormDialog_FormCreated;
        }

        private static void form_Closed(object sender, EventArgs e)
        {
            ISettingMandatoryClient form = (ISettingMandatoryClient)sender;
            // A null selection is stored as an empty string, not null.
            Properties.Settings.Default.MandatoryClientNumber = form.MandatoryClient.GetIfNotNull(c => c.Number, string.Empty);
            Properties.Settings.Default.Save();
        }

        private void form_Load(object sender, EventArgs e)
        {
            ISettingMandatoryClient form = (ISettingMandatoryClient)sender;
            var clients = PluginModelFacade.GetAvailable<IMandatoryClient>().ToList();
            // If the stored number matches no client, the one first in number order is used; an
            // empty list leaves client null.
            var client = clients.ByNumber(Properties.Settings.Default.MandatoryClientNumber) ?? clients.OrderByNumber().FirstOrDefault();
            try
            {
                // A client already set on the form is not overwritten.
                if (client is not null && form.MandatoryClient is null)
                {
                    form.MandatoryClient = client;
                }
                // Visibility follows AreMultiple on the available clients.
                form.VisibleMandatoryClient = clients.AreMultiple();
            }
            catch (Exception ex)
            {
                // Errors from setting form properties are only traced, so loading goes on.
                Trace.WriteLine(ex);
            }
        }

        private static void form_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var form = (ISettingMandatoryClient)sender;
            if (e.PropertyName == nameof(ISettingMandatoryClient.MandatoryClient))
            {
                // Held in memory only until form_Closed saves it.
                Properties.Settings.Default.MandatoryClientNumber = form.MandatoryClient.GetIfNotNull(c => c.Number, string.Empty);
            }
        }

        private void FormDialog_FormCreated(object sender, EventArgs e)
        {
            FormDialog form = (FormDialog)sender;
            // Only forms implementing the interface are wired, since every handler casts sender to
            // it.
            if (sender is ISettingMandatoryClient)
            {
                form.Load += form_Load;
                form.PropertyChanged += form_PropertyChanged;
                form.Closed += form_Closed;
            }
        }

        private void FormStandard_FormCreated(object sender, EventArgs e)
        {
            FormStandard form = (FormStandard)sender;
            if (sender is ISettingMandatoryClient)
            {
                form.Load += form_Load;
                form.PropertyChanged += form_PropertyChanged;
                form.Closed += form_Closed;
            }
        }
    }
}
