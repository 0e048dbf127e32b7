using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Die Komponenten-Klasse für die Auswahl der Quelldaten.
    /// </summary>
    public class ComponentTransactionDataSources : Component
    {
        /// <summary>
        /// Der Knopf für das Öffnen des Untermenüs mit den Einträgen für die Auswahl der Quelldaten.
        /// </summary>
        private ToolStripDropDownButton _dropDownButton;

        /// <summary>
        /// Das Untermenü mit den Einträgen für die Auswahl der Quelldaten.
        /// </summary>
        private ToolStripDropDown _toolStripDropDown;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        public ComponentTransactionDataSources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <param name="container">Der Behälter</param>
        public ComponentTransactionDataSources(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Wird ausgelöst, wenn die Auswahl geändert wurde.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Die Eigenschaft ist wahr, wenn alle Quelldaten ausgewählt sind.
        /// </summary>
        public bool AllSelected
        {
            // An empty menu counts as all selected; with no menu assigned this throws.
            get { return _toolStripDropDown.Items.OfType<ToolStripMenuItem>().All(item => item.Checked); }
        }

        /// <summary>
        /// Der Knopf für das Öffnen des Untermenüs mit den Einträgen für die Auswahl der Quelldaten.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Knopf, dessen Untermenü die Menüeinträge für die Sichtbarkeit der Spalten angelegt werden")]
        public ToolStripDropDownButton DropDownButton
        {
            get { return _dropDownButton; }
            set
            {
                // The button is stored after the menu, because assigning the menu resets the
                // button field. Unlike the assessment component, no items are created here;
                // sources come only from Add.
                ToolStripDropDown = value == null ? null : value.DropDown;
                _dropDownButton = value;
            }
        }

        /// <summary>
        /// Die nicht ausgewählten Quelldaten.
        /// </summary>
        public IEnumerable<TransactionDataSourceInformation> NotSelected
        {
            get
            {
                // A tag that is not a TransactionDataSourceInformation becomes null in the
                // sequence. The sequence is lazy and reflects the check state at the time it is
                // enumerated.
                return _toolStripDropDown.Items.OfType<ToolStripMenuItem>().WhereNot(item => item.Checked).Select(
                    item => item.Tag as TransactionDataSourceInformation);
            }
        }

        /// <summary>
        /// Die ausgewählten Quelldaten.
        /// </summary>
        public IEnumerable<TransactionDataSourceInformation> Selected
        {
            get
            {
                return _toolStripDropDown.Items.OfType<ToolStripMenuItem>().Where(item => item.Checked).Select(
                    item => item.Tag as TransactionDataSourceInformation);
            }
        }

        /// <summary>
        /// Das Untermenü mit den Einträgen für die Auswahl der Quelldaten.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Menü, in dem die Menüeinträge für die Sichtbarkeit der Spalten angelegt werden")]
        public ToolStripDropDown ToolStripDropDown
        {
            get { return _toolStripDropDown; }
            set
            {
                // Reassigning the same menu keeps its items; a different menu loses all items
                // previously added with Add.
                if (Equals(_toolStripDropDown, value))
                {
                    return;
                }

                _dropDownButton = null;
                _toolStripDropDown = value;
                if (_toolStripDropDown != null)
                {
                    _toolStripDropDown.Items.Clear();
                    RegisterEvents();
                }
            }
        }

        /// <summary>
        /// Fügt eine Quelle hinzu.
        /// </summary>
        /// <param name="source">Die hinzu zu Fügende Quelle.</param>
        public void Add(TransactionDataSourceInformation source)
        {
            // The menu must be assigned before Add, otherwise adding the item fails on the null
            // field. Adding the same source twice creates two items.
            Condition.ArgumentIsNotNull(source, "source");

            // New sources start checked, so AllSelected stays true until the user unchecks one.
            var item = new ToolStripMenuItem(source.Caption)
                       {
                           Checked = true,
                           CheckOnClick = true,
                           Tag = source
                       };
            item.CheckedChanged += DropDownItem_CheckedChanged;
            _toolStripDropDown.Items.Add(item);
        }

        /// <summary>
        /// Wird aufgerufen, wenn eine Auswahl getätigt wird.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownItem_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Löst das Ereignis Changed aus.
        /// </summary>
        private void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Registriert die Ereignisbehandlungsroutinen.
        /// </summary>
        private void RegisterEvents()
        {
            _toolStripDropDown.MouseEnter += ToolStripDropDownMouseEnter;
            _toolStripDropDown.MouseLeave += ToolStripDropDownMouseLeave;
        }

        /// <summary>
        /// Wird bei dem Eintritt des Mauscursors in das Untermenü aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripDropDownMouseEnter(object sender, EventArgs e)
        {
            // Keeps the menu open while several sources are toggled.
            _toolStripDropDown.AutoClose = false;
        }

        /// <summary>
        /// Wird bei dem Austritt des Mauscursors ausm Untermenü aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripDropDownMouseLeave(object sender, EventArgs e)
        {
            _toolStripDropDown.AutoClose = true;
            // Closes the menu as soon as the mouse leaves it.
            _toolStripDropDown.Hide();
        }

        /// <summary>
        /// Entsorgt die verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">true, zum Entsorgen von verwalteten und nicht verwalteten Ressourcen,
        /// false, nur zum Entsorgen von nicht verwalteten Ressourcen</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
    }
}
