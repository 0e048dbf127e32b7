/*
 * Builds one row of a filter made of several rows: a property picker, a comparison operator
 * picker, and a value editor that switches between a text box and a tag combo box depending on the
 * property. Every edit raises Changed. The add and remove buttons only raise DemandAddFilter and
 * DemandRemoveFilter, which leaves creating and removing rows to the host. The host also drives
 * the Customize methods, which show or hide the And/Or combo box that links this row to the
 * following one. GetFilterConditions reads the current selections into an
 * AccountingCircleDataFilterData.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportsLib
{
    public class ControlFilterPartAccountingCircleData : ControlStandard
    {

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanelContent;
        private ControlAccountingCircleDataStringProperty _controlAccountingCircleDataStringProperty;
        private ControlOperatorTextComparison _controlOperatorTextComparison;
        private TextBox _textBoxValue;
        private FlowLayoutPanel _flowLayoutPanelButtons;
        private Button _buttonRemove;
        private Button _buttonAdd;
        private ComboBoxMelnoFen _comboBoxBooleanTerm;
        private ComboBoxMelnoFen _comboBoxTagKind;

        /// <summary>
        /// A property change goes through its own handler so the value editor is swapped before
        /// Changed is raised. The other inputs raise Changed directly.
        /// </summary>
        public ControlFilterPartAccountingCircleData()
        {
            InitializeComponent();
            InitializeComboboxBooleanTerm();

            _controlAccountingCircleDataStringProperty.Changed += ControlAccountingCircleDataStringProperty_Changed;
            _controlOperatorTextComparison.Changed += (a, b) => OnChanged();
            _textBoxValue.TextChanged += (a, b) => OnChanged();
            _comboBoxTagKind.SelectedChanged += (a, b) => OnChanged();
            _buttonAdd.Click += ButtonAdd_Click;
            _buttonRemove.Click += ButtonRemove_Click;
        }

        public event EventHandler DemandAddFilter;

        public event EventHandler DemandRemoveFilter;

        /// <summary>
        /// Both the property and the operator must be chosen. Tag rows need a chosen
        /// tag; all other rows need non-empty text.
        /// </summary>
        public bool CanProcess => _controlAccountingCircleDataStringProperty.IsSelected && _controlOperatorTextComparison.IsSelected && (IsTagFilter
                        ? _comboBoxTagKind.Selected != null
                        : !string.IsNullOrEmpty(_textBoxValue.Text));

        public bool IsTagFilter => _controlAccountingCircleDataStringProperty.IsTagFilter;

        /// <summary>
        /// Each tuple's Item2 is the text shown in the list and Item1 is the value the filter uses.
        /// Earlier tags are cleared. An empty array leaves nothing selected, which makes CanProcess
        /// false for tag rows.
        /// </summary>
        public void AddTags(Tuple<string, string>[] tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));

            _comboBoxTagKind.Clear();
            foreach (var tag in tags)
                _comboBoxTagKind.Add(tag, tag.Item2);

            _comboBoxTagKind.Selected = tags.FirstOrDefault();
        }

        /// <summary>
        /// This does what the + button does, and also disables + so only one follow-up row can be
        /// requested.
        /// </summary>
        public void CustomizeAfterAddFilterTriggered()
        {
            _buttonAdd.Enabled = false;
            _comboBoxBooleanTerm.Visible = true;
            _comboBoxBooleanTerm.SelectedIndex = 0;
        }

        /// <summary>
        /// The designer creates the remove button disabled.
        /// </summary>
        public void CustomizeAfterCreated() => _buttonRemove.Enabled = true;

        /// <summary>
        /// Re-enables + and hides the link combo. Its selected index is not reset.
        /// </summary>
        public void CustomizeAsLastFilter()
        {
            _buttonAdd.Enabled = true;
            _comboBoxBooleanTerm.Visible = false;
        }

        /// <summary>
        /// This requires a chosen property and a chosen operator, but it does not check that the
        /// value is non-empty. Callers should check CanProcess first. The And/Or combo index is
        /// passed on as the link term.
        /// </summary>
        public AccountingCircleDataFilterData GetFilterConditions()
        {
            Condition.IsValidOperationIf(_controlAccountingCircleDataStringProperty.IsSelected);
            Condition.IsValidOperationIf(_controlOperatorTextComparison.IsSelected);
            var property = _controlAccountingCircleDataStringProperty.AccountingCircleDataStringProperty.Value;
            var comparsion = GetOperatorTextComparsion();
            var value = GetFilterValue();

            return new AccountingCircleDataFilterData(property.CreateFilter(comparsion), value, property.FilterToString(comparsion, value), _comboBoxBooleanTerm.SelectedIndex.ToBooleanTerm())
            { IsTagFilter = IsTagFilter };
        }

        /// <summary>
        /// The link combo shows And before the host is asked for a new row. The + button stays
        /// enabled here.
        /// </summary>
        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            _comboBoxBooleanTerm.Visible = true;
            _comboBoxBooleanTerm.SelectedIndex = 0;
            OnDemandAddFilter();
        }

        private void ButtonRemove_Click(object sender, EventArgs e) => OnDemandRemoveFilter();

        private void ControlAccountingCircleDataStringProperty_Changed(object sender, EventArgs e)
        {
            CustomizeDependentControls();
            OnChanged();
        }

        /// <summary>
        /// Only one editor occupies cell (2,0). For example, choosing the tag property (index 3)
        /// removes the text box and moves the tag combo from its designer cell (2,1) into (2,0).
        /// </summary>
        private void CustomizeDependentControls()
        {
            _textBoxValue.Visible = !IsTagFilter;
            _comboBoxTagKind.Visible = IsTagFilter;
            if (IsTagFilter)
            {
                _tableLayoutPanelContent.Controls.Remove(_textBoxValue);
                _tableLayoutPanelContent.Controls.Add(_comboBoxTagKind, 2, 0);
                _comboBoxTagKind.Dock = DockStyle.Fill;
            }
            else
            {
                _tableLayoutPanelContent.Controls.Remove(_comboBoxTagKind);
                _tableLayoutPanelContent.Controls.Add(_textBoxValue, 2, 0);
                _textBoxValue.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// For a tag row this is Item1 of the selected tuple, or an empty string when no tag is
        /// chosen.
        /// </summary>
        private string GetFilterValue()
        {
            if (IsTagFilter)
                return ((Tuple<string, string>)_comboBoxTagKind.Selected)?.Item1 ?? string.Empty;
            else
                return _textBoxValue.Text;
        }

        /// <summary>
        /// An unset operator counts as IsEqual. For a tag row, IsEqual becomes Contains, while any
        /// other operator is kept.
        /// </summary>
        private OperatorTextComparison GetOperatorTextComparsion()
        {
            var comparison = _controlOperatorTextComparison.OperatorTextComparison ?? OperatorTextComparison.IsEqual;
            return IsTagFilter && comparison == OperatorTextComparison.IsEqual
                ? OperatorTextComparison.Contains
                : comparison;
        }

        /// <summary>
        /// The item order matters: index 0 is And and index 1 is Or, which ToBooleanTerm converts.
        /// </summary>
        private void InitializeComboboxBooleanTerm()
        {
            _comboBoxBooleanTerm.Add(Resources.DisplayNameEnumBooleanTermAnd);
            _comboBoxBooleanTerm.Add(Resources.DisplayNameEnumBooleanTermOr);
        }

        private void OnDemandAddFilter() => DemandAddFilter?.Invoke(this, EventArgs.Empty);

        private void OnDemandRemoveFilter() => DemandRemoveFilter?.Invoke(this, EventArgs.Empty);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
            _comboBoxTagKind = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            _comboBoxBooleanTerm = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            _flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            _buttonAdd = new System.Windows.Forms.Button();
            _buttonRemove = new System.Windows.Forms.Button();
            _textBoxValue = new System.Windows.Forms.TextBox();
            _controlAccountingCircleDataStringProperty = new ControlAccountingCircleDataStringProperty();
            _controlOperatorTextComparison = new ControlOperatorTextComparison();
            _tableLayoutPanelContent.SuspendLayout();
            _flowLayoutPanelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanelContent
            // 
            _tableLayoutPanelContent.ColumnCount = 3;
            _tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 94F));
            _tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            _tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanelContent.Controls.Add(_comboBoxTagKind, 2, 1);
            _tableLayoutPanelContent.Controls.Add(_comboBoxBooleanTerm, 1, 1);
            _tableLayoutPanelContent.Controls.Add(_flowLayoutPanelButtons, 0, 1);
            _tableLayoutPanelContent.Controls.Add(_controlAccountingCircleDataStringProperty, 0, 0);
            _tableLayoutPanelContent.Controls.Add(_controlOperatorTextComparison, 1, 0);
            _tableLayoutPanelContent.Controls.Add(_textBoxValue, 2, 0);
            _tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanelContent.Margin = new System.Windows.Forms.Padding(0);
            _tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
            _tableLayoutPanelContent.RowCount = 4;
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanelContent.Size = new System.Drawing.Size(503, 74);
            _tableLayoutPanelContent.TabIndex = 0;
            // 
            // _comboBoxTagKind
            // 
            _comboBoxTagKind.Alignments = new C1.Win.C1List.AlignHorzEnum[] { C1.Win.C1List.AlignHorzEnum.Center };
            _comboBoxTagKind.Captions = new string[] { "Merkmal" };
            _comboBoxTagKind.DisplayLimit = 0;
            _comboBoxTagKind.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxTagKind.Location = new System.Drawing.Point(200, 27);
            _comboBoxTagKind.Margin = new System.Windows.Forms.Padding(2, 3, 0, 0);
            _comboBoxTagKind.Name = "_comboBoxTagKind";
            _comboBoxTagKind.SelectedIndex = -1;
            _comboBoxTagKind.Size = new System.Drawing.Size(303, 21);
            _comboBoxTagKind.TabIndex = 2;
            _comboBoxTagKind.Visible = false;
            _comboBoxTagKind.Widths = new int[] { 100 };
            // 
            // _comboBoxBooleanTerm
            // 
            _comboBoxBooleanTerm.Alignments = new C1.Win.C1List.AlignHorzEnum[] { C1.Win.C1List.AlignHorzEnum.Center };
            _comboBoxBooleanTerm.Captions = new string[] { "Verknüpfung" };
            _comboBoxBooleanTerm.DisplayLimit = 0;
            _comboBoxBooleanTerm.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxBooleanTerm.Location = new System.Drawing.Point(104, 27);
            _comboBoxBooleanTerm.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            _comboBoxBooleanTerm.Name = "_comboBoxBooleanTerm";
            _comboBoxBooleanTerm.SelectedIndex = -1;
            _comboBoxBooleanTerm.Size = new System.Drawing.Size(94, 21);
            _comboBoxBooleanTerm.TabIndex = 5;
            _comboBoxBooleanTerm.Visible = false;
            _comboBoxBooleanTerm.Widths = new int[] { 100 };
            // 
            // _flowLayoutPanelButtons
            // 
            _flowLayoutPanelButtons.Controls.Add(_buttonAdd);
            _flowLayoutPanelButtons.Controls.Add(_buttonRemove);
            _flowLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            _flowLayoutPanelButtons.Location = new System.Drawing.Point(0, 24);
            _flowLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            _flowLayoutPanelButtons.Name = "_flowLayoutPanelButtons";
            _flowLayoutPanelButtons.Size = new System.Drawing.Size(94, 24);
            _flowLayoutPanelButtons.TabIndex = 3;
            // 
            // _buttonAdd
            // 
            _buttonAdd.Location = new System.Drawing.Point(0, 0);
            _buttonAdd.Margin = new System.Windows.Forms.Padding(0);
            _buttonAdd.Name = "_buttonAdd";
            _buttonAdd.Size = new System.Drawing.Size(24, 24);
            _buttonAdd.TabIndex = 3;
            _buttonAdd.Text = "+";
            _buttonAdd.UseVisualStyleBackColor = true;
            // 
            // _buttonRemove
            // 
            _buttonRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            _buttonRemove.Enabled = false;
            _buttonRemove.Location = new System.Drawing.Point(32, 0);
            _buttonRemove.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            _buttonRemove.Name = "_buttonRemove";
            _buttonRemove.Size = new System.Drawing.Size(24, 24);
            _buttonRemove.TabIndex = 4;
            _buttonRemove.Text = "-";
            _buttonRemove.UseVisualStyleBackColor = true;
            // 
            // _textBoxValue
            // 
            _textBoxValue.Dock = System.Windows.Forms.DockStyle.Fill;
            _textBoxValue.Location = new System.Drawing.Point(201, 3);
            _textBoxValue.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            _textBoxValue.Name = "_textBoxValue";
            _textBoxValue.Size = new System.Drawing.Size(302, 20);
            _textBoxValue.TabIndex = 2;
            // 
            // _controlAccountingCircleDataStringProperty
            // 
            _controlAccountingCircleDataStringProperty.ContextMain = null;
            _controlAccountingCircleDataStringProperty.DefaultContextMenuStrip = null;
            _controlAccountingCircleDataStringProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlAccountingCircleDataStringProperty.LabelWidth = 94;
            _controlAccountingCircleDataStringProperty.Location = new System.Drawing.Point(0, 3);
            _controlAccountingCircleDataStringProperty.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            _controlAccountingCircleDataStringProperty.Name = "_controlAccountingCircleDataStringProperty";
            _controlAccountingCircleDataStringProperty.Size = new System.Drawing.Size(94, 21);
            _controlAccountingCircleDataStringProperty.TabIndex = 0;
            // 
            // _controlOperatorTextComparison
            // 
            _controlOperatorTextComparison.ContextMain = null;
            _controlOperatorTextComparison.DefaultContextMenuStrip = null;
            _controlOperatorTextComparison.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlOperatorTextComparison.LabelWidth = 94;
            _controlOperatorTextComparison.Location = new System.Drawing.Point(104, 3);
            _controlOperatorTextComparison.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            _controlOperatorTextComparison.Name = "_controlOperatorTextComparison";
            _controlOperatorTextComparison.Size = new System.Drawing.Size(94, 21);
            _controlOperatorTextComparison.TabIndex = 1;
            // 
            // ControlFilterPartAccountingCircleData
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanelContent);
            LabelWidth = 94;
            Name = "ControlFilterPartAccountingCircleData";
            Size = new System.Drawing.Size(503, 74);
            _tableLayoutPanelContent.ResumeLayout(false);
            _tableLayoutPanelContent.PerformLayout();
            _flowLayoutPanelButtons.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
