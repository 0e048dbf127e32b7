using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The list of accounting circles (FormAccountingCircle) that the program's jobs show their
    /// circles in. Show opens it as a window of the main window (over an open dialog: as a dialog
    /// of its own, closed before the work goes on); ShowAsync reads the circles in the background
    /// and opens the list beside the work, which goes on at once. Both may be called from any
    /// thread: the list is built on the main window's thread. Without circles the user is told so
    /// instead. The caller's view settings, where given, replace the user's while the list is open.
    /// </summary>
    public sealed class PluginReportAccountingCircles : Plugin, IPluginReportAccountingCircles
    {
        [Requirement]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        public void Show(IEnumerable<AccountingCircle> accountingCircles)
        {
            Show(accountingCircles, Resources.CaptionAccountingCircles, null, null);
        }

        public void Show(IEnumerable<AccountingCircle> accountingCircles, string caption, string details, SettingsReportAccountingCircle settings)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));

            var circles = accountingCircles.ToArray();
            OnUi(() => ShowForm(circles, GetText(caption, details), settings));
        }

        public void ShowAsync(IEnumerable<AccountingCircle> accountingCircles)
        {
            ShowAsync(accountingCircles, Resources.CaptionAccountingCircles);
        }

        public void ShowAsync(IEnumerable<AccountingCircle> accountingCircles, string caption)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));

            Task.Run(() => accountingCircles.ToArray()).ContinueWith(t =>
            {
                var parent = PluginMdi.MdiParent;
                // A failure reading the circles is shown like one of the list itself.
                Action show = () => ShowForm(t.Result, GetText(caption, null), null);
                if (parent != null && parent.IsHandleCreated && !parent.IsDisposed)
                {
                    parent.BeginInvoke(show);
                }
            });
        }

        private static string GetText(string caption, string details)
        {
            var text = string.IsNullOrEmpty(caption) ? Resources.CaptionAccountingCircles : caption;
            return string.IsNullOrEmpty(details) ? text : text + ": " + details;
        }

        /// <summary>
        /// Runs the action on the main window's thread and returns when it has run.
        /// </summary>
        private void OnUi(Action action)
        {
            var parent = PluginMdi.MdiParent;
            if (parent != null && parent.IsHandleCreated && parent.InvokeRequired)
            {
                parent.Invoke(action);
            }
            else
            {
                action();
            }
        }

        private void ShowForm(AccountingCircle[] accountingCircles, string text, SettingsReportAccountingCircle settings)
        {
            var parent = PluginMdi.MdiParent;
            if (!accountingCircles.Any())
            {
                MessageBox.Show(parent, Resources.MessageTextAccountingCirclesNotFound, Resources.MessageCaptionAccountingCirclesNotFound, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var form = new FormAccountingCircle { Text = text };
            // Once the form has loaded the user's view (and taken it to restore on closing), the
            // caller's view replaces it, and the circles are filled in.
            Action fill = () =>
            {
                if (settings != null)
                {
                    form.CustomizeView(settings);
                }
                form.Add(PluginDefaultAccountingUnitResolver.AccountingUnit, accountingCircles);
            };

            // An open dialog keeps the main window from the user: the list then opens over it as a
            // dialog of its own.
            var activeForm = Form.ActiveForm;
            if (activeForm != null && activeForm.Modal)
            {
                using (form)
                {
                    form.Shown += (sender, e) => fill();
                    form.ShowDialog(activeForm);
                }
                return;
            }
            form.MdiParent = parent;
            form.Show();
            fill();
        }
    }
}
