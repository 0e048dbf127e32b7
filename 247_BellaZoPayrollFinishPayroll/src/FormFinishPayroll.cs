using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.FinishPayroll
{
    /// <summary>
    /// The form where the user chooses the payrolls to finish (personnel group, employee, period)
    /// and the document type, text and memo of their circles, then asks for a preview or books.
    /// </summary>
    public class FormFinishPayroll : Form
    {
        private readonly ComboBox _comboBoxPersonalGroup = new ComboBox { Name = "_comboBoxPersonalGroup", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox _comboBoxEmployee = new ComboBox { Name = "_comboBoxEmployee", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox _comboBoxPeriod = new ComboBox { Name = "_comboBoxPeriod", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly DateTimePicker _dateBegin = new DateTimePicker { Name = "_dateBegin", Format = DateTimePickerFormat.Short, ShowCheckBox = true, Dock = DockStyle.Fill };
        private readonly DateTimePicker _dateEnd = new DateTimePicker { Name = "_dateEnd", Format = DateTimePickerFormat.Short, ShowCheckBox = true, Dock = DockStyle.Fill };
        private readonly ComboBox _comboBoxDocumentType = new ComboBox { Name = "_comboBoxDocumentType", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly TextBox _textBoxText = new TextBox { Name = "_textBoxText", Dock = DockStyle.Fill };
        private readonly TextBox _textBoxMemo = new TextBox { Name = "_textBoxMemo", Dock = DockStyle.Fill };
        private readonly Button _buttonPreview = new Button { Name = "_buttonPreview", Text = "&Vorschau", Width = 96, Dock = DockStyle.Right };
        private readonly Button _buttonBook = new Button { Name = "_buttonBook", Text = "&Buchen", Width = 96, Dock = DockStyle.Right };
        private readonly Label _labelStatus = new Label { Name = "_labelStatus", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar _progressBar = new ProgressBar { Name = "_progressBar", Dock = DockStyle.Bottom, Height = 12 };
        private ViewModelFinishPayroll _viewModel;
        private bool _updating;

        public FormFinishPayroll()
        {
            Text = Properties.Resources.Caption;
            Name = "FormFinishPayroll";
            ClientSize = new Size(460, 300);
            StartPosition = FormStartPosition.CenterScreen;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(table, "Personalgruppe:", _comboBoxPersonalGroup);
            AddRow(table, "Mitarbeiter:", _comboBoxEmployee);
            AddRow(table, "Zeitraum:", _comboBoxPeriod);
            AddRow(table, "Von:", _dateBegin);
            AddRow(table, "Bis:", _dateEnd);
            AddRow(table, "Belegart:", _comboBoxDocumentType);
            AddRow(table, "Buchungstext:", _textBoxText);
            AddRow(table, "Notiz:", _textBoxMemo);

            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(8, 4, 8, 4) };
            buttons.Controls.Add(_labelStatus);
            buttons.Controls.Add(_buttonPreview);
            buttons.Controls.Add(_buttonBook);

            Controls.Add(table);
            Controls.Add(buttons);
            Controls.Add(_progressBar);

            _comboBoxPersonalGroup.SelectedIndexChanged += (s, e) => { if (!_updating && _viewModel != null) _viewModel.PersonalGroup = _comboBoxPersonalGroup.SelectedItem as Base.Lib.IInternalAccount; };
            _comboBoxEmployee.SelectedIndexChanged += (s, e) => { if (!_updating && _viewModel != null) _viewModel.Employee = _comboBoxEmployee.SelectedItem as Base.Lib.IInternalAccount; };
            _comboBoxPeriod.SelectedIndexChanged += ComboBoxPeriod_SelectedIndexChanged;
            _dateBegin.ValueChanged += (s, e) => { if (!_updating && _viewModel != null) _viewModel.BeginFinish = _dateBegin.Checked ? _dateBegin.Value.Date : (DateTime?)null; };
            _dateEnd.ValueChanged += (s, e) => { if (!_updating && _viewModel != null) _viewModel.EndFinish = _dateEnd.Checked ? _dateEnd.Value.Date : (DateTime?)null; };
            _comboBoxDocumentType.SelectedIndexChanged += (s, e) => { if (_viewModel != null) _viewModel.DocumentType = _comboBoxDocumentType.SelectedItem as Base.Lib.IDocumentType; };
            _textBoxText.TextChanged += (s, e) => { if (_viewModel != null) _viewModel.BookingText = _textBoxText.Text; };
            _textBoxMemo.TextChanged += (s, e) => { if (_viewModel != null) _viewModel.BookingMemo = _textBoxMemo.Text; };
            _buttonPreview.Click += (s, e) => Demand(DemandPreview);
            _buttonBook.Click += (s, e) => Demand(DemandBook);
        }

        public event EventHandler DemandBook;

        public event EventHandler DemandPreview;

        public ViewModelFinishPayroll ViewModel
        {
            get { return _viewModel; }
            set
            {
                if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel = value;
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                Fill(_comboBoxPersonalGroup, _viewModel.PersonalGroups, _viewModel.PersonalGroup);
                Fill(_comboBoxPeriod, _viewModel.Periods, null);
                Fill(_comboBoxDocumentType, _viewModel.DocumentTypes, _viewModel.DocumentType);
                UpdateFromViewModel();
            }
        }

        public int Progress
        {
            get { return _progressBar.Value; }
            set { _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, value)); }
        }

        public string Status
        {
            get { return _labelStatus.Text; }
            set { _labelStatus.Text = value; _labelStatus.Refresh(); }
        }

        public void SetButtonsEnabeld(bool enabled)
        {
            _buttonPreview.Enabled = enabled;
            _buttonBook.Enabled = enabled;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, table.RowStyles.Count - 1);
            table.Controls.Add(control, 1, table.RowStyles.Count - 1);
        }

        private void ComboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updating || _viewModel == null || !(_comboBoxPeriod.SelectedItem is DatePeriod period)) return;
            _viewModel.BeginFinish = period.Begin;
            _viewModel.EndFinish = period.End;
        }

        private void Demand(EventHandler handler)
        {
            SetButtonsEnabeld(false);
            handler?.Invoke(this, EventArgs.Empty);
        }

        private void Fill(ComboBox comboBox, System.Collections.IEnumerable items, object selected)
        {
            _updating = true;
            try
            {
                comboBox.Items.Clear();
                comboBox.Items.AddRange(items.Cast<object>().ToArray());
                comboBox.SelectedItem = selected;
            }
            finally
            {
                _updating = false;
            }
        }

        private void UpdateFromViewModel()
        {
            Fill(_comboBoxEmployee, _viewModel.Employees, _viewModel.Employee);
            _updating = true;
            try
            {
                _comboBoxPersonalGroup.SelectedItem = _viewModel.PersonalGroup;
                SetDate(_dateBegin, _viewModel.BeginFinish);
                SetDate(_dateEnd, _viewModel.EndFinish);
            }
            finally
            {
                _updating = false;
            }
        }

        private static void SetDate(DateTimePicker picker, DateTime? date)
        {
            if (date.HasValue) picker.Value = date.Value;
            picker.Checked = date.HasValue;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateFromViewModel();
        }
    }
}
