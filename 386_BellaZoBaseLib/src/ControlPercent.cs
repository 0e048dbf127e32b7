using System;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
public partial class ControlPercent : BellaZo.MelnoFen.Lib.ControlStandard
{
	/*
	**	Constructors
	*/
	public					ControlPercent()
		{
		InitializeComponent();
		}
	
	/*
	**	Properties
	*/
	public bool				Selected
		{get
			{
			// This is true by default, because the designer checks the split button.
			return _radioButtonSplit.Checked;
			}
		set
			{
			// Skipping equal values keeps a no-op assignment from reporting any change.
			if (value != Selected)
				{
				// Only open an update if none is running, so an update already begun by the caller
				// is not ended here.
				bool	updating = Updating;
				if (updating == false) BeginUpdate();
				// Both buttons are set explicitly, and each change raises CheckedChanged, so
				// OnChanged can run twice per change.
				_radioButtonSource.Checked = !value;
				_radioButtonSplit.Checked = value;
				if (updating == false) EndUpdate();
				}
			}}

	/*
	**	Implementation
	*/
	private void		_radioButtonSource_CheckedChanged(object sender ,EventArgs args)
		{
		OnChanged();
		}

	private void		_radioButtonSplit_CheckedChanged(object sender ,EventArgs args)
		{
		OnChanged();
		}

	/*
	**	Base implementation
	*/
	protected override void	Dispose(bool disposing)
		{
		// Clean up any resources being used.
		if ((disposing == true) && (components != null))
			{
			// Dispose of all objects contained in components
			components.Dispose();
			}
		// Perform any inherited teardown
		base.Dispose(disposing);
		}

	}
}
