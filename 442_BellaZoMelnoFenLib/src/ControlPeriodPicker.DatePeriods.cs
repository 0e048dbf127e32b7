using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Named periods offered on the picker's menu (e.g. "Laufender Monat"); choosing one sets
    /// both days. With AutoSelect the picker chooses a period itself: the first one holding today,
    /// else the first one.
    /// </summary>
    public partial class ControlPeriodPicker
    {
        private readonly List<DatePeriod> _datePeriods = new List<DatePeriod>();
        private bool _autoSelect;

        public bool AutoSelect
        {
            get { return _autoSelect; }
            set
            {
                _autoSelect = value;
                if (value && _datePeriods.Any())
                {
                    var today = DateTime.Today;
                    DatePeriod = _datePeriods.FirstOrDefault(p => p.Begin <= today && today <= p.End) ?? _datePeriods.First();
                }
            }
        }

        public void AddDatePeriods(params DatePeriod[] datePeriods)
        {
            Condition.ArgumentIsNotNull(datePeriods, nameof(datePeriods));
            Condition.ArgumentsAreNotNull(datePeriods, nameof(datePeriods));

            if (ContextMenuStrip == null)
            {
                ContextMenuStrip = new ContextMenuStrip();
            }
            foreach (var datePeriod in datePeriods)
            {
                _datePeriods.Add(datePeriod);
                var item = new ToolStripMenuItem(datePeriod.Name ?? datePeriod.Begin.ToShortDateString() + " - " + datePeriod.End.ToShortDateString());
                item.Click += (sender, e) => DatePeriod = datePeriod;
                ContextMenuStrip.Items.Add(item);
            }
        }
    }
}
