/*
 * A WinForms user control that fills its area with an ElementHost showing a WPF instructions
 * control. Assigning a view model makes it the WPF control's DataContext and relays each of its
 * property changes to the base class through OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using System.Windows;
using System.Windows.Forms.Integration;

namespace BellaZo.Payment.EditInstructionsPipe
{
	public class ControlInstructions : ControlStandard
	{	        
        #region Object	

        private ViewModelInstructions _vm = null;

        private System.ComponentModel.IContainer components = null;
        private ElementHost _elementHost;
        private WpfControlInstructions _wpfControlInstructions;
		
		public ControlInstructions() : base()
		{
			InitializeComponent();		        
		}
        
        public ViewModelInstructions ViewModel
        {
            get => _vm;
            // The old model is detached first, so it no longer raises OnChanged once replaced. A
            // null value clears the WPF DataContext and subscribes nothing.
            set
            {
                if (_vm != null)
                {
                    _vm.PropertyChanged -= _vm_PropertyChanged;
                }

                _vm = value;
                // Relies on InitializeComponent having created the WPF control, which the
                // constructor does.
                _wpfControlInstructions.DataContext = _vm;

                if (_vm != null)
                {
                    _vm.PropertyChanged += _vm_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any property change, whatever its name, is reported as a change of this control.
        /// </summary>
        private void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChanged();
        }
		
        #endregion 
		#region Dispose

	    protected override void Dispose( bool disposing )
	    {
		    if( disposing && components != null )
		    components.Dispose();  
		    base.Dispose( disposing );
	    }

		#endregion
		#region Component Designer generated code

		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            this._elementHost = new ElementHost();
            this._wpfControlInstructions = new WpfControlInstructions();
            this.SuspendLayout();

            // 
            // _elementHost
            // 
            this._elementHost.Dock = DockStyle.Fill;
            this._elementHost.Location = new System.Drawing.Point(0, 0);
            this._elementHost.Name = "_elementHost";
            this._elementHost.Size = new System.Drawing.Size(600, 400);
            this._elementHost.TabIndex = 1;
            this._elementHost.Text = "elementHost1";
            this._elementHost.Child = _wpfControlInstructions;

            // 
            // ControlInstructions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._elementHost);
            this.Name = "ControlInstructions";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
        }

		#endregion
	}
}
