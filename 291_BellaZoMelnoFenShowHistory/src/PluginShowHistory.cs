using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MelnoFen.History.Classes;
using MelnoFen.History.Interfaces;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowHistory.Properties;
using SWF = System.Windows.Forms;

namespace BellaZo.MelnoFen.ShowHistory
{
    /// <summary>
    /// Plugin, das Form zum Anzeigen der Datenhistories anzeigt
    /// </summary>
    public sealed class PluginShowHistory :
        PluginFunctionForm<FormHistory>,
        IPluginManagement,
        IPluginFunctionExtensible
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PluginShowHistory()
        {
            Caption = Resources.Caption;
            // The access path extends the base path "history" below.
            AccessPath = "history/system";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            AccessPathBase = "history";
            AccessCaptionBase = Resources.AccessCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;
            Description = Resources.Description;
            MenuCaptionBase = Resources.CaptionBase;
            MenuPathBase = "/x_system";
            // The menu path lies below the base menu path "/x_system".
            MenuPath = "/x_system/6_history";
            Image = BellaZo.MelnoFen.Lib.Properties.Resources.History;
        }

        /// <inheritdoc cref="PluginFunctionForm{TForm}.Prepare"/>
        protected override void Prepare(FormHistory form)
        {
            form.DemandExecute += Form_DemandExecute;
            // The users to restrict the search to.
            form.Add(PluginModelFacade.Select<User>());
            var plugins = Kernel.GetPlugins<IPluginHistory>();
            foreach (var p in plugins)
            {
                form.AddCategory(p.Caption, p.Description);
                // Categories stay listed even without access, but are enabled only when the
                // provider grants access.
                form.SetEnabled(p.Caption, p.Access);
            }
        }

        /// <inheritdoc cref="PluginFunctionForm{TForm}.UnPrepare"/>
        protected override void UnPrepare(FormHistory form)
        {
            // Detaches the handler added in Prepare so the form does not keep calling this plugin.
            form.DemandExecute -= Form_DemandExecute;
        }

        /// <summary>
        /// Ausführung der Handlung, wenn Form-Ausführung gefordert wird ("Suchen"-Menü)
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Ereignparameter</param>
        private void Form_DemandExecute(
            object sender,
            EventArgs e)
            => Execute((FormHistory)sender);

        /// <inheritdoc cref="IPluginManagement.Handle"/>
        public bool Handle(IHistoryObject o)
        {
            Condition.ArgumentIsNotNull(o, nameof(o));

            // True when at least one history provider handles the object, so a history can be
            // shown for it.
            return GetHistoryPlugins(o).Any();
        }

        /// <inheritdoc cref="IPluginFunctionExtensible.ShowForTargets"/>
        public void ShowForTargets(params IHistoryObject[] targets)
        {
            // Opens the form for the given objects, with the categories of the providers handling
            // them selected.
            Show(f => ExecuteForTargetsWithCategoryAutoSelection(f, targets));
        }

        /// <summary>
        /// Ausführung der Handlung
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="handles">Zu behandelnde Objekte; wenn leer, ungefiltert</param>
        private void Execute(FormHistory form, params IHistoryObject[] handles)
        {
            form.ClearResults();

            var plugins = GetHistoryPlugins(
                form.GetCategories(false),
                handles);
            // The execute action stays disabled while any selected provider is still pending; with
            // no matching providers it is re-enabled at once.
            form.AllowExecute = !plugins.Any();

            // Iterates over a copy because worker threads remove finished providers from the
            // shared list concurrently.
            foreach (var p in new List<IPluginHistory>(plugins))
            {
                // Local copy so each queued work item captures its own provider.
                var thePlugin = p;
                SWF.MethodInvoker invoker = () => Execute(thePlugin, plugins, form);

                System.Threading.ThreadPool
                    .QueueUserWorkItem(e => invoker());
            }
        }

