/*
 * Finds plugins in the .dll and .exe files of the current working directory, creates them,
 * initializes them in dependency order and starts them. Construction registers the instance as the
 * static Singleton and rejects a second kernel. Run loads on the calling thread and then keeps a
 * WinForms message loop alive until Stop; RunStartingInBackground loads on a BackgroundWorker and
 * initializes in its completion handler. Loading reports through the static Progress and Status.
 * Initialized plugins collect in a shared list that supplies [Requirement] values and the order
 * Stop uses.
 */
namespace MelnoFen.Kernel.Classes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using KernelAttributes = MelnoFen.Kernel.Attributes;
    using KernelInterface = MelnoFen.Kernel.Interfaces;
    using SystemDiagnostics = System.Diagnostics;

    public class MicroKernel
    {
        #region Constructors
        
        /// <summary>
        /// These plugins join the list at once with Kernel set, so they count as available
        /// requirements. InitPlugins never calls their Init, but StartPlugins starts them.
        /// </summary>
        public MicroKernel(IEnumerable<KernelInterface.IPlugin> plugins)
            : this()
        {
            this.AddPlugins(plugins);
        }

        public MicroKernel(params KernelInterface.IPlugin[] plugins)
            : this()
        {
            this.AddPlugins(plugins);
        }

        /// <summary>
        /// Only one kernel may exist while Singleton is set; the finalizer clears it again.
        /// </summary>
        public MicroKernel()
        {
            if (Singleton != null)
            {
                throw new System.InvalidOperationException(
                    "Es kann nur ein Kernel gestartet werden.");
            }

            Singleton = this;
        }
        #endregion Constructors

        #region Fields
        /// <summary>
        /// Holds the constructor-supplied plugins plus every plugin whose Init succeeded, in that
        /// order; lookups and requirement checks scan it in this order.
        /// </summary>
        private readonly List<KernelInterface.IPlugin> _plugins = new List<KernelInterface.IPlugin>();
        private readonly BackgroundWorker _workerLoadPlugins = new BackgroundWorker();
        /// <summary>
        /// Set by Stop. InitPlugins checks it before each candidate, and RunPlugins ends the
        /// message loop when it is set.
        /// </summary>
        private bool _canceled;
        #endregion Fields

        #region Events
        /// <summary>
        /// Raised after discovery and before any Init, with Singleton as sender.
        /// </summary>
        public static event EventHandler LoadPluginsCompleted;
        #endregion Events
        #region Properties
        /// <summary>
        /// Load percentage: 1 at start, 10–20 while scanning files, 20–40 loading assemblies, 40–60
        /// scanning types, 60–100 creating instances, and 100 before initialization.
        /// </summary>
        public static int Progress { get; private set; }

        public static MicroKernel Singleton { get; set; }

        public static string Status { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Matches only attributes declared directly on the plugin's class, because inherit is
        /// false. Returns a copy, so callers can enumerate it without holding the lock.
        /// </summary>
        public IEnumerable<KernelInterface.IPlugin> GetPluginsByAttribute<T>()
            where T : System.Attribute
        {
            var plugins = new List<KernelInterface.IPlugin>();

            lock (this._plugins)
            {
                plugins.AddRange(from plugin in this._plugins
                               where plugin.GetType().GetCustomAttributes(typeof(T), false).Any()
                               select plugin);
            }

            return plugins;
        }
        ~MicroKernel()
        {
            Singleton = null;
        }

        private static void OnLoadPluginsCompleted()
        {
            if (LoadPluginsCompleted != null)
            {
                LoadPluginsCompleted(Singleton, EventArgs.Empty);
            }
        }

        private void WorkerLoadPlugins_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = this.LoadPlugins();
        }

        /// <summary>
        /// BackgroundWorker raises this through the synchronization context captured by
        /// RunWorkerAsync, so under WinForms initialization runs on the starting thread. If
        /// LoadPlugins threw, reading e.Result throws.
        /// </summary>
        private void WorkerLoadPlugins_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var plugins = (IEnumerable<KernelInterface.IPlugin>)e.Result;
            this.RunPlugins(plugins);
        }

        [SystemDiagnostics.DebuggerStepThrough]
        public TPlugin GetPlugin<TPlugin>()
            where TPlugin : class, KernelInterface.IPlugin
        {
            // Returns the first match in list order, or null when none exists.
            lock (this._plugins)
            {
                return this._plugins.OfType<TPlugin>().FirstOrDefault();
            }
        }

        [SystemDiagnostics.DebuggerStepThrough]
        public List<TPlugin> GetPlugins<TPlugin>()
            where TPlugin : class, KernelInterface.IPlugin
        {
            return this.GetPlugins<TPlugin>(_ => true);
        }

        /// <summary>
        /// Includes a plugin when its runtime type is, derives from or implements TPlugin and the
        /// predicate accepts it; results keep list order.
        /// </summary>
        [SystemDiagnostics.DebuggerStepThrough]
        public List<TPlugin> GetPlugins<TPlugin>(Predicate<TPlugin> predicate)
            where TPlugin : class, KernelInterface.IPlugin
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            var items = new List<TPlugin>();
            var type = typeof(TPlugin);

            lock (this._plugins)
            {
                foreach (var plugin in this._plugins)
                {
                    if (type.IsAssignableFrom(plugin.GetType()))
                    {
                        var typedPlugin = (TPlugin)plugin;

                        if (predicate(typedPlugin))
                        {
                            items.Add(typedPlugin);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Loads, initializes and starts on the calling thread, then blocks in a message loop with
        /// no main form until Stop calls Application.ExitThread on this thread.
        /// </summary>
        public void Run()
        {
            this._canceled = false;

            this.RunPlugins(this.LoadPlugins());

            Application.Run();
        }

        /// <summary>
        /// Returns at once. Loading runs on the worker and initialization in RunWorkerCompleted, so
        /// the caller has to provide any message loop.
        /// </summary>
        public void RunStartingInBackground()
        {
            this._canceled = false;

            this._workerLoadPlugins.DoWork += this.WorkerLoadPlugins_DoWork;
            this._workerLoadPlugins.RunWorkerCompleted += this.WorkerLoadPlugins_RunWorkerCompleted;
            this._workerLoadPlugins.RunWorkerAsync();
        }

        /// <summary>
        /// Stops plugins in reverse list order, so plugins initialized later, which may depend on
        /// earlier ones, stop first. If a plugin's Stop fails, the error goes to the console and
        /// the plugin is still removed.
        /// </summary>
        public void Stop()
        {
            this._canceled = true;

            List<KernelInterface.IPlugin> plugins;

            lock (this._plugins)
            {
                plugins = new List<KernelInterface.IPlugin>(this._plugins);
            }

            plugins.Reverse();

            foreach (var plugin in plugins)
            {
                try
                {
                    plugin.Stop();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    this._plugins.Remove(plugin);
                }
            }

            Application.ExitThread();
        }

        private void AddPlugins(IEnumerable<KernelInterface.IPlugin> plugins)
        {
            foreach (KernelInterface.IPlugin plugin in plugins)
            {
                plugin.Kernel = this;
                this._plugins.Add(plugin);
            }
        }

        /// <summary>
        /// Returns true when every required interface type has an implementing plugin in the list,
        /// including when there are no requirements. Otherwise it returns false and names the first
        /// unmet type as the reason.
        /// </summary>
        private bool CanInit(KernelInterface.IPlugin candidate, out string reason)
        {
            foreach (var type in GetRequirements(candidate))
            {
                bool found = false;

                lock (this._plugins)
                {
                    foreach (var plugin in this._plugins)
                    {
                        if (type.IsAssignableFrom(plugin.GetType()))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (found == false)
                {
                    reason = "Voraussetzung nicht erfüllt: " + type;
                    return false;
                }
            }

            reason = string.Empty;
            return true;
        }

        /// <summary>
        /// Lädt die angegebenen Dateien als Assemblies.
        /// </summary>
        /// <param name="files">Die zu ladenden Dateien.</param>
        private static IEnumerable<Assembly> GetAssemblies(string[] files)
        {
            // This is an iterator, so the null check and all loading run only when the result is
            // enumerated, as ToArray does in LoadPlugins.
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            int done = 0;
            foreach (string file in files)
            {
                Assembly item = null;

                try
                {
                    // Files that are not loadable assemblies throw here. The error is traced and
                    // the file is skipped, but it still counts for progress.
                    item = Assembly.LoadFrom(file);
                }
                catch (Exception ex)
                {
                    SystemDiagnostics.Trace.WriteLine(ex);
                }

                if (item != null)
                {
                    yield return item;
                }

                done++;
                // Integer arithmetic spreads 20–40 over the files: with 5 files, after the 2nd
                // Progress = 20 + 40 / 5 = 28. An empty array never enters the loop, so nothing
                // divides by zero.
                Progress = 20 + (done * 20 / files.Length);
            }
        }

        /// <summary>
        /// Scans only the top level of the current working directory, which need not be the
        /// application's folder.
        /// </summary>
        private static IEnumerable<string> GetFiles()
        {
            var items = new List<string>();
            int checkedFiles = 0;

            try
            {
                var files = Directory.GetFiles(Directory.GetCurrentDirectory());

                foreach (var dll in files)
                {
                    if (dll.ToLower().EndsWith(".dll") || dll.ToLower().EndsWith(".exe"))
                    {
                        items.Add(dll);
                    }

                    checkedFiles++;
                    // Maps 10–20: with 4 files, after the first Progress = 10 + 10 / 4 = 12.
                    Progress = 10 + (checkedFiles * 10 / files.Length);
                }
            }
            catch (Exception ex)
            {
                SystemDiagnostics.Trace.WriteLine(ex);
            }

            return items;
        }

        /// <summary>
        /// Maps from the current Progress (60) toward 100, using position before it increments.
        /// With 4 types the values are 60, 70, 80 and 90; RunPlugins later sets 100.
        /// </summary>
        private static IEnumerable<KernelInterface.IPlugin> GetPlugins(Type[] types)
        {
            var items = new List<KernelInterface.IPlugin>();

            var done = Progress;
            var todo = 100 - done;
            var count = types.Length;
            var position = 0;

            foreach (var type in types)
            {
                Progress = done + (int)((double)position * todo / count);
                Status = "Lade " + type.Name;

                position++;

                KernelInterface.IPlugin plugin = null;

                try
                {
                    // A type whose construction throws is logged to the console and left out, so
                    // the other plugins still load.
                    plugin = (KernelInterface.IPlugin)Activator.CreateInstance(type);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

                if (plugin != null)
                {
                    items.Add(plugin);
                }
            }

            return items;
        }

        /// <summary>
        /// Only interface-typed, publicly settable [Requirement] properties count, and each type
        /// appears once even if several properties share it.
        /// </summary>
        private static IEnumerable<Type> GetRequirements(KernelInterface.IPlugin plugin)
        {
            return plugin.GetType().GetProperties()
                .Where(IsRequirement)
                .Select(p => p.PropertyType)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Erzeugt eine Liste der öffentlichen Plugin-Typen aus den angegebenen Assemblies.
        /// </summary>
        /// <param name="assemblies">Die zu analysierenden Assemblies.</param>
        private static IEnumerable<Type> GetTypes(Assembly[] assemblies)
        {
            if (assemblies == null)
            {
                throw new ArgumentNullException("assemblies");
            }

            var pluginType = typeof(KernelInterface.IPlugin);
            var items = new List<Type>();

            int position = 0;

            foreach (var assembly in assemblies)
            {
                try
                {
                    // GetExportedTypes lists only public types. If it or the filter throws, the
                    // rest of that assembly is skipped and the error is logged.
                    foreach (var type in assembly.GetExportedTypes())
                    {
                        // Keeps concrete, non-generic IPlugin types that have a public
                        // parameterless constructor, as Activator.CreateInstance needs.
                        if ((type.IsInterface == false)
                            && (type.IsAbstract == false)
                            && (type.IsGenericType == false)
                            && (pluginType.IsAssignableFrom(type))
                            && (HasPublicConstructorWithoutParameters(type)))
                        {
                            items.Add(type);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

                position++;
                Progress = 40 + (position * 20 / assemblies.Length);
            }

            return items;
        }

        private static bool HasPublicConstructorWithoutParameters(Type type)
        {
            return type.GetConstructors().Any(c => c.GetParameters().Any() == false);
        }

        /// <summary>
        /// Initializes candidates whose requirements are met and requeues the rest. circularChecker
        /// marks the first failure since the last success; when that marker comes round again,
        /// nothing succeeded in between, so the loop stops. Example: A needs an interface
        /// implemented by B, queue [A, B]. A fails and becomes the marker, giving [B, A]. B
        /// initializes and clears the marker, then A initializes. If nothing implements A's
        /// requirement, A fails, is requeued, and returns as the marker, which ends the loop.
        /// </summary>
        private void InitPlugins(IEnumerable<KernelInterface.IPlugin> plugins)
        {
            var candidates = new Queue<KernelInterface.IPlugin>(plugins);
            var inits = new Dictionary<KernelInterface.IPlugin, string>();

            KernelInterface.IPlugin circularChecker = null;

            int counter = 1;
            SystemDiagnostics.Trace.WriteLine("Plugins werden initialisiert.");
            SystemDiagnostics.Trace.Indent();

            while ((candidates.Count > 0) && (this._canceled == false))
            {
                var candidate = candidates.Dequeue();

                // Every plugin still queued here already has a failure reason in inits.
                if (candidate == circularChecker)
                {
                    break;
                }

                if (CanInit(candidate, out string reason))
                {
                    try
                    {
                        // With the Plugin base class, a kernel that is already set makes this
                        // throw, which counts as an initialization error.
                        candidate.Kernel = this;

                        // Benötigte Plugins per Reflection in die Properties setzen.
                        this.SetRequiredPlugins(candidate);

                        // Runs after the requirement properties are filled, so Init can use them.
                        candidate.Init();

                        lock (this._plugins)
                        {
                            // Added only after Init succeeds, which makes it available to later
                            // candidates' CanInit and to SetRequiredPlugins.
                            this._plugins.Add(candidate);
                        }

                        if (inits.ContainsKey(candidate))
                        {
                            inits.Remove(candidate);
                        }

                        circularChecker = null;

                        SystemDiagnostics.Trace.WriteLine("Initialisiert: (" + counter++ + ") " + candidate.GetType().FullName);
                    }
                    catch (Exception ex)
                    {
                        // A candidate that throws is recorded and not requeued, and the marker
                        // stays as it was.
                        inits[candidate] = "Fehler während der Initialisierung: (" + ex + ")";
                    }
                }
                else
                {
                    inits[candidate] = reason;

                    if (circularChecker == null)
                    {
                        circularChecker = candidate;
                    }

                    candidates.Enqueue(candidate);
                }
            }

            foreach (var plugin in inits.Keys)
            {
                SystemDiagnostics.Trace.WriteLine("Nicht initialisiert:(" + counter++ + ") " + plugin.GetType().FullName);

                SystemDiagnostics.Trace.Indent();
                SystemDiagnostics.Trace.WriteLine(inits[plugin]);
                SystemDiagnostics.Trace.Unindent();
            }

            SystemDiagnostics.Trace.Unindent();
        }

        /// <summary>
        /// Requires an interface type and a public setter; CanInit and SetRequiredPlugins ignore
        /// class-typed [Requirement] properties.
        /// </summary>
        private static bool IsRequirement(PropertyInfo propertyInfo)
        {
            return (System.Attribute.IsDefined(propertyInfo, typeof(KernelAttributes.RequirementAttribute)))
                   && propertyInfo.PropertyType.IsInterface
                   && (propertyInfo.GetSetMethod() != null);
        }

        private IEnumerable<KernelInterface.IPlugin> LoadPlugins()
        {
            Progress = 1;
            Status = "Anwendungseinstellungen werden analysiert.";

            // Upgrade copies settings from a previous application version. The saved Upgraded flag
            // stops this from repeating.
            if (Properties.Settings.Default.Upgraded == false)
            {
                Status = "Anwendungseinstellungen werden aktualisiert.";
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.Upgraded = true;
                Properties.Settings.Default.Save();
            }

            Progress = 10;
            Status = "Plugin-Verzeichnis wird analysiert.";
            var files = GetFiles().ToArray();
            Progress = 20;

            Status = "Assemblies werden analysiert.";
            var assemblies = GetAssemblies(files).ToArray();
            Progress = 40;

            Status = "Plugins werden analysiert.";
            var types = GetTypes(assemblies).ToArray();
            Progress = 60;

            Status = "Plugins werden geladen.";
            return GetPlugins(types);
        }

        private void SetRequiredPlugins(KernelInterface.IPlugin plugin)
        {
            foreach (PropertyInfo pi in plugin.GetType().GetProperties().Where(IsRequirement))
            {
                var requiredType = pi.PropertyType;
                // Takes the first implementing plugin in list order. CanInit has already confirmed
                // one exists; if none did, First would throw and InitPlugins would record the
                // error.
                var value = this._plugins.First(p => requiredType.IsAssignableFrom(p.GetType()));

                pi.SetValue(plugin, value, null);
            }
        }

        private void RunPlugins(IEnumerable<KernelInterface.IPlugin> plugins)
        {
            Progress = 100;
            Status = "Plugins werden gestartet.";

            OnLoadPluginsCompleted();

            this.InitPlugins(plugins.ToList());

            this.StartPlugins();

            // If Stop was called during initialization, ends this thread's message loop.
            if (this._canceled)
            {
                Application.ExitThread();
            }
        }

        private void StartPlugins()
        {
            List<KernelInterface.IPlugin> plugins;

            lock (this._plugins)
            {
                plugins = new List<KernelInterface.IPlugin>(this._plugins);
            }

            foreach (KernelInterface.IPlugin plugin in plugins)
            {
                StartPlugin(plugin);
            }
        }

        /// <summary>
        /// Traces each plugin's exception so the remaining plugins still start.
        /// </summary>
        private static void StartPlugin(KernelInterface.IPlugin plugin)
        {
            try
            {
                plugin.Start();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        #endregion Methods
    }
}
