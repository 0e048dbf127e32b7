using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.MdiApp
{
  public class MenuItemFormConfiguration
  {
    /// <summary>
    /// The method to be invoked after the form had been closed.
    /// </summary>
    private readonly MethodInfo _afterClose;

    /// <summary>
    /// The method to be invoked before the form had been shown.
    /// </summary>
    private readonly MethodInfo _beforeShow;

    /// <summary>
    /// The plugin to search for the above two methods.
    /// </summary>
    private readonly IPlugin _plugin;

    /// <summary>
    /// Private so that instances come only from TryParse, after the hook signatures have been
    /// checked.
    /// </summary>
    private MenuItemFormConfiguration(IPlugin plugin, Type typeForm, string path, uint maxOpen, bool dialog, MethodInfo beforeShow, MethodInfo afterClose)
    {
      _plugin = plugin;
      _beforeShow = beforeShow;
      _afterClose = afterClose;

      Dialog = dialog;
      MaxOpen = maxOpen;
      Path = path;
      TypeForm = typeForm;
    }

    /// <summary>
    /// Gets the flag weather the form shall be show as non modal
    /// dialog after the corresponding menu item has been clicked.
    /// </summary>
    public bool Dialog { get; private set; }

    /// <summary>
    /// Gets the maximum instances to be open for a form of type <see cref="TypeForm"/> in
    /// parallel.
    /// </summary>
    public uint MaxOpen { get; private set; }

    /// <summary>
    /// The menu item's path.
    /// </summary>
    public string Path { get; private set; }

    /// <summary>
    /// The type of the form.
    /// </summary>
    public Type TypeForm { get; private set; }

    /// <summary>
    /// Invokes the method to be called after the form had been closed.
    /// </summary>
    /// <param name="form">the form that had been closed</param>
    public void AfterClose(Form form)
    {
      if (form == null)
      {
        throw new ArgumentNullException("form");
      }

      // Hooks only receive instances of TypeForm or a subclass, matching the check IsFormMethod
      // made when parsing.
      if (!TypeForm.IsAssignableFrom(form.GetType()))
      {
        throw new ArgumentException("Unzulässiger Formulartyp", "form");
      }

      if (_afterClose != null)
      {
        // Hook is marshalled to the form's UI thread when called from another thread; without a
        // handle, Invoke cannot be used, so the call runs directly.
        if (form.IsHandleCreated && form.InvokeRequired)
        {
          form.Invoke((MethodInvoker)(() => this._afterClose.Invoke(_plugin, new object[] { form })));
        }
        else
        {
          _afterClose.Invoke(_plugin, new object[] { form });
        }
      }
    }

    /// <summary>
    /// Invokes the method to be called before the form had been shown.
    /// </summary>
    /// <param name="form">the form instance to be show</param>
    public void BeforeShow(Form form)
    {
      if (form == null)
      {
        throw new ArgumentNullException("form");
      }

      if (!TypeForm.IsAssignableFrom(form.GetType()))
      {
        throw new ArgumentException("Unzulässiger Formulartyp", "form");
      }

      if (_beforeShow != null)
      {
        if (form.IsHandleCreated && form.InvokeRequired)
        {
          form.Invoke((MethodInvoker)(() => this._beforeShow.Invoke(_plugin, new object[] { form })));
        }
        else
        {
          _beforeShow.Invoke(_plugin, new object[] { form });
        }
      }
    }

    /// <summary>
    /// Creates a new instance of <see cref="Form"/>>
    /// </summary>
    /// <returns>a new <see cref="Form"/> instance</returns>
    public Form CreateForm()
    {
      // TypeForm needs a public parameterless constructor; otherwise GetConstructor returns null
      // and the call throws.
      return (Form)TypeForm.GetConstructor(new Type[0]).Invoke(null);
    }

    /// <summary>
    /// Tries to parse the values from the <paramref name="plugin"/>.
    /// </summary>
    /// <param name="plugin">The plugin where te values shall be gathered from</param>
    /// <param name="configuration">Tthe outputted configuration</param>
    /// <returns>Flag weather parsing is successfull</returns>
    public static bool TryParse(IPlugin plugin, out MenuItemFormConfiguration configuration)
    {
      configuration = null;
      // SingleOrDefault throws when more than one MenuItemFormAttribute is found on the plugin
      // type.
      var attribute =
          plugin.GetType()
              .GetCustomAttributes(typeof(MenuItemFormAttribute), false)
              .Cast<MenuItemFormAttribute>()
              .SingleOrDefault();

      if (attribute == null)
      {
        return false;
      }

      string path = attribute.Path;
      bool dialog = attribute.Dialog;
      uint maxOpen = attribute.MaxOpen;
      Type typeForm = attribute.Form;

      MethodInfo[] methods = plugin.GetType().GetMethods();

      // Only the first public method carrying the attribute is used; GetMethods without flags
      // returns public members only.
      MethodInfo beforeShow =
          methods.FirstOrDefault(m => m.GetCustomAttributes(typeof(MenuItemFormBeforeShowAttribute), false).Any());

      // A hook that is marked but has the wrong signature makes the whole configuration fail, not
      // just that hook.
      if (beforeShow != null &&
          !IsFormMethod(beforeShow, typeForm))
      {
        return false;
      }

      MethodInfo afterClose =
          methods.FirstOrDefault(m => m.GetCustomAttributes(typeof(MenuItemFormAfterCloseAttribute), false).Any());

      if (afterClose != null &&
          !IsFormMethod(afterClose, typeForm))
      {
        return false;
      }

      configuration = new MenuItemFormConfiguration(plugin, typeForm, path, maxOpen, dialog, beforeShow, afterClose);
      return true;
    }

    private static bool IsFormMethod(MethodInfo info, Type typeForm)
    {
      if (!info.IsPublic)
      {
        return false;
      }

      var parameters = info.GetParameters();

      // Hooks are called with exactly one argument, the form instance.
      if (parameters.Count() != 1)
      {
        return false;
      }

      // Parameter must accept the configured form type, for example a Form parameter accepts any
      // subclass.
      return parameters[0].ParameterType.IsAssignableFrom(typeForm);
    }
  }
}
