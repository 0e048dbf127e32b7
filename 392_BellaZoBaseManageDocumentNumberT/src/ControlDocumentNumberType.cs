using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    /// <summary>
    /// Dient dazu, um Belegarten bearbeiten zu können.
    /// </summary>
    public partial class ControlDocumentNumberType : ControlStandard
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ControlDocumentNumberType-Klasse.
        /// </summary>
        public ControlDocumentNumberType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tritt auf, wenn das Bearbeiten der Schlagwörter gewünscht wird.
        /// </summary>
        public event EventHandler DemandEditTags
        {
            add
            {
                // Handlers are stored on the inner control, so adding and removing must both go
                // through this accessor to stay paired.
                this._controlNumberNameDescription.DemandEditTags += value;
            }
            remove
            {
                this._controlNumberNameDescription.DemandEditTags -= value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt ob Schlagwörter verwendet werden können.
        /// </summary>
        public bool AllowTags
        {
            get
            {
                return this._controlNumberNameDescription.AllowTags;
            }
            set
            {
                this._controlNumberNameDescription.AllowTags = value;
            }
        }

        /// <summary>
        /// Bekommt die im Untersteller enthaltenen Schlagwörter.
        /// </summary>
        /// <value>Enthaltene Schlagwörter im Untersteller.</value>
        public string DescriptionTagsIncluded
        {
            get
            {
                return this._controlNumberNameDescription.DescriptionTagsIncluded;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Beschreibungen.
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                return this._controlNumberNameDescription.DisplayDescription;
            }
            set
            {
                this._controlNumberNameDescription.DisplayDescription = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt den Namen
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this._controlNumberNameDescription.DisplayName;
            }
            set
            {
                this._controlNumberNameDescription.DisplayName = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Nummer.
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return this._controlNumberNameDescription.DisplayNumber;
            }
            set
            {
                this._controlNumberNameDescription.DisplayNumber = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt das Muster.
        /// </summary>
        public string DisplayPattern
        {
            get
            {
                return this._textBoxPattern.Text;
            }
            set
            {
                // Setting the text raises TextChanged and so Changed, but only when the value
                // differs. MaxLength 100 limits typing only; longer text set in code is kept.
                this._textBoxPattern.Text = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt die Anzeige der Schlagwörter.
        /// </summary>
        public string DisplayTags
        {
            get
            {
                return this._controlNumberNameDescription.DisplayTags;
            }
            set
            {
                this._controlNumberNameDescription.DisplayTags = value;
            }
        }

        /// <summary>
        /// Legt die Id einer Belegart fest.
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            set
            {
                // Write-only: the Id goes straight to the inner control and cannot be read back
                // here.
                this._controlNumberNameDescription.Id = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt ob die Anzeige der Belegart nur lesbar sein soll.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this._controlNumberNameDescription.ReadOnly;
            }
            set
            {
                // The getter reads only the inner control, so the pattern box must always be set
                // together with it to stay in step.
                this._controlNumberNameDescription.ReadOnly = value;
                this._textBoxPattern.ReadOnly = value;
            }
        }

        /// <summary>
        /// Behandelt das Changed-Event vom Untersteller.
        /// </summary>
        /// <param name="sender">Auslöser des Events.</param>
        /// <param name="e">Ereignisargumente.</param>
        private void _controlNumberNameDescription_Changed(object sender, EventArgs e)
        {
            // Changes to number, name, description or tags and changes to the pattern both surface
            // as this one Changed event.
            this.OnChanged();
        }

        /// <summary>
        /// Behandelt das TextChanged-Event von _textBoxPattern.
        /// </summary>
        /// <param name="sender">Auslöser des Events.</param>
        /// <param name="e">Ereignisargumente.</param>
        private void _textBoxPattern_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Löscht alle Inhalte.
        /// </summary>
        public void Clear()
        {
            // Clearing the pattern box raises Changed when it held text, so listeners see a Clear
            // as an edit.
            this._controlNumberNameDescription.Clear();
            this._textBoxPattern.Clear();
        }
    }
}
