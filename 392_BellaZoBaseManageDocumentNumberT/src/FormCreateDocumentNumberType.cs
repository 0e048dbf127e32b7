using BellaZo.Base.Lib;
using BellaZo.Base.ManageDocumentNumberTypes.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    /// <summary>
    /// Dient dazu, um eine Belegart anzulegen.
    /// </summary>
    public partial class FormCreateDocumentNumberType : FormDialog
    {
        /// <summary>
        /// Initialisiert eine neueInstanz der FormCreateDocumentNumberType-Klasse.
        /// </summary>
        public FormCreateDocumentNumberType()
        {
            InitializeComponent();

            // The create dialog offers no tag editing, so DemandEditTags is never needed here.
            this._controlDocumentNumberType.AllowTags = false;
        }

        /// <summary>
        /// Bekommt oder setzt die Anzeige der Beschreibungen.
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                return this._controlDocumentNumberType.DisplayDescription;
            }
            set
            {
                this._controlDocumentNumberType.DisplayDescription = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Anzeige der Bezeichnung.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this._controlDocumentNumberType.DisplayName;
            }
            set
            {
                this._controlDocumentNumberType.DisplayName = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Anzeige der Nummer.
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return this._controlDocumentNumberType.DisplayNumber;
            }
            set
            {
                this._controlDocumentNumberType.DisplayNumber = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Anzeige des Musters.
        /// </summary>
        public string DisplayPattern
        {
            get
            {
                return this._controlDocumentNumberType.DisplayPattern;
            }
            set
            {
                this._controlDocumentNumberType.DisplayPattern = value;
            }
        }

        #region Event-Handling

        /// <summary>
        /// Behandelt das Changed-Event von _controlDocumentNumberType.
        /// </summary>
        /// <param name="sender">Auslöser des Events.</param>
        /// <param name="e">Ereignisargumente.</param>
        private void _controlDocumentNumberType_Changed(object sender, EventArgs e)
        {
            // Every edit, including the pattern, re-evaluates whether the dialog can be accepted.
            this.UpdateCanAccept();
        }

        #endregion

        /// <summary>
        /// Aktualisiert ob der Dialog geschlossen werden kann.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            // Checks run in order and only the first failing reason is shown. For example, with
            // both number and name empty, only the missing-number status appears.
            if (string.IsNullOrEmpty(this.DisplayNumber))
            {
                this.CanNotAccept(Resources.StatusMissingNumber);
            }
            else if (string.IsNullOrEmpty(this.DisplayName))
            {
                this.CanNotAccept(Resources.StatusMissingName);
            }
            else if (!string.IsNullOrEmpty(this.DisplayPattern) && !DocumentNumberBuilder.IsValidPattern(this.DisplayPattern))
            {
                this.CanNotAccept(Resources.StatusInvalidPattern);
            }
            else
            {
                this.CanAccept(Resources.StatusCanAccept);
            }
        }
    }
}
