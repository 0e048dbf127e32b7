/*
 * A WinForms dialog hosts a WPF contact control and makes its accept state follow the contact
 * model's IsSavable flag. Setting ViewModel subscribes to the model's PropertyChanged event and
 * makes the model the WPF control's DataContext. Each later IsSavable change then calls
 * UpdateCanAccept, which calls CanAccept or CanNotAccept with an empty string. The WPF control is
 * created in InitializeComponent, so ViewModel can be set only after construction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.CreateContact
{
    public class FormCreateContact : FormDialog
    {
        private ViewModelContact _vm;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost _elementHost;
        private BellaZo.Connectors.Lib.WpfControlContact _wpfControlContact;




        //
        // Vm_PropertyChanged
        //

        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSavable changes are acted on; other property changes are ignored.
            if (e.PropertyName == nameof(ViewModelContact.IsSavable))
                UpdateCanAccept();
        }


        // **
        // ** Eigenschaften **
        // **

        public ViewModelContact ViewModel
        {
            get { return _vm; }

            set
            {
                _vm = value;
                // A null value throws here, since subscribing dereferences the model.
                _vm.PropertyChanged += Vm_PropertyChanged;
                _wpfControlContact.DataContext = _vm;
            }
        }






        // **
        // ** Konstruktion & Destruktion **
        // **




        //
        // FormCreateContact
        //

        public FormCreateContact()
        {
            InitializeComponent();
        }




        // 
        // Dispose
        //

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }





        // **
        // ** Events **
        // **




        // UpdateCanAccept

        protected override void UpdateCanAccept()
        {
            // _vm is read without a null check, so ViewModel must be set before this runs.
            if (_vm.IsSavable)
                CanAccept("");
            else
                CanNotAccept("");
        }


        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._elementHost = new System.Windows.Forms.Integration.ElementHost();
            this._wpfControlContact = new BellaZo.Connectors.Lib.WpfControlContact();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 410);
            this._panelButtons.Size = new System.Drawing.Size(594, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._elementHost);
            this._panelContent.Size = new System.Drawing.Size(594, 410);
            // 
            // _elementHost
            // 
            this._elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._elementHost.Location = new System.Drawing.Point(8, 16);
            this._elementHost.Name = "_elementHost";
            this._elementHost.Size = new System.Drawing.Size(578, 386);
            this._elementHost.TabIndex = 0;
            this._elementHost.Text = "_elementHost";
            this._elementHost.Child = this._wpfControlContact;
            // 
            // FormCreateContact
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(594, 472);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "FormCreateContact";
            this.Text = "Kontakt anlegen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
    }


}
