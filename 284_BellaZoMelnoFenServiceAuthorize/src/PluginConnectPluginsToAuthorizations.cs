using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.ServiceAuthorize
{
    /// <summary>
    /// Registers permission definitions declared on plugin classes and connects plugin methods
    /// marked AfterAuthorizationChanged so they are called whenever their permission changes.
    /// </summary>
    public class PluginConnectPluginsToAuthorizations : Plugin
    {
        [RequirementAttribute]
        public IPluginAuth PluginAuth { get; set; }

        [RequirementAttribute]
        public IPluginMenu PluginMenu { get; set; }

        public override void Start()
        {
            foreach (IPlugin plugin in Kernel.GetPlugins<IPlugin>())
            {
                CreateAuthorizations(plugin);
                CreateCallbackMethods(plugin);
            }
        }

        #region MultipleMethods

        #region Authorization

        /// <summary>
        /// Nimmt zur Registrierung in der PluginAuth alle AuthorizationItemAttribute aus dem übergeben IPlugin und ruft PluginAuth mit ihnen auf.
        /// </summary>
        private void CreateAuthorizations(IPlugin plugin)
        {
            var attributes = GetAuthorizationItemAttributes(plugin);
            // Sorted by Level and then Path so definitions are registered in a fixed order
            // regardless of attribute order.
            var orderedAttributes = attributes.OrderBy(a => a.Level).ThenBy(a => a.Path);
            foreach (AuthorizationItemAttribute item in orderedAttributes)
            {
                string path = item.Path;
                PluginAuth.Define(path, item.Caption, item.Description);
            }
        }
        #endregion

        #region callback

        /// <summary>
        /// Initiiert alle Registrierungen beim PluginMenu und PluginAuth.
        /// </summary>
        private void CreateCallbackMethods(IPlugin plugin)
        {
            // SingleOrDefault throws if a class carries more than one MenuItemFormAttribute.
            var menuItemFormAttribute = (MenuItemFormAttribute)plugin.GetType().GetCustomAttributes(typeof(MenuItemFormAttribute), false).SingleOrDefault();

            foreach (MethodInfo method in plugin.GetType().GetMethods())
            {
                CreateCallbackMethods(plugin, menuItemFormAttribute, method);
            }
        }

        /// <summary>
        /// Mit der Methode von übergebenen Plugin zu übergebener Methode werden beim PluginMenu sowie PluginAuth Einträge erstellt bzw. aktualisiert.
        /// </summary>
        private void CreateCallbackMethods(IPlugin plugin, MenuItemFormAttribute menuItemFormAttribute, MethodInfo method)
        {
            // A method taking only a bool is called directly. A method taking a bool and the
            // plugin's form is called for every open form of the menu entry, and again before each
            // new form is shown.
            if (IsCallbackMethod(method))
            {
                AfterAuthorizationChangedAttribute afterAuthorizationChanged = GetAfterAuthorizationChangedAttribute(method);
                string pathAccess = afterAuthorizationChanged.Path;
                PluginAuth.Define(pathAccess, (a, e) => Call(plugin, method, pathAccess));
                return;
            }
            if ((menuItemFormAttribute != null) && IsCallbackMethodForMenuItemForm(method, menuItemFormAttribute.Form))
            {
                AfterAuthorizationChangedAttribute afterAuthorizationChanged = GetAfterAuthorizationChangedAttribute(method);
                string pathAccess = afterAuthorizationChanged.Path;
                PluginAuth.Define(pathAccess, (a, e) => CallbackOpenForms(pathAccess, menuItemFormAttribute.Path, plugin, method));
                PluginMenu.RegisterBeforeShow(menuItemFormAttribute.Path, f => Call(plugin, method, pathAccess, f));
                return;
            }
        }

        /// <summary>
        /// Hilfsmethode des MelnoFen Framework welche zur Formularregistrierung beim PluginMenu nötig ist.
        /// </summary>
        private void CallbackOpenForms(string pathAuth, string pathMenu, IPlugin plugin, MethodInfo method)
        {
            // Access is read once and the same value is passed to every open form.
            var access = PluginAuth.Access(pathAuth);
            foreach (Form form in PluginMenu.GetShownForms(pathMenu))
            {
                Call(plugin, method, access, form);
            }
        }

        /// <summary>
        /// Aufruf der zugehörigen Methode mit den nötigen Parametern.
        /// </summary>
        private static void Call(IPlugin plugin, MethodInfo methodInfo, bool access)
        {
            object[] parameters = { access };
            methodInfo.Invoke(plugin, parameters);
        }

        /// <summary>
        /// Aufruf der zugehörigen Methode mit den nötigen Paramtern.
        /// </summary>
        private void Call(IPlugin plugin, MethodInfo method, string pathAccess)
        {
            Call(plugin, method, PluginAuth.Access(pathAccess));
        }

        /// <summary>
        /// Aufruf der zugehörigen Methode mit den nötigen Parametern.
        /// </summary>

        private void Call(IPlugin plugin, MethodInfo methodInfo, string pathAccess, Form form)
        {
            Call(plugin, methodInfo, PluginAuth.Access(pathAccess), form);
        }


        /// <summary>
        /// Aufruf der zugehörigen Methode mit den nötigen Parametern.
        /// </summary>
        private void Call(IPlugin plugin, MethodInfo methodInfo, bool access, Form form)
        {
            object[] parameters = new object[2];
            // The bool may come first or second in the signature; IsCallbackMethodForMenuItemForm
            // ensures exactly one bool and one form parameter. For example, (Form f, bool b) gives
            // index 1 and inverseIndex 0.
            int index = methodInfo.GetParameters()[0].ParameterType == typeof(bool) ? 0 : 1;
            int inverseIndex = 1 - index;
            parameters[index] = access;
            parameters[inverseIndex] = form;

            // Forms without a handle yet, or already on the UI thread, are called directly.
            // Otherwise the call is moved onto the form's thread, as Windows Forms controls must
            // only be used from the thread that created them.
            if (form.IsHandleCreated && form.InvokeRequired)
            {
                form.Invoke((MethodInvoker)delegate { methodInfo.Invoke(plugin, parameters); });
                return;
            }

            methodInfo.Invoke(plugin, parameters);
        }

        #endregion

        #region GetTypes

        private static IEnumerable<AuthorizationItemAttribute> GetAuthorizationItemAttributes(IPlugin plugin)
        {
            return plugin.GetType().GetCustomAttributes(typeof(AuthorizationItemAttribute), false).Cast<AuthorizationItemAttribute>();
        }

        private AfterAuthorizationChangedAttribute GetAfterAuthorizationChangedAttribute(MethodInfo method)
        {
            return (AfterAuthorizationChangedAttribute)method.GetCustomAttributes(typeof(AfterAuthorizationChangedAttribute), false).SingleOrDefault();
        }

        #endregion

        #region Tests

        /// <summary>
        /// Tests if a method is a callback method.
        /// </summary>
        /// <param name="methodInfo">Method a MethodInfo of the method to test.</param>
        /// <returns>True if the method is a callback method.</returns>
        private bool IsCallbackMethod(MethodInfo methodInfo)
        {
            if (methodInfo.GetParameters().Count() != 1)
            {
                return false;
            }
            if (methodInfo.GetParameters()[0].ParameterType != typeof(bool))
            {
                return false;
            }

            return GetAfterAuthorizationChangedAttribute(methodInfo) != null;
        }

        /// <summary>
        /// Tests if a method is a callback method for a menu item form.
        /// Checks if all CallbackRequirements are fullfilled (number of arguments, type of argument).
        /// </summary>
        /// <param name="methodInfo">MethodInfo of the method to test.</param>
        /// <param name="typeForm"> Type of the Form ton be checkt for.</param>
        /// <returns>True if the method is a callback method.</returns>
        private bool IsCallbackMethodForMenuItemForm(MethodInfo methodInfo, Type typeForm)
        {
            if (methodInfo.GetParameters().Count() != 2)
            {
                return false;
            }
            // Requiring exactly one bool and one form-compatible parameter rules out a form
            // parameter that also matches bool, and two form parameters.
            if (methodInfo.GetParameters().Count(p => p.ParameterType == typeof(bool)) != 1)
            {
                return false;
            }
            if (methodInfo.GetParameters().Count(p => typeForm.IsAssignableFrom(p.ParameterType)) != 1)
            {
                return false;
            }

            return GetAfterAuthorizationChangedAttribute(methodInfo) != null;
        }


        #endregion

        #endregion
    }
}