        /// <summary>
        /// Ausführung der Abfrage der History
        /// </summary>
        /// <param name="plugin">Plugin für die Ausführung</param>
        /// <param name="plugins">Plugins; die, deren Ausführung noch aussteht</param>
        /// <param name="form">Anzuzeigendes Resultat</param>
        private static void Execute(
            IPluginHistory plugin,
            List<IPluginHistory> plugins,
            FormHistory form)
        {
            // Runs on a thread pool thread; a form closed before the work item starts gets no
            // search at all.
            if (form is null || form.IsDisposed || form.Disposing)
            {
                return;
            }

            var targets = new ArrayList();
            var modifications = new List<Modification>();
            Exception failure = null;
            lock (form)
            {
                // The targets are copied under a lock on the form, and only the copy's count
                // decides whether to search per object or unfiltered.
                targets.AddRange(form.Targets);
            }

            try
            {
                if (targets.Count > 0)
                {
                    foreach (IHistoryObject t in targets)
                    {
                        modifications.AddRange(
                            plugin.Search(
                                form.Start,
                                form.End,
                                form.User,
                                t));
                    }
                }
                else
                {
                    // With no targets, a single search with a null object runs unfiltered over the
                    // period and user.
                    modifications.AddRange(
                        plugin.Search(
                            form.Start,
                            form.End,
                            form.User,
                            null));
                }
            }
            catch (Exception ex)
            {
                // A failed search (a database error, say) must not escape this pool thread, which
                // would end the program; it is shown in place of the results below, and the
                // provider counts as finished, so execution is enabled again.
                failure = ex;
            }

            // The shared pending list is locked because several pool threads remove from it at the
            // same time.
            lock (plugins)
            {
                plugins.Remove(plugin);
            }

            // The form may be closed while the search runs; Invoke on a disposed form would throw,
            // so results are dropped instead.
            if (form.IsDisposed || form.Disposing)
            {
                return;
            }

            SWF.MethodInvoker addResults = () =>
            {
                if (failure is null)
                {
                    form.AddResults(plugin.Caption, modifications);
                }
                else
                {
                    SWF.MessageBox.Show(form, "Die Suche in \"" + plugin.Caption + "\" ist fehlgeschlagen:\n" + failure.Message,
                        "Fehler", SWF.MessageBoxButtons.OK, SWF.MessageBoxIcon.Error);
                }
            };

            // Results or the failure are shown on the UI thread, since this method runs on a pool
            // thread.
            form.Invoke(addResults);

            // Evaluated on the UI thread after this provider is removed, so the last provider to
            // finish re-enables execution.
            SWF.MethodInvoker allowExecute = () =>
                form.AllowExecute = !plugins.Any();

            form.Invoke(allowExecute);
        }

        /// <summary>
        /// Selects the categories of all providers that handle at least one target, shows the
        /// targets and starts the search.
        /// </summary>
        private void ExecuteForTargetsWithCategoryAutoSelection(
            FormHistory form,
            params IHistoryObject[] targets)
        {
            IEnumerable<IPluginHistory> plugins = GetHistoryPlugins(targets);

            List<string> categories = (from p in plugins
                                       select p.Caption).ToList();

            // Categories are selected before the search, so that Execute picks exactly the
            // providers that handle the given objects.
            form.Invoke((SWF.MethodInvoker)(() => form.SetSelectedCategories(categories)));
            form.Invoke((SWF.MethodInvoker)(() => form.AddTargets(targets)));

            // The targets passed here only filter which providers run; the search itself reads the
            // form's target list.
            Execute(form, targets);
        }

        /// <summary>
        /// Liefert alle History-Plugins zurück
        /// </summary>
        /// <param name="targets">Zielobjekte; wenn leer, dann ungefiltert</param>
        /// <returns>Löungsmenge</returns>
        private IEnumerable<IPluginHistory> GetHistoryPlugins(
            params IHistoryObject[] targets) => Kernel
                .GetPlugins<IPluginHistory>()
                .Where(plugin => Handles(plugin, targets))
                .ToList();

        /// <summary>
        /// Liefern die tatsächlich vom/vom Benutzer ausgewählten Plugins zurück
        /// </summary>
        /// <param name="categories">Benutzer-Auswahl</param>
        /// <param name="targets">Objektfilter; wenn leer, dann ungefiltert</param>
        /// <returns>Lösungsmenge</returns>
        private List<IPluginHistory> GetHistoryPlugins(
            ICollection<string> categories,
            params IHistoryObject[] targets) => GetHistoryPlugins(targets)
                .Where(plugin => categories.Contains(plugin.Caption))
                .ToList();

        /// <summary>
        /// Gibt zurück, ob das History-Plugin Filterbediengungen mit Objekten erfüllt
        /// </summary>
        /// <param name="plugin">History-Plugin</param>
        /// <param name="targets">Objekte-Zusatzfilter: wenn leer, true</param>
        /// <returns>True, wenn Bedingungen erfüllt</returns>
        private static bool Handles(
            IPluginHistory plugin,
            params IHistoryObject[] targets) => targets is null
                || targets.Length == 0
                || targets.Any(plugin.Handle);
    }
}
