/*
 * Lets a user edit base settings held in a view model, which the designer binds to the fields, and
 * passes Save and Reset clicks on as DemandSave and DemandReset events for the host to handle.
 * Setting ViewModel fills the client combo box, selects the view model's current client and then
 * subscribes to its PropertyChanged. Each property change makes every binding re-read the view
 * model. The combo box has no data binding, so its selection is copied to and from the view model
 * by hand.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.EditBaseSettings
{
  public partial class ControlBaseSettings : ControlStandard
  {
    #region constructors

    public ControlBaseSettings()
    {
      InitializeComponent();

      _comboBoxBellaZoMandatoryClient.SelectedChanged += _comboBoxBellaZoMandatoryClient_SelectedChanged;
      _buttonSave.Click += ButtonSave_Click;
      _buttonCancel.Click += ButtonCancel_Click;
    }

    #endregion
    #region properties

    public ViewModelEditBaseSettings ViewModel
    {
      get => (ViewModelEditBaseSettings)_bindingSource.DataSource;
      set
      {
        // The data source must be set first, because SetupControlBellaZoMandatoryClient reads the
        // view model back through the getter.
        _bindingSource.DataSource = value;

        SetupControlBellaZoMandatoryClient();
        InitializeControlBellaZoMandatoryClient();

        // Subscribing last means the combo box setup above runs before this control reacts to the
        // view model's changes.
        value.PropertyChanged += ViewModel_PropertyChanged;
      }
    }

    #endregion
    #region methods

    private void ButtonCancel_Click(object sender, EventArgs e) => OnDemandReset();

    private void ButtonSave_Click(object sender, EventArgs e) => OnDemanSave();

    private void _comboBoxBellaZoMandatoryClient_SelectedChanged(object sender, EventArgs e)
    {
      // A selection that is not an IMandatoryClient is written as null, since the as cast yields
      // null.
      ViewModel.BellaZoMandatoryClient = _comboBoxBellaZoMandatoryClient.Selected as IMandatoryClient;
    }

    private void InitializeControlBellaZoMandatoryClient()
    {
      _comboBoxBellaZoMandatoryClient.Selected = ViewModel.BellaZoMandatoryClient;
    }

    private void OnDemanSave() => DemandSave?.Invoke(this, EventArgs.Empty);

    private void OnDemandReset() => DemandReset?.Invoke(this, EventArgs.Empty);

    private void SetupControlBellaZoMandatoryClient()
    {
      _comboBoxBellaZoMandatoryClient.Clear();
      _comboBoxBellaZoMandatoryClient.Add(ViewModel.BellaZoMandatoryClients);

      // The combo box row is shown only when the view model reports several clients; 24 matches
      // the designer's fixed row height.
      TableLayoutPanelExtension.SetRowsVisible(_tableLayoutPanelContent,
                                                _comboBoxBellaZoMandatoryClient,
                                                ViewModel.HasMultipleBellaZoMandatoryClients,
                                                24);
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Mono's binding source does not follow the view model's changes (as .NET's does): the
      // fields and buttons read the view model again.
      _bindingSource.ResetBindings(false);

      if (e.PropertyName == nameof(ViewModel.BellaZoMandatoryClient))
      {
        // Keeps the unbound combo box in step when the client changes elsewhere.
        InitializeControlBellaZoMandatoryClient();
      }
    }

    #endregion
    #region events

    public event EventHandler DemandReset;

    public event EventHandler DemandSave;

    #endregion
  }
}
