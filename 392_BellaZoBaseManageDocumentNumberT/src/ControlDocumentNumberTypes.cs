using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    /// <summary>
    /// Dient dazu, um Belegarten verwalten zu können.
    /// </summary>
    public partial class ControlDocumentNumberTypes : ControlStandard, IControlDisplayTags
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ControlDocumentNumberTypes-Klasse.
        /// </summary>
        public ControlDocumentNumberTypes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tritt auf, wenn eine neue Belegart erstellt werden soll.
        /// </summary>
        public event EventHandler DemandNew;

        /// <summary>
        /// Tritt auf, wenn das Bearbeiten der Schlagwörter gewünscht wird.
        /// </summary>
        public event EventHandler DemandEditTags
        {
            add
            {
                this._controlDocumentNumberType.DemandEditTags += value;
            }
            remove
            {
                this._controlDocumentNumberType.DemandEditTags -= value;
            }
        }

        /// <summary>
        /// Tritt auf, wenn keine Belegart ausgewählt ist.
        /// </summary>
        public event EventHandler DocumentNumberTypeUnSelected
        {
            add
            {
                // Handlers are stored on the list's ItemUnSelected and follow its firing rules.
                this._controlDocumentNumberTypeList.ItemUnSelected += value;
            }
            remove
            {
                this._controlDocumentNumberTypeList.ItemUnSelected -= value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt ob Belegarten angelegt werden dürfen.
        /// </summary>
        public bool AllowCreate
        {
            get
            {
                return this._toolStripMenuItemCreate.Enabled;
            }
            set
            {
                this._toolStripMenuItemCreate.Enabled = value;
            }
        }

        /// <summary>
        /// Bekommt oder setzt ob die Anzeige der Belegart verändert werden darf.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return !this._controlDocumentNumberType.ReadOnly;
            }
            set
            {
                // AllowEdit is the inverse of the editor's ReadOnly, which locks both the inner
                // fields and the pattern box.
                this._controlDocumentNumberType.ReadOnly = !value;
            }
        }

        /// <summary>
        /// Bekommt die Anzeige der Beschreibung.
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                return this._controlDocumentNumberType.DisplayDescription;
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
                return this._controlDocumentNumberType.DescriptionTagsIncluded;
            }
        }

        /// <summary>
        /// Bekommt die Anzeige des Namens
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this._controlDocumentNumberType.DisplayName;
            }
        }

        /// <summary>
        /// Bekommt die Anzeige der Nummer.
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return this._controlDocumentNumberType.DisplayNumber;
            }
        }

        /// <summary>
        /// Bekommt die Anzeige des Musters.
        /// </summary>
        public string DisplayPattern
        {
            get
            {
                return this._controlDocumentNumberType.DisplayPattern;
            }
        }

        /// <summary>
        /// Writing here changes only the tags shown in the editor. The selected type itself is not
        /// updated.
        /// </summary>
        public string DisplayTags
        {
            get
            {
                return this._controlDocumentNumberType.DisplayTags;
            }
            set
            {
                this._controlDocumentNumberType.DisplayTags = value;
            }
        }

        /// <summary>
        /// Löst das DemandNew-Event aus.
        /// </summary>
        private void OnDemandNew()
        {
            // With no subscriber, choosing "Belegart anlegen..." or pressing Ctrl+N does nothing.
            if (DemandNew != null)
            {
                DemandNew(this, EventArgs.Empty);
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
            this.OnChanged();
        }

        /// <summary>
        /// Behandelt das Changed-Event von _controlDocumentNumberTypeList.
        /// </summary>
        /// <param name="sender">Auslöser des Events.</param>
        /// <param name="e">Ereignisargumente.</param>
        private void _controlDocumentNumberTypeList_Changed(object sender, EventArgs e)
        {
            // The editor is filled before Changed is raised, so handlers reading DisplayNumber and
            // the other fields see the newly selected type.
            this.SetValues(this.Selected);
            this.OnChanged();
        }

        /// <summary>
        /// Behandelt das Click-Event von _toolStripMenuItemCreate.
        /// </summary>
        /// <param name="sender">Auslöser des Events.</param>
        /// <param name="e">Ereignisargumente.</param>
        private void _toolStripMenuItemCreate_Click(object sender, EventArgs e)
        {
            this.OnDemandNew();
        }

        #endregion

        /// <summary>
        /// Ruft die ausgewählte Belegart ab oder legt sie fest.
        /// </summary>
        public IDocumentType Selected
        {
            get
            {
                // Casting null yields null when nothing is selected. Any other list item that is
                // not an IDocumentType throws InvalidCastException.
                return (IDocumentType)this._controlDocumentNumberTypeList.Selected;
            }
            set
            {
                this._controlDocumentNumberTypeList.Selected = value;
            }
        }

        /// <summary>
        /// Fügt Belegarten hinzu.
        /// </summary>
        /// <param name="documentNumberTypes">Belegarten.</param>
        public void Add(List<IDocumentType> documentNumberTypes)
        {
            // Duplicates are judged with Contains, which uses Equals. Adding documentType to existingTypes also
            // skips repeats within the argument. Example: the list holds A and the input is [A, B,
            // B]; only one B is added. A null argument throws at the foreach.
            List<IDocumentType> existingTypes = this._controlDocumentNumberTypeList.GetValues<IDocumentType>();

            foreach (IDocumentType documentType in documentNumberTypes)
            {
                if (!existingTypes.Contains(documentType))
                {
                    this._controlDocumentNumberTypeList.Add(documentType);

                    existingTypes.Add(documentType);
                }
            }
        }

        /// <summary>
        /// Löscht alle Inhalte.
        /// </summary>
        public void Clear()
        {
            this._controlDocumentNumberType.Clear();
            this._controlDocumentNumberTypeList.Clear();
        }

        /// <summary>
        /// Entfernt eine Belegart.
        /// </summary>
        /// <param name="documentType">Belegart.</param>
        public void Remove(IDocumentType documentType)
        {
            // The editor is not cleared here and may still show the removed type until the
            // selection changes.
            this._controlDocumentNumberTypeList.Remove(documentType);
        }

        /// <summary>
        /// Setzt alle Werte zurück.
        /// </summary>
        public void Reset()
        {
            // Reloading from the selected type discards unsaved edits in the editor. With no
            // selection, the editor ends up empty.
            this.SetValues(this.Selected);
        }

        private void SetValues(IDocumentType documentType)
        {
            this._controlDocumentNumberType.BeginUpdate();
            // Clearing first guarantees that a null type leaves every field empty rather than
            // showing the previous type.
            this._controlDocumentNumberType.Clear();

            if (documentType != null)
            {
                this._controlDocumentNumberType.DisplayDescription = documentType.Description;
                this._controlDocumentNumberType.DisplayName = documentType.Name;
                this._controlDocumentNumberType.DisplayNumber = documentType.Number;
                // Tags are shown as one string built by TagsToString, not as a list.
                this._controlDocumentNumberType.DisplayTags = documentType.TagsToString();
                this._controlDocumentNumberType.Id = documentType.Id;
                this._controlDocumentNumberType.DisplayPattern = documentType.Pattern;
            }

            // This must stay paired with BeginUpdate above on every path through the method.
            this._controlDocumentNumberType.EndUpdate();
        }
    }
}
