/*
 * A tool strip with a drop-down whose menu items set the open-item view on a view model. The model
 * forwards each choice to the assigned ISettingOpenItemView control and follows that control's
 * changes back. Both constructors run designer setup before wiring the click handlers, because the
 * menu items exist only after InitializeComponent.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.ReportsLib
{
  public partial class ToolStripOpenItemViewSelection : ToolStrip
  {
    private readonly ViewModelToolStripOpenItemView _viewModel = new ViewModelToolStripOpenItemView();

    public ToolStripOpenItemViewSelection()
    {
      InitializeComponent();
      InitializeAdditional();
    }

    public ToolStripOpenItemViewSelection(IContainer container)
    {
      // Registering with the container makes this strip part of the container's component set.
      container.Add(this);
      InitializeComponent();
      InitializeAdditional();
    }

    public ISettingOpenItemView Control
    {
      get => _viewModel.Control;
      set => _viewModel.Control = value;
    }

    /// <summary>
    /// Gives the enum name of the current view, not the menu item text.
    /// </summary>
    public string ViewCaption => _viewModel.CurrentView.ToString();

    private void InitializeAdditional()
    {
      _toolStripMenuItemOnlyClear.Click += (sender, e) => { _viewModel.CurrentView = OpenItemView.OnlyClear; };
      _toolStripMenuItemOnlySuggestions.Click += (sender, e) => { _viewModel.CurrentView = OpenItemView.OnlySuggestions; };
      _toolStripMenuItemOnlyNotClear.Click += (sender, e) => { _viewModel.CurrentView = OpenItemView.OnlyNotClear; };
      _toolStripMenuItemBalanceDifferentZero.Click += (sender, e) => { _viewModel.CurrentView = OpenItemView.BalanceDifferentZero; };
      _toolStripMenuItemBalanceDifferentZeroOrNotClear.Click += (sender, e) => { _viewModel.CurrentView = OpenItemView.BalanceDifferentZeroOrNotClear; };
    }
  }
}
