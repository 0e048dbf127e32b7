/*
 * Provides a tool strip whose drop-down button picks which assessment items a linked view shows. A
 * menu click writes the chosen AssessmentItemView into a view model, which pushes it to the
 * ISettingAssessmentItemView held in Control. Changes made on that control flow back through its
 * PropertyChanged event. The tool strip manages the check marks itself. InitializeComponent must
 * run before CompleteInitialization, because the menu item fields are null until the designer code
 * creates them.
 */
namespace BellaZo.GARVALIA.Lib {
    using BellaZo.GARVALIA.Lib.Properties;
    using BellaZo.MelnoFen.Lib;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps CurrentView in step with the attached control in both directions, reading and writing
    /// values through Get and Set keyed by the property expression.
    /// </summary>
    public class ViewModelToolStripAssessmentItemView
        : TemplateModel {
        public ISettingAssessmentItemView Control {
            get { return this.Get(() => Control); }
            set {
                // The body runs only when Set returns true. A null control skips both the copy and
                // the subscription. On attach, the view model adopts the control's current view
                // instead of imposing its own.
                if (Set(value, () => Control)) {
                    if (Control is ISettingAssessmentItemView control) {
                        this.CurrentView = control.CurrentView;
                        control.PropertyChanged += Control_PropertyChanged;
                    }
                }
            }
        }

        public AssessmentItemView CurrentView {
            get { return this.Get(() => CurrentView); }
            set {
                if (Set(value, () => CurrentView)) {
                    if (Control is ISettingAssessmentItemView control) {
                        // This can raise the control's PropertyChanged, which calls back into this
                        // setter with the same value; the loop ends only if Set returns false for
                        // an unchanged value.
                        control.CurrentView = CurrentView;
                    }
                }
            }
        }

        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // nameof yields the plain string "CurrentView", so only that property's notifications
            // are copied and all others are ignored.
            if (e.PropertyName == nameof(Control.CurrentView)) {
                this.CurrentView = Control.CurrentView;
            }
        }
    }

    public class ToolStripAssessmentItemView
        : ToolStrip {

        private ToolStripDropDownButton _toolStripViewDropDownButton;
        private System.ComponentModel.IContainer components;

        private ToolStripMenuItem _toolStripMenuItemShowAllInInventory;
        private ToolStripMenuItem _toolStripMenuItemShowAssessmentItemsWithSpecialItems;
        private ToolStripMenuItem _toolStripMenuItemShowAll;
        private ToolStripMenuItem _toolStripMenuItemShowRetirementsInPeriod;
        private ToolStripMenuItem _toolStripMenuItemShowWithAssetValueOnPeriodEnd;
        private ToolStripMenuItem _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin;
        private readonly ViewModelToolStripAssessmentItemView _viewModel = new ViewModelToolStripAssessmentItemView();
        /// <summary>
        /// Starts empty so that SetChecked has nothing to clear until CompleteInitialization fills
        /// the array.
        /// </summary>
        private ToolStripMenuItem[] _menuItems = new ToolStripMenuItem[0];

        public ToolStripAssessmentItemView() {
            this.InitializeComponent();
            this.CompleteInitialization();
        }

        public ToolStripAssessmentItemView(IContainer container) {
            // Adding the strip to the container lets the container dispose it together with its
            // owner. A null container throws here, before any initialization.
            container.Add(this);
            this.InitializeComponent();
            this.CompleteInitialization();
        }

        public ISettingAssessmentItemView Control {
            get { return _viewModel.Control; }
            set { _viewModel.Control = value; }
        }

        /// <summary>
        /// Enum ToString gives the member name, for example "AllInInventory", not the localized
        /// menu text.
        /// </summary>
        public string ViewCaption => _viewModel.CurrentView.ToString();

        /// <summary>
        /// Disabling the only drop-down button blocks every view choice while the strip stays
        /// visible.
        /// </summary>
        public void SetEnabled(bool enabled)
            => _toolStripViewDropDownButton.Enabled = enabled;

        private void CompleteInitialization()
        {
            _menuItems = new ToolStripMenuItem[] { _toolStripMenuItemShowAllInInventory, _toolStripMenuItemShowWithAssetValueOnPeriodEnd, _toolStripMenuItemShowRetirementsInPeriod, _toolStripMenuItemShowAssessmentItemsWithSpecialItems, _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin, _toolStripMenuItemShowAll };
            this.CustomizeMenuItems();
        }

        private void CustomizeMenuItems() {
            // These resource texts replace the captions that InitializeComponent set.
            _toolStripViewDropDownButton.Text = Resources.TextView;

            _toolStripMenuItemShowAllInInventory.Text = Resources.DisplayNameEnumAssessmentItemViewAllInInventory;
            _toolStripMenuItemShowAllInInventory.Tag = AssessmentItemView.AllInInventory;

            _toolStripMenuItemShowWithAssetValueOnPeriodEnd.Text = Resources.DisplayNameEnumAssessmentItemViewWithAssetValeOnPeriodEnd;
            _toolStripMenuItemShowWithAssetValueOnPeriodEnd.Tag = AssessmentItemView.WithAssetValueOnPeriodEnd;

            _toolStripMenuItemShowAssessmentItemsWithSpecialItems.Text = Resources.DisplayNameEnumAssessmentItemViewSpecialItemsInInventory;
            _toolStripMenuItemShowAssessmentItemsWithSpecialItems.Tag = AssessmentItemView.WithSpecialItemsInInventory;

            _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Text = Resources.DisplayNameEnumAssessmentItemViewSpecialItemsWithAssetValueOnPeriodBegin;
            _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Tag = AssessmentItemView.SpecialItemsWithAssetValueOnPeriodBegin;

            _toolStripMenuItemShowRetirementsInPeriod.Text = Resources.DisplayNameEnumAssessmentItemViewRetirementsInPeriod;
            _toolStripMenuItemShowRetirementsInPeriod.Tag = AssessmentItemView.RetirementsInPeriod;

            _toolStripMenuItemShowAll.Text = Resources.DisplayNameEnumAssessmentItemViewAll;
            _toolStripMenuItemShowAll.Tag = AssessmentItemView.All;

            // Each handler first updates the view model, which forwards the view to Control when
            // one is set, and then sets the check marks. A view change that comes from Control
            // does not touch these marks.
            _toolStripMenuItemShowAllInInventory.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.AllInInventory;
                this.SetChecked(_toolStripMenuItemShowAllInInventory);
            };

            _toolStripMenuItemShowAssessmentItemsWithSpecialItems.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.WithSpecialItemsInInventory;
                this.SetChecked(_toolStripMenuItemShowAssessmentItemsWithSpecialItems);
            };

            _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.SpecialItemsWithAssetValueOnPeriodBegin;
                this.SetChecked(_toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin);
            };

            _toolStripMenuItemShowWithAssetValueOnPeriodEnd.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.WithAssetValueOnPeriodEnd;
                this.SetChecked(_toolStripMenuItemShowWithAssetValueOnPeriodEnd);
            };

            _toolStripMenuItemShowRetirementsInPeriod.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.RetirementsInPeriod;
                this.SetChecked(_toolStripMenuItemShowRetirementsInPeriod);
            };

            _toolStripMenuItemShowAll.Click += (a, b) => {
                _viewModel.CurrentView = AssessmentItemView.All;
                this.SetChecked(_toolStripMenuItemShowAll);
            };
        }

        private void SetChecked(ToolStripMenuItem menuItem) {
            // Checked is set outright rather than toggled, so the chosen item ends up checked
            // whatever CheckOnClick did during the click.
            menuItem.Checked = true;
            // Items are compared by reference, and any item not in _menuItems is left unchanged.
            foreach (ToolStripMenuItem mi in _menuItems.Where(mi => mi != menuItem)) {
                mi.Checked = false;
            }
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is disposed only on the managed cleanup path and only when it is not
            // null.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The base call runs in both paths, so the ToolStrip's own disposal always happens.
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolStripAssessmentItemView));
            this._toolStripViewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._toolStripMenuItemShowAllInInventory = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowRetirementsInPeriod = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // _toolStripViewDropDownButton
            // 
            this._toolStripViewDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripViewDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemShowAllInInventory,
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd,
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems,
            this._toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin,
            this._toolStripMenuItemShowRetirementsInPeriod,
            this._toolStripMenuItemShowAll});
            this._toolStripViewDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripViewDropDownButton.Image")));
            this._toolStripViewDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripViewDropDownButton.Name = "_toolStripViewDropDownButton";
            this._toolStripViewDropDownButton.Size = new System.Drawing.Size(62, 22);
            this._toolStripViewDropDownButton.Text = "Auswahl Anzeige";
            // 
            // _toolStripMenuItemShowAllInInventory
            // 
            this._toolStripMenuItemShowAllInInventory.CheckOnClick = true;
            this._toolStripMenuItemShowAllInInventory.Name = "_toolStripMenuItemShowAllInInventory";
            this._toolStripMenuItemShowAllInInventory.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowAllInInventory.Text = "alle im Bestand (Inventar)";
            // 
            // _toolStripMenuItemShowWithAssetValueOnPeriodEnd
            // 
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd.CheckOnClick = true;
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd.Name = "_toolStripMenuItemShowWithAssetValueOnPeriodEnd";
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowWithAssetValueOnPeriodEnd.Text = "Bewertungsposten mit Buchwert am Ende des Auswertungszeitraums";
            // 
            // _toolStripMenuItemShowAssessmentItemsWithSpecialItems
            // 
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems.CheckOnClick = true;
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems.Name = "_toolStripMenuItemShowAssessmentItemsWithSpecialItems";
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowAssessmentItemsWithSpecialItems.Text = "Bewertungsposten mit Sonderposten im Bestand";
            // 
            // _toolStripMenuItemShowRetirementsInPeriod
            // 
            this._toolStripMenuItemShowRetirementsInPeriod.CheckOnClick = true;
            this._toolStripMenuItemShowRetirementsInPeriod.Name = "_toolStripMenuItemShowRetirementsInPeriod";
            this._toolStripMenuItemShowRetirementsInPeriod.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowRetirementsInPeriod.Text = "Abgänge im Zeitraum";
            // 
            // _toolStripMenuItemShowAll
            // 
            this._toolStripMenuItemShowAll.CheckOnClick = true;
            this._toolStripMenuItemShowAll.Name = "_toolStripMenuItemShowAll";
            this._toolStripMenuItemShowAll.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowAll.Text = "alle";
            // 
            // _toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin
            // 
            this._toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Name = "_toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin";
            this._toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Size = new System.Drawing.Size(439, 22);
            this._toolStripMenuItemShowSpecialItemsWithAssetValueOnPeriodBegin.Text = "Sonderposten mit Buchwert zum Beginn des Auswertungszeitraumes";
            // 
            // ToolStripAssessmentItemView
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripViewDropDownButton});
            this.ResumeLayout(false);

        }

        #endregion
    }
}
