using System;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.SettingCompressed.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.SettingCompressed
{
    public sealed class PluginSettingCompressed : Plugin
    {
        // ==================================================================================================================================
        #region Constructors
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public PluginSettingCompressed()
        {
            // Upgrade runs before the null check so settings carried over from an earlier install
            // are not replaced by an empty dictionary.
            UpgradeSettingsIfRequested(Settings.Default);
            // The dictionary is created once on first start and saved at once, so the handlers can
            // index it without a null check.
            if (Settings.Default.ShowCompressed == null)
            {
                Settings.Default.ShowCompressed = new SettingDictionaryStringString();
                Settings.Default.Save();
            }
        }
        #endregion
        // ==================================================================================================================================
        #region Interface implementations
        /// <summary>
        /// Registriert sich für das Erstellen von Views und Dialogen.
        /// </summary>
        public override void Init()
        {
            FormStandard.FormCreated += Form_FormCreated;
            FormDialog.FormCreated += Form_FormCreated;
        }

        /// <summary>
        /// Meldet sich vom Erstellen von Views und Dialogen ab.
        /// </summary>
        public override void Stop()
        {
            FormStandard.FormCreated -= Form_FormCreated;
            FormDialog.FormCreated -= Form_FormCreated;
        }
        #endregion
        // ==================================================================================================================================
        #region Main member functions
        // ==================================================================================================================================
        #region Static member functions
        /// <summary>
        /// Wird von den einzelnen Views aufgerufen, wenn die entsprechende View geschlossen wird.
        /// Sie muss das ISettingCompressed Interface implementieren.
        /// Schreibt den Zustand (Ein/Aus) in die Einstellungen.
        /// </summary>
        private static void Form_Closed(object sender, EventArgs e)
        {
            if (sender is ISettingCompressed form)
            {
                // The flag is stored as the text of a bool, keyed by form name; forms with the
                // same name share one entry and the last one closed wins.
                Settings.Default.ShowCompressed[GetFormName(sender)] = form.ShowCompressed.ToString();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Wird für jedes Form (View, Dialog) aufgerufen, wenn es erstellt wird.
        /// Registriert Event-Handler, um die Settings (in den Properties) zu aktualisieren.
        /// </summary>
        private static void Form_FormCreated(object sender, EventArgs e)
        {
            // Only forms implementing ISettingCompressed get handlers, which is why Form_Load can
            // cast the sender without a check.
            if (sender is Form view && view is ISettingCompressed)
            {
                // Handlers are attached per form at creation; Stop only unsubscribes from creation
                // events, so forms already open keep theirs.
                view.Load += Form_Load;
                view.Closed += Form_Closed;
            }
        }

        /// <summary>
        /// Wird von den einzelnen Views aufgerufen, wenn die entsprechende View geladen wird.
        /// Sie muss das ISettingCompressed Interface implementieren.
        /// Es wird entsprechend der Einstellungen das Singleline bzw. 2 Zeilen Format gesetzt.
        /// </summary>
        private static void Form_Load(object sender, EventArgs e)
        {
            ((ISettingCompressed)sender).ShowCompressed = Settings.Default.ShowCompressed.GetSettingsAsBoolean(GetFormName(sender));
        }
        #endregion
        //-----------------------------------------------------------------------------------------------------------------------------------
        #region Helper functions
        /// <summary>
        /// Gibt den Namen der View / des Dialogs zurück.
        /// </summary>
        private static string GetFormName(object sender)
        {
            // A form implementing ISettingsFormUserViewsBase is keyed by that interface's Name
            // rather than Form.Name, so Load and Closed must both go through this helper or the
            // stored key and the looked-up key differ.
            return sender is ISettingsFormUserViewsBase formUserViews ? formUserViews.Name : ((Form)sender).Name;
        }
        #endregion
        #endregion
    }
}
