/*
 * Keeps the selected open-item view synchronized in both directions with an ISettingOpenItemView
 * control, storing values through TemplateModel's Get and Set.
 */
using System.Runtime.CompilerServices;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using System.ComponentModel;

namespace BellaZo.Base.ReportsLib
{
  public class ViewModelToolStripOpenItemView : TemplateModel
  {
    public ISettingOpenItemView Control
    {
      get => Get(() => Control);
      set
      {
        // When a new control is accepted, the model adopts its current view and subscribes to its
        // PropertyChanged.
        if (Set(value, () => Control))
        {
          var control = Control;
          if (control != null)
          {
            CurrentView = control.CurrentView;
            control.PropertyChanged += Control_PropertyChanged;
          } 
        }
      }
    }

    public OpenItemView CurrentView
    {
      get => Get(() => CurrentView);
      set
      {
        // Pushes the view to the control only when Set reports a change.
        if (Set(value, () => CurrentView))
        {
          var control = Control;
          if (control != null)
          {
            control.CurrentView = CurrentView;
          } 
        }
      }
    }
    private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "CurrentView")
      {
        // Reads the value from Control rather than from the sender.
        CurrentView = Control.CurrentView;
      }
    }
  }
}
