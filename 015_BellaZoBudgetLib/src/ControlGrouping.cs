/*
 * A user control for choosing a grouping mode with three radio buttons (none, separate, single).
 * In single mode the user also picks a group from a combo box, which is enabled only while that
 * mode is checked. Checking a button or changing the combo box calls OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib;

public partial class ControlGrouping : ControlStandard
  {
  public ControlGrouping()
    {
    InitializeComponent();

    // All three buttons share one handler. A switch fires it once for the button being unchecked
    // and once for the button being checked, and only the checked one calls OnChanged.
    _radioButtonNone.CheckedChanged += _radioButtonX_CheckedChanged;
    _radioButtonSeparate.CheckedChanged += _radioButtonX_CheckedChanged;
    _radioButtonSingle.CheckedChanged += _radioButtonX_CheckedChanged;
    _comboBoxGroup.Changed += (_, _) => OnChanged();

    // The designer checks None by default, so this leaves the combo box disabled at start.
    UpdateComboBox();
    }

  public Group? Group { get => (Group?)_comboBoxGroup.Selected; set => _comboBoxGroup.Selected = value; }

  public GroupingType Selected
    {
    get
      {
      if (_radioButtonNone.Checked)
        {
        return GroupingType.None;
        }

      if (_radioButtonSeparate.Checked)
        {
        return GroupingType.Separate;
        }

      if (_radioButtonSingle.Checked)
        {
        return GroupingType.Single;
        }

      return GroupingType.None;
      }
    set
      {
      _radioButtonNone.Checked = value == GroupingType.None;
      _radioButtonSeparate.Checked = value == GroupingType.Separate;
      _radioButtonSingle.Checked = value == GroupingType.Single;
      }
    }

  private void _radioButtonX_CheckedChanged(object? sender, EventArgs e)
    {
    RadioButton rb = (RadioButton)sender!;

    UpdateComboBox();

    if (rb.Checked)
      {
      OnChanged();
      }
    }

  private void UpdateComboBox() => _comboBoxGroup.Enabled = _radioButtonSingle.Checked;

  public void AddRange(IEnumerable<Group> groups) => _comboBoxGroup.Add(groups);

  public void Clear()
    {
    _comboBoxGroup.Clear();
    // This resets the control to None and re-enables that button, undoing
    // SetEnabledRadioButtonNone(false).
    Selected = GroupingType.None;
    _radioButtonNone.Enabled = true;
    }

  public void SetEnabledRadioButtonNone(bool enabled)
    {
    // Switching to Separate first keeps a disabled button from remaining the current choice. The
    // switch raises OnChanged through the shared handler.
    if (_radioButtonNone.Checked && !enabled)
      {
      _radioButtonSeparate.Checked = true;
      }

    _radioButtonNone.Enabled = enabled;
    }
  }
