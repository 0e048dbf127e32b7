/*
 * Builds and drives the menu of the main MDI window for a plugin host. Init creates and shows the
 * single main form and defines the Window menu. Callers then add nodes with Define and Register,
 * and Start turns those nodes, plugin MenuItem attributes and form configurations into menu items,
 * adding them level by level so each parent exists before its children. A click either calls the
 * node's function or opens the form configured for that path. Open forms are tracked per path so
 * that disabling a path can close them and MaxOpen can cap them. Start must follow Init, because
 * it reads the main form's menu strip.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.MdiApp
{
    public sealed class PluginMenu : Plugin, IPluginMenu, IPluginFunctionExtensible, IPluginMdi
    {
        #region Methods

        /// <summary>
        /// Used once, in Init; the return value is ignored.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SystemParametersInfo(int uAction, int uParam, int lpvParam, int fuWinIni);

        #endregion

        #region Properties

        public FormStandard ActiveFormStandard { get; set; }

        /// <summary>
        /// Null until a FormMain instance exists, which Init ensures.
        /// </summary>
        public Form MdiParent => FormMain.Singleton;

        #endregion

        #region Methods

        /// <summary>
        /// Delegates to the full overload with no description, image or shortcut.
        /// </summary>
        public void Define(string path, string caption)
        {
            PathNode.GetName(path);
            Define(path, caption, null, null, Keys.None);
        }

        public void Define(string path, string caption, string description) => Define(path, caption, description,
            null, Keys.None);

        /// <summary>
        /// Only the first definition of a path is kept; later calls with the same path are ignored.
        /// Nodes are only collected here and become menu items in Start, so definitions made after
        /// Start never appear.
        /// </summary>
        public void Define(string path, string caption, string description, Image image, Keys shortcutKeys)
        {
            if (_nodes.All(n => n.Path != path))
            {
                var node = new MenuNode(path, caption, description, image, true, shortcutKeys);
                _nodes.Add(node);
            }
        }

        /// <summary>
        /// Only forms whose window handle has been created count. ToList takes a snapshot, so
        /// callers can close forms while iterating.
        /// </summary>
        public IEnumerable<Form> GetShownForms(string path) =>
            GetForms(path).Where(form => form.IsHandleCreated).ToList();

        public override void Init()
        {
            // Switches keyboard cues on through the SPI_SETKEYBOARDCUES action and broadcasts the
            // settings change.
            SystemParametersInfo(_SPI_SETKEYBOARDCUES, 0, 1, _SPIF_SENDWININICHANGE);

            // The constructor is relied on to set Singleton, because the following lines
            // dereference it.
            if (FormMain.Singleton == null)
            {
                new FormMain();
            }
            // Closing the main window stops the kernel, unless an earlier handler set Cancel.
            FormMain.Singleton.Closing += FormMain_Closing;
            FormMain.Singleton.Show();
            // This node later becomes the MDI window list in BuildMenuFromNodes.
            Define("/zz_windows", Resources.MenuCaptionWindow);
        }

        public void Register(string path, IPluginFunction function)
        {
            // The caption comes from PathNode.GetName and is passed on in the rank slot.
            var caption = PathNode.GetName(path);
            Register(path, caption, function);
        }

        public void Register(string path, string rank, IPluginFunction function)
        {
            // A duplicate path is ignored, so the first registered function wins.
            if (_nodes.None(n => n.Path == path))
            {
                var node = new MenuNode(path, function);
                _nodes.Add(node);
            }
        }

        /// <summary>
        /// Actions accumulate per path and run in registration order for every form opened for that
        /// path, after the configuration's own BeforeShow.
        /// </summary>
        public void RegisterBeforeShow(string path, Action<Form> beforeShow)
        {
            Condition.ArgumentIsNotNull(path, nameof(path));
            Condition.ArgumentIsNotNull(beforeShow, nameof(beforeShow));

            if (!_beforeShow.TryGetValue(path, out var actions))
            {
                actions = new List<Action<Form>>();
                _beforeShow.Add(path, actions);
            }
            actions.Add(beforeShow);
        }

        public void SetBoundsToVisibleScreen()
        {
            FormMain.Singleton.SetBoundsToVisibleScreen();
        }

        /// <summary>
        /// Can be called from any thread.
        /// </summary>
        public void SetEnabled(string path, bool enabled)
        {
            if (FormMain.Singleton.InvokeRequired)
            {
                // Marshal call to the Main Thread if necessary.
                FormMain.Singleton.Invoke(new MethodInvoker(() => UpdateMenuItemAndShownForms(path, enabled)));
            }
            else
            {
                UpdateMenuItemAndShownForms(path, enabled);
            }
        }

        public void SetMainFormInfo(KeyValuePair<string, string> info)
        {
            FormMain.Singleton.SetInfo(info);
        }

        public override void Start()
        {
            // Nodes go first because BuildMenuFromNodes assigns the menu strip the builder needs.
            // The click handler is attached only after all items and configurations exist.
            BuildMenuFromNodes();
            BuildMenuFromAttributes();
            ReadMenuFormAttributes();
            _menuBuilder.ItemClicked += _menuBuilder_ItemClicked;
        }

        private void _menuBuilder_ItemClicked(object sender, TypedEventArgs<string> e)
        {
            var path = e.Argument;
            // A function node takes priority over a form configuration with the same path.
            // SingleOrDefault throws if more than one entry shares the path.
            var node = _nodes.SingleOrDefault(n => n.Path == path);
            if (node?.Function != null)
            {
                // The function receives an empty argument list.
                node.Function.Call(new System.Collections.ArrayList());
            }
            else
            {
                var configuration = _configurations.SingleOrDefault(c => c.Path == path);
                if (configuration != null && configuration.TypeForm != null)
                {
                    ShowForm(configuration);
                }
            }
        }

        private void AddMenuItem(string path, string caption, string description, Image image, Keys shortCutKeys)
        {
            // An item is added only when its parent path is already in the builder, so
            // "/file/open" needs "/file" first. Otherwise the item is skipped and only a trace
            // line is written.
            var parentPath = PathNode.GetParentPath(path);
            if (_menuBuilder.Contains(parentPath))
            {
                _menuBuilder.AddMenuItem(path, caption, description, image, shortCutKeys);
            }
            else
            {
                Trace.WriteLine("Menüpunkt " + path + " konnte nicht angelegt werden, weil der Elternmenüpunkt "
                                + parentPath + " nicht angelegt ist.");
            }
        }

        private void BeforeShow(string path, Form form)
        {
            // Does nothing when no actions are registered for the path.
            if (_beforeShow.ContainsKey(path))
            {
                foreach (var action in _beforeShow[path])
                {
                    action.Invoke(form);
                }
            }
        }

        private void BuildMenuFromAttributes()
        {
            // Sorting by Level before Path adds shallower items, the parents, before deeper ones.
            foreach (var attribute in Kernel
                .GetPlugins<IPlugin>()
                .SelectMany(GetMenuItemAttributes)
                .OrderBy(a => a.Level)
                .ThenBy(a => a.Path))
            {
                AddMenuItem(attribute.Path, attribute.Caption, attribute.Description, attribute.Image,
                    attribute.Shortcut);
            }
        }

        private void BuildMenuFromNodes()
        {
            _menuBuilder.MenuStrip = FormMain.Singleton.MainMenuStrip;

            // Levels are processed in ascending order. Within a level, items are sorted by Group,
            // then Path, then Caption.
            foreach (var group in _nodes
                .GroupBy(n => n.Level)
                .OrderBy(ng => ng.Key))
            {
                foreach (var node in group
                    .OrderBy(n => n.Group)
                    .ThenBy(n => n.Path)
                    .ThenBy(n => n.Caption))
                {
                    var caption = node.Caption;
                    AddMenuItem(node.Path, caption, node.Description, node.Image, node.ShortcutKeys);
                    if (node.Path == "/zz_windows")
                    {
                        // Makes the Window item list the open MDI child forms.
                        FormMain.Singleton.MainMenuStrip.MdiWindowListItem =
                            _menuBuilder.GetMenuItem(node.Path);
                    }
                    // Only function nodes get their enabled state copied now and kept in sync
                    // through EnabledChanged.
                    if (node.Function != null)
                    {
                        UpdateMenuItemForNode(node);
                        RegisterFunctionEvents(node);
                    }
                }
            }
        }

        /// <summary>
        /// Removing the form from its path's list keeps the MaxOpen count and GetShownForms
        /// accurate. Then the configuration gets its AfterClose call.
        /// </summary>
        private void Closed(MenuItemFormConfiguration configuration, Form form)
        {
            form.Closed -= (a, c) => Closed(configuration, form);
            GetForms(configuration.Path).Remove(form);
            configuration.AfterClose(form);
        }

        private void FormMain_Closing(object sender, CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                Kernel.Stop();
            }
        }

        private List<Form> GetForms(string path)
        {
            // The stored list is created on first use and returned itself, so callers that add or
            // remove forms change the tracking directly.
            if (!_forms.TryGetValue(path, out var forms))
            {
                forms = new List<Form>();
                _forms.Add(path, forms);
            }
            return forms;
        }

        /// <summary>
        /// With inherit set to false, only attributes declared directly on the plugin's own type
        /// are read.
        /// </summary>
        private static IEnumerable<MenuItemAttribute> GetMenuItemAttributes(IPlugin plugin) =>
            plugin.GetType().GetCustomAttributes(typeof(MenuItemAttribute), false)
            .Cast<MenuItemAttribute>();

        private void ReadMenuFormAttributes()
        {
            foreach (var plugin in Kernel.GetPlugins<IPlugin>())
            {
                // Plugins without a parsable form configuration are skipped.
                if (MenuItemFormConfiguration.TryParse(plugin, out var configuration))
                {
                    _configurations.Add(configuration);
                }
            }
        }

        private void RegisterFunctionEvents(MenuNode node)
        {
            // EnabledChanged may be raised on any thread; UpdateMenuItemForNode marshals to the UI
            // thread when needed.
            node.Function.EnabledChanged += (object sender, EventArgs args) => { UpdateMenuItemForNode(node); };
        }

        private void ShowForm(MenuItemFormConfiguration configuration)
        {
            var forms = GetForms(configuration.Path);

            Func<Form, bool> PredFormType = form => form.GetType() == configuration.TypeForm;

            // A MaxOpen of zero or less means no limit. Example: with MaxOpen 1 and one form of
            // that type open, the count equals 1, so the existing form is brought to the front and
            // no new one is created.
            if (configuration.MaxOpen > 0 &&
                forms.Count(PredFormType) == configuration.MaxOpen)
            {
                Trace.WriteLine(
                    string.Format("Es kann kein weiteres Formular {0} geöffnet werden, es sind bereits {1}" +
                                  " Formulare geöffnet.",
                    configuration.Path, configuration.MaxOpen));

                forms.First(PredFormType).BringToFront();
                return;
            }

            // TypeForm needs a public parameterless constructor.
            var form = (Form)configuration.TypeForm.GetConstructor(new Type[] { }).Invoke(null);

            configuration.BeforeShow(form);
            BeforeShow(configuration.Path, form);

            // The form is tracked before it is shown. For a dialog, ShowDialog blocks until it
            // closes, and the Closed handler then removes it again.
            form.Closed += (a, c) => Closed(configuration, form);
            forms.Add(form);

            if (configuration.Dialog)
            {
                // Modal, owned by the main form.
                form.ShowDialog(FormMain.Singleton);
            }
            else
            {
                // Shown as an MDI child, so it appears in the Window list.
                form.MdiParent = FormMain.Singleton;
                form.Show();
            }
        }

        private void UpdateMenuItemAndShownForms(string path, bool enabled)
        {
            _menuBuilder.SetEnabled(path, enabled);

            // Disabling also closes the path's shown forms; enabling only re-enables the menu
            // item.
            if (!enabled)
            {
                // Close all open Forms: Make the decision whether really FormClosing might
                // be handled with the MenuItemFormConfiguration (Function).
                GetShownForms(path).ToList().ForEach(f => f.Close());
            }
        }

        private void UpdateMenuItemForNode(MenuNode node)
        {
            // Same marshalling as SetEnabled, because the caller may be an EnabledChanged handler
            // on another thread.
            if (FormMain.Singleton.InvokeRequired)
            {
                // Marshal call to the Main Thread if necessary.
                FormMain.Singleton.Invoke(new MethodInvoker(() => _menuBuilder.SetEnabled(node.Path, node.Function.Enabled)));
            }
            else
            {
                _menuBuilder.SetEnabled(node.Path, node.Function.Enabled);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The Win32 action code for setting keyboard cues, and the flag that broadcasts the
        /// change.
        /// </summary>
        private const int _SPI_SETKEYBOARDCUES = 0x100B;
        private const int _SPIF_SENDWININICHANGE = 0x2;
        /// <summary>
        /// Per-path actions that run before each form for that path is shown.
        /// </summary>
        private readonly Dictionary<string, List<Action<Form>>> _beforeShow = new Dictionary<string, List<Action<Form>>>();
        private readonly List<MenuItemFormConfiguration> _configurations = new List<MenuItemFormConfiguration>();
        /// <summary>
        /// Open forms per menu path, filled by ShowForm and pruned by Closed.
        /// </summary>
        private readonly Dictionary<string, List<Form>> _forms = new Dictionary<string, List<Form>>();
        private readonly ComponentMenuBuilder _menuBuilder = new ComponentMenuBuilder();
        /// <summary>
        /// Menu definitions collected before Start; the path is the identity.
        /// </summary>
        private readonly List<MenuNode> _nodes = new List<MenuNode>();

        #endregion
    }
}
