/*
 * Keeps a begin/end date range in application user settings and shares it across forms that
 * implement ISettingBeginEnd. Init subscribes to the static FormStandard.FormCreated event, and
 * each such new form gets Load, PropertyChanged and Closed handlers. Load fills an empty form from
 * settings, property changes copy non-null values into settings in memory, and Closed writes them
 * to disk. Stop only unsubscribes from FormCreated, so forms already hooked keep their handlers.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.SettingBeginEnd
{
    /// <summary>Plugin para aplicação em sistemas.</summary>
    public sealed class PluginSettingBeginEnd : global::MelnoFen.Kernel.Classes.Plugin
    {
        /// <summary>Construtor.</summary>
        public PluginSettingBeginEnd()
        {
            // Upgrade copies user settings from a previous application version, and clearing the
            // flag keeps it from running again once settings are saved.
            if (Properties.Settings.Default.UpgradeRequired)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
            }
        }

        /// <summary>Inicializa o plugin.</summary>
        public override void Init()
        {
            FormStandard.FormCreated += FormStandard_FormCreated;
        }

        /// <summary>Para o plugin.</summary>
        public override void Stop()
        {
            FormStandard.FormCreated -= FormStandard_FormCreated;
        }

        #region Eventos

        /// <summary>Processa o evento de fechamento do formulario.</summary>
        /// <param name="sender">object.</param>
        /// <param name="e">e.</param>
        private static void form_Closed(object sender, EventArgs e)
        {
            ISettingBeginEnd form = (ISettingBeginEnd)sender;
            // Both values must be set, since the casts would throw on null; this is the only place
            // settings are written to disk.
            if (form.Begin != null && form.End != null)
            {
                Properties.Settings.Default.Begin = (DateTime)form.Begin;
                Properties.Settings.Default.End = (DateTime)form.End;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>Processa o evento de carregamento do formuulario.</summary>
        /// <param name="sender">object.</param>
        /// <param name="e">e.</param>
        private static void form_Load(object sender, EventArgs e)
        {
            ISettingBeginEnd form = (ISettingBeginEnd)sender;
            // Settings are loaded only when both dates are empty, so a form with even one date set
            // keeps its own values.
            if (form.Begin == null && form.End == null)
            {
                form.Begin = Properties.Settings.Default.Begin;
                form.End = Properties.Settings.Default.End;
            }
        }

        /// <summary>Processa o evento de mudança de propriedade no formulario.</summary>
        /// <param name="sender">object.</param>
        /// <param name="e">PropertyChangedEventArgs.</param>
        private static void form_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ISettingBeginEnd form = (ISettingBeginEnd)sender;
            switch (e.PropertyName)
            {
                // nameof yields "Begin", which must match the property name the form raises.
                case nameof(form.Begin):
                    if (form.Begin != null)
                        Properties.Settings.Default.Begin = (DateTime)form.Begin;
                    break;
                case nameof(form.End):
                    if (form.End != null)
                        Properties.Settings.Default.End = (DateTime)form.End;
                    break;
            }
        }

        /// <summary>Processa o evento de criação de um novo formulario.</summary>
        /// <param name="sender">object.</param>
        /// <param name="e">e.</param>
        private static void FormStandard_FormCreated(object sender, EventArgs e)
        {
            FormStandard form = (FormStandard)sender;
            // Forms without the interface are ignored; the handlers' casts to ISettingBeginEnd
            // rely on this check.
            if (form is ISettingBeginEnd)
            {
                form.Load += form_Load;
                form.PropertyChanged += form_PropertyChanged;
                form.Closed += form_Closed;
            }
        }

        #endregion Eventos
    }
}
