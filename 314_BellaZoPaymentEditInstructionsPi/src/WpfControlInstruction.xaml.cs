/*
 * Displays an instruction's money amounts in five text boxes, formatting each through a converter
 * built from the bound view model's accounting unit. When the data context changes, the control
 * moves its property-change subscription from the old context to the new one and rebuilds the
 * bindings. A later AccountingUnit change rebuilds them again. A button lets the user ask the view
 * model to reset the purpose.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml.Serialization;

namespace BellaZo.Payment.EditInstructionsPipe {
  /// <summary>Interaktionslogik für WpfControlInstruction.xaml</summary>
  public partial class WpfControlInstruction : System.Windows.Controls.UserControl {
    public WpfControlInstruction() {
      InitializeComponent();
    }

    void UpdateConverter()
    {
      var vm = DataContext as ViewModelInstruction;
      // A context that is not a ViewModelInstruction leaves the existing bindings untouched.
      if (vm == null)
        return;
      // One converter, tied to the current accounting unit, is shared by all five bindings, so a
      // unit change needs new bindings.
      var v = new AccountingUnitDecimalToStringValueConverter(vm.AccountingUnit);
      _textBoxSubtotal .SetBinding(TextBox.TextProperty, new Binding("Subtotal" ) { Converter = v });
      _textBoxClearing .SetBinding(TextBox.TextProperty, new Binding("Clearing" ) { Converter = v });
      _textBoxRemaining.SetBinding(TextBox.TextProperty, new Binding("Remaining") { Converter = v });
      _textBoxPaying   .SetBinding(TextBox.TextProperty, new Binding("Paying"   ) { Converter = v });
      _textBoxDiscount .SetBinding(TextBox.TextProperty, new Binding("Discount" ) { Converter = v });
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if(e.OldValue is INotifyPropertyChanged) {
        (e.OldValue as INotifyPropertyChanged).PropertyChanged -= vm_PropertyChanged;
        UpdateConverter();
      }
      if(e.NewValue is INotifyPropertyChanged) {
        (e.NewValue as INotifyPropertyChanged).PropertyChanged += vm_PropertyChanged;
        UpdateConverter();
      }
    }

    private void _buttonResetPurpose_Click(object sender, RoutedEventArgs e)

    {
      // The direct cast throws if the context is not a ViewModelInstruction.
      var vm = (ViewModelInstruction)DataContext;

      vm.ResetPurpose();
    }

    private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only this exact property name triggers a rebuild.
      if (e.PropertyName=="AccountingUnit")
        UpdateConverter();
    }
  }
}
