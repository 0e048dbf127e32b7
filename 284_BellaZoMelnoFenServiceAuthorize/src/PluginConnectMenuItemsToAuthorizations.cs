/*
 * Disables menu items whose authorizations the current user lacks, and keeps them up to date.
 * Start collects MenuItemAuthorizationAttribute from every plugin the kernel returns. Then, for
 * each distinct authorization path, it sets the enabled state of the linked menus at once and
 * registers a change handler with PluginAuth that repeats that update.
 */
using System.Collections.Generic;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using System.Linq;

namespace BellaZo.MelnoFen.ServiceAuthorize
{
    public class PluginConnectMenuItemsToAuthorizations : Plugin
    {
        private readonly List<MenuItemAuthorizationAttribute> _attributes = new List<MenuItemAuthorizationAttribute>();

        [RequirementAttribute]
        public IPluginAuth PluginAuth { get; set; }

        [RequirementAttribute]
        public IPluginMenu PluginMenu { get; set; }

        public override void Start()
        {
            foreach (IPlugin plugin in Kernel.GetPlugins<IPlugin>())
            {
                ParseAttributes(plugin);
            }
            RegisterForAuthorizations();
        }

        /// <summary>
        /// True when every attribute for this menu path grants access, each checked with its own
        /// Intermediate fallback. A menu path with no attributes yields true.
        /// </summary>
        private bool HasEachAccess(string menuItemPath)
        {
            foreach (MenuItemAuthorizationAttribute attribute in _attributes.Where(a => a.MenuPath == menuItemPath))
            {
                if (!PluginAuth.Access(attribute.AuthorizationPath, attribute.Intermediate))
                {
                    return false;
                }
            }
            return true;
        }

        private void ParseAttributes(IPlugin plugin)
        {
            IEnumerable<MenuItemAuthorizationAttribute> attribtues = plugin.GetType().GetCustomAttributes(typeof(MenuItemAuthorizationAttribute), false).Cast<MenuItemAuthorizationAttribute>();
            _attributes.AddRange(attribtues);
        }

        private void RegisterForAuthorizations()
        {
            foreach (string authorizationPath in _attributes.Select(a => a.AuthorizationPath).Distinct())
            {
                UpdateMenuItems(authorizationPath);
                PluginAuth.Define(authorizationPath, (a, e) => { UpdateMenuItems(authorizationPath); });
            }
        }

        /// <summary>
        /// Each affected menu path is rechecked against all of its attributes, because one menu may
        /// also depend on other authorization paths.
        /// </summary>
        private void UpdateMenuItems(string authorizationPath)
        {
            foreach (string MenuPath in _attributes.Where(a => a.AuthorizationPath == authorizationPath).Select(a => a.MenuPath).Distinct())
            {
                var access = HasEachAccess(MenuPath);
                PluginMenu.SetEnabled(MenuPath, access);
            }
        }
    }
}
