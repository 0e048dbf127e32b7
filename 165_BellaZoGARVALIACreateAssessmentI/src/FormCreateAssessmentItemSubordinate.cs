/*
 * Provides a dialog for creating a subordinate assessment item. One editing control fills the
 * content panel, and the form reads every entered value and validation flag from that control
 * rather than keeping its own copy. Set passes the parent item and the schema to the control. Each
 * Changed event from the control re-runs UpdateCanAccept, which reports the first failing rule or
 * the ready status. The read-only properties return the control's current values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.CreateAssessmentItemSubordinate.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAssessmentItemSubordinate
{
    public class FormCreateAssessmentItemSubordinate : FormDialog
    {
        #region Windows-Formular-Designer-Konstruktoren
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Formular.
        /// </summary>
        public FormCreateAssessmentItemSubordinate()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }

        /// <summary>
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this._controlAssessmentItemSubordinate = new BellaZo.GARVALIA.Lib.ControlAssessmentItemSubordinate();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 168);
            this._panelButtons.Padding = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this._panelButtons.Size = new System.Drawing.Size(584, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlAssessmentItemSubordinate);
            this._panelContent.Size = new System.Drawing.Size(584, 168);
            // 
            // _controlAssessmentItemSubordinate
            // 
            this._controlAssessmentItemSubordinate.ContextMain = null;
            this._controlAssessmentItemSubordinate.DefaultContextMenuStrip = null;
            this._controlAssessmentItemSubordinate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAssessmentItemSubordinate.EnforceUniqueNumber = true;
            this._controlAssessmentItemSubordinate.Location = new System.Drawing.Point(8, 16);
            this._controlAssessmentItemSubordinate.Name = "_controlAssessmentItemSubordinate";
            this._controlAssessmentItemSubordinate.Size = new System.Drawing.Size(568, 144);
            this._controlAssessmentItemSubordinate.TabIndex = 0;
            this._controlAssessmentItemSubordinate.ValueName = "";
            this._controlAssessmentItemSubordinate.Changed += new System.EventHandler(this.controlAssessmentItemSubordinate_Changed);
            // 
            // FormCreateAssessmentItemSubordinate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(584, 230);
            this.Name = "FormCreateAssessmentItemSubordinate";
            this.Text = "Untergeordneten Bewertungsposten anlegen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The form's only editing control, and the sole source for all values and validation flags
        /// used below.
        /// </summary>
        private ControlAssessmentItemSubordinate _controlAssessmentItemSubordinate;

        #region Public-Eigenschaften
        /// <summary>
        /// Each property reads the control on every access, so it reflects the inputs as they are
        /// at that moment.
        /// </summary>
        public DateTime? ValueBegin => _controlAssessmentItemSubordinate.ValueBegin;

        public ContainerType ValueContainerType => _controlAssessmentItemSubordinate.ValueContainerType;

        public string ValueDescription => _controlAssessmentItemSubordinate.ValueDescription;

        public IFunctionConfiguration ValueFunctionConfiguration => _controlAssessmentItemSubordinate.ValueFunctionConfiguration;

        public bool ValueIsAutomaticClosing => _controlAssessmentItemSubordinate.ValueIsAutomaticClosing;

        public string ValueName => _controlAssessmentItemSubordinate.ValueName;

        public string ValueNumber => _controlAssessmentItemSubordinate.ValueNumber;
        #endregion

        #region Protected-Methoden
        /// <summary>
        /// Aktualisiert den Status, ob das Formular akzeptiert werden kann.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            // Checks run in a fixed order and return at the first failure, so only one status
            // message appears; with both number and name empty, the user sees the enter-number
            // message.
            if (!_controlAssessmentItemSubordinate.IsNumberAssigned)
            {
                CanNotAccept(Resources.StatusEnterNumber);
                return;
            }

            if (!_controlAssessmentItemSubordinate.IsNumberValid)
            {
                CanNotAccept(Resources.StattusNumberNotUnique);
                return;
            }

            if (!_controlAssessmentItemSubordinate.IsNameAssigned)
            {
                CanNotAccept(Resources.StatusEnterName);
                return;
            }

            // The next three checks apply only while automatic closing is on; with it off, an
            // assigned unique number and an assigned name are enough to accept.
            if (_controlAssessmentItemSubordinate.ValueIsAutomaticClosing && !_controlAssessmentItemSubordinate.IsBeginAutomaticClosingAssigned)
            {
                CanNotAccept(Resources.StatusMissingBegin);
                return;
            }

            // Assignment is tested before validity, so an empty begin reports as missing rather
            // than invalid.
            if (_controlAssessmentItemSubordinate.ValueIsAutomaticClosing && !_controlAssessmentItemSubordinate.IsBeginAutomaticClosingValid)
            {
                CanNotAccept(Resources.StatusInvalidBegin);
                return;
            }

            if (_controlAssessmentItemSubordinate.ValueIsAutomaticClosing && !_controlAssessmentItemSubordinate.IsFunctionConfigurationAssigned)
            {
                CanNotAccept(Resources.StatusSelectFunctionConfiguration);
                return;
            }

            // Reached only when every preceding check has passed.
            CanAccept(Resources.StatusReady);
        }
        #endregion

        #region Event-Handler
        /// <summary>
        /// Re-evaluates acceptance on each change, so the accept state follows the user's edits.
        /// </summary>
        private void controlAssessmentItemSubordinate_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }
        #endregion

        #region Public-Methoden
        /// <summary>
        /// Hands the parent item and the schema to the control; the form itself stores neither.
        /// </summary>
        public void Set(IAssessmentItem parentAssessmentItem, Assessment assessmentSchema)
        {
            _controlAssessmentItemSubordinate.SetParentAssessmentItem(parentAssessmentItem, assessmentSchema);
        }
        #endregion
    }
}
