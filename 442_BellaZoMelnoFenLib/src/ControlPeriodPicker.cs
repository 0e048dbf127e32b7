using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Picks a period by its first and last day; each may be left empty. The period exists only
    /// while both days are set and the first is not after the last.
    /// </summary>
    public partial class ControlPeriodPicker : UserControl
    {
        private readonly DateTimePicker _pickerBegin;
        private readonly DateTimePicker _pickerEnd;
        private DateTime? _begin;
        private DateTime? _end;
        private bool _updating;

        public ControlPeriodPicker()
        {
            _pickerBegin = CreatePicker();
            _pickerEnd = CreatePicker();
            _pickerBegin.ValueChanged += (sender, e) => Begin = ReadPicker(_pickerBegin);
            _pickerEnd.ValueChanged += (sender, e) => End = ReadPicker(_pickerEnd);

            var layout = new TableLayoutPanel { ColumnCount = 3, Dock = DockStyle.Fill, AutoSize = true };
            layout.Controls.Add(_pickerBegin, 0, 0);
            layout.Controls.Add(new Label { Text = "-", AutoSize = true, Anchor = AnchorStyles.None }, 1, 0);
            layout.Controls.Add(_pickerEnd, 2, 0);
            Controls.Add(layout);
            Height = _pickerBegin.Height + 6;
        }

        public event EventHandler Changed;

        public DateTime? Begin
        {
            get { return _begin; }
            set { SetDay(ref _begin, value, _pickerBegin); }
        }

        /// <summary>
        /// The period from Begin to End; null unless both are set and Begin is not after End.
        /// Setting it sets both days.
        /// </summary>
        public DatePeriod DatePeriod
        {
            get { return _begin != null && _end != null && _begin <= _end ? new DatePeriod(_begin.Value, _end.Value) : null; }
            set
            {
                Begin = value?.Begin;
                End = value?.End;
            }
        }

        public DateTime? End
        {
            get { return _end; }
            set { SetDay(ref _end, value, _pickerEnd); }
        }

        protected virtual void OnChanged(EventArgs e) => Changed?.Invoke(this, e);

        private static DateTimePicker CreatePicker() =>
            new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false, Width = 110 };

        private static DateTime? ReadPicker(DateTimePicker picker) => picker.Checked ? picker.Value.Date : (DateTime?)null;

        private void SetDay(ref DateTime? day, DateTime? value, DateTimePicker picker)
        {
            var date = value?.Date;
            if (date == day || _updating)
            {
                return;
            }
            day = date;

            _updating = true;
            try
            {
                if (date != null && date.Value >= picker.MinDate && date.Value <= picker.MaxDate)
                {
                    picker.Value = date.Value;
                }
                picker.Checked = date != null;
            }
            finally
            {
                _updating = false;
            }
            OnChanged(EventArgs.Empty);
        }
    }
}
