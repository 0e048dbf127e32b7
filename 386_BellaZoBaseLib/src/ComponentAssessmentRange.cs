using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Eine Komponente für die Einstellung des Umfangs der Bewertung für die Abfragen.
    /// </summary>
    public class ComponentAssessmentRange : Component
    {
        /// <summary>
        /// Die Schaltfläche, die das Menü mit den Optionen zur Einstellung anzeigt.
        /// </summary>
        private ToolStripDropDownButton _dropDownButton;

        /// <summary>
        /// Das Menü mit den Optionen zur Einstellung.
        /// </summary>
        private ToolStripDropDown _toolStripDropDown;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        public ComponentAssessmentRange()
        {
            // Without a container the component is not disposed with the form; the caller owns it.
            InitializeComponent();
        }

        /// <summary>
        /// Erzeugt eine neue Instanz.
        /// </summary>
        /// <param name="container">Der Behälter.</param>
        public ComponentAssessmentRange(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Wird ausgelöst, wenn der Filter geändert wird.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Der Umfang der Bewertung.
        /// </summary>
        public AssessmentRange AssessmentRange
        {
            get { return GetSelectedAssessmentRange(); }
        }

        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Schaltfläche, dessen Untermenü die Menüeinträge zur Auswahl vorhält.")]
        public ToolStripDropDownButton DropDownButton
        {
            get { return _dropDownButton; }
            set
            {
                // Assigning ToolStripDropDown clears the button field and the menu items, so the
                // button must be stored afterwards or it would be lost.
                ToolStripDropDown = value == null ? null : value.DropDown;
                _dropDownButton = value;
                if (value != null)
                {
                    // Items are only created when a button is assigned; setting only
                    // ToolStripDropDown leaves the menu empty and every IsSelected call returns
                    // false.
                    SetupToolStripDropDownItems();
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Menü, in dem die Menüeinträge zur Auswahl bereitgestellt werden.")]
        public ToolStripDropDown ToolStripDropDown
        {
            get { return _toolStripDropDown; }
            set
            {
                // Assigning the same menu again is ignored, so its items and event handlers are
                // not cleared or registered twice. Assigning a new menu leaves the handlers on the
                // previous one.
                if (Equals(_toolStripDropDown, value))
                {
                    return;
                }

                _dropDownButton = null;
                _toolStripDropDown = value;
                if (_toolStripDropDown != null)
                {
                    // Any items already in the menu are removed, so the Tag of every remaining
                    // item is an AssessmentRange and the cast in IsSelected holds.
                    _toolStripDropDown.Items.Clear();
                    RegisterEvents();
                }
            }
        }

        /// <summary>
        /// Fügt ein Anzeigeelement ins Menü hinzu.
        /// </summary>
        /// <param name="value">Der Umgang der Bewertung.</param>
        private void AddDropDownItem(AssessmentRange value)
        {
            // Each item starts checked, so a fresh component reports Complete until the user
            // unchecks one.
            var item = new ToolStripMenuItem(value.ToDisplayName())
                       {
                           Checked = true,
                           CheckOnClick = true,
                           Tag = value
                       };
            item.CheckedChanged += DropDownItem_CheckedChanged;
            _toolStripDropDown.Items.Add(item);
        }

        /// <summary>
        /// Wird bei der Änderung des Zustands bestimmter Anzeigeelemente aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownItem_CheckedChanged(object sender, EventArgs e)
        {
            // The tooltip is updated before listeners are told, so handlers of Changed see the
            // current text.
            UpdateDropDownButtonToolTipText();
            OnChanged();
        }

        /// <summary>
        /// Ermittelt den ausgewählten Umfang der Bewertung.
        /// </summary>
        /// <returns></returns>
        private AssessmentRange GetSelectedAssessmentRange()
        {
            // Both checked gives Complete, one gives that one, none gives None; the order of
            // checks matters because Complete must win over the single values.
            if (IsSelected(Lib.AssessmentRange.Implicit) && IsSelected(Lib.AssessmentRange.Exlpicit))
            {
                return Lib.AssessmentRange.Complete;
            }

            if (IsSelected(Lib.AssessmentRange.Implicit))
            {
                return Lib.AssessmentRange.Implicit;
            }

            if (IsSelected(Lib.AssessmentRange.Exlpicit))
            {
                return Lib.AssessmentRange.Exlpicit;
            }

            return Lib.AssessmentRange.None;
        }

        /// <summary>
        /// Prüft ob eine Bewertung aktiv ist.
        /// </summary>
        /// <param name="assessmentRange">Das zu prüfende Element.</param>
        /// <returns></returns>
        private bool IsSelected(AssessmentRange assessmentRange)
        {
            // Requires a menu to be set; with no menu this throws on the null field.
            return _toolStripDropDown.Items.OfType<ToolStripMenuItem>()
                .Any(item => item.Checked && (AssessmentRange)item.Tag == assessmentRange);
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
        /// Fügt die Anzeigeelemente zum Menü hinzu.
        /// </summary>
        private void SetupToolStripDropDownItems()
        {
            AddDropDownItem(Lib.AssessmentRange.Implicit);
            AddDropDownItem(Lib.AssessmentRange.Exlpicit);
        }

        /// <summary>
        /// Wird bei dem Zeigen des Mauscursors über dem Menü aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripDropDownMouseEnter(object sender, EventArgs e)
        {
            // While the mouse is over the menu it stays open, so several items can be toggled
            // without the menu closing after each click.
            _toolStripDropDown.AutoClose = false;
        }

        /// <summary>
        /// Wird beim Verlassen des Menüs aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripDropDownMouseLeave(object sender, EventArgs e)
        {
            _toolStripDropDown.AutoClose = true;
            // Leaving the menu closes it at once, even when the mouse moves back to the button.
            _toolStripDropDown.Hide();
        }

        /// <summary>
        /// Aktualisiert die Hinweistexte der Schaltfläche.
        /// </summary>
        private void UpdateDropDownButtonToolTipText()
        {
            if (_dropDownButton != null)
            {
                _dropDownButton.ToolTipText = AssessmentRange.ToDisplayName();
            }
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
