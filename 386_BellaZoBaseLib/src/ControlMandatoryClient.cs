/*
 * Wraps a number/name/description child control and two short-format date pickers, one for a
 * finish date and one for a lock date, into one control. Most properties pass straight through to
 * the child control, while the date properties drop the time of day and keep values at or above
 * the picker's lowest supported date. Edits in any of the three inner controls end in a call to
 * OnChanged, so a listener on this control hears one notification per change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.Lib
{
  public partial class ControlMandatoryClient : ControlStandard, BellaZo.MelnoFen.Lib.Interfaces.IControlDisplayTags
  {
    #region  Initialization and termination

    public ControlMandatoryClient()
    {
      // Creates the child controls and wires their Changed and ValueChanged handlers; every
      // property below reads these fields, so they are unusable before this runs.
      InitializeComponent();
    }

    #endregion Initialization and termination

    #region  Public

    #region  Properties

    [Category("Data")]
    [DefaultValue("")]
    public string MandatoryClientDescription
    {
      get
      {
        return _controlNumberNameDescription.DisplayDescription;
      }

      set
      {
        _controlNumberNameDescription.DisplayDescription = value;
      }
    }


    /// <summary>
    /// Read-only: there is no setter, so tags can only be supplied through DisplayTags or the child
    /// control.
    /// </summary>
    public string MandatoryClientDescriptionTagsIncluded
    {
      get
      {
        return _controlNumberNameDescription.DescriptionTagsIncluded;
      }
    }


    /// <summary>
    /// Write-only: it forwards the id to the child and offers no getter.
    /// </summary>
    [Browsable(false)]
    public int MandatoryClientId
    {
      set
      {
        _controlNumberNameDescription.Id = value;
      }
    }


    [Category("Data")]
    [DefaultValue("")]
    public string MandatoryClientName
    {
      get
      {
        return _controlNumberNameDescription.DisplayName;
      }

      set
      {
        _controlNumberNameDescription.DisplayName = value;
      }
    }


    [Category("Data")]
    [DefaultValue("")]
    public string MandatoryClientNumber
    {
      get
      {
        return _controlNumberNameDescription.DisplayNumber;
      }

      set
      {
        _controlNumberNameDescription.DisplayNumber = value;
      }
    }


    [Browsable(false)]
    public DateTime MandatoryClientDateFinish
    {
      get
      {
        // Only the date part is returned, so two pickers showing the same day compare equal
        // whatever time they hold.
        return _dateTimePickerFinish.Value.Date;
      }

      set
      {        
        // Values below DateTimePicker.MinimumDateTime, such as DateTime.MinValue, become that
        // minimum. Any other value is stored at midnight, so 14:30 on a given day becomes 00:00 on
        // that day.
        _dateTimePickerFinish.Value = value.Date < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value.Date;
      }
    }


    [Browsable(false)]
    public DateTime MandatoryClientDateLock
    {
      get
      {
        return _dateTimePickerLock.Value.Date;
      }

      set
      {        
        _dateTimePickerLock.Value = value.Date < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value.Date;
      }
    }


    [DefaultValue(false)]
    public virtual bool ReadOnly
    {
      get
      {
        return _controlNumberNameDescription.ReadOnly;
      }

      set
      {
        _controlNumberNameDescription.ReadOnly = value;
      }
    }


    public string DisplayTags
    {
      get
      {
        return _controlNumberNameDescription.DisplayTags;
      }

      set
      {
        _controlNumberNameDescription.DisplayTags = value;
      }
    }


    public bool ReadOnlyFinish
    {
      get
      {
        // Read-only here means the picker is disabled, so the getter and setter both invert
        // Enabled.
        return !_dateTimePickerFinish.Enabled;
      }

      set
      {
        _dateTimePickerFinish.Enabled = !value;
      }
    }


    public bool ReadOnlyLock
    {
      get
      {
        return !_dateTimePickerLock.Enabled;
      }

      set
      {
        _dateTimePickerLock.Enabled = !value;
      }
    }


    #endregion Properties

    #region  Events

    public event EventHandler DemandEditTags
    {
      add
      {
        _controlNumberNameDescription.DemandEditTags += value;
      }

      remove
      {
        _controlNumberNameDescription.DemandEditTags -= value;
      }
    }

    /// <summary>
    /// All three inner controls share the same route to OnChanged.
    /// </summary>
    private void _control_Changed(object sender, EventArgs e)
    {
      OnChanged();
    }

    private void _dateTimePickerFinish_ValueChanged(object sender, EventArgs e)
    {
      OnChanged();
    }

    private void _dateTimePickerLock_ValueChanged(object sender, EventArgs e)
    {
      OnChanged();
    }


    #endregion Events

    #region  Methods

    public void Clear()
    {
      _controlNumberNameDescription.Clear();
      // Moving a picker to its minimum can raise ValueChanged and therefore OnChanged during
      // Clear.
      _dateTimePickerFinish.Value = DateTimePicker.MinimumDateTime;
      _dateTimePickerLock.Value = DateTimePicker.MinimumDateTime;
    }


    /// <summary>
    /// Only the child control is checked; neither date affects the result.
    /// </summary>
    public bool IsSufficient()
    {
      return _controlNumberNameDescription.IsSufficient();
    }


    #endregion Methods

    #endregion Public
  }
}
