/*
 * Code-behind for a user control that only loads its XAML-defined layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

namespace BellaZo.Payment.EditInstructionsPipe {
  public partial class WpfControlInstructions : UserControl {
    public WpfControlInstructions() {
      InitializeComponent();
    }

  }
}
